using System;
using System.IO;
using System.Text.Json;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// Keeps an add-in's settings objects between sessions: each as JSON in the user's application data, in a folder
    /// of the add-in's client id, under the object's id.
    /// </summary>
    internal static class ExtAppPersistObjectManager
    {
        /// <summary>
        /// The object stored under that id, or null when none is.
        /// </summary>
        public static T GetPersistObject<T>(string clientId, string objectId) where T : class
        {
            string file = PersistFile(clientId, objectId);
            return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file)) : null;
        }

        public static void SetPersistObject<T>(string clientId, string objectId, T value) where T : class
        {
            string file = PersistFile(clientId, objectId);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(value));
        }

        private static string PersistFile(string clientId, string objectId) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", clientId.Trim('{', '}'), objectId + ".json");
    }
}
