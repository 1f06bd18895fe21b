/*
 * Loads and saves a tree of config items as an XML document in the platform storage container: the
 * given player's container, or the shared one when no player is set. Load reads the stored file
 * into the items and then always calls Apply. Game settings therefore follow the stored values,
 * or, on any failure, the values the items already hold. Save walks the same items to build a
 * fresh root element, letting sections gather live values first, and overwrites the file. FindItem
 * is the name lookup shared with ConfigSection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Lorrevia.Game.Storage;
using UnityEngine;

namespace Lorrevia.GameUtils.Config
{
    /// <summary>
    /// A settings file: items under a root element, kept through the platform storage, in the
    /// player's folder when a player index is given and in the shared folder otherwise. Loading
    /// applies the values; a missing or broken file keeps the defaults.
    /// </summary>
    public class ConfigFile
    {
        private string fileName;
        private string rootName;
        /// <summary>
        /// Null selects the shared container. Only the three-argument constructor sets it.
        /// </summary>
        private PlayerIndex? playerIndex;
        private List<ConfigItem> items = new List<ConfigItem>();
        /// <summary>
        /// Load sets this even when the file is missing, has another root or fails to parse. It
        /// means a load was attempted, not that the values came from disk.
        /// </summary>
        private bool configLoaded;

        public ConfigFile(string fileName, string rootName)
        {
            this.fileName = fileName;
            this.rootName = rootName;
        }

        public ConfigFile(string fileName, string rootName, PlayerIndex playerIndex)
            : this(fileName, rootName)
        {
            this.playerIndex = playerIndex;
        }

        public bool ConfigLoaded
        {
            get { return configLoaded; }
        }

        public void AddItem(ConfigItem item)
        {
            items.Add(item);
        }

        public ConfigParameter<T> GetItem<T>(string name)
        {
            return FindItem<T>(items, name);
        }

        public void Apply()
        {
            foreach (ConfigItem item in items)
            {
                item.ApplyItem();
            }
        }

        public void Load()
        {
            IStorageFile container = StorageManager.Instance.GetContainer(playerIndex);
            try
            {
                if (container.FileExists(fileName))
                {
                    XDocument doc;
                    using (Stream stream = container.OpenFile(fileName, FileMode.Open))
                    {
                        doc = XDocument.Load(stream);
                    }
                    // A file whose root element has another name is ignored whole, and every item
                    // keeps its current value.
                    if (doc.Root != null && doc.Root.Name == rootName)
                    {
                        foreach (ConfigItem item in items)
                        {
                            item.Read(doc.Root);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any storage or XML error is logged and swallowed. Items read before the
                // exception keep what they read, and Apply still runs below.
                Debug.LogError("Could not load " + fileName + ": " + e.Message);
            }
            configLoaded = true;
            Apply();
        }

        public void Save()
        {
            XElement root = new XElement(rootName);
            foreach (ConfigItem item in items)
            {
                item.Write(root);
            }

            IStorageFile container = StorageManager.Instance.GetContainer(playerIndex);
            try
            {
                // FileMode.Create replaces any existing file, so the saved document holds only the
                // items added now.
                using (Stream stream = container.OpenFile(fileName, FileMode.Create))
                {
                    XmlWriterSettings settings = new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true,
                        Indent = true,
                    };
                    using (XmlWriter writer = XmlWriter.Create(stream, settings))
                    {
                        // The writer is disposed inside the stream's using block, so its buffered
                        // output is flushed before the stream closes.
                        new XDocument(root).Save(writer);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Could not save " + fileName + ": " + e.Message);
            }
        }

        /// <summary>
        /// Returns the first item with a matching name, so a later duplicate is never found. The
        /// cast needs the exact ConfigParameter&lt;T&gt;: asking GetItem&lt;float&gt; for an int
        /// parameter, or naming a section, throws InvalidCastException. A name with no item throws
        /// KeyNotFoundException.
        /// </summary>
        internal static ConfigParameter<T> FindItem<T>(List<ConfigItem> items, string name)
        {
            foreach (ConfigItem item in items)
            {
                if (item.Name == name)
                {
                    ConfigParameter<T> parameter = item as ConfigParameter<T>;
                    if (parameter == null)
                    {
                        throw new InvalidCastException("Config item " + name + " is not a " + typeof(T).Name);
                    }
                    return parameter;
                }
            }
            throw new KeyNotFoundException("No config item " + name);
        }
    }
}
