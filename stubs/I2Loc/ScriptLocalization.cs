// Stand-in for I2 Localization's ScriptLocalization: a term's text is read from the game's localization data
// (Localization.json beside the program: term -> text, only the terms whose text is not the term itself); any other
// term is its own text.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> texts;

        public static string Get(string term, bool fixForRightToLeft = true)
        {
            if (texts == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Localization.json");
                texts = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
            string text;
            return texts.TryGetValue(term, out text) ? text : term;
        }
    }
}
