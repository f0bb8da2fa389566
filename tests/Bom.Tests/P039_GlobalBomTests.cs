using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using DallaNo;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Host;
using Inventor;
using Microsoft.Win32;
using Xunit;
using Core = interop.UIAutomationCore;

namespace Bom.Tests
{
    /// <summary>The BOM editor as the host's bom command opens it (modeless here), on an assembly with a bracket placed twice and a pin.</summary>
    public class P039_GlobalBomTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder of saved parts,
        /// and Dispose deletes it with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "P039_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Collects the host's "bom: ..." messages. The tests match substrings of it, so the
        /// message texts below must stay exactly as written.
        /// </summary>
        private readonly StringWriter _output = new StringWriter();
        private readonly Document _bracket;
        private readonly AssemblyDocument _assembly;
        private readonly GlobalBOM _bom;
        private readonly TreeListBlockSelector _structured;
        private readonly Form _frame = new Form { Text = "host frame" };

        public P039_GlobalBomTests()
        {
            Directory.CreateDirectory(_folder);
            var application = new ApplicationObject();
            _bracket = Part(application, "bracket");
            Document pin = Part(application, "pin");
            _assembly = (AssemblyDocument)application.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject);
            // The bracket is placed twice, so the two occurrences of one file merge into one BOM
            // row with quantity 2. The pin row has quantity 1.
            foreach (Document placed in new[] { _bracket, _bracket, pin })
            {
                _assembly.ComponentDefinition.Occurrences.Add(placed.FullFileName, application.TransientGeometry.CreateMatrix());
            }
            // GlobalBOM takes the messages object, and the messages object needs the editor back.
            // So Editor is assigned after construction and before Open.
            var messages = new BomMessages(_assembly, _output);
            _bom = new GlobalBOM(messages, 1.0, 1.0);
            messages.Editor = _bom;
            // The owner frame is shown first, so the editor opens over a visible window whose
            // Handle already exists.
            _frame.Show();
            // false opens the editor modeless, so the constructor returns with it still up.
            messages.Open(false, _frame.Handle);
            // Lets the pending show and layout messages run. Otherwise the tree lists may have no
            // rows or bounds yet when they are indexed.
            System.Windows.Forms.Application.DoEvents();
            // Trees walks the controls in order, so index 1 is the structured view and index 2 the
            // parts-only view. Reordering the form's controls changes these indexes.
            _structured = Trees(_bom)[1];
        }

        public void Dispose()
        {
            // The editor is closed before its owner frame. The folder goes last because the open
            // documents were saved into it.
            _bom.Dispose();
            _frame.Dispose();
            Directory.Delete(_folder, true);
        }

        private Document Part(Inventor.Application application, string name)
        {
            Document part = application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            // The part is saved first so it has a FullFileName, which Occurrences.Add needs.
            part.SaveAs(Path.Combine(_folder, name + ".ipt"), false);
            // This property is what the BOM shows in its "Part Number" column.
            PartNumber(part).Value = name;
            return part;
        }

        private static Property PartNumber(Document document) =>
            document.PropertySets["Design Tracking Properties"].Cast<Property>().First(p => p.Name == "Part Number");

        private static TreeListBlockSelector[] Trees(Control control) =>
            control is TreeListBlockSelector tree ? new[] { tree } : control.Controls.Cast<Control>().SelectMany(Trees).ToArray();

        /// <summary>
        /// Reads a private field by name, so renaming that field breaks these tests only at run
        /// time.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(GlobalBOM).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_bom);

        /// <summary>
        /// Convert.ToString turns a null cell into "", which the fill test relies on.
        /// </summary>
        private string Cell(int row, string field) => Convert.ToString(_structured.Nodes[row].GetValue(_structured.Columns[field]));

        private MouseEventArgs At(int row, string field, MouseButtons button = MouseButtons.Left)
        {
            // ViewInfo bounds are only valid once the tree has been laid out.
            Rectangle cell = _structured.ViewInfo.RowsInfo[_structured.Nodes[row]][_structured.Columns[field]].Bounds;
            // The point is the cell's centre, so the hit test lands inside the cell and away from
            // the block's drag handle at its bottom right corner.
            return new MouseEventArgs(button, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
        }

        private void Click(int row, string field)
        {
            // Down and up at the same point select that one cell as the block.
            _structured.OnGridMouseDown(_structured, At(row, field));
            _structured.OnGridMouseUp(_structured, At(row, field));
        }

        [Fact]
        public void Bom_shows_one_row_a_part_with_its_quantity()
        {
            Assert.True(_bom.Visible);
            Assert.Equal(new[] { "1", "2" }, new[] { Cell(0, "Item Order"), Cell(1, "Item Order") });
            Assert.Equal(new[] { "2", "1" }, new[] { Cell(0, "Total Quantity"), Cell(1, "Total Quantity") });
            Assert.Equal("bracket", Cell(0, "Part Number"));
            // The field names differ from the captions: "Item Order" shows as "Item" and "Total
            // Quantity" as "QTY".
            Assert.Equal(new[] { "Item", "Part Number", "QTY", "Description" }, _structured.VisibleColumns.Select(c => c.Caption));
        }

        [Fact]
        public void Edits_sort_renumber_and_zero_quantity_reach_the_host_with_the_row()
        {
            Click(1, "Part Number");
            // The cell was selected by the click first, so the double-click opens the editor on
            // that cell.
            _structured.OnGridDoubleClick(_structured, At(1, "Part Number"));
            _structured.ActiveEditor.EditValue = "PIN-7";
            // Closing the editor commits the value, which sends the override for row [1].
            _structured.CloseEditor();
            Assert.Contains("bom: AddBOMOverride 1 [1] Part Number PIN-7", _output.ToString());
            Assert.Equal("PIN-7", Cell(1, "Part Number"));

            Field<BarButtonItem>("sortButton").PerformClick();
            // The sort message lists the visible column captions joined by '|'.
            Assert.Contains("bom: PrepareSort 1 [Item|Part Number|QTY|Description]", _output.ToString());

            Click(0, "Item Order");
            _structured.doRenumber();
            Assert.Contains("bom: RenumberItems 1 [[]] [[0,1]] [1] [1]", _output.ToString());

            Click(1, "Total Quantity");
            _structured.OnGridDoubleClick(_structured, At(1, "Total Quantity"));
            _structured.ActiveEditor.EditValue = "0";
            _structured.CloseEditor();
            // Row 1 now has quantity 0, so hiding zero-quantity rows leaves one node.
            Field<BarButtonItem>("hideRowsWith0QtyButton").PerformClick();
            Assert.Contains("bom: AddBOMOverride 1 [1] Total Quantity 0", _output.ToString());
            Assert.Contains("bom: DoShowHideRows0Qty 1 hide", _output.ToString());
            Assert.Equal(1, _structured.Nodes.Count);

            Field<Button>("doneButton").PerformClick();
            Assert.Contains("bom: Terminate", _output.ToString());
        }

        [Fact]
        public void An_item_number_set_in_the_structured_view_leaves_parts_only_as_it_was()
        {
            Click(0, "Item Order");
            _structured.OnGridDoubleClick(_structured, At(0, "Item Order"));
            _structured.ActiveEditor.EditValue = "5";
            _structured.CloseEditor();

            // Row 0 (the bracket) gets item 5. The structured view then orders pin (2) before
            // bracket (5), while the parts-only view keeps 1 and 2.
            Assert.Contains("bom: SetDetailId 1 [0] 5", _output.ToString());
            Assert.Equal(new[] { "pin", "bracket" }, new[] { Cell(0, "Part Number"), Cell(1, "Part Number") });
            TreeListBlockSelector partsOnly = Trees(_bom)[2];
            Assert.Equal(new[] { "1", "2" }, new[] { 0, 1 }.Select(row => Convert.ToString(partsOnly.Nodes[row].GetValue(partsOnly.Columns["Item Order"]))));
        }

        [Fact]
        public void Block_selection_copies_pastes_and_fills_cells()
        {
            Click(0, "Part Number");
            // The copied cell is pasted into another column of another row.
            _structured.CopyToClipboard();
            Click(1, "Description");
            _structured.PasteCells();
            Assert.Equal("bracket", Cell(1, "Description"));

            // The block's drag handle (its bottom right corner) pulled down a row fills the cell below.
            Click(0, "Description");
            // The view is repainted and pumped so the selection frame and its bounds are current
            // before the handle is hit.
            _structured.Refresh();
            System.Windows.Forms.Application.DoEvents();
            Rectangle cell = _structured.ViewInfo.RowsInfo[_structured.Nodes[0]][_structured.Columns["Description"]].Bounds;
            // A point 3 px inside the bottom right corner hits the drag handle, not the cell's
            // centre.
            _structured.OnGridMouseDown(_structured, new MouseEventArgs(MouseButtons.Left, 1, cell.Right - 3, cell.Bottom - 3, 0));
            _structured.OnGridMouseMove(_structured, At(1, "Description"));
            _structured.OnGridMouseUp(_structured, At(1, "Description"));
            // Row 0's Description is empty, so the fill overwrites row 1's pasted "bracket" with
            // "". The message ends with the empty value and then a newline.
            Assert.Contains("bom: AddBOMOverride 1 [1] Description " + System.Environment.NewLine, _output.ToString());
            Assert.Equal("", Cell(1, "Description"));
        }

        [Fact]
        public void Find_and_replace_changes_the_matching_cells()
        {
            Click(0, "Part Number");
            _structured.OnFind("pin", false, true);
            Assert.Same(_structured.Nodes[1], _structured.NodeWithFocus);

            // Only "bracket" contains "b". The replacement also reaches the part's own Part Number
            // property.
            _structured.OnReplaceAll("b", false, "B-");
            Assert.Equal(new[] { "B-racket", "pin" }, new[] { Cell(0, "Part Number"), Cell(1, "Part Number") });
            Assert.Equal("B-racket", PartNumber(_bracket).Value);
        }

        [Fact]
        public void Window_bounds_are_kept_under_the_hosts_key()
        {
            _bom.DesktopBounds = new Rectangle(40, 50, 700, 420);
            // Closing stores the bounds as "x,y,w,h" under a value named by the editor's full type
            // name.
            _bom.Close();
            Assert.Equal("40,50,700,420", Registry.GetValue(@"HKEY_CURRENT_USER\Software\Host\System\Dialog", "DallaNo.GlobalBOM", null));

            var messages = new BomMessages(_assembly, _output);
            // A second editor opened on the same assembly reads those bounds back.
            using var again = new GlobalBOM(messages, 1.0, 1.0);
            messages.Editor = again;
            messages.Open(false, _frame.Handle);
            Assert.Equal(new Rectangle(40, 50, 700, 420), again.DesktopBounds);
        }

        [Fact]
        public void Uia_objects_answer_name_and_role_and_replay_a_cell_edit()
        {
            var form = ElementProxy.StaticWrap(new GBFormAccessibleObject(_bom));
            Assert.Equal("GlobalBOM", ((Core.IRawElementProviderSimple)form).GetPropertyValue(30011));
            Assert.Equal(50032, ((Core.IRawElementProviderSimple)form).GetPropertyValue(30003));

            // The tree list's provider is made when a client asks its window for it (WM_GETOBJECT, the UIA root object).
            var message = Message.Create(_structured.Handle, 61, IntPtr.Zero, new IntPtr(-25));
            // WndProc is protected, so the message is delivered by reflection.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_structured, new object[] { message });
            var tree = (Core.IRawElementProviderSimple)ElementProxy.StaticWrap(_structured.Provider);
            Assert.Equal("StructuredTreeList", tree.GetPropertyValue(30005));
            Assert.Equal(50023, tree.GetPropertyValue(30003));

            // A recorded edit replayed through the Value pattern ("CellValueChanged:<value>:<node id>,<column>").
            object value = _structured.Provider.GetPattern(10002);
            // The pattern object's IValueProvider is looked up by name. The value addresses the
            // cell by node Id and column AbsoluteIndex, not by row.
            value.GetType().GetInterfaces().First(i => i.Name == "IValueProvider").GetMethod("SetValue")
                .Invoke(value, new object[] { "CellValueChanged:PIN-9:" + _structured.Nodes[1].Id + "," + _structured.Columns["Part Number"].AbsoluteIndex });
            Assert.Contains("bom: AddBOMOverride 1 [1] Part Number PIN-9", _output.ToString());
        }
    }
}
