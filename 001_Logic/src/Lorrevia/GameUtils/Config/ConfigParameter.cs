/*
 * Typed config values stored as XML attributes. Each parameter pairs a default value with a parse
 * function, writes the value with invariant-culture formatting and reads it back through that
 * function. The static factories supply the parse functions for bool, float, int and string.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Lorrevia.GameUtils.Config
{
    /// <summary>
    /// A typed value with its default. A missing or unreadable attribute leaves the value as it
    /// is.
    /// </summary>
    public class ConfigParameter<T> : ConfigItem
    {
        /// <summary>
        /// A public field, so callers and section properties change it directly. A change reaches
        /// the file only on Save and the game only on Apply.
        /// </summary>
        public T Value;

        private readonly Func<string, T> parse;

        internal ConfigParameter(string name, T value, Func<string, T> parse)
            : base(name)
        {
            Value = value;
            this.parse = parse;
        }

        internal override void Write(XElement parent)
        {
            // Invariant culture keeps the text the same in every locale, e.g. 0.5f writes "0.5"
            // rather than "0,5", which matches the invariant float parse.
            parent.SetAttributeValue(Name, Convert.ToString(Value, CultureInfo.InvariantCulture));
        }

        internal override void Read(XElement parent)
        {
            XAttribute attribute = parent.Attribute(Name);
            if (attribute == null)
            {
                return;
            }
            // A format or overflow error keeps the current value, e.g. "abc" or "3000000000" for
            // an int parameter. Any other exception from parse propagates.
            try
            {
                Value = parse(attribute.Value);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
        }
    }

    public static class ConfigParameter
    {
        public static ConfigParameter<bool> CreateBoolParameter(string name, bool b)
        {
            // bool.Parse accepts the "True"/"False" text that Convert.ToString writes, ignoring
            // case.
            return new ConfigParameter<bool>(name, b, bool.Parse);
        }

        public static ConfigParameter<float> CreateFloatParameter(string name, float value)
        {
            return new ConfigParameter<float>(name, value, s => float.Parse(s, CultureInfo.InvariantCulture));
        }

        public static ConfigParameter<int> CreateIntParameter(string name, int value)
        {
            return new ConfigParameter<int>(name, value, s => int.Parse(s, CultureInfo.InvariantCulture));
        }

        internal static ConfigParameter<string> CreateStringParameter(string name, string value)
        {
            return new ConfigParameter<string>(name, value, s => s);
        }
    }
}
