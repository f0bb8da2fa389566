/*
 * Keeps one Inventor button definition per global form, keyed case-insensitively by form name, and
 * launches the form when its button runs. The lazily created singleton creates a directory
 * watcher, loads theme defaults and subscribes to form-storage and icon-file events.
 * CreateCommands builds the buttons once from the stored form names. After that,
 * OnFormsListChanged reconciles the map with the current names, and each icon event refreshes one
 * button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilderCore.Storage;
using iLogic.ExternalRules;
using iLogic.Resources;
using Inventor;
using MyResources = iLogic.My.Resources;
using stdole;
using Autodesk.InventorAddins.Common;
using Core = Autodesk.iLogic.Core;
using Path = System.IO.Path;

namespace iLogic.CustomButtonDefinition
{
    internal partial class GlobalFormsButtonManager
    {
        private static GlobalFormsButtonManager _instance;

        private bool _doneCreate;
        /// <summary>
        /// Supplies CurrentRootPath, the folder where form icon files are looked for.
        /// </summary>
        private readonly UiBuilderConnect.GlobalFormsDirectoryWatcher _globalFormsDirectoryWatcher;

        internal static GlobalFormsButtonManager Instance => _instance ?? (_instance = new GlobalFormsButtonManager());


        private readonly Dictionary<string, ButtonDefinitionWithRootPath> _buttonDefinitionMap =
            new Dictionary<string, ButtonDefinitionWithRootPath>(StringComparer.OrdinalIgnoreCase);

        private IPictureDisp _defaultSmallIcon;
        private IPictureDisp _defaultLargeIcon;

        private GlobalFormsButtonManager()
        {
            _globalFormsDirectoryWatcher = new UiBuilderConnect.GlobalFormsDirectoryWatcher();
            SetDefaultIcons();

            Core.UiBuilderStorage.GlobalFormsEvents.FormRemoved += OnFormRemoved;
            Core.UiBuilderStorage.GlobalFormsEvents.FormsListChanged += OnFormsListChanged;

            ButtonIconFilesEvents.FormsInstance.IconFileAdded += OnIconFileChange;
            ButtonIconFilesEvents.FormsInstance.IconFileRemoved += OnIconFileChange;
            ButtonIconFilesEvents.FormsInstance.IconFileModified += OnIconFileChange;
        }

        internal void CreateCommands()
        {
            if (_doneCreate)
            {
                return;
            }

            // Reads form names from storage; _doneCreate prevents a second build.
            UiStorage storage = new Core.UiBuilderStorage.UiFileStorage(StandardAddInServer.Instance.Application);
            CreateCommands(storage.FormNames);

            _doneCreate = true;
        }

        private void CreateCommands(ICollection<string> formNames)
        {
            foreach (var formName in formNames)
            {
                CreateFormCommand(formName);
            }
        }

        private string CurrentRootPath => _globalFormsDirectoryWatcher.DirectoryPath;

        private void SetDefaultIcons()
        {
            if (!ThemeState.IsDarkTheme)
            {
                _defaultSmallIcon = PictureDispConverter.ToIPictureDisp(LightImages.INV_iLogic_Form_16__Light_BG_);
                _defaultLargeIcon = PictureDispConverter.ToIPictureDisp(LightImages.INV_iLogic_Form_32__Light_BG_);
                return;
            }

            _defaultSmallIcon = PictureDispConverter.ToIPictureDisp(DarkImages.INV_iLogic_Form_16__Dark_BG_);
            _defaultLargeIcon = PictureDispConverter.ToIPictureDisp(DarkImages.INV_iLogic_Form_32__Dark_BG_);
        }

        /// <summary>
        /// Looks up icons under the watcher's current directory rather than the entry's stored
        /// RootPath. In the dark theme, form Bracket in C:\F probes C:\F\Bracket.dark.small.png
        /// first and then its fallbacks.
        /// </summary>
        private SmallAndLargeIcons GetIcons(string formName)
        {
            var smallIcon = _defaultSmallIcon;
            var largeIcon = _defaultLargeIcon;

            var icons = ButtonIconLoader.GetAssociatedIcons(Path.Combine(CurrentRootPath, formName), ThemeState.IsDarkTheme);
            if (icons.SmallIcon != null)
            {
                smallIcon = icons.SmallIcon;
            }

            if (icons.LargeIcon != null)
            {
                largeIcon = icons.LargeIcon;
            }

            return new SmallAndLargeIcons(smallIcon, largeIcon);
        }

        /// <summary>
        /// Defaults are reloaded first so that buttons without custom icons follow the theme.
        /// </summary>
        internal void UpdateAllIcons()
        {
            SetDefaultIcons();

            foreach (var formName in _buttonDefinitionMap.Keys)
            {
                UpdateButtonIcons(formName);
            }
        }

        private void UpdateButtonIcons(string formName)
        {
            if (_buttonDefinitionMap.TryGetValue(formName, out var info))
            {
                var icons = GetIcons(formName);
                ButtonManagerUtils.UpdateButtonIcons(info.ButtonDefinition, icons);
            }
        }

        private void OnFormsListChanged(object sender, Core.UiBuilderStorage.FormsListEventArgs e)
        {
            var formNames = new HashSet<string>(new Core.UiBuilderStorage.UiFileStorage(StandardAddInServer.Instance.Application).FormNames, StringComparer.OrdinalIgnoreCase);
            // The watcher is reset before existing entries take CurrentRootPath below, so
            // re-rooted entries receive the new directory.
            if (e.DirectoryChanged || !_globalFormsDirectoryWatcher.RaisingEvents)
            {
                _globalFormsDirectoryWatcher.ResetDirectoryPath();
            }

            // New names get buttons; on a directory change, existing entries are re-rooted and
            // their icons reloaded.
            foreach (var formName in formNames)
            {
                if (!_buttonDefinitionMap.ContainsKey(formName))
                {
                    CreateFormCommand(formName);
                    continue;
                }

                if (e.DirectoryChanged)
                {
                    _buttonDefinitionMap[formName].RootPath = CurrentRootPath;
                    UpdateButtonIcons(formName);
                }
            }

            // find deletes
            var deleted = new List<string>();
            // Names no longer in storage are collected first, because deleting alters the map
            // being enumerated.
            foreach (var formName in _buttonDefinitionMap.Keys)
            {
                if (!formNames.Contains(formName))
                {
                    deleted.Add(formName);
                }
            }

            foreach (var formName in deleted)
            {
                DeleteFormCommand(formName);
            }
        }

        private void OnFormRemoved(object sender, Core.UiBuilderStorage.FormEventArgs e)
        {
            DeleteFormCommand(e.Name);
        }

        /// <summary>
        /// Only the icon's file name is used, and unmatched icons are ignored.
        /// </summary>
        private void OnIconFileChange(object sender, FileWatcherEventArgs e)
        {
            var formName = FindFormName(e.Path);
            if (formName != null)
            {
                UpdateButtonIcons(formName);
            }
        }

        /// <summary>
        /// Deletes the Inventor definition and then the map entry; unknown names are ignored.
        /// </summary>
        private void DeleteFormCommand(string formName)
        {
            if (_buttonDefinitionMap.TryGetValue(formName, out var info))
            {
                info.ButtonDefinition.Delete();
                _buttonDefinitionMap.Remove(formName);
            }
        }

        /// <summary>
        /// Returns the first form whose name plus a theme and size suffix equals the icon's base
        /// name, whatever folder the icon is in.
        /// </summary>
        private string FindFormName(string iconName)
        {
            foreach (var formName in _buttonDefinitionMap.Keys)
            {
                var iconFileNameNoExtension = Path.GetFileNameWithoutExtension(iconName);
                if (ButtonIconLoader.MatchesFileName(formName, iconFileNameNoExtension))
                {
                    return formName;
                }
            }

            return null;
        }

        /// <summary>
        /// Shows a warning and stops if the form specification is missing. Otherwise it loads the
        /// specification and shows the form bound to the active edit document.
        /// </summary>
        private void LaunchForm(string formName)
        {
            var document = ButtonManagerUtils.GetActiveEditDocument();
            var app = StandardAddInServer.Instance.Application;
            UiStorage storage = new Core.UiBuilderStorage.UiFileStorage(app);
            if (!storage.FormSpecificationExists(formName))
            {
                MessageUtil.ShowWarningMessage(string.Format(CultureInfo.CurrentCulture, MyResources.ExceptionMsgs.CouldNotFindForm, string.Empty, formName));
                return;
            }

            var formSpec = storage.LoadFormSpecification(formName);
            var connect = new UiBuilderConnect.InventorDocumentConnector(document, app);
            connect.ShowForm(formSpec, storage);
        }
    }
}
