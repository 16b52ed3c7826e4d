/*
 * Registers each text token with R2API and also records it as one quoted, escaped line, so that
 * PrintOutput can write all tokens added so far to a file beside the plug-in's dll. Init must run
 * before Add.
 */
using System.IO;
using System.Text;

namespace GhoulMod.Modules
{
    internal static class Language
    {
        // Every token added so far, one language-file line each.
        private static StringBuilder output;

        internal static void Init()
        {
            output = new StringBuilder();
        }

        internal static void Add(string token, string text)
        {
            R2API.LanguageAPI.Add(token, text);

            // Backslashes are escaped first so the backslashes added for quotes and newlines
            // aren't escaped again; carriage returns are dropped and newlines become \n.
            string escaped = text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
            output.AppendLine("\"" + token + "\" : \"" + escaped + "\",");
        }

        internal static void PrintOutput(string fileName)
        {
            string path = Path.Combine(Path.GetDirectoryName(GhoulPlugin.instance.Info.Location), fileName);
            File.WriteAllText(path, output.ToString());
        }
    }
}
