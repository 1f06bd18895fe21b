using System.Xml.Linq;

namespace Lorrevia.GameUtils.Config
{
    /// <summary>
    /// A named entry of a config file: a parameter (kept as an attribute of its section's element)
    /// or a section (kept as a child element).
    /// </summary>
    public abstract class ConfigItem
    {
        private string name;

        protected ConfigItem(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        internal abstract void Write(XElement parent);

        internal abstract void Read(XElement parent);

        internal virtual void ApplyItem()
        {
        }
    }
}
