/*
 * Tracks, for each command internal name, whether the command has been launched, and stores these
 * flags in an XML file in a given folder. A single lazily created instance is used. Initialize
 * sets the folder, seeds every given name as not launched, then calls Load to merge in flags from
 * the file. Register and Clear change flags and immediately rewrite the whole file through
 * Persist. Persist depends on the XML document that Load creates, so nothing is saved until Load
 * has run with a folder set.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class HighlightNewCmdStates
    {
        private static HighlightNewCmdStates _Instance;
        private const string XML_FILE_NAME      = "HighlightNewCmdStates.xml";
        private const string XML_ROOT_NAME      = "HighlightNewCmdStates";
        private const string XML_CHILD_NAME     = "HighlightNewCmdState";

        // Key: internalName(string)
        // Value: HighlightNewCmdState
        private Dictionary<string, HighlightNewCmdState> _CmdStates = new Dictionary<string, HighlightNewCmdState>();
        private string _CmdStateFolder = string.Empty;
        /// <summary>
        /// Created by Load and reused by Persist as the container whose root element is rebuilt on
        /// each save.
        /// </summary>
        private XmlDocument _CmdStateXmlDoc;

        public static HighlightNewCmdStates Instance
        {
            get
            {
                // Created lazily without locking; all callers share this one instance.
                if (_Instance == null)
                {
                    _Instance = new HighlightNewCmdStates();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Call this once at launch time first
        /// </summary>
        /// <param name="cmdStateFolder">the folder for storing the persist file</param>
        /// <param name="cmdInternalNames">command internalNames will be inputed in the dictionary and initialize as not launched</param>
        public static bool Initialize(string cmdStateFolder, string[] cmdInternalNames )
        {
            // Order matters: the folder must be set before Load reads the file, and names are
            // seeded first so that Load can overwrite their default false with saved flags.
            Instance._CmdStateFolder = cmdStateFolder;
            Instance.BuildCmdStates(cmdInternalNames);
            Instance.Load();
            return true;
        }

        private HighlightNewCmdStates()
        {
        }

        private void BuildCmdStates(string[] cmdInternalNames)
        {
            foreach ( string cmdInternalName in cmdInternalNames)
            {
                AddCmdStates(cmdInternalName);
            }
        }

        /// <summary>
        /// Duplicates are ignored, so an existing state keeps its launched flag.
        /// </summary>
        public void AddCmdStates(string cmdInternalName)
        {
            //Add any not existed commands
            if (!_CmdStates.ContainsKey(cmdInternalName))
            {
                _CmdStates.Add(cmdInternalName, new HighlightNewCmdState(cmdInternalName));
            }
        }
        
        public void Load()
        {
            // Without a folder nothing is read and _CmdStateXmlDoc stays null, which also stops
            // Persist from saving.
            if (string.IsNullOrEmpty(_CmdStateFolder))
            {
                return;
            }
            string cmdStateFilePath = Path.Combine(_CmdStateFolder, XML_FILE_NAME);
            try
            {
                // Any exception while reading or applying the file is caught and ignored, and
                // states applied up to that point stay in place.
                _CmdStateXmlDoc = new XmlDocument();
                if (!File.Exists(cmdStateFilePath))
                {
                    // When no file exists yet, an empty root is built in memory so Persist has an
                    // element to fill.
                    XmlElement root = _CmdStateXmlDoc.CreateElement(XML_ROOT_NAME);
                    _CmdStateXmlDoc.AppendChild(root);
                }
                else
                {
                    _CmdStateXmlDoc.Load(cmdStateFilePath);
                }

                // iterate through all the nodes
                foreach (XmlElement childElem in _CmdStateXmlDoc.DocumentElement.ChildNodes)
                {
                    string internalName = childElem.GetAttribute(HighlightNewCmdState.InternalNamePropertyName);
                    string isLaunchedStr = childElem.GetAttribute(HighlightNewCmdState.IsLaunchedPropertyName);
                    // Saved entries for names that were not seeded at Initialize are still added,
                    // so their flags carry over. A flag that fails to parse leaves the state at
                    // false or at its earlier value.
                    HighlightNewCmdState region = null;
                    // Find corresponding command state
                    if( _CmdStates.TryGetValue(internalName, out region))
                    {
                        bool isLaunched = false;
                        // bool.TryParse accepts "True" and "False" in any case, which matches what
                        // Persist writes with bool.ToString.
                        if ( bool.TryParse(isLaunchedStr, out isLaunched))
                        {
                            region.IsLaunched = isLaunched;
                        }
                    }
                    else //add this region to system
                    {
                        region = new HighlightNewCmdState(internalName);
                        bool isLaunched = false;
                        if ( bool.TryParse(isLaunchedStr, out isLaunched))
                        {
                            region.IsLaunched = isLaunched;
                        }
                        _CmdStates.Add(internalName, region);
                    }
                }
            }
            catch(System.Exception )
            {

            }
        }

        /// <summary>
        /// save the data to a specific location so it will not get wiped on upgrade
        /// </summary>
        public void Persist()
        {
            // Skips saving until Load has created the document for a set folder.
            if (string.IsNullOrEmpty(_CmdStateFolder) || _CmdStateXmlDoc == null)
            {
                return;
            }

            if (!Directory.Exists(_CmdStateFolder))
            {
                Directory.CreateDirectory(_CmdStateFolder);
            }
            // The root is emptied and refilled from the dictionary, so the saved file holds
            // exactly the current in-memory states. Write errors are caught and ignored.
            try
            {
                // Clean any old content
                _CmdStateXmlDoc.DocumentElement.RemoveAll();

                //Add current content
                foreach (HighlightNewCmdState region in _CmdStates.Values)
                {
                    // Add region state node
                    XmlElement childElem = _CmdStateXmlDoc.CreateElement(XML_CHILD_NAME);
                    // Each state becomes one element with InternalName and IsLaunched attributes,
                    // for example IsLaunched="True".
                    childElem.SetAttribute(HighlightNewCmdState.InternalNamePropertyName, region.InternalName);
                    childElem.SetAttribute(HighlightNewCmdState.IsLaunchedPropertyName, region.IsLaunched.ToString());

                    _CmdStateXmlDoc.DocumentElement.AppendChild(childElem);
                }

                //Save to the file
                string cmdStateFilePath = Path.Combine(_CmdStateFolder, XML_FILE_NAME);
                _CmdStateXmlDoc.Save(cmdStateFilePath);
            }
            catch (System.Exception )
            {
            }
        }

        //Register the command as launched or not
        public void Register(string internalName, bool isLaunched)
        {
            HighlightNewCmdState region = null;
            // Names unknown to the dictionary are ignored and nothing is saved; a change to a
            // known name is saved at once.
            if ( _CmdStates.TryGetValue(internalName, out region) )
            {
                region.IsLaunched = isLaunched;
                Persist();
            }
        }

        /// <summary>
        /// Find a specific region with an internal name
        /// </summary>
        /// <param name="internalName">command internal name</param>
        /// <returns>whether the command is launched</returns>
        public bool IsCmdLaunched(string internalName)
        {
            HighlightNewCmdState region = null;
            // Unknown names count as not launched.
            if (_CmdStates.TryGetValue(internalName, out region) )
            {
                return region.IsLaunched;
            }
            return false;

        }
        //Clear the region state
        public void Clear()
        {
            // Resets every flag, including ones added from the file, then saves the result.
            foreach (HighlightNewCmdState region in _CmdStates.Values)
            {
                region.IsLaunched = false;
            }
            Persist();
        }

    }
}
