using System;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Interfaces;
using iLogic.ExternalRules;
using Inventor;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace iLogic.ConfigurationOptions
{
    /// <summary>
    ///     Shared options are from iLogic users that may be put in a shared location and all
    ///     users would use them.
    /// </summary>
    [Serializable]
    public class ShareableOptions : BaseOptions
    {
        [XmlIgnore]
        internal const string Filename = "iLogicOptions.xml";
        /// <summary>
        /// True only while WriteToInventor runs; ReadFromInventor returns early while it is set.
        /// </summary>
        [XmlIgnore]
        bool IsWritingOptionsToInventor;

        /// <summary>
        /// Both lists are null after plain construction. They must be set (CreateDefault uses empty
        /// lists) before ReadFromInventor, WriteToInventor or Copy, which all enumerate them.
        /// </summary>
        public List<string> ExternalRuleDirectories { get; set; }
        public List<string> ExternalRuleFilenames { get; set; }
        public string ExternalRuleDefaultExtension { get; set; }
        public string CustomAddinPath { get; set; }
        public RulesOnEventsFilter RulesOnEventsFilter { get; set; }
        /// <summary>
        /// Initializers also apply on XML deserialization when the element is missing from the
        /// file.
        /// </summary>
        public bool RuleSecurityInspectionEnabled { get; set; }  = true;
        public ExcelEngine ExcelEngine { get; set; } = ExcelEngine.SystemExcelEngine;

        #region "Inventor Integration - Read and Write options

        public override void ReadFromInventor()
        {
            // don't read back the values we're writing to Inventor; It results in the external
            // rule list refreshing while the ExternalRuleEditForm is open, with how I've implemented
            // that form (user clicks OK without cancelling).  And, as designed, the given external rules
            // form should not refresh while displayed (that would make accepting or canceling changes in external
            // rule editing more difficult to manage and keep synced).  Not refreshing while reading data back from
            // Inventor is a decent mitigation that does not sacrifice the design
            // or the desired advantages for data sync.
            if (IsWritingOptionsToInventor)
                return;

            iLogicOptions iLogicOptions = StandardAddInServer.Instance.Application.iLogicOptions;

            // Important!  Make copies of the arrays before reading.  ExternalRuleOptionsControl checks against prior values and the
            //                          reading of the new values occurs directly over the references/property value (on obj references), hence any
            //                                  old reference to the prior values array updates with the overwriting...
            //                                                  so then the new array includes all the values of the old in addition to any modifications.

            List<string> newRuleDirs = new List<string>((string[])iLogicOptions.ExternalRuleDirectories);
            // The comparison is order-sensitive: the same directories in a different order count
            // as a change.
            bool dirsAreSame = newRuleDirs.SequenceEqual(ExternalRuleDirectories);
            List<string> newFilenames = new List<string>((string[])iLogicOptions.ExternalRuleFileNames);
            bool filenamesAreSame = newFilenames.SequenceEqual(ExternalRuleFilenames);
            // The rule tree is refreshed only when either list changed; listeners are told about
            // directory changes only when the directories differ.
            if (!dirsAreSame || !filenamesAreSame)
            {
                ExternalRuleDirectories = newRuleDirs;
                ExternalRuleFilenames = newFilenames;

                // Refresh rules list to show any new rules resulting from options change
                ExternalRuleTree.Refresh();
                
                if (!dirsAreSame)
                    Autodesk.iLogic.Core.iLogicCentral.Instance.CommonSettings?.OnExternalRuleDirsChanged();
            }
            ExternalRuleDefaultExtension = iLogicOptions.ExternalRuleDefaultExtension;
            string newIlogicAddinPath = iLogicOptions.CustomAddInDirectory;
            // The add-in path is pushed to iLogicDirectories and the domain manager only when it
            // actually changes.
            if (newIlogicAddinPath != CustomAddinPath)
            {
                CustomAddinPath = newIlogicAddinPath;
                iLogicDirectories.AddinPath = newIlogicAddinPath;
                StandardAddInServer.Instance.DomainManager.SetAddinPath(iLogicDirectories.AddinPath);
            }
            RulesOnEventsFilter = GetRulesOnEventsFilter(iLogicOptions.EventTriggersFilter);
            // This holds Inventor's current value; cached rule assemblies are cleared only when
            // Inventor has inspection on and this object had it off.
            bool oldRuleSecuritySetting = iLogicOptions.EnableRuleSecurityInspection;
            if (oldRuleSecuritySetting && !RuleSecurityInspectionEnabled)
            {
                // clear assemblies in the internal iLogic cache as they may be dirty, e.g. if last enabled,
                // user had modified their rule from its last enabled check
                iLogicCentral.Instance.ClearLoadedRuleAssemblies();
            }
            RuleSecurityInspectionEnabled = oldRuleSecuritySetting;            
            // Any engine type other than the system type maps to MicrosoftExcel.
            ExcelEngine = iLogicOptions.ExcelEngineType == iLogicExcelEngineTypeEnum.kExcelEngineSystemType
                ? ExcelEngine.SystemExcelEngine
                : ExcelEngine.MicrosoftExcel;
        }

        public override void WriteToInventor()
        {
            // The finally block clears the flag even when a write throws, so later reads are not
            // blocked.
            IsWritingOptionsToInventor = true;
            try
            {
                iLogicOptions iLogicOptions = StandardAddInServer.Instance.Application.iLogicOptions;
                iLogicOptions.ExternalRuleDirectories = ExternalRuleDirectories.ToArray();
                iLogicOptions.ExternalRuleFileNames = ExternalRuleFilenames.ToArray();
                iLogicOptions.ExternalRuleDefaultExtension = ExternalRuleDefaultExtension;
                iLogicOptions.CustomAddInDirectory = CustomAddinPath;
                iLogicOptions.EventTriggersFilter = GetEventTriggersFilter(RulesOnEventsFilter);
                iLogicOptions.EnableRuleSecurityInspection = RuleSecurityInspectionEnabled;
                iLogicOptions.ExcelEngineType = ExcelEngine == ExcelEngine.SystemExcelEngine
                    ? iLogicExcelEngineTypeEnum.kExcelEngineSystemType
                    : iLogicExcelEngineTypeEnum.kExcelEngineExcelType;
            }
            finally
            {
                IsWritingOptionsToInventor = false;
            }
        }
        #endregion


        #region Public methods
        /// <summary>
        /// CustomAddinPath stays null, which means the default path, and RulesOnEventsFilter takes
        /// the enum's default value.
        /// </summary>
        public static ShareableOptions CreateDefault()
        {
            return new ShareableOptions
            {
                ExternalRuleDirectories = new List<string>(),
                ExternalRuleFilenames = new List<string>(),
                ExternalRuleDefaultExtension = ExternalRuleFinder.DefaultExtension
            };
        }

        /// <summary>
        /// Both lists get new instances, so editing the copy's lists leaves this object unchanged.
        /// </summary>
        internal ShareableOptions Copy()
        {
            return new ShareableOptions
            {
                CustomAddinPath = CustomAddinPath,
                ExcelEngine = ExcelEngine,
                ExternalRuleDefaultExtension = ExternalRuleDefaultExtension,
                ExternalRuleDirectories = new List<string>(ExternalRuleDirectories),
                ExternalRuleFilenames = new List<string>(ExternalRuleFilenames),
                RuleSecurityInspectionEnabled = RuleSecurityInspectionEnabled,
                RulesOnEventsFilter = RulesOnEventsFilter
            };
        }

        /// <summary>
        /// Not serialized, because it is derived from CustomAddinPath, which is what gets stored.
        /// </summary>
        [XmlIgnore]
        public string AddinPath
        {
            get
            {
                return iLogicDirectories.GetExplicitAddinPath(CustomAddinPath);
            }
            set
            {
                // A blank value means the default path, which is stored as an empty string.
                if (string.IsNullOrWhiteSpace(value))
                {
                    CustomAddinPath = string.Empty;
                    return;
                }

                // The comparison uses the full path, but a non-default value is stored exactly as
                // given. GetFullPath throws on malformed paths.
                CustomAddinPath = !PathUtilities.PathsAreEqual(Path.GetFullPath(value), iLogicDirectories.DefaultAddinPath) 
                    ? value 
                    : string.Empty; // always store the special default as an empty string
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Unknown values map to AllowAll; GetRulesOnEventsFilter does the same in the other
        /// direction.
        /// </summary>
        static Inventor.iLogicEventTriggersFilterEnum GetEventTriggersFilter(RulesOnEventsFilter filter)
        {
            switch (filter)
            {
                case RulesOnEventsFilter.AllowAll:
                    return Inventor.iLogicEventTriggersFilterEnum.kiLogicFilterAllowAll;

                case RulesOnEventsFilter.AllowOnlyAIE:
                    return Inventor.iLogicEventTriggersFilterEnum.kiLogicFilterAllowOnlyAIE;

                case RulesOnEventsFilter.AllowOnlyiLogicReservedNameAIE:
                    return Inventor.iLogicEventTriggersFilterEnum.kiLogicFilterAllowOnlyiLogicReservedNameAIE;

                default:
                    return Inventor.iLogicEventTriggersFilterEnum.kiLogicFilterAllowAll;
            }
        }

        static RulesOnEventsFilter GetRulesOnEventsFilter(Inventor.iLogicEventTriggersFilterEnum filter)
        {
            switch (filter)
            {
                case Inventor.iLogicEventTriggersFilterEnum.kiLogicFilterAllowAll:
                    return RulesOnEventsFilter.AllowAll;

                case Inventor.iLogicEventTriggersFilterEnum.kiLogicFilterAllowOnlyAIE:
                    return RulesOnEventsFilter.AllowOnlyAIE;

                case Inventor.iLogicEventTriggersFilterEnum.kiLogicFilterAllowOnlyiLogicReservedNameAIE:
                    return RulesOnEventsFilter.AllowOnlyiLogicReservedNameAIE;

                default:
                    return RulesOnEventsFilter.AllowAll;
            }
        }
        #endregion
    }
}
