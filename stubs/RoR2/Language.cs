// Stand-in for the game's RoR2.Language: the strings of a language by token.
using System.Collections.Generic;

namespace RoR2
{
    public class Language
    {
        public static readonly Language english = new Language();

        public static Language currentLanguage = english;

        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        // A token with no string in the current language falls back to English, then to the token itself.
        public static string GetString(string token) => currentLanguage.GetLocalizedStringByToken(token);

        public string GetLocalizedStringByToken(string token)
        {
            if (token != null && (strings.TryGetValue(token, out string s) || english.strings.TryGetValue(token, out s))) return s;
            return token;
        }

        public void SetStringByToken(string token, string value)
        {
            strings[token] = value;
        }
    }
}
