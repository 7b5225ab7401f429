// Stand-in for the host application's AmlParam: one step of an AML script, as markup <TAG NAME="value" ... />.
// The host's expression engine is not rebuilt: values are returned as stored.
namespace AutoMate.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Security;
    using System.Text;
    using System.Xml.Linq;

    public class AmlParam
    {
        private readonly string tag;
        private readonly List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

        public AmlParam(string tag)
        {
            this.tag = tag;
        }

        public static AmlParam Parse(string markup)
        {
            XElement element = XElement.Parse(markup);
            AmlParam param = new AmlParam(element.Name.LocalName);
            foreach (XAttribute attribute in element.Attributes())
            {
                param.Set(attribute.Name.LocalName, attribute.Value);
            }
            return param;
        }

        public string Tag
        {
            get { return tag; }
        }

        public string Markup
        {
            get
            {
                StringBuilder markup = new StringBuilder("<").Append(tag);
                foreach (KeyValuePair<string, string> pair in values)
                {
                    markup.Append(' ').Append(pair.Key).Append("=\"").Append(SecurityElement.Escape(pair.Value)).Append('"');
                }
                return markup.Append(" />").ToString();
            }
        }

        public bool Has(string name)
        {
            return IndexOf(name) >= 0;
        }

        public void Set(string name, object value)
        {
            KeyValuePair<string, string> pair = new KeyValuePair<string, string>(name, value == null ? string.Empty : value.ToString());
            int index = IndexOf(name);
            if (index >= 0)
            {
                values[index] = pair;
            }
            else
            {
                values.Add(pair);
            }
        }

        public string GetString(string name)
        {
            return GetString(name, string.Empty);
        }

        public string GetString(string name, string defaultValue)
        {
            int index = IndexOf(name);
            return index >= 0 ? values[index].Value : defaultValue;
        }

        public string GetString(string name, bool evaluate)
        {
            return GetString(name);
        }

        public T GetEnum<T>(string name, T defaultValue, bool evaluate) where T : struct
        {
            return AutoMate.Utilities.v10.StringUtilities.StringToEnum<T>(GetString(name), defaultValue);
        }

        public bool GetBoolean(string name)
        {
            return GetBoolean(name, false);
        }

        public bool GetBoolean(string name, bool defaultValue)
        {
            string value = GetString(name).Trim();
            if (value.Equals("yes", StringComparison.OrdinalIgnoreCase) || value.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (value.Equals("no", StringComparison.OrdinalIgnoreCase) || value.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return defaultValue;
        }

        public int GetInt(string name, int defaultValue)
        {
            int value;
            return int.TryParse(GetString(name), out value) ? value : defaultValue;
        }

        private int IndexOf(string name)
        {
            return values.FindIndex(pair => string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>Stand-in for the host's component that creates step parameters.</summary>
    public static class AmPluginComponent
    {
        public static AmlParam CreateParam(string markup)
        {
            return AmlParam.Parse(markup);
        }

        public static AmlParam CreateParam(AutoMate.Plugins.UI.ActivityInfo info)
        {
            return new AmlParam(info.Tag);
        }
    }

    /// <summary>Stand-in for the host's attribute that names the plug-in a presentation belongs to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        public Type DefinedBy { get; set; }
    }
}
