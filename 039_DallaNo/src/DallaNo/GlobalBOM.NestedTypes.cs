/*
 * Nested types and static members support the GlobalBOM form. Static fields carry values shared by
 * every instance of the form, such as stored bounds, window state and the image identifier table.
 * The nested classes plug into DevExpress and WinForms extension points. The tree-list and bar
 * localizers receive a resource-loading delegate at construction, answer selected string ids from
 * it and defer every other id to the base DevExpress text. The comparers sort TreeListColumn
 * objects by VisibleIndex, and CustomContextMenuItemInfo records describe context-menu entries as
 * a tree.
 */
#region Includes
using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Drawing;
using Autodesk.Inventor.IPC;
using System.Windows.Forms;
using DevExpress;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DallaNo.Properties;
using Autodesk.LorsaLio;
using System.Collections.Generic;
#endregion

namespace DallaNo
{
    public partial class GlobalBOM : GBResizableForm

    {
        #region MemberVariables

        // static information about the Form1 class that gets saved only once for all instances
        static int s_CustomContextMenuItemId = 50; // start at an arbitrary number
        /// <summary>
        /// Static, so one rectangle is shared by all GlobalBOM instances rather than kept per form;
        /// new() starts it as an empty rectangle with zero position and size.
        /// </summary>
        private static Rectangle m_Form1Bounds = new();
        /// <summary>
        /// Until assigned it holds the enum's zero value, FormWindowState.Normal, and like the
        /// bounds it is shared by all instances.
        /// </summary>
        private static FormWindowState m_Form1WndState;
        #endregion

        /// <summary>
        /// Position matters: each entry's numeric prefix equals its index, so entry n sits at index
        /// n, and inserting or removing an entry shifts every later one away from its prefix. The
        /// "_zero_" entries from 61 to 72 mirror the part-type entries from 31 to 42 in the same
        /// order, offset by 30; for example "_31_Part" pairs with "_61_zero_Part".
        /// </summary>
        private static string[] _BOMImageIds = new string[] { "_0_each", "_1_length", "_2_mass",
                                                                "_3_lot", "_4_reload", "_5_normal",
                                                                "_6_phantom", "_7_reference", "_8_purchased",
                                                                "_9_inseparable", "_10_insertrow", "_11_deleterow",
                                                                "_12_showrowmerge", "_13_hiderowmerge","_14_choosecolumns",
                                                                "_15_newiprop", "_16_exportbomdata", "_17_togglesettings",
                                                                "_18_structuredview", "_19_partsonlyview", "_20_help",
                                                                "_21_ascending", "_22_descending", "_23_structuredview",
                                                                "_24_partsonlyview", "_25_locked","_26_unlocked",
                                                                "_27_done", "_28_structureview", "_29_assemblyview",
                                                                "_30_engineernotebook",
                                                                "_31_Part", "_32_Assembly", "_33_virtualpart", "_34_rollupresultant",
                                                                "_35_rollupparticipant", "_36_Weldment", "_37_sheetmetal",
                                                                "_38_tubehoserun", "_39_piperun", "_40_tubepipefitting",
                                                                "_41_contentcenter", "_42_multisolidpart",
                                                                "_43_renumber", "_44_notebook", "_45_viewoptions",
                                                                "_46_GlobalBOM", "_47_disabledgraycheck", "_48_rowmerge",
                                                                "_49_factorymember", "_50_FormulaBuilder",
                                                                "_51_updatemass", "_52_copy", "_53_paste", "_54_createvirtualpart",
                                                                "_55_bomsettings", "_56_rowmerge", "_57_hide_0_quantity_ON",
                                                                "_58_auto_renumber_ON", "_59_auto_renumber", "_60_hide_0_quantity",
                                                                "_61_zero_Part", "_62_zero_Assembly",
                                                                "_63_zero_virtualpart", "_64_zero_rollupresultant",
                                                                "_65_zero_rollupparticipant", "_66_zero_Weldment", "_67_zero_sheetmetal",
                                                                "_68_zero_tubehoserun", "_69_zero_piperun",
                                                                "_70_zero_tubepipefitting", "_71_zero_contentcenter",
                                                                "_72_zero_multisolidpart"

                                                             };

        /// <summary>
        /// Holds a single identifier, so its only valid index is 0.
        /// </summary>
        private static string[] _BOMStateImageIds = new string[] { "arrow" };


        /// <summary>
        /// Describes one context-menu entry. m_subItems lets an entry own child entries, forming a
        /// tree. The BarItem and link fields are not set by the constructor and stay null until
        /// assigned elsewhere.
        /// </summary>
        internal class CustomContextMenuItemInfo
        {
            public string m_name;
            public bool m_beginGroup;

            /// <summary>
            /// Initialised to an empty list, so children can be added without a null check and a
            /// leaf entry simply has Count 0.
            /// </summary>
            public List<CustomContextMenuItemInfo> m_subItems = new List<CustomContextMenuItemInfo>();

            public BarItem m_barItem;
            public BarItemLink m_barItemLink;

            public CustomContextMenuItemInfo(string name, bool beginGroup)
            {
                m_name = name;
                m_beginGroup = beginGroup;
            }
        }

        /// <summary>
        /// Orders columns by ascending VisibleIndex: comparing a column at 3 with one at 1 returns
        /// 1, so the column at 1 sorts first. Both arguments must be TreeListColumn, since the
        /// as-cast yields null for anything else and the property access then throws.
        /// </summary>
        private class columnVisiblePositionComparer : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare(object x, object y)
            {
                int xIndex = (x as TreeListColumn).VisibleIndex;
                int yIndex = (y as TreeListColumn).VisibleIndex;

                if (xIndex < yIndex)
                    return -1;
                
                if(xIndex > yIndex)
                    return 1;

                return 0;
            }

        }

        #region Localizers

        /// <summary>
        /// Only the six tree-list string ids listed in the switch are answered through the stored
        /// delegate; every other id falls through to base.GetLocalizedString, keeping the stock
        /// DevExpress text.
        /// </summary>
        internal class GlobalBOMLocalizer : TreeListLocalizer
        {
            private LoadStringFromResourceMethod LoadStringFromResource;
            /// <summary>
            /// The delegate is kept and called on each lookup, so the text comes from whatever the
            /// delegate returns at that moment rather than being cached here.
            /// </summary>
            public GlobalBOMLocalizer(LoadStringFromResourceMethod loadStringFromResource) : base()
            {
                this.LoadStringFromResource = loadStringFromResource;
            }
            public override string GetLocalizedString(TreeListStringId id)
            {
                switch (id)
                {
                    case DevExpress.XtraTreeList.Localization.TreeListStringId.CheckBoxFocus:
                        return LoadStringFromResource(UiResourcesId.BOMCheckBoxFocusString);
                    case DevExpress.XtraTreeList.Localization.TreeListStringId.CheckBoxFocusPartial:
                        return LoadStringFromResource(UiResourcesId.BOMCheckBoxPartialFocusString);
                    case DevExpress.XtraTreeList.Localization.TreeListStringId.SortDescending:
                        return LoadStringFromResource(UiResourcesId.BOMSortDescendingString);
                    case DevExpress.XtraTreeList.Localization.TreeListStringId.SortAscending:
                        return LoadStringFromResource(UiResourcesId.BOMSortAscendingString);
                    case DevExpress.XtraTreeList.Localization.TreeListStringId.Description:
                        return LoadStringFromResource(UiResourcesId.BOMLocalizerDescriptionString);
                    case DevExpress.XtraTreeList.Localization.TreeListStringId.Summary:
                        return LoadStringFromResource(UiResourcesId.BOMLocalizerSummaryString);
                }
                return base.GetLocalizedString(id);
            }
        }

        /// <summary>
        /// Follows the same pattern as GlobalBOMLocalizer for bar strings: five ids are loaded
        /// through the delegate and every other id returns the base text. One of the five passes a
        /// literal numeric id instead of a named UiResourcesId member.
        /// </summary>
        internal class GlobalBOMBarLocalizer : BarLocalizer
        {
            private LoadStringFromResourceMethod LoadStringFromResource;
            public GlobalBOMBarLocalizer(LoadStringFromResourceMethod loadStringFromResource) : base()
            {
                this.LoadStringFromResource = loadStringFromResource;
            }
            public override string GetLocalizedString(BarString id)
            {
                switch (id)
                {
                    case DevExpress.XtraBars.Localization.BarString.PrintDesignerDesigner:
                        return LoadStringFromResource(19u);
                    case DevExpress.XtraBars.Localization.BarString.SortDescending:
                        return LoadStringFromResource(UiResourcesId.GlobalBOMRightClickSortDescendingMenuString);
                    case DevExpress.XtraBars.Localization.BarString.MenuCustomizeCaption:
                        return LoadStringFromResource(UiResourcesId.GlobalBOMRightClickCustomizeMenuString);
                    case DevExpress.XtraBars.Localization.BarString.SortAscending:
                        return LoadStringFromResource(UiResourcesId.GlobalBOMRightClickSortAscendingMenuString);
                    case DevExpress.XtraBars.Localization.BarString.Remove:
                        return LoadStringFromResource(UiResourcesId.GlobalBOMRightClickRemoveMenuString);
                }
                return base.GetLocalizedString(id);
            }
        }

        /// <summary>
        /// Takes no delegate: the text-edit context-menu commands and the DateEdit Clear and Today
        /// captions come straight from the project's Resources class, and the default branch
        /// returns the base localizer's text for every other id.
        /// </summary>
        internal class GlobalBOMEditorLocalizer : DevExpress.XtraEditors.Controls.Localizer
        {
            public override string GetLocalizedString(StringId id)
            {
                switch (id)
                {
                    case DevExpress.XtraEditors.Controls.StringId.TextEditMenuCopy:
                        return Resources.TextEditMenuCopy;
                    case DevExpress.XtraEditors.Controls.StringId.TextEditMenuCut:
                        return Resources.TextEditMenuCut;
                    case DevExpress.XtraEditors.Controls.StringId.TextEditMenuDelete:
                        return Resources.TextEditMenuDelete;
                    case DevExpress.XtraEditors.Controls.StringId.TextEditMenuPaste:
                        return Resources.TextEditMenuPaste;
                    case DevExpress.XtraEditors.Controls.StringId.TextEditMenuSelectAll:
                        return Resources.TextEditMenuSelectAll;
                    case DevExpress.XtraEditors.Controls.StringId.TextEditMenuUndo:
                        return Resources.TextEditMenuUndo;
                    // DateEdit
                    case DevExpress.XtraEditors.Controls.StringId.DateEditClear:
                        return Resources.DateEditClear;
                    case DevExpress.XtraEditors.Controls.StringId.DateEditToday:
                        return Resources.DateEditToday;
                    default:
                        return base.GetLocalizedString(id);
                }
            }
        }

        #endregion

        #region Window Wrapper (for MessageBoxWithOkButton)

        //used to wrap .net HWND for Inventor dlls
        private class WindowWrapper : IWin32Window
        {
            private IntPtr _hwnd;   // class members are initialized to zero(0) by default

            /// <summary>
            /// Stores the given handle unchanged and returns it from Handle, so a raw window handle
            /// can be passed wherever an IWin32Window owner is expected.
            /// </summary>
            public WindowWrapper(IntPtr handle)
            {
                _hwnd = handle;
            }

            #region IWin32Window Members

            public IntPtr Handle
            {
                get { return _hwnd; }
            }

            #endregion
        }


        #endregion

        #region Copy & Paste Comparer

        /// <summary>
        /// Gives the same ascending VisibleIndex order as columnVisiblePositionComparer, using
        /// int.CompareTo. Its direct casts throw InvalidCastException for a non-column argument
        /// instead of the null access that the as-cast version hits.
        /// </summary>
        private class ExportColumnComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                return ((TreeListColumn)x).VisibleIndex.CompareTo(((TreeListColumn)y).VisibleIndex);
            }
        }

        /// <summary>
        /// Signature for a method that fills the cells of the one column it receives.
        /// </summary>
        private delegate void PopulateColumnCellsDelegate(TreeListColumn column);

        #endregion

    }
}
