/*
 * Reads config sections from SharedViews.config under the user's roaming application data. The
 * file sits in a folder named after the host version text up to its first dot. The mock server
 * section is returned only if the file defines it. The publish dialog section is created with its
 * defaults and added to the in-memory configuration when missing; nothing here saves it to disk.
 * Outer failures are shown as a message box and give null.
 */
using Autodesk.InventorAddins.Common;
using System;
using System.Configuration;

namespace SharedViews
{
    class SharedViewsConfiguration
    {
        private SharedViewsConfiguration instance;
        private SharedViewsConfiguration GetInstance()
        {
            if (instance == null)
            {
                instance = new SharedViewsConfiguration();
            }

            return instance;
        }
        private SharedViewsConfiguration()
        { }

        public static MockServerConfiguration GetMockServerConfiguration()
        {
            try
            {
                MockServerConfiguration mockServerConfiguration = null;

                // Opens the mapped file as an exe configuration, so each call rereads the file.
                var map = new ExeConfigurationFileMap { ExeConfigFilename = getSharedViewsConfigurationFilePath() };
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                if (configuration != null)
                {
                    try
                    {
                        // Failures from loading or casting this section return null without a
                        // message, unlike failures to open the file.
                        mockServerConfiguration = (MockServerConfiguration)configuration.GetSection(MockServerConfiguration.Name);
                        if (mockServerConfiguration != null)
                        {
                            return mockServerConfiguration;
                        }
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(e);
            }
            return null;
        }

        public static PublishDialogConfiguration GetPublishDialogConfiguration()
        {
            try
            {
                var map = new ExeConfigurationFileMap { ExeConfigFilename = getSharedViewsConfigurationFilePath() };
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                if (configuration != null)
                {
                    var publishDialogConfiguration = (PublishDialogConfiguration)configuration.GetSection(PublishDialogConfiguration.Name);
                    if (publishDialogConfiguration == null)
                    {
                        // A new section carries the attribute defaults. Adding it only changes the
                        // configuration object in memory, because Save is never called here.
                        publishDialogConfiguration = new PublishDialogConfiguration();
                        configuration.Sections.Add(PublishDialogConfiguration.Name, publishDialogConfiguration);
                    }
                    return publishDialogConfiguration;
                }
            }
            catch (Exception e)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(e);
            }
            return null;
        }

        /// <summary>
        /// Text before the first dot of the display version, so "12.3" gives "12"; without a dot
        /// the whole string is used.
        /// </summary>
        private static string getInventorYear()
        {
            var version = SharedViewsAddInServer.Instance.InventorApplication.SoftwareVersion.DisplayVersion;
            if (version.IndexOf('.') == -1)
            {
                return version;
            }
            return version.Substring(0, version.IndexOf('.'));
        }

        private static string getSharedViewsConfigurationFilePath()
        {
            // For a version "12.3", this gives the roaming folder plus \Autodesk\Inventor
            // 12\SharedViews.config.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                        + @"\Autodesk\Inventor " + getInventorYear() + @"\SharedViews.config";
        }
    }
}
