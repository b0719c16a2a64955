// Stands in for the SmartLocalization plugin: languages are read from Resources/Localization/Language.<code>.resx
// files next to the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }

    public class LanguageManager
    {
        private static LanguageManager instance;
        private Dictionary<string, string> values = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        private static string FileFor(string code)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");
            return Path.Combine(folder, "Language." + code + ".resx");
        }

        /// <summary>Loads the language's file; with no file for the code the current language stays.</summary>
        public void ChangeLanguage(string code)
        {
            string path = FileFor(code);
            if (string.IsNullOrEmpty(code) || !File.Exists(path))
            {
                Debug.Log("LanguageManager: no language file for '" + code + "', language not changed");
                return;
            }
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            foreach (XElement data in XDocument.Load(path).Root.Elements("data"))
            {
                XAttribute name = data.Attribute("name");
                if (name != null)
                {
                    loaded[name.Value] = (string)data.Element("value") ?? string.Empty;
                }
            }
            values = loaded;
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            ChangeLanguage(culture == null ? null : culture.languageCode);
        }

        /// <summary>The text for the key in the current language, or null.</summary>
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && values.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>A blank 4x4 texture when the current language has the key, else null.</summary>
        public Texture GetTexture(string key)
        {
            if (key != null && values.ContainsKey(key))
            {
                return new Texture2D(4, 4);
            }
            return null;
        }

        /// <summary>The device's UI culture (full name, then language) if a language file exists for it, else null.</summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            foreach (string code in new string[] { culture.Name, culture.TwoLetterISOLanguageName })
            {
                if (!string.IsNullOrEmpty(code) && File.Exists(FileFor(code)))
                {
                    return new SmartCultureInfo(code);
                }
            }
            return null;
        }
    }
}
