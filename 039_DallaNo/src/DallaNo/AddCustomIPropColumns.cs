/*
 * A dialog listing custom property columns in a two-column tree list of name and type, where the
 * type is picked from four resource texts. The host fills m_customIProps through AddCustomIProp,
 * appends rows, then calls InsertClickTarget before showing the form. Editing a name looks it up
 * in that table to set the row's tag and type, and then makes sure an empty row is again last.
 * Once the dialog closes, callers read each row's name, type text and tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DallaNo
{
    /// <summary>
    /// The dialog of the BOM editor's custom property columns: one row a column, its property name and
    /// type (the host's type texts 15 to 18). The last row is empty: typing a name there adds a column.
    /// A name of a custom property that the host reported (addCustomIProp) takes its id and type.
    /// </summary>
    internal class AddCustomIPropColumns : Form
    {
        /// <summary>
        /// Maps a property name to its host id and type code; lookups are case-sensitive as the
        /// default comparer is used.
        /// </summary>
        private readonly Dictionary<string, (int Id, int Type)> m_customIProps = new Dictionary<string, (int Id, int Type)>();
        private readonly LoadStringFromResourceMethod m_loadString;

        public TreeList customIPropColumns;

        public AddCustomIPropColumns(LoadStringFromResourceMethod loadStringFromResource, IGlobalBOMMessage messageHandler)
        {
            m_loadString = loadStringFromResource;
            Text = "Custom Property Columns";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 260);

            var types = new RepositoryItemComboBox { Name = "customIPropTypeEditor" };
            // Resource ids 15 to 18 give the four type choices, in the order that TypeText maps
            // codes onto.
            for (uint id = 15; id <= 18; id++)
            {
                types.Items.Add(m_loadString(id));
            }
            customIPropColumns = new TreeList { Dock = DockStyle.Fill, Name = "customIPropColumns" };
            customIPropColumns.OptionsView.AutoWidth = false;
            customIPropColumns.Columns.Add(new TreeListColumn { Caption = "Name", FieldName = "Name", VisibleIndex = 0, Width = 220 });
            customIPropColumns.Columns.Add(new TreeListColumn { Caption = "Type", FieldName = "Type", VisibleIndex = 1, Width = 140, ColumnEdit = types });
            customIPropColumns.RepositoryItems.Add(types);
            // A double-click opens the cell editor, so the empty last row can be typed into.
            customIPropColumns.DoubleClick += (sender, e) => customIPropColumns.ShowEditor();
            customIPropColumns.CellValueChanged += OnCellValueChanged;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            // With a client width of 380 this puts OK at x 210 and Cancel at x 295; the right
            // anchors keep them there when the form is resized.
            ok.Location = new Point(ClientSize.Width - 170, 6);
            cancel.Location = new Point(ClientSize.Width - 85, 6);
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            var list = new Panel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            list.Controls.Add(customIPropColumns);
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>A custom property that the host knows: its id and type.</summary>
        public void AddCustomIProp(string name, int propID, int propType)
        {
            // The indexer overwrites a repeated name, so the last id and type reported win.
            m_customIProps[name] = (propID, propType);
        }

        /// <summary>The type of the known custom property of that name (-1: none).</summary>
        public int FindCustomIProp(string name) => name != null && m_customIProps.TryGetValue(name, out var prop) ? prop.Type : -1;

        /// <summary>The empty last row, where a new column's name is typed.</summary>
        public void InsertClickTarget()
        {
            TreeListNode last = customIPropColumns.Nodes.LastNode;
            // A row is appended only when the list is empty or its last name is filled in, so at
            // most one trailing empty row exists.
            if (last == null || !string.IsNullOrEmpty(last.GetValue(0) as string))
            {
                customIPropColumns.AppendNode(new object[] { "", m_loadString(15) }, null);
            }
            // Focus goes to the last row's name cell, ready for typing.
            customIPropColumns.FocusedNode = customIPropColumns.Nodes.LastNode;
            customIPropColumns.FocusedColumn = customIPropColumns.Columns[0];
        }

        private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Only edits to the name column count, so a type change never moves focus or adds
            // rows.
            if (e.Column.AbsoluteIndex != 0)
            {
                return;
            }
            string name = e.Value as string;
            if (name != null && m_customIProps.TryGetValue(name, out var prop))
            {
                // A known name fixes the row's id and overrides whatever type was chosen.
                e.Node.Tag = prop.Id;
                e.Node.SetValue(1, TypeText(prop.Type));
            }
            else
            {
                // -1 in the tag marks a name that the host has not reported.
                e.Node.Tag = -1;
            }
            // Filling the empty row makes its name non-empty, so a fresh empty row is appended
            // after it.
            InsertClickTarget();
        }

        /// <summary>
        /// 0x40 maps to text 16, 5 to 17 and 0x0b to 18; any other code, for example 0x1f, shows
        /// text 15.
        /// </summary>
        private string TypeText(int type) =>
            m_loadString(type == 0x40 ? 16u : type == 5 ? 17u : type == 0x0b ? 18u : 15u);
    }
}
