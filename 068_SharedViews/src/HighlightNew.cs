/*
 * Reads per-command version data from a XAML resource dictionary, loaded on first use and cached.
 * It copies the created and updated versions onto the matching ribbon control's definition, and
 * Refresh asks the host to redraw the ribbon for comparison.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System;

namespace SharedViews
{
    internal static class HighlightNew
    {
        static IEnumerable<SharedViewsCmdUpdateInfo>? _SharedViewsCmdUpdateInfos;

        /// <summary>
        /// Returns the cached list; when loading fails or the key is missing, the field stays null,
        /// so the next call tries again.
        /// </summary>
        static IEnumerable<SharedViewsCmdUpdateInfo>? SharedViewsCmdUpdateInfos()
        {
            if (_SharedViewsCmdUpdateInfos is null)
            {
                try
                {
                    var uri = new Uri("/SharedViews;component/Resources/HighlightNew/SharedViewsCmdUpdateInfos.xaml", UriKind.RelativeOrAbsolute);
                    if (Application.LoadComponent(uri) is ResourceDictionary rd)
                    {
                        _SharedViewsCmdUpdateInfos = rd["SharedViewsCmdUpdateInfos"] as IEnumerable<SharedViewsCmdUpdateInfo>;
                    }
                }
                catch (Exception)
                {
                }
            }
            return _SharedViewsCmdUpdateInfos;
        }

        public static void SetupControl(Inventor.CommandControl control)
        {
            // load version info if not loaded yet
            var sharedViewsCmdUpdateInfos = SharedViewsCmdUpdateInfos();
            if (sharedViewsCmdUpdateInfos is null)
            {
                return;
            }

            // SingleOrDefault throws when two entries share the control's internal name; when no
            // entry matches, the method returns without changes.
            var curver = SharedViewsCmdUpdateInfos()?.Where(x => x.InternalName == control.InternalName).SingleOrDefault();
            if (curver is null)
            {
                return;
            }

            // Empty version strings are skipped, leaving the definition's existing value
            // untouched.
            if (!string.IsNullOrEmpty(curver.CreatedVersion))
            {
                control.ControlDefinition.IntroducedInVersion = curver.CreatedVersion;
            }
            if (!string.IsNullOrEmpty(curver.UpdatedVersion))
            {
                control.ControlDefinition.LastUpdatedVersion = curver.UpdatedVersion;
            }
        }

        public static void Refresh(Inventor.Application app)
        {
            app.RefreshRibbonForComparison();
        }
    }

    public class SharedViewsCmdUpdateInfo
    {
        /// <summary>
        /// Defaults to empty, so entries that omit a version are skipped by SetupControl.
        /// </summary>
        public string InternalName { get; set; } = string.Empty;
        public string CreatedVersion { get; set; } = string.Empty;
        public string UpdatedVersion { get; set; } = string.Empty;
    }
}
