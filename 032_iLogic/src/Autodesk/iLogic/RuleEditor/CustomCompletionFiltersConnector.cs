/*
 * Provides the word sets, icons and persisted on/off state used for completion filtering of VB
 * keywords, types and members. The constructor fills every set and picks icons for the current
 * theme once. Filter state is read lazily from user settings on the first query and written back
 * through SaveFilterActivity. The three filters are stored by position in the order
 * iLogicFilterName, InventorFilterName, SystemFilterName.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using ActiproSoftware.Text.Languages.VB.Implementation;
using iLogic;
using iLogic.Resources;
using Autodesk.iLogic.CommonUI.UI;

namespace Autodesk.iLogic.RuleEditor
{
    internal class CustomCompletionFiltersConnector : ICustomCompletionFiltersConnector
    {
        /// <summary>
        /// Cache of filter name to active flag. It is null until the first query, or after
        /// SaveFilterActivity receives null, and is then rebuilt from settings.
        /// </summary>
        private IDictionary<string, bool> _filterIsActive;

        internal CustomCompletionFiltersConnector()
        {
            // Plain HashSet with the default comparer, so lookups are case-sensitive: "and" does
            // not match "And".
            AlwaysAvailableKeywords = new HashSet<string>
            {
                "And", "AndAlso", "As", "Case", "Catch", "Class", "Continue", "Dim", "Do", "Each", "Else",
                "ElseIf", "End", "Error", "Exit", "False", "Finally", "For", "Function", "GoTo", "If", "In", "Is",
                "IsNot", "Let", "Loop", "Me", "Mod", "New", "Next", "Not", "Nothing", "Of", "Or", "OrElse",
                "ReDim", "Return", "Step", "Sub", "Then", "To", "True", "Try", "When", "While", "With",
            };

            AlwaysAvailableClasses = new HashSet<string>
            {
                "Object",
                "String",
            };

            AlwaysAvailableStructures = new HashSet<string>
            {
                "Boolean",
                "Date",
                "Decimal",
                "Double",
                "Integer",
            };

            AlwaysAvailableInSystem = new HashSet<string>
            {
                "CStr", "CDbl", "InputBox", "InStr", "IsNothing", "IsNumeric", "Left", "Len",
                "MessageBox", "Mid", "MsgBox", "Right",
            };

            NeverAvailableiLogicTypes = new HashSet<string>
            {
                "CadDoc", "CadDrawing", "CadDrawingSheet", "CadDrawingView",
                "DoubleUtil", "DpiConverter", "ExceptionContext", "ExceptionLogEntry", "ExceptionsLog",
                "FileUtil", "FileNameWithLod", "GenericRadioButtonBox", "GBox2d", "GLine2d", "GPoint2d", "GVector2d",
                "InputListBoxDialog", "PointOrMatrix",
            };

            NeverAvailableiLogicMembers = new HashSet<string>
            {
                "HashCodeForEquals"
            };

            NeverAvailable = new HashSet<string>
            {
                "ThisRuleModule", "ThisRuleParameters",
            };

            OnlyAvailableOnSystem = new HashSet<string>
            {
                "ThisRule", "Main", "Me", "BigMul", "IEEERemainder",
            };

            // Icons are chosen by the theme at construction time, so a later theme change does not
            // update an existing connector.
            iLogicImage = ImageUtil.ImageFromBitmap(ThemeState.IsDarkTheme
                ? RuleEditorDarkImages.rule_enabled
                : RuleEditorLightImages.rule_enabled);
            InventorImage = ImageUtil.ImageFromBitmap(InventorApp_16x16);
            SystemImage = ImageUtil.ImageFromBitmap(ThemeState.IsDarkTheme
                ? RuleEditorDarkImages.dotneticon
                : RuleEditorLightImages.dotneticon);
        }

        /// <summary>
        /// Loaded from the light image resources with the invariant culture for both themes; the
        /// cast throws if the stored object is not a bitmap.
        /// </summary>
        private System.Drawing.Bitmap InventorApp_16x16
        {
            get
            {
                return (System.Drawing.Bitmap)RuleEditorLightImages.ResourceManager.GetObject(
                    "InventorApp_16x16",
                    System.Globalization.CultureInfo.InvariantCulture
                );
            }
        }

        #region ICustomCompletionFiltersConnector interface

        public ISet<string> AlwaysAvailableKeywords { get; set; }
        public ISet<string> AlwaysAvailableClasses { get; set; }
        public ISet<string> AlwaysAvailableStructures { get; set; }
        public ISet<string> AlwaysAvailableInSystem { get; set; }
        public ISet<string> NeverAvailableiLogicMembers { get; set; }
        public ISet<string> NeverAvailableiLogicTypes { get; set; }
        public ISet<string> NeverAvailable { get; set; }
        public ISet<string> OnlyAvailableOnSystem { get; set; }
        public Image InventorImage { get; set; }
        public Image SystemImage { get; set; }
        public Image iLogicImage { get; set; }

        /// <summary>
        /// Returns whether the named filter is on. The first call seeds all three filters as off,
        /// then overrides them from the saved settings list if it has at least three entries. For
        /// example, saved [true, false, true] turns on only the iLogic and System filters. Any
        /// other filter name throws KeyNotFoundException.
        /// </summary>
        public bool GetFilterIsActive(string filterName)
        {
            if (_filterIsActive is null)
            {
                _filterIsActive = new Dictionary<string, bool>();
                _filterIsActive[CustomCompletionFilters.iLogicFilterName] = false;
                _filterIsActive[CustomCompletionFilters.InventorFilterName] = false;
                _filterIsActive[CustomCompletionFilters.SystemFilterName] = false;

                var savedFilterActivity = global::iLogic.Properties.Settings.Default.RuleEditorCompletionFilterIsActive;
                // A missing or shorter list keeps all three filters off; entries beyond the third
                // are ignored.
                if (!(savedFilterActivity is null) && savedFilterActivity.Count >= 3)
                {
                    _filterIsActive[CustomCompletionFilters.iLogicFilterName] = savedFilterActivity[0];
                    _filterIsActive[CustomCompletionFilters.InventorFilterName] = savedFilterActivity[1];
                    _filterIsActive[CustomCompletionFilters.SystemFilterName] = savedFilterActivity[2];
                }
            }
            return _filterIsActive[filterName];
        }

        /// <summary>
        /// Adopts the caller's dictionary itself as the cache, not a copy, so later changes made by
        /// the caller are seen by GetFilterIsActive. It then copies the three flags into the
        /// settings list. The dictionary must contain all three filter names, or this throws.
        /// </summary>
        public void SaveFilterActivity(IDictionary<string, bool> filterActivity)
        {
            _filterIsActive = filterActivity;
            if (!(_filterIsActive is null))
            {
                var savedFilterActivity = global::iLogic.Properties.Settings.Default.RuleEditorCompletionFilterIsActive;
                // A missing or short list is replaced by a fresh three-entry list stored in
                // settings. The flags overwrite it straight away, so its true defaults never
                // remain.
                if (savedFilterActivity is null || savedFilterActivity.Count < 3)
                {
                    savedFilterActivity = new List<bool>
                    {
                        true,
                        true,
                        true,
                    };
                    global::iLogic.Properties.Settings.Default.RuleEditorCompletionFilterIsActive = savedFilterActivity;
                }
                savedFilterActivity[0] = _filterIsActive[CustomCompletionFilters.iLogicFilterName];
                savedFilterActivity[1] = _filterIsActive[CustomCompletionFilters.InventorFilterName];
                savedFilterActivity[2] = _filterIsActive[CustomCompletionFilters.SystemFilterName];
            }
        }

        #endregion
    }
}
