// Stand-in for the maker's AbSettings language attributes: GermanAttribute and LanguageFactory.
using System;
using System.ComponentModel;
using System.Reflection;

namespace AbSettings
{
    /// <summary>German text of a language property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GermanAttribute : Attribute
    {
        public GermanAttribute(string value) { Value = value; }
        public string Value { get; }
    }

    public static class LanguageFactory
    {
        /// <summary>
        /// Sets each public writable string property of instance to the active language's entry of
        /// the same name; missing entries take the German text when the language is German, else
        /// the DefaultValue text.
        /// </summary>
        public static void FillInstance(Type type, object instance)
        {
            var lang = G.Language;
            var id = lang?.LanguageCultureName ?? lang?.LanguageId ?? "";
            bool german = id.StartsWith("de", StringComparison.OrdinalIgnoreCase);
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.PropertyType != typeof(string) || p.GetSetMethod() == null || p.GetIndexParameters().Length > 0) continue;
                string text = lang?.GetEntry(p.Name);
                if (string.IsNullOrEmpty(text) && german) text = p.GetCustomAttribute<GermanAttribute>()?.Value;
                if (string.IsNullOrEmpty(text)) text = p.GetCustomAttribute<DefaultValueAttribute>()?.Value as string;
                if (text != null) p.SetValue(instance, text, null);
            }
        }
    }
}
