/*
 * Holds what one preset-set load produced: the settings and user preset XML documents, the merged
 * preset list, the built-in presets for each unit system, and the ids read from the command's
 * settings element. After loading it also fixes up the last-used entry. AdCmdPresetSetLoader fills
 * the internal setters. Callers then run CorrectLastUsedPreset, which reads LastReferencePresetId,
 * ShowBuiltInPresets, LastUsedBuildInUnits and both built-in collections, and may rewrite
 * LastReferencePresetId and preset names. ActiveBuiltInPresets is expected to be the same list
 * object as one of the AllBuiltInPresets values, because the cleanup step compares them by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Autodesk.UIModel.Preset
{
    /// <summary>
    /// This class wrapped the loaded result of  AdCmdPreset
    /// </summary>
    public class AdCmdPresetSetLoadResult
    {
        public string               DefaultPresetId         { get; internal set; }
        public XmlDocument          PresetRoot              { get; internal set; }
        public XmlDocument          PresetSettingsRoot      { get; internal set; }
        public List<AdCmdPreset>    Presets                 { get; internal set; }
        /// <summary>
        /// Defaults to true, so built-in presets are shown unless a settings element carries a
        /// ShowBuiltIn attribute that parses.
        /// </summary>
        public bool                 ShowBuiltInPresets      { get; internal set; } = true;
        public List<AdCmdPreset>    ActiveBuiltInPresets    { get; internal set; }
        public string               LastPresetId            { get; internal set; }
        public string               SortId                  { get; internal set; }
        
        public string               LastReferencePresetId   { get; internal set; }

        /// <summary>
        /// Keyed by unit system, with one list per resource the loader read; ActiveBuiltInPresets
        /// points at one of these lists.
        /// </summary>
        public Dictionary<AdCmdPresetSet.EBuiltInPresetUnits, List<AdCmdPreset>> AllBuiltInPresets { get; internal set; }
        public AdCmdPresetSet.EBuiltInPresetUnits                             LastUsedBuildInUnits   { get; internal set; }

        /// <summary>
        /// Set only when the settings document holds an element whose PanelId matches the command
        /// id.
        /// </summary>
        public bool                 HasValidCommandSetting {  get; internal set; }

        /// <summary>
        /// Renames the last-used preset to show either the generic MRU name or the name of the
        /// preset it came from, adding DirtyPrefix when its values have drifted from that preset;
        /// it then gives the no-preset entry its fixed name.
        /// </summary>
        public void CorrectLastUsedPreset()
        {
            if (Presets != null || ActiveBuiltInPresets != null)
            {
                var lutPreset = Presets?.FirstOrDefault(x => x.IsLastUsedPreset);
                if (lutPreset != null)
                {
                    // User presets take priority: the built-in match is used only when built-ins
                    // are shown and no user preset has the referenced id.
                    var matchedPreset = Presets?.FirstOrDefault(x => string.Equals(LastReferencePresetId, x.PresetId, StringComparison.CurrentCultureIgnoreCase));

                    var matchedBuiltInPreset = ActiveBuiltInPresets?.FirstOrDefault(x => string.Equals(LastReferencePresetId, x.PresetId, StringComparison.CurrentCultureIgnoreCase));
                    if (ShowBuiltInPresets && matchedPreset == null)
                    {
                        matchedPreset = matchedBuiltInPreset;
                    }

                    // When the reference is the fixed MRU id or points at nothing visible, the
                    // entry keeps the generic MRU name.
                    if (string.Equals(LastReferencePresetId, "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4", StringComparison.CurrentCultureIgnoreCase) ||
                        matchedPreset == null)
                    {
                        lutPreset.Name = AdCmdPresetSet.MRUPresetName;
                        // A built-in match that is merely hidden keeps its id, so it can be found
                        // again once built-ins are shown; only an id that matches nothing is
                        // reset.
                        if (matchedBuiltInPreset == null)
                        {
                            LastReferencePresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";
                        }
                    }
                    else
                    {
                        var isDirty = false;
                        if (matchedPreset.IsBuiltIn)
                        {
                            // Compares against the copy loaded for the unit system used last,
                            // which can differ from the active one, for example last used metric
                            // while imperial is active.
                            if (AllBuiltInPresets.TryGetValue(LastUsedBuildInUnits, out var builtInPresets))
                            {
                                var matchedActivePreset = builtInPresets.FirstOrDefault(x => string.Equals(LastReferencePresetId, x.PresetId, StringComparison.CurrentCultureIgnoreCase));
                                if (matchedActivePreset != null)
                                {
                                    isDirty = !lutPreset.ValueEquals(matchedActivePreset);
                                    if (isDirty)
                                    {
                                        matchedPreset = matchedActivePreset;
                                    }
                                }
                            }

                            if (!isDirty)
                            {
                                lutPreset.FlushToPreset(matchedPreset);
                            }

                            // Lists for unit systems that are not active are released here. The
                            // active list is skipped by reference identity, so it must be the same
                            // object the loader stored in the dictionary.
                            foreach (var presetSet in AllBuiltInPresets.Values)
                            {
                                if (!ReferenceEquals(presetSet, ActiveBuiltInPresets))
                                {
                                    presetSet.ForEach(x => x.DisposeCore());
                                }
                            }
                        }
                        else
                        {
                            isDirty = !lutPreset.ValueEquals(matchedPreset);
                        }
                        // Example: a matched preset named Fine gives DirtyPrefix + "Fine" when
                        // dirty and plain "Fine" otherwise.
                        lutPreset.Name = (isDirty ? AdCmdPresetSet.DirtyPrefix : string.Empty) + matchedPreset.Name;
                    }
                }

                var noPreset = Presets?.FirstOrDefault(x=>x.IsNoPreset);
                if (noPreset != null)
                {
                    noPreset.Name = AdCmdPresetSet.NoPresetName;                    
                }
            }
        }
    }
}
