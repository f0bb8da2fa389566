using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// Maps a WinForms accessible role to the UIA control type id a client sees.
    /// </summary>
    public static class AccessibleRoleControlTypeMap
    {
        // UIA_CustomControlTypeId: for roles with no UIA counterpart.
        private const int CustomControlTypeId = 50025;

        private static readonly Dictionary<AccessibleRole, int> s_Map = new Dictionary<AccessibleRole, int>
        {
            { AccessibleRole.PushButton, 50000 },
            { AccessibleRole.CheckButton, 50002 },
            { AccessibleRole.ComboBox, 50003 },
            { AccessibleRole.Text, 50004 },
            { AccessibleRole.Link, 50005 },
            { AccessibleRole.Graphic, 50006 },
            { AccessibleRole.ListItem, 50007 },
            { AccessibleRole.List, 50008 },
            { AccessibleRole.MenuPopup, 50009 },
            { AccessibleRole.MenuBar, 50010 },
            { AccessibleRole.MenuItem, 50011 },
            { AccessibleRole.ProgressBar, 50012 },
            { AccessibleRole.RadioButton, 50013 },
            { AccessibleRole.ScrollBar, 50014 },
            { AccessibleRole.Slider, 50015 },
            { AccessibleRole.SpinButton, 50016 },
            { AccessibleRole.StatusBar, 50017 },
            { AccessibleRole.PageTabList, 50018 },
            { AccessibleRole.PageTab, 50019 },
            { AccessibleRole.StaticText, 50020 },
            { AccessibleRole.ToolBar, 50021 },
            { AccessibleRole.ToolTip, 50022 },
            { AccessibleRole.Outline, 50023 },
            { AccessibleRole.OutlineItem, 50024 },
            { AccessibleRole.Grouping, 50026 },
            { AccessibleRole.Indicator, 50027 },
            { AccessibleRole.Cell, 50029 },
            { AccessibleRole.Document, 50030 },
            { AccessibleRole.SplitButton, 50031 },
            { AccessibleRole.Window, 50032 },
            { AccessibleRole.Dialog, 50032 },
            { AccessibleRole.Client, 50033 },
            { AccessibleRole.Pane, 50033 },
            { AccessibleRole.ColumnHeader, 50035 },
            { AccessibleRole.RowHeader, 50035 },
            { AccessibleRole.Table, 50036 },
            { AccessibleRole.TitleBar, 50037 },
            { AccessibleRole.Separator, 50038 },
        };

        public static int GetControlType(AccessibleRole role)
        {
            return s_Map.TryGetValue(role, out int controlType) ? controlType : CustomControlTypeId;
        }
    }
}
