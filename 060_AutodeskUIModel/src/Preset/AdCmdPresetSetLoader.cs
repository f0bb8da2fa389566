/*
 * Builds an AdCmdPresetSetLoadResult for one command from three sources, in a fixed order. First
 * come the shared preset settings, from a file or the coordinator. Next come the built-in presets,
 * from depots the engine supplies or from XML resources embedded in an assembly. Last comes the
 * user's preset file in the preset folder. The static Load creates a single-use instance whose
 * _Result every step fills. Settings and user presets both pass through _LoadPresets and are
 * appended to the same Presets list, while built-ins are stored per unit system. A failed settings
 * step restarts with an empty result, and a failed user step yields null only when no built-ins
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel.Preset
{
    public class AdCmdPresetSetLoader
    {
        readonly string _FileName;
        readonly string _PanelResPath;
        readonly int _RuntimeVersion;
        readonly IList<PresetDefinition> _Definitions;
        readonly AdCmdPresetSet.EBuiltInPresetUnits _Units;
        private readonly List<IPersistDepot> _DynamicBuiltInPresetDepots;
        /// <summary>
        /// Shared by all load steps and recreated at the start of _Load.
        /// </summary>
        AdCmdPresetSetLoadResult _Result;

        private AdCmdPresetSetLoader(string fileName, string panelResPath, int runtimeVersion, IList<PresetDefinition> definitions, AdCmdPresetSet.EBuiltInPresetUnits units,List<IPersistDepot> dynamicBuiltInPresetDepots)
        {
            _FileName        = fileName;
            _PanelResPath    = panelResPath;
            _RuntimeVersion  = runtimeVersion;
            _Definitions     = definitions;
            _Units           = units;
            _DynamicBuiltInPresetDepots = dynamicBuiltInPresetDepots;
        }

        /// <summary>
        ///  commandId is like AD:commandName:paneltypeId
        ///  For built-in presets
        ///  PanelResPath is path like "InvUIModelPropertyPanelRes;component/Panels/CurveComb/CurveCombPresetMetric.xml"
        /// </summary>
        public static AdCmdPresetSetLoadResult Load(string fileName, string commandId, string panelResPath, int runtimeVersion, IList<PresetDefinition> definitions, AdCmdPresetSet.EBuiltInPresetUnits units, List<IPersistDepot> dynamicBuiltInPresetDepots)
        {
            // A new instance per call keeps one load's _Result from carrying into another.
            var loader = new AdCmdPresetSetLoader(fileName, panelResPath, runtimeVersion, definitions, units, dynamicBuiltInPresetDepots);
            return loader._Load(commandId);
        }


        /// <summary>
        /// Replaces each built-in preset's name with the resource stored under that name, when the
        /// dictionary has one; user presets are left alone. The cast expects that resource to be a
        /// string.
        /// </summary>
        public static void TranslateBuiltInPresets(ResourceDictionary cmdRes, List<AdCmdPreset> presets)
        {
            // Update BuiltIn custom preset name according to resource
            foreach (var presetItem in presets)
            {
                if (presetItem.IsBuiltIn)
                {
                    var replaceName = cmdRes[presetItem.Name];
                    if (replaceName != null)
                    {
                        presetItem.Name = (string)replaceName;
                    }
                }
            }
        }

        #region Load Functions

        private AdCmdPresetSetLoadResult _Load(string commandId)
        {
            _Result = new AdCmdPresetSetLoadResult();

            try
            {
                // Falls back to an empty PresetSettings root when neither the settings file nor
                // the coordinator supplied anything.
                if (!_LoadPresetSettingsXML(commandId))
                {
                    _Result.PresetSettingsRoot = _CreateEmptyXmlFile("PresetSettings");
                }
                else
                {
                    _LoadPresetSettings(commandId);
                }
            }
            catch
            {
                // Any error while reading settings, including a non-integer Version thrown by
                // _LoadPresets, discards the partial result and starts again from a fresh one.
                _Result = null;
                _Result = new AdCmdPresetSetLoadResult();
            }

            // Built-ins load before user presets, so the catch below can decide whether a result
            // is still worth returning.
            bool bLoadBuiltInPresetSecc  = _LoadBuiltInPresets();

            try
            {
                if (_LoadUserPresetXML(_FileName))
                {
                    _LoadUserPresets();
                }
                else
                {
                    _Result.PresetRoot = _CreateEmptyXmlFile("Presets");
                }
            }
            catch
            {
                // Without built-ins and with a broken user file there is nothing usable, so the
                // caller gets null. With built-ins, only a missing PresetRoot or root element is
                // replaced by an empty Presets document.
                if (!bLoadBuiltInPresetSecc)
                {
                    _Result = null;
                }
                else if ( _Result.PresetRoot == null || _Result.PresetRoot.DocumentElement == null )
                {
                    _Result.PresetRoot = _CreateEmptyXmlFile("Presets");
                }
            }

            return _Result;
        }
        #endregion

        #region XML Load Functions
        /// <summary>
        /// Prefers the preset settings file, whose contents the coordinator migrates in place.
        /// Without the file, the coordinator fills a fresh PresetSettings element for the command,
        /// and the document is kept only if it reports success.
        /// </summary>
        bool _LoadPresetSettingsXML(string commandId)
        {
            if (File.Exists(AdUIConfig.PresetSettingsFile))
            {
                _Result.PresetSettingsRoot = new XmlDocument();
                _Result.PresetSettingsRoot.Load(AdUIConfig.PresetSettingsFile);
                CmdSettingsCoordinator.Instance.MigratePresetsSettings(_Result.PresetSettingsRoot);
                return true;
            }
            var document = new XmlDocument();
            var element = document.CreateElement("PresetSettings");
            if (CmdSettingsCoordinator.Instance.LoadAndAppendPresetsSettingsTo(element, commandId))
            {
                document.AppendChild(element);
                _Result.PresetSettingsRoot = document;
                return true;
            }
            return false;
        }

        bool _LoadUserPresetXML(string fileName)
        {
            // Needs AdPresetsManager.Initialize to have run first, because the folder comes from
            // its instance.
            var presetPath = Path.Combine(AdPresetsManager.Instance.PresetFolder, fileName);
            if (File.Exists(presetPath))
            {
                _Result.PresetRoot = new XmlDocument(); _Result.PresetRoot.Load(presetPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives a document holding only the named root, so later code can rely on DocumentElement
        /// being present.
        /// </summary>
        static XmlDocument _CreateEmptyXmlFile(string rootName)
        {
            var document = new XmlDocument();
            var element = document.CreateElement(rootName);
            document.AppendChild(element);
            return document;
        }

        /// <summary>
        /// Uses the first child whose PanelId equals the command id, ignoring case. The loop's cast
        /// requires every child node to be an element.
        /// </summary>
        void _LoadPresetSettings(string commandId)
        {
            XmlElement presetSetElement = null;
            foreach (XmlElement node in _Result.PresetSettingsRoot.DocumentElement.ChildNodes)
            {
                if (commandId.Equals(node.GetAttribute("PanelId"), StringComparison.CurrentCultureIgnoreCase))
                {
                    presetSetElement = node;
                    break;
                }
            }

            if (presetSetElement == null)
                return;

            _Result.HasValidCommandSetting = true;

            _Result.DefaultPresetId = presetSetElement.GetAttribute("DefaultPreset");
            _Result.LastPresetId = presetSetElement.GetAttribute("LastID");
            _Result.SortId = presetSetElement.GetAttribute("SortID");
            _Result.LastReferencePresetId = presetSetElement.GetAttribute("LastRefID");
            // ShowBuiltIn and BuiltInUnits override their defaults only when present and
            // parseable; otherwise the true default and the enum's default value stay.
            if (presetSetElement.HasAttribute("ShowBuiltIn") && bool.TryParse(presetSetElement.GetAttribute("ShowBuiltIn"), out var result))
            {
                _Result.ShowBuiltInPresets = result;
            }

            if (presetSetElement.HasAttribute("BuiltInUnits") && Enum.TryParse(presetSetElement.GetAttribute("BuiltInUnits"), out AdCmdPresetSet.EBuiltInPresetUnits units))
            {
                _Result.LastUsedBuildInUnits = units;
            }

            // Presets stored inside the settings element are loaded as user presets, with
            // migration, ahead of those from the user file.
            _LoadPresets(presetSetElement, false);
        }

        void _LoadUserPresets()
        {
            var presetsElement = _Result.PresetRoot.DocumentElement;
            _LoadPresets(presetsElement, false);
        }

        /// <summary>
        /// Returns true when any built-in list was stored, even an empty one.
        /// </summary>
        bool _LoadBuiltInPresets()
        {            
            // Depots supplied by the engine bypass the resources and the units setting. All of
            // them go into one eNone list, which becomes active.
            if (_DynamicBuiltInPresetDepots != null)
            {
                // Engine provide built presets as settings IPersistDepot dynamically
                if (_Result.AllBuiltInPresets == null)
                {
                    _Result.AllBuiltInPresets = new Dictionary<AdCmdPresetSet.EBuiltInPresetUnits, List<AdCmdPreset>>();
                }
                var presets = new List<AdCmdPreset>();
                foreach (var depots in _DynamicBuiltInPresetDepots)
                {
                    var preset = new AdCmdPreset(_Definitions, true);
                    preset.Read(depots, null);
                    presets.Add(preset);
                }
                _Result.AllBuiltInPresets.Add(AdCmdPresetSet.EBuiltInPresetUnits.eNone, presets);
                _Result.ActiveBuiltInPresets = _Result.AllBuiltInPresets[AdCmdPresetSet.EBuiltInPresetUnits.eNone];
                return true;
            }

            var spliters = new string[] { "/", ";component/" };
            // Example: "Res;component/Panels/CurveComb" splits into Res, Panels and CurveComb. The
            // first part names the assembly and the rest build the resource prefix.
            var resources = _PanelResPath.Split(spliters, StringSplitOptions.RemoveEmptyEntries);

            // With eDoNotLoad, or a path lacking an assembly plus at least one folder, no
            // built-ins load and AllBuiltInPresets stays unset.
            if ( _Units == AdCmdPresetSet.EBuiltInPresetUnits.eDoNotLoad || resources == null || resources.Count() < 2)
            {
                return false;
            }

            try
            {
                var assembly = Assembly.Load(resources[0]);
                var resourceRoot = "Autodesk.Inventor.UIModel.PropertyPanel";

                if (resources[0] == "InvUIModelPropertyPanelRes")
                {
                    resourceRoot += ".Resources";
                }
                // Each segment is appended with a dot, and the last one twice. For
                // InvUIModelPropertyPanelRes with Panels and CurveComb, metric gives
                // "Autodesk.Inventor.UIModel.PropertyPanel.Resources.Panels.CurveComb.CurveCombPreset(mm).xml".
                for (var i = 1; i < resources.Count(); i++)
                {
                    var currentNode = $".{resources[i]}";
                    resourceRoot = resourceRoot + currentNode;                    
                    if (i == resources.Count() - 1)
                    {
                        resourceRoot = resourceRoot + currentNode;
                    }
                }

                // eNone is tried first. A unitless resource that has presets becomes active and
                // stops the loop, so the unit-specific files are read only when it is missing or
                // empty.
                foreach (var eUnits in new[]
                    {
                        AdCmdPresetSet.EBuiltInPresetUnits.eNone,
                        AdCmdPresetSet.EBuiltInPresetUnits.eMetric,
                        AdCmdPresetSet.EBuiltInPresetUnits.eImperial
                    })
                {
                    var unitSuffix = "";
                    switch (eUnits)
                    {
                        case AdCmdPresetSet.EBuiltInPresetUnits.eMetric:
                            unitSuffix = "(mm)";
                            break;
                        case AdCmdPresetSet.EBuiltInPresetUnits.eImperial:
                            unitSuffix = "(in)";
                            break;
                        case AdCmdPresetSet.EBuiltInPresetUnits.eNone:
                            unitSuffix = "";
                            break;
                        default:
                            unitSuffix = "";
                            break;
                    }
                    var resourceName = $"{resourceRoot}Preset{unitSuffix}.xml";
                    using (var stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        if (stream != null)
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                var text = reader.ReadToEnd();
                                var document = new XmlDocument();
                                document.LoadXml(text);
                                // Every resource read adds a dictionary entry, even an empty one,
                                // but only a non-empty list can become active, and only for eNone
                                // or the requested units.
                                if (_LoadPresets(document.DocumentElement ,true , eUnits))
                                {
                                    if (eUnits == AdCmdPresetSet.EBuiltInPresetUnits.eNone)
                                    {
                                        _Result.ActiveBuiltInPresets = _Result.AllBuiltInPresets[eUnits];
                                        break;
                                    }
                                    if (eUnits == _Units)
                                    {
                                        _Result.ActiveBuiltInPresets = _Result.AllBuiltInPresets[eUnits];
                                    }
                                }       
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
            }

            // Errors in the loop, such as an assembly that fails to load or malformed XML, are
            // swallowed, so any lists stored before the error remain and still count as success.
            return _Result.AllBuiltInPresets != null;
        }

        /// <summary>
        /// Parses every Preset element under presetsElement, at any depth, into an AdCmdPreset, and
        /// throws when Version is not an integer. User loads get a MigrateContext built from the
        /// runtime and file versions; built-in loads get none. Returns whether any preset was read.
        /// </summary>
        bool _LoadPresets(XmlElement presetsElement , bool bIsBuiltInLoad , AdCmdPresetSet.EBuiltInPresetUnits bBuiltInUnits = AdCmdPresetSet.EBuiltInPresetUnits.eNone)
        {
            var strFileVersion = presetsElement.GetAttribute("Version");
            var fileVersion = 0;
            if (!int.TryParse(strFileVersion, out fileVersion))
                throw new Exception("Failed to read the file version of this preset!");

            var presets = new List<AdCmdPreset>();
            var mc      = bIsBuiltInLoad ? null : new MigrateContext(_RuntimeVersion, fileVersion);
            var nodes   = presetsElement.GetElementsByTagName("Preset");
            foreach (XmlElement node in nodes)
            {
                var preset  = new AdCmdPreset(_Definitions, bIsBuiltInLoad);
                var depot   = new XmlNodePersistDepot(node);
                preset.Read(depot, mc);
                presets.Add(preset);
            }

            if (bIsBuiltInLoad)
            {
                if (_Result.AllBuiltInPresets == null)
                {
                    _Result.AllBuiltInPresets = new Dictionary<AdCmdPresetSet.EBuiltInPresetUnits, List<AdCmdPreset>>();
                }

                // Each unit system is loaded at most once per load, so each key is added once.
                _Result.AllBuiltInPresets.Add(bBuiltInUnits, presets);
            }
            else
            {
                // Appending lets presets from the settings element and from the user file share
                // one list, in that order.
                if (_Result.Presets == null)
                {
                    _Result.Presets = presets;
                }
                else
                {
                    _Result.Presets.AddRange(presets);
                }
            }

            return presets.Any();
        }
        #endregion
    }
}
