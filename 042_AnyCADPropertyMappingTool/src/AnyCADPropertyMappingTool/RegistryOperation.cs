/*
 * Reads Inventor settings from the current user's registry hive. GetInventorVersion returns the
 * raw version value. GetCurrentLanguage uses that value as a subkey under the product key to find
 * the UI language, and GetInventorReleaseVersion takes the release number from the stored
 * executable path. Each method falls back to the configured default or an empty string when a key
 * or value is missing or access throws.
 */
using System;
using System.Configuration;
using Microsoft.Win32;

namespace AnyCADPropertyMappingTool
{
    public class RegistryOperation
    {
        public static string GetCurrentLanguage()
        {
            string defaultLanguage = ConfigurationManager.AppSettings["DefaultLanguage"];

            string version = GetInventorVersion();

            // With no version value there is no subkey to open, so the configured default is
            // returned.
            if (version == string.Empty)
                return defaultLanguage;

            try
            {
                RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(Properties.Resources.ProductKey);
                if (baseKey == null)
                    return defaultLanguage;
                RegistryKey key = baseKey.OpenSubKey(version);
                if (key == null)
                {
                    baseKey.Close();
                    return defaultLanguage;
                }
                // The language is read from the subkey for that version, and both keys are closed
                // on each return path inside the try.
                object language = key.GetValue(Properties.Resources.CurrentLanguage);
                if (language == null)
                {
                    key.Close();
                    baseKey.Close();
                    return defaultLanguage;
                }
                key.Close();
                baseKey.Close();
                return language.ToString();
            }

            catch (Exception)
            {
                return defaultLanguage;
            }
        }

        public static string GetInventorReleaseVersion()
        {
            try
            {
                RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(Properties.Resources.CurrentVersionKey);
                if (baseKey == null)
                    return string.Empty;

                object version = baseKey.GetValue(Properties.Resources.Executable);
                if (version == null)
                {
                    baseKey.Close();
                    return string.Empty;
                }

                baseKey.Close();
                string[] temp = version.ToString().Split('\\');
                foreach (string s in temp)
                {
                    // The first path segment that contains the Inventor resource text is used. As
                    // many characters as that text has are cut from its start and the rest is
                    // trimmed, so that text followed by " 2024" gives "2024".
                    if (s.Contains(Properties.Resources.Inventor))
                    {
                        return s.Substring(Properties.Resources.Inventor.Length).Trim();
                    }
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static string GetInventorVersion()
        {
            try
            {
                RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(Properties.Resources.CurrentVersionKey);
                if (baseKey == null)
                    return string.Empty;

                object version = baseKey.GetValue(Properties.Resources.RegistryVersion);
                if (version == null)
                {
                    baseKey.Close();
                    return string.Empty;
                }

                baseKey.Close();

                return version.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
