// Stand-in for the host's add-in utility library: keys of a preference file (a path such as "Form\StartUp") and their
// int and bool values. OpenKey finds a key that holds values; CreateKey also makes a new one.
namespace InventorAddInUtils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    public static class Preferences
    {
        private static readonly Dictionary<IntPtr, KeyValuePair<PreferenceFile, string>> s_keys = new Dictionary<IntPtr, KeyValuePair<PreferenceFile, string>>();
        private static int s_lastKey;

        public static int OpenKey(int fileId, string keyPath, out IntPtr key)
        {
            PreferenceFile file = PreferenceFile.Find(fileId);
            key = IntPtr.Zero;
            return file == null || !file.Root.Elements("Value").Any(v => (string)v.Attribute("Key") == keyPath)
                ? (int)PreferencesError.PreferencesFailure
                : Keep(file, keyPath, out key);
        }

        public static int CreateKey(int fileId, string keyPath, ref IntPtr key)
        {
            PreferenceFile file = PreferenceFile.Find(fileId);
            return file == null ? (int)PreferencesError.PreferencesFailure : Keep(file, keyPath, out key);
        }

        public static int CloseKey(IntPtr key)
        {
            lock (s_keys)
            {
                return s_keys.Remove(key) ? (int)PreferencesError.PreferencesSuccess : (int)PreferencesError.PreferencesFailure;
            }
        }

        public static int Read(IntPtr key, string name, out int value)
        {
            string text = Find(key, name)?.Value;
            value = 0;
            return int.TryParse(text, out value) ? (int)PreferencesError.PreferencesSuccess : (int)PreferencesError.PreferencesFailure;
        }

        public static int Read(IntPtr key, string name, ref bool value)
        {
            string text = Find(key, name)?.Value;
            return bool.TryParse(text, out value) ? (int)PreferencesError.PreferencesSuccess : (int)PreferencesError.PreferencesFailure;
        }

        public static int Write(IntPtr key, string name, int value) => Write(key, name, XmlConvert.ToString(value));

        public static int Write(IntPtr key, string name, bool value) => Write(key, name, value.ToString());

        private static int Write(IntPtr key, string name, string text)
        {
            if (!TryGet(key, out KeyValuePair<PreferenceFile, string> open))
            {
                return (int)PreferencesError.PreferencesFailure;
            }
            XElement element = Find(key, name);
            if (element == null)
            {
                element = new XElement("Value", new XAttribute("Key", open.Value), new XAttribute("Name", name));
                open.Key.Root.Add(element);
            }
            element.Value = text;
            return (int)PreferencesError.PreferencesSuccess;
        }

        private static XElement Find(IntPtr key, string name) =>
            TryGet(key, out KeyValuePair<PreferenceFile, string> open)
                ? open.Key.Root.Elements("Value").FirstOrDefault(v => (string)v.Attribute("Key") == open.Value && (string)v.Attribute("Name") == name)
                : null;

        private static bool TryGet(IntPtr key, out KeyValuePair<PreferenceFile, string> open)
        {
            lock (s_keys)
            {
                return s_keys.TryGetValue(key, out open);
            }
        }

        private static int Keep(PreferenceFile file, string keyPath, out IntPtr key)
        {
            lock (s_keys)
            {
                key = new IntPtr(++s_lastKey);
                s_keys[key] = new KeyValuePair<PreferenceFile, string>(file, keyPath);
            }
            return (int)PreferencesError.PreferencesSuccess;
        }
    }
}
