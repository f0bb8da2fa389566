/*
 * Reads and writes the add-in folder and the external rule folder list on the central object's
 * CommonSettings, throwing when no settings have been handed in, and empties the central object's
 * external rules whenever the folder list is replaced.
 */
namespace Autodesk.iLogic.Core.Automation
{
    using System.Linq;
    using Autodesk.iLogic.Interfaces;

    /// <summary>The add-in folder and the external rule folders, read from and written to the add-in's options.</summary>
    public class AutomationFileOptions : iLogicFileOptions
    {
        private readonly iLogicCentral m_central;

        internal AutomationFileOptions(iLogicCentral central)
        {
            m_central = central;
        }

        private CommonSettings Settings => m_central.CommonSettings ?? throw new System.InvalidOperationException("The add-in has given the core no options.");

        public string AddinDirectory { get => Settings.AddinPath; set => Settings.AddinPath = value; }

        public string[] ExternalRuleDirectories
        {
            // ToArray builds a new array, so edits to the returned array do not reach the
            // settings.
            get => Settings.ExternalRuleDirs.ToArray();
            set
            {
                // A null array makes ToList throw before the settings or external rules change.
                Settings.ExternalRuleDirs = value.ToList();
                m_central.ExternalRules.Clear();
            }
        }
    }
}
