/*
 * Nests config items under one child element of its parent, so a section can hold parameters and
 * further sections. Writing first calls Gather, which lets subclasses copy live game values into
 * their parameters. ConfigFile.Apply reaches a section's Apply through ApplyItem.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Lorrevia.GameUtils.Config
{
    /// <summary>
    /// A group of items saved as one element. Gather runs before saving to pull live values in;
    /// Apply pushes the values to the game.
    /// </summary>
    public class ConfigSection : ConfigItem
    {
        private List<ConfigItem> items = new List<ConfigItem>();

        public ConfigSection(string name)
            : base(name)
        {
        }

        public void AddItem(ConfigItem item)
        {
            items.Add(item);
        }

        public ConfigParameter<T> GetItem<T>(string name)
        {
            return ConfigFile.FindItem<T>(items, name);
        }

        protected virtual void Gather()
        {
        }

        /// <summary>
        /// An override that does not call this base method skips applying the nested items.
        /// </summary>
        public virtual void Apply()
        {
            foreach (ConfigItem item in items)
            {
                item.ApplyItem();
            }
        }

        internal override void Write(XElement parent)
        {
            // Runs before any item is written, so the saved values are the gathered ones.
            Gather();
            XElement element = new XElement(Name);
            foreach (ConfigItem item in items)
            {
                item.Write(element);
            }
            parent.Add(element);
        }

        internal override void Read(XElement parent)
        {
            XElement element = parent.Element(Name);
            // A missing element leaves every nested item at its current value.
            if (element == null)
            {
                return;
            }
            foreach (ConfigItem item in items)
            {
                item.Read(element);
            }
        }

        internal override void ApplyItem()
        {
            Apply();
        }
    }
}
