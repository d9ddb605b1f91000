/*
 * The current language's text for a key, from the table in Resources/Localization.csv: a header
 * "Key,<language>,..." and one key a line with its text in each language, the language index
 * being the column after the key. An empty or missing text falls back to the first language;
 * a key not in the table is given back as it is. The texts hold no commas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORVORO.Localization
{
    public static class LocalizationManager
    {
        public static event Action LocalizationChanged;

        static Dictionary<string, List<string>> dictionary;
        static int language = 0;

        public static int LanguageToInt
        {
            get
            {
                return language;
            }
            set
            {
                if (language == value)
                {
                    return;
                }
                language = value;
                if (LocalizationChanged != null)
                {
                    LocalizationChanged();
                }
            }
        }

        public static string Localize(string localizationKey, params object[] args)
        {
            Read();
            List<string> texts;
            if (string.IsNullOrEmpty(localizationKey) || !dictionary.TryGetValue(localizationKey, out texts))
            {
                return localizationKey;
            }
            string text = language < texts.Count && texts[language] != string.Empty ? texts[language] : texts[0];
            return args != null && args.Length > 0 ? string.Format(text, args) : text;
        }

        static void Read()
        {
            if (dictionary != null)
            {
                return;
            }
            dictionary = new Dictionary<string, List<string>>();
            TextAsset table = Resources.Load<TextAsset>("Localization");
            if (table == null)
            {
                Debug.LogWarning("Localization table not found");
                return;
            }
            string[] lines = table.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                List<string> cells = new List<string>(lines[i].TrimEnd('\r').Split(','));
                if (cells.Count < 2 || cells[0] == string.Empty)
                {
                    continue;
                }
                dictionary[cells[0]] = cells.GetRange(1, cells.Count - 1);
            }
        }
    }
}
