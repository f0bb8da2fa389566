using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Autodesk.UIModel.Util
{
    /// <summary>
    /// Manage highlight states for menu and palette panel
    /// </summary>
    public class PanelHighlightStates
    {
        #region Static Fields
        private static PanelHighlightStates _Instance;
        #endregion

        #region Static Properties
        public static PanelHighlightStates Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new PanelHighlightStates();
                }
                return _Instance;
            }
        }
        #endregion


        #region Fields
        /// <summary>
        /// Keys are "dialog.control" strings from GenerateKey. Only keys already present here can
        /// change through RegisterClick.
        /// </summary>
        private Dictionary<string, bool> _PanelStates = new Dictionary<string, bool>();
        private string _CmdStateFolder = string.Empty;

        private bool _IsHighlightPPanel = false;
        
        // XML element and attribute mapping
        const string DialogControlNameProperty = "DialogNameControl";
        const string IsClickedProperty = "IsClicked";

        const string XML_FILE_NAME = "PanelHighlightStates.xml";
        const string XML_ROOT_NAME = "PanelHighlightStates";
        const string XML_CHILD_NAME = "PanelHighlightState";

        private XmlDocument _CmdStateXmlDoc;
        #endregion

        #region Public Properties
        /// <summary>
        /// Determine if non-panel command can be highlighted if some panel is highlighted
        /// </summary>
        public bool AutoHide { get; set; }

        /// <summary>
        /// AdUI are not highlighting non-panel command unless it's last command.... 
        /// Utilizing this property force highlighting on non-panel commands
        /// </summary>
        public bool IsHighlightPPanel
        {
            get => _IsHighlightPPanel;
            set
            {
                if (_IsHighlightPPanel != value)
                {
                    // Set to false will clear state 
                    _IsHighlightPPanel = value;

                    // Resets every key to false and saves. This leaves the file with no entries,
                    // since only true states are written.
                    if (value == false)
                    {
                        foreach (string key in _PanelStates.Keys.ToList())
                        {
                            _PanelStates[key] = false;
                        }

                        Persist();
                    }
                }
            }
        }

        /// <summary>
        /// Used to avoid _RegisterClick do anything during customization
        /// </summary>
        public bool Registering { get; set; } = true;
        #endregion


        #region Public Methods
        /// <summary>
        /// Generate string key using dialog name and control name.
        /// </summary>
        public static string GenerateKey(string dialogName, string controlName)
            => dialogName + "." + controlName;

        /// <summary>
        /// Initialize manager.
        /// </summary>
        /// <param name="cmdStateFolder">
        /// Folder that maintains panel states in xml. One should use 
        /// CmdPanelUtility.Helper.GetUIMCmdStateFolder to retrieve the folder
        /// </param>
        /// <param name="cmdInternalNames">
        /// InternalNames of all commands that will be managed by singleton
        /// </param>
        public static void Initialize(string cmdStateFolder, List<string> cmdInternalNames)
        {
            // Must come first, because the Instance getter creates _Instance and the loop below
            // uses _Instance directly.
            Instance._CmdStateFolder = cmdStateFolder;

            foreach (var cmd in cmdInternalNames)
            {
                // Default to not being clicked
                if (!_Instance._PanelStates.ContainsKey(cmd))
                {
                    _Instance._PanelStates.Add(cmd, false);
                }
            }

            // Runs after the defaults, so saved states override them, and keys found only in the
            // file are added. A malformed file throws XmlException out of Initialize.
            Instance.Load();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Load settings from XML at _CmdStateFolder
        /// </summary>
        private void Load()
        {
            // Without a folder nothing loads and _CmdStateXmlDoc stays null, which also makes
            // Persist do nothing.
            if (string.IsNullOrEmpty(_CmdStateFolder))
            {
                return;
            }
            var xmlFilePath = Path.Combine(_CmdStateFolder, XML_FILE_NAME);

            _CmdStateXmlDoc = new XmlDocument();

            // A missing file starts an empty document in memory. No file is created until Persist.
            if (!File.Exists(xmlFilePath))
            {
                var rootNode = _CmdStateXmlDoc.CreateElement(XML_ROOT_NAME);
                _CmdStateXmlDoc.AppendChild(rootNode);
            }
            else
            {
                _CmdStateXmlDoc.Load(xmlFilePath);
            }

            foreach (XmlElement child in _CmdStateXmlDoc.DocumentElement.ChildNodes)
            {
                string key = child.GetAttribute(DialogControlNameProperty);
                string cmdClicked = child.GetAttribute(IsClickedProperty);

                bool clicked = false;
                // Missing or unparsable IsClicked text leaves clicked false.
                bool.TryParse(cmdClicked, out clicked);

                _PanelStates[key] = clicked;
            }
        }

        /// <summary>
        /// Write states to hard drive
        /// </summary>
        private void Persist()
        {
            // Need not to call persist before load
            if (string.IsNullOrEmpty(_CmdStateFolder) || _CmdStateXmlDoc == null)
            {
                return;
            }

            if (!Directory.Exists(_CmdStateFolder))
            {
                Directory.CreateDirectory(_CmdStateFolder);
            }

            // The file is rebuilt from scratch on each save, and false states are omitted. On the
            // next Initialize those keys fall back to the false default.
            _CmdStateXmlDoc.DocumentElement.RemoveAll();
            foreach (var lifa in _PanelStates)
            {
                if (!lifa.Value)
                    continue;

                XmlElement newChildElement = _CmdStateXmlDoc.CreateElement(XML_CHILD_NAME);

                // DialogControlName
                newChildElement.SetAttribute(DialogControlNameProperty, lifa.Key);

                // IsClicked
                newChildElement.SetAttribute(IsClickedProperty, lifa.Value.ToString());

                _CmdStateXmlDoc.DocumentElement.AppendChild(newChildElement);
            }

            var xmlFilePath = Path.Combine(_CmdStateFolder, XML_FILE_NAME);

            _CmdStateXmlDoc.Save(xmlFilePath);
        }

        /// <summary>
        /// Register whether a panel is clicked or not
        /// </summary>
        /// <returns>
        /// if state has changed
        /// </returns>
        public bool RegisterClick(string dialogName, string controlName, bool isClicked)
        {
            // Tries "dialog.control" first, then ".control" with the dialog left empty, e.g.
            // "Dlg.Btn" then ".Btn". Unknown keys are ignored, and each real change is saved to
            // disk at once.
            if (AutoHide && Registering)
            {
                bool currentlyClicked = false;
                string key = GenerateKey(dialogName, controlName);
                bool foundDialog = _PanelStates.TryGetValue(key, out currentlyClicked);
                
                if (!foundDialog)
                {
                    key = GenerateKey("", controlName);
                    foundDialog = _PanelStates.TryGetValue(key, out currentlyClicked);
                }

                if (foundDialog && isClicked != currentlyClicked)
                {
                    _PanelStates[key] = isClicked;
                    Persist();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Did panel is being clicked
        /// </summary>
        public bool IsClicked(string dialogName, string controlName)
        {
            bool result = false;
            // Looks up only the exact "dialog.control" key, with no ".control" fallback. Always
            // reports false while AutoHide is off.
            if (AutoHide)
            {
                _PanelStates.TryGetValue(GenerateKey(dialogName, controlName), out result);
            }
            return result;
        }
        #endregion

        #region Constructors
        private PanelHighlightStates()
        {
            AutoHide = true;
        }
        #endregion
    }
}
