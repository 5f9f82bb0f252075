// Stand-in for Polyglot's Localization: the texts come from the game's table
// Resources/Localization.txt, one row a line, key and text split by a tab.
using System.Collections.Generic;
using UnityEngine;

namespace Polyglot
{
    public static class Localization
    {
        private static Dictionary<string, string> texts;

        static Localization()
        {
            Engine.resetters.Add(() => texts = null);
        }

        // A key with no row comes back as itself.
        public static string Get(string key)
        {
            if (key == null)
                return string.Empty;
            if (texts == null)
                texts = LoadTable();
            return texts.TryGetValue(key, out string text) ? text : key;
        }

        private static Dictionary<string, string> LoadTable()
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load("Localization") as TextAsset;
            if (asset == null)
                return table;
            foreach (string row in asset.text.Split('\n'))
            {
                string line = row.TrimEnd('\r');
                int tab = line.IndexOf('\t');
                if (tab < 0)
                    continue;
                table.TryAdd(line.Substring(0, tab), line.Substring(tab + 1));
            }
            return table;
        }
    }
}
