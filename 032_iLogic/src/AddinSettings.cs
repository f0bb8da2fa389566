/*
 * Holds the add-in's settings. Most of them live on a shared options manager: each setter changes
 * its Options object in place and then persists it with Save. The current external rule directory
 * is kept in the per-user application settings instead. Changing the external rule directories or
 * filenames also queues a refresh of the external rule tree on a captured synchronization context.
 * That context stays null until UpdateSynchronizationContext is called, so refreshes are skipped
 * before then. Changing the directories also raises ExternalRuleDirsChanged.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Common.Utility;
using iLogic.ExternalRules;
using System.Threading;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Common;
using iLogic.ConfigurationOptions;

namespace iLogic
{
    internal class AddinSettings : Autodesk.iLogic.Core.CommonSettings
    {
        private readonly OptionsManager<ShareableOptions> shareableOptionsManager;
        /// <summary>
        /// Set only by UpdateSynchronizationContext. While it is null, UpdateExternalRuleTree posts
        /// nothing.
        /// </summary>
        private SynchronizationContext synchronizationContext;

        /// <summary>
        /// Kept only in memory and not in the shared options, so each new instance starts with it
        /// true.
        /// </summary>
        public bool RulesOnEventsEnabled { get; set; } = true;

        internal AddinSettings(OptionsManager<ShareableOptions> shareableOptionsManager)
        {
            this.shareableOptionsManager = shareableOptionsManager;
        }

        internal void UpdateSynchronizationContext()
        {
            synchronizationContext = SynchronizationContextUtil.UsefulSynchronizationContext;
        }

        private void UpdateExternalRuleTree()
        {
            // The field is read once into a local, so the null check and the Post call use the
            // same context. Post queues the refresh rather than running it on the caller's thread.
            var syncContext = synchronizationContext;
            syncContext?.Post(o => { ExternalRuleTree.Refresh(); }, null);
        }

        public string AddinPath
        {
            get
            {
                return shareableOptionsManager.Options.AddinPath;
            }
            set
            {
                shareableOptionsManager.Options.AddinPath = value;
                shareableOptionsManager.Save();
            }
        }
        public IList<string> ExternalRuleDirs
        {
            get
            {
                return shareableOptionsManager.Options.ExternalRuleDirectories;
            }
            set
            {
                // Replaces the contents of the existing list rather than the list itself. A null
                // value leaves the list empty and still saves, queues the tree refresh and raises
                // the change event, in that order.
                var options = shareableOptionsManager.Options;
                options.ExternalRuleDirectories.Clear();
                if(value != null)
                {
                    foreach(var entry in value)
                    {
                        options.ExternalRuleDirectories.Add(entry);
                    }
                }
                shareableOptionsManager.Save();
                UpdateExternalRuleTree();
                OnExternalRuleDirsChanged();
            }
        }

        public event EventHandler ExternalRuleDirsChanged;
        public void OnExternalRuleDirsChanged()
        {
            ExternalRuleDirsChanged?.Invoke(this, EventArgs.Empty);
        }

        public IList<string> ExternalRuleFilenames
        {
            get
            {
                return shareableOptionsManager.Options.ExternalRuleFilenames;
            }
            set
            {
                var options = shareableOptionsManager.Options;
                options.ExternalRuleFilenames.Clear();
                // Unlike the directories setter, null returns right after clearing, so the emptied
                // list is neither saved nor followed by a tree refresh.
                if (value == null) { return; }

                foreach (var entry in value)
                {
                    options.ExternalRuleFilenames.Add(entry);
                }
                // Here the refresh is queued before saving, and no change event is raised.
                UpdateExternalRuleTree();
                shareableOptionsManager.Save();
            }
        }

        public string ExternalRuleDefaultExtension
        {
            get
            {
                return shareableOptionsManager.Options.ExternalRuleDefaultExtension;
            }
            set
            {
                shareableOptionsManager.Options.ExternalRuleDefaultExtension = value;
                shareableOptionsManager.Save();
            }
        }

        public RulesOnEventsFilter RulesOnEventsFilter
        {
            get
            {
                return shareableOptionsManager.Options.RulesOnEventsFilter;
            }
            set
            {
                shareableOptionsManager.Options.RulesOnEventsFilter = value;
                shareableOptionsManager.Save();
            }
        }

        public bool RuleInspectionEnabled
        {
            get
            {
                return shareableOptionsManager.Options.RuleSecurityInspectionEnabled;
            }
            set
            {
                shareableOptionsManager.Options.RuleSecurityInspectionEnabled = value;
                shareableOptionsManager.Save();
            }
        }

        public string ExternalRuleCurrentDir
        {
            get
            {
                // Read from Properties.Settings.Default rather than the shared options. The setter
                // does not call Save on those settings.
                return Properties.Settings.Default.ExternalRuleCurrentDir;
            }
            set
            {
                Properties.Settings.Default.ExternalRuleCurrentDir = value;
            }
        }

        public ExcelEngine ExcelEngine 
        {
            get
            {
                return shareableOptionsManager.Options.ExcelEngine;
            }
            set 
            {
                shareableOptionsManager.Options.ExcelEngine = value;
                shareableOptionsManager.Save();
            } 
        }
    }
}
