// Stand-in for R2API's LanguageAPI: a plug-in's strings by token, for every language.
namespace R2API
{
    public static class LanguageAPI
    {
        // English strings are every language's fallback.
        public static void Add(string key, string value) => RoR2.Language.english.SetStringByToken(key, value);
    }
}
