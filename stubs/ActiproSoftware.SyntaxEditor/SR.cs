// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the editor's own texts, which a program may replace.
namespace ActiproSoftware.Products.SyntaxEditor
{
    using System.Collections.Generic;

    public static class SR
    {
        private static readonly Dictionary<string, string> s_custom = new Dictionary<string, string>();

        public static void SetCustomString(string key, string value) => s_custom[key] = value;

        public static string GetString(string key) => s_custom.TryGetValue(key, out string value) ? value : key;
    }
}
