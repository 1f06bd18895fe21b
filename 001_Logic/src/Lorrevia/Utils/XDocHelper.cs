/*
 * Reads and writes typed values as attributes on an XElement. Every Parse method goes through
 * GetAttribute, which yields null for an absent attribute. When the text is absent or doesn't
 * parse, the method returns a fallback (the given default, 0, 0f or Int2.Zero) instead of
 * throwing. Every Set method formats with the invariant culture, so the text reads back the same
 * whatever the machine's locale.
 */
using System.Globalization;
using System.Xml.Linq;

namespace Lorrevia.Utils
{
    /// <summary>
    /// Attribute reading and writing for the save files, callable as XDocHelper.X(xe, ...) or as
    /// xe.X(...). Numbers use the invariant culture; a missing or unreadable attribute parses as
    /// the default value.
    /// </summary>
    public static class XDocHelper
    {
        public static string GetAttribute(this XElement xe, string name)
        {
            // Attribute returns null when the name is absent; checking here means callers get null
            // rather than a NullReferenceException.
            XAttribute attribute = xe.Attribute(name);
            return attribute != null ? attribute.Value : null;
        }

        public static void SetAttribute(this XElement xe, string name, string value)
        {
            // SetAttributeValue adds or replaces the attribute, and removes it when value is null.
            xe.SetAttributeValue(name, value);
        }

        public static int ParseIntAttribute(this XElement xe, string name)
        {
            return ParseIntAttribute(xe, name, 0);
        }

        public static int ParseIntAttribute(this XElement xe, string name, int defaultValue)
        {
            int value;
            string text = GetAttribute(xe, name);
            // "12" gives 12, while "1.5", "", "12abc" and values outside the int range fail and
            // give defaultValue.
            if (text == null || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return defaultValue;
            }
            return value;
        }

        public static void SetIntAttribute(this XElement xe, string name, int value)
        {
            xe.SetAttributeValue(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float ParseFloatAttribute(this XElement xe, string name)
        {
            float value;
            string text = GetAttribute(xe, name);
            // NumberStyles.Float accepts a decimal point, a sign and exponents such as "1e3". This
            // overload has no default parameter, so every failure gives 0.
            if (text == null || !float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return 0f;
            }
            return value;
        }

        public static void SetFloatAttribute(this XElement xe, string name, float value)
        {
            // The round-trip "R" format writes enough digits that ParseFloatAttribute reads back
            // the same float.
            xe.SetAttributeValue(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static Int2 ParseInt2Attribute(this XElement xe, string name)
        {
            string text = GetAttribute(xe, name);
            if (text == null)
            {
                return Int2.Zero;
            }
            // "3,-2" splits into two parts and gives (3,-2). "3" and "1,2,3" have the wrong part
            // count, and so give Int2.Zero, as does any part that isn't an integer.
            string[] parts = text.Split(',');
            int x, y;
            if (parts.Length != 2
                || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out x)
                || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out y))
            {
                return Int2.Zero;
            }
            return new Int2(x, y);
        }

        public static void SetInt2Attribute(this XElement xe, string name, Int2 value)
        {
            // Each coordinate is formatted with the invariant culture, giving the "x,y" form that
            // ParseInt2Attribute splits on the comma.
            xe.SetAttributeValue(name, value.x.ToString(CultureInfo.InvariantCulture) + "," + value.y.ToString(CultureInfo.InvariantCulture));
        }
    }
}
