/*
 * Backs the main window through WPF data binding: it holds the CAD formats read from a folder, the
 * selected format, and two parallel property lists whose differences mark unsaved edits. The
 * constructor derives the default folder from the active design project of the shared server
 * object and registers the help topic. InitializeCADFormats then loads the format list through
 * LoadCADFormats and picks the entry to select, so it must run after construction, when FolderPath
 * is set. SelectFolderPath reloads the list from a folder the user chooses. IsDirty compares the
 * two property lists, and CopyProperties either discards edits or accepts them as the new
 * baseline.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace AnyCADPropertyMappingTool
{
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass literal strings, so a literal that no longer matches its property's name
        /// silently stops the bound view from updating.
        /// </summary>
        private void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        //Properties.
        public ObservableCollection<PropertyItem> ModifiedProperties { get; set; }

        /// <summary>
        /// Neither property list raises PropertyChanged when it is replaced, so bindings follow
        /// only changes made inside these collections.
        /// </summary>
        public ObservableCollection<PropertyItem> InitialProperties { get; set; }

        /// <summary>
        /// Starting with an empty list means the getter never returns null before a load. The
        /// constructor and LoadCADFormats replace it through the property so that the view is
        /// notified.
        /// </summary>
        private ObservableCollection<CADFormatItem> cadFormatItems = new ObservableCollection<CADFormatItem>();
        public ObservableCollection<CADFormatItem> CADFormatItems
        {
            get { return cadFormatItems; }
            set
            {
                cadFormatItems = value;
                OnPropertyChanged("CADFormatItems");
            }
        }

        private CADFormatItem selectedCADFormatItem;
        public CADFormatItem SelectedCADFormatItem
        {
            get
            {
                return selectedCADFormatItem;
            }
            set
            {
                selectedCADFormatItem = value;
                OnPropertyChanged("SelectedCADFormatItem");
            }
        }

        private PropertyItem selectedProperty;
        public PropertyItem SelectedProperty
        {
            get { return selectedProperty; }
            set
            {
                selectedProperty = value;
                OnPropertyChanged("SelectedProperty");
            }
        }

        /// <summary>
        /// Updated only by LoadCADFormats and InitializeCADFormats, not by the
        /// SelectedCADFormatItem setter, and it raises no change notification.
        /// </summary>
        public string FileName { get; set; }

        private string folderPath;
        public string FolderPath
        {
            get { return folderPath; } 
            set
            {
                folderPath = value;
                OnPropertyChanged("FolderPath");
            }
        }

        /// <summary>
        /// HELP_NAMESPACE and HELP_CONTEXT_ID go to both RegisterHelpContext and
        /// DisplayHelpContext, so the pair used to show help matches the pair registered with
        /// HELP_IDD.
        /// </summary>
        const string HELP_NAMESPACE = "AnyCADPropertyMappingTool";
        /// <summary>
        /// Appended to the design data path with no separator added. For example, C:\Work\ gives
        /// C:\Work\Import Properties.
        /// </summary>
        const string IMPORT_PROPERTIES = "Import Properties";

        // Help page.
        const string HELP_IDD = "AnyCADPropertyMappingTool_MainPage_Help";

        // Help context ID.
        const int HELP_CONTEXT_ID = 1;

        public MainWindowViewModel()
        {
            // The collections are created first so their getters never return null, even when the
            // calls that follow leave the folder unset.
            InitialProperties = new ObservableCollection<PropertyItem>();
            ModifiedProperties = new ObservableCollection<PropertyItem>();
            CADFormatItems = new ObservableCollection<CADFormatItem>();
            SelectedProperty = null;
            SelectedCADFormatItem = null;

            // This only sets FolderPath; no formats are loaded here.
            InitializeFolder();

            RegisterHelp();
        }

        private void InitializeFolder()
        {
            // Use the import folder in the model root. 
            if (null == ApprenticeSrvComponent.ApprenticeSrvComp)
            {
                // Without the shared server object there is no design project to ask, so the
                // folder is left null and no message is shown.
                this.FolderPath = null;
                return;
            }

            // Any exception while reading the active project's path is swallowed, which leaves
            // FolderPath at its previous value (null when called from the constructor).
            try
            {
                string modelRootFolder = ApprenticeSrvComponent.ApprenticeSrvComp.DesignProjectManager.ActiveDesignProject.DesignDataPath;
                this.FolderPath = modelRootFolder + IMPORT_PROPERTIES;
            }
            catch { }
        }

        /// <summary>
        /// Returns false when LoadCADFormats fails, after that method has shown its message.
        /// Otherwise it selects the format that FileOperation.FormatMap gives for
        /// specfiedFormatKey. It falls back to the first item when the key is empty, cannot be
        /// resolved, or names a format that is not in the list.
        /// </summary>
        public bool InitializeCADFormats(String specfiedFormatKey)
        {
            // Load all the cad formats.
            if (false == LoadCADFormats(folderPath))
            {
                return false;
            }

            // Index 0 is valid here because LoadCADFormats returns true only for a non-empty list.
            int selectedIndex = 0;

            //Select the specified format instead of first one
            if (specfiedFormatKey != String.Empty)
            {
                string cadFormat = null;
                try
                {
                    cadFormat = FileOperation.FormatMap[specfiedFormatKey];
                }
                catch { cadFormat = null; }

                if (cadFormat != null)
                {
                    for (int i = 0; i < CADFormatItems.Count; i++)
                    {
                        // Both sides are upper-cased, so the match ignores case, and the first
                        // match wins. For example, a mapped value of abc selects an item whose
                        // CADFormat is ABC.
                        if (CADFormatItems[i].CADFormat.ToUpper().Equals(cadFormat.ToUpper()))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                }
            }

            // This overrides the first-item selection that LoadCADFormats already made, and
            // FileName follows the new selection.
            this.SelectedCADFormatItem = CADFormatItems[selectedIndex];
            this.FileName = SelectedCADFormatItem.CADFilePath;
            return true;
        }

        // Initializes all the registered CAD format list. Returns true if it succeeded, 
        // else returns false.
        private bool LoadCADFormats(String path)
        {
            // Create the CAD format items.
            ObservableCollection<CADFormatItem> itemsFromFile = FileOperation.GetCADFormatItems(path);

            // Check for possible problems.
            if (itemsFromFile == null)
            {
                // Display a message saying the folder doesn't exist.
                MessageBox.Show(String.Format(Application.Current.FindResource("FolderNotExistErrorMessage").ToString(),
                                               path),
                                Application.Current.FindResource("FolderNotExistErrorTitle").ToString(),
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                return false;
            }

            // An existing folder with no format entries also counts as a failure, which keeps
            // CADFormatItems[0] valid after every true result.
            if (itemsFromFile.Count == 0)
            {
                // Display a message warning that the folder listed is incomplete.
                MessageBox.Show(Application.Current.FindResource("IncompleteFolderWarningMsg").ToString(),
                                Application.Current.FindResource("IncompleteFolderWarningTitle").ToString(),
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                return false;
            }

            // The list, selection and FileName are replaced only after both checks pass, so a
            // failed load keeps the previous values.
            this.CADFormatItems = itemsFromFile;
            this.SelectedCADFormatItem = CADFormatItems[0];
            this.FileName = SelectedCADFormatItem.CADFilePath;
            return true;
        }

        /// <summary>
        /// Change the language by switching resource string dictionary.
        /// </summary>
        /// <param name="specifiedLanguage"></param>
        public void InitializeLanguage(String specifiedLanguage)
        {
            // The registry language is the default, and a non-empty argument overrides it. A null
            // argument is not equal to string.Empty, so it would be used as the language.
            string newLanguageString = RegistryOperation.GetCurrentLanguage();
            if (specifiedLanguage != string.Empty)
            {
                newLanguageString = specifiedLanguage;
            }

            // Copy the merged dictionaries.
            List<ResourceDictionary> mergedDictionaries = new List<ResourceDictionary>();
            // This snapshot is searched below before the live collection is changed.
            foreach (ResourceDictionary resource in Application.Current.Resources.MergedDictionaries)
            {
                mergedDictionaries.Add(resource);
            }

            // Get uri for new language.
            String uri = string.Format(Properties.Resources.LanguageFileNameTemplate, newLanguageString);

            // Find the dictionary already loaded for this language.
            ResourceDictionary languageResource = null;
            foreach (ResourceDictionary resource in mergedDictionaries)
            {
                // Exact, case-sensitive match on the Source string. There is no break, so when
                // several dictionaries match, the last one is moved.
                if (resource.Source.OriginalString.Equals(uri))
                {
                    languageResource = resource;
                }
            }

            // Move the loaded dictionary to the end so it takes precedence.
            if (languageResource != null)
            {
                // WPF resolves keys from the last merged dictionary backwards. Re-adding an
                // already loaded language at the end therefore makes its strings win without
                // loading the file again.
                Application.Current.Resources.MergedDictionaries.Remove(
                    languageResource);
                Application.Current.Resources.MergedDictionaries.Add(languageResource);
                return;
            }

            // Create new resource dictionary.
            languageResource = new ResourceDictionary();
            try
            {
                // Setting Source loads the dictionary. If that throws, the catch skips the Add and
                // the previous language stays active.
                languageResource.Source = new Uri(uri, UriKind.Relative);

                // Switch localization data.
                Application.Current.Resources.MergedDictionaries.Add(languageResource);
            }
            catch (Exception) { }
        }

        public bool IsDirty()
        {
            // Each modified item is compared with each initial item, and items are paired by
            // InventorProperty. Only a pair with the same key and different AnyCADPropertyText
            // counts. For example, initial A=x with modified A=y returns true, while a modified B
            // with no initial B is ignored.
            foreach (PropertyItem modifiedProperty in this.ModifiedProperties)
            {
                foreach (PropertyItem initialProperty in this.InitialProperties)
                {
                    if (initialProperty.InventorProperty.Equals(modifiedProperty.InventorProperty) &&
                        false == initialProperty.AnyCADPropertyText.Equals(modifiedProperty.AnyCADPropertyText))
                    {
                        return true;
                    }
                }
            }

            // None of modified properties are different from ones.
            return false;
        }

        public void CopyProperties(bool bFromInitial)
        {
            // true discards edits by refilling ModifiedProperties from InitialProperties. false
            // makes the current edits the new baseline, so the next IsDirty compares against them.
            if (bFromInitial)
            {
                this.ModifiedProperties.Clear();
                foreach (PropertyItem modifiedProperty in InitialProperties) 
                {
                    PropertyItem copyPropertyModified = new PropertyItem();
                    // The list receives each item's Clone result rather than the item itself.
                    copyPropertyModified = (PropertyItem) modifiedProperty.Clone();
                    this.ModifiedProperties.Add(copyPropertyModified);
                }
            }
            else
            {
                this.InitialProperties.Clear();
                foreach (PropertyItem initialProperty in ModifiedProperties) 
                {
                    PropertyItem copyPropertyInitial = new PropertyItem();
                    copyPropertyInitial = (PropertyItem) initialProperty.Clone();
                    this.InitialProperties.Add(copyPropertyInitial);
                }
            }
        }

        public void SelectFolderPath()
        {
            var dialog = new FolderBrowserDialog();
            dialog.Description = Application.Current.FindResource("BrowseDescription").ToString();
            // The && short-circuits, so formats are loaded only after OK. FolderPath changes only
            // when that load succeeds; a failed load shows its message and keeps the old folder
            // and list.
            if (dialog.ShowDialog() == DialogResult.OK && LoadCADFormats(dialog.SelectedPath))
            {
                this.FolderPath = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Display the help page
        /// </summary>
        public void InvokeHelp()
        {
            // A null server object throws on the HelpManager access. That failure, like any other
            // here, is swallowed, so the help request then does nothing.
            try
            {
                InventorApprentice.HelpManager helpManager;
                helpManager = ApprenticeSrvComponent.ApprenticeSrvComp.HelpManager;
                if (helpManager != null)
                {
                    helpManager.DisplayHelpContext(HELP_NAMESPACE, HELP_CONTEXT_ID);
                }
            }
            catch { }
        }

        /// <summary>
        /// Register Help context and namespace
        /// </summary>
        private void RegisterHelp()
        {
            // Runs from the constructor, and its failures are swallowed, so a missing server
            // object does not stop the view model from being created.
            try
            {
                InventorApprentice.HelpManager helpManager;
                helpManager = ApprenticeSrvComponent.ApprenticeSrvComp.HelpManager;
                if (helpManager != null)
                {
                    helpManager.RegisterHelpContext(HELP_NAMESPACE, HELP_CONTEXT_ID, HELP_IDD);
                }
            }
            catch { }
        }

    }
}
