/*
 * Drives the UIA providers that the accessible factory builds for DevExpress controls on a real
 * form. It goes through the pattern providers a UIA client would request, then checks both the
 * control's new state and the automation events raised. Each test builds its controls and hands
 * them to Show. Show hosts them on the shared form, registers a FormAccessible root with
 * UiaObjectAccessor and installs a queueing synchronization context; PumpUntil later runs whatever
 * the providers post to it. The constructor hooks the static UiaCoreExports events, which feed
 * _raised. Dispose unhooks them, turns recording off, disposes the form and restores the earlier
 * context. Pattern and Find wrap accessibles in ElementProxy to reach pattern providers by their
 * UIA pattern ids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DevExpressUiaSupport;
using Autodesk.LorsaLio;
using Autodesk.UiaSupport;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using Xunit;
using UIA = interop.UIAutomationCore;

namespace Uia.Tests
{
    /// <summary>
    /// 012's providers as 061's factory creates them for a form's controls (the DevExpress stand-ins), driven through the
    /// patterns a UIA client asks for, with the events they raise while a client listens.
    /// </summary>
    public class P012_DevExpressUiaSupportTests : IDisposable
    {
        /// <summary>
        /// xunit makes a new instance for each test, so each test gets its own form, disposed in
        /// Dispose. The manual placement fixes where the form appears on screen, which the
        /// click-position test converts to and from.
        /// </summary>
        private readonly Form _form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(50, 50), Size = new Size(400, 300) };
        /// <summary>
        /// Every automation event and property change raised during the test, as (provider, event
        /// or property id, new value). Automation events carry a null value. Tests search the list
        /// with Assert.Contains, so the order of entries does not matter.
        /// </summary>
        private readonly List<(object Element, int Id, object Value)> _raised = new List<(object, int, object)>();

        /// <summary>
        /// Captured at construction, before Show replaces it, so Dispose can put the earlier
        /// context back.
        /// </summary>
        private readonly System.Threading.SynchronizationContext _context = System.Threading.SynchronizationContext.Current;
        /// <summary>
        /// Static so the static PumpUntil can drain it; one instance is shared by every test of the
        /// class.
        /// </summary>
        private static readonly UiThreadContext s_ui = new UiThreadContext();

        /// <summary>The UI thread's context: what the providers post to it runs when the thread pumps (PumpUntil).</summary>
        private sealed class UiThreadContext : System.Threading.SynchronizationContext
        {
            /// <summary>
            /// A concurrent queue, because Post may be called off the UI thread while PumpUntil is
            /// dequeuing.
            /// </summary>
            public readonly System.Collections.Concurrent.ConcurrentQueue<Action> Posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();

            /// <summary>
            /// Post only queues the callback with its state; nothing runs until PumpUntil dequeues
            /// it. Send is not overridden, so it keeps the base class's synchronous call.
            /// </summary>
            public override void Post(System.Threading.SendOrPostCallback d, object state) => Posted.Enqueue(() => d(state));
        }

        public P012_DevExpressUiaSupportTests()
        {
            // These are static events, so Dispose must unsubscribe them; otherwise a later test's
            // events would still be added to this disposed instance's list.
            UIA.UiaCoreExports.AutomationEventRaised += OnEvent;
            UIA.UiaCoreExports.PropertyChangedEventRaised += OnChange;
        }

        public void Dispose()
        {
            UIA.UiaCoreExports.AutomationEventRaised -= OnEvent;
            UIA.UiaCoreExports.PropertyChangedEventRaised -= OnChange;
            // Recording is a process-wide switch that the tab page test turns on; it is reset here
            // so no other test starts with it on.
            UIASupport.IsUIARecordingEnabled = false;
            _form.Dispose();
            System.Threading.SynchronizationContext.SetSynchronizationContext(_context);
        }

        private void OnEvent(UIA.IRawElementProviderSimple p, int id) => _raised.Add((p, id, null));

        /// <summary>
        /// Only the new value is kept; the old value is dropped.
        /// </summary>
        private void OnChange(UIA.IRawElementProviderSimple p, int id, object oldValue, object newValue) => _raised.Add((p, id, newValue));

        /// <summary>
        /// Returns the root accessible for tests that walk its children, such as the toolbar test,
        /// which finds the ToolBarAccessible there.
        /// </summary>
        private UiaAccessibleObjectBase Show(params Control[] controls)
        {
            _form.Controls.AddRange(controls);
            _form.Show();
            // Lets the form handle its pending show messages before any accessible is built over
            // it.
            Application.DoEvents();
            // The providers post their work to the UI thread's context, as on the host's UI thread (xunit's own context
            // would run it on a worker thread, mono's WinForms one on the thread that first made it; mono installs its
            // own when controls are made, so the test's is set after them).
            System.Threading.SynchronizationContext.SetSynchronizationContext(s_ui);
            // Built after the form is shown, so every control already has a handle. Registering
            // the root is what lets UiaObjectAccessor.TryGetAccessible resolve those handles in
            // the tests.
            var root = new FormAccessible(_form);
            UiaObjectAccessor.AddFormAcessible(root);
            return root;
        }

        /// <summary>Lets the form's message loop run the calls that the providers post, until they are done.</summary>
        private static void PumpUntil(Func<bool> done)
        {
            // A five-second cap, so a posted call that never completes ends the loop instead of
            // hanging the run; the test's next assert then reports the failure.
            DateTime end = DateTime.Now.AddSeconds(5);
            // A do-while, so queued work runs at least once even when done() is already true.
            do
            {
                // The loop keeps dequeuing until the queue is empty, so calls posted by a running
                // call also run in the same pass.
                while (s_ui.Posted.TryDequeue(out Action posted))
                {
                    posted();
                }
                // Handles the window messages the posted calls caused before done() is checked
                // again.
                Application.DoEvents();
            }
            while (!done() && DateTime.Now < end);
        }

        /// <summary>
        /// Wraps the accessible in its ElementProxy and asks for a pattern by its UIA id (for
        /// example 10015, Toggle). A provider of another type makes the cast throw.
        /// </summary>
        private static T Pattern<T>(UiaAccessibleObjectBase accessible, int patternId) =>
            (T)((UIA.IRawElementProviderSimple)ElementProxy.StaticWrap(accessible)).GetPatternProvider(patternId);

        /// <summary>The child of the container that its item container pattern finds by name.</summary>
        private static UiaAccessibleObjectBase Find(UiaAccessibleObjectBase container, string name)
        {
            // 10019 is the ItemContainer pattern. FindItemByProperty with a null start searches
            // from the first item for one whose Name property (30005) equals name.
            object found = Pattern<UIA.IItemContainerProvider>(container, 10019).FindItemByProperty(null, 30005, name);
            // Maps the found proxy back to a direct child by reference. This relies on StaticWrap
            // returning the same proxy object for an accessible each time. Single throws if no
            // child matches.
            return found == null ? null : container.Children.Single(c => ElementProxy.StaticWrap(c) == found);
        }

        private static TreeList Tree()
        {
            var tree = new TreeList { Dock = DockStyle.Fill };
            tree.Columns.Add().Visible = true;
            tree.Columns.Add().Visible = true;
            // The inner AppendNode runs before the outer one, so "Parts" is root node ID 0 and
            // "Bolt" is its child with ID 1, as FindNodeByID(1) below expects.
            tree.AppendNode(new object[] { "Bolt", "5" }, tree.AppendNode(new object[] { "Parts", "" }, null));
            return tree;
        }

        [Fact]
        public void Tree_list_nodes_expand_select_and_take_cell_values()
        {
            TreeList tree = Tree();
            Show(tree);
            var accessible = UiaObjectAccessor.TryGetAccessible(tree.Handle);
            Assert.IsType<TreeControlAccessible>(accessible);
            // 50023 is the UIA Tree control type.
            Assert.Equal(50023, accessible.ControlType);
            // While "Parts" is collapsed, it is the only child, and Find cannot reach "Bolt"
            // through the item container.
            Assert.Equal(new[] { "Parts" }, accessible.Children.Select(c => c.Name));
            Assert.Null(Find(accessible, "Bolt"));

            // Expanding through the toggle pattern (run after the call returns) adds the children's items.
            var parts = accessible.Children[0];
            Pattern<UIA.IToggleProvider>(parts, 10015).Toggle();
            // Waits until the node reports Expanded before the children are read.
            PumpUntil(() => tree.Nodes[0].Expanded);
            Assert.True(tree.Nodes[0].Expanded);
            Assert.Equal(UIA.ToggleState.ToggleState_On, Pattern<UIA.IToggleProvider>(parts, 10015).ToggleState);
            var bolt = Find(accessible, "Bolt");
            // Only the last dot-separated segment of the AutomationId is checked.
            Assert.Equal("Bolt_0-1", bolt.AutomationId.Split('.').Last());

            Pattern<UIA.ISelectionItemProvider>(bolt, 10010).Select();
            // Select leaves the tree selection holding just node ID 1, "Bolt".
            Assert.Equal(new[] { tree.FindNodeByID(1) }, tree.Selection.ToArray());
            // The interop exposes IsSelected as an int: 1 for the selected item and 0 for the
            // others.
            Assert.Equal(1, Pattern<UIA.ISelectionItemProvider>(bolt, 10010).IsSelected);
            Assert.Equal(0, Pattern<UIA.ISelectionItemProvider>(parts, 10010).IsSelected);

            // A cell value "column:value" is set in the column and told to clients as the same text.
            Pattern<UIA.IValueProvider>(bolt, 10002).SetValue("1:12");
            // Column index 1 is the second column, which held "5" before.
            Assert.Equal("12", tree.FindNodeByID(1).GetDisplayText(1));
            // 30045 is the Value property; the change carries the whole "column:value" text, not
            // just "12".
            Assert.Contains(_raised, r => r.Element == ElementProxy.StaticWrap(bolt) && r.Id == 30045 && "1:12".Equals(r.Value));
        }

        [Fact]
        public void Cell_edit_is_told_and_set_by_the_column_index_past_a_hidden_column()
        {
            var tree = new TreeList { Dock = DockStyle.Fill };
            tree.Columns.Add().Visible = true;
            // Column 1 is hidden, so the visible columns are 0 and 2. The told index is 2, the
            // absolute index, not visible position 1.
            tree.Columns.Add().Visible = false;
            tree.Columns.Add().Visible = true;
            tree.AppendNode(new object[] { "Bolt", "steel", "5" }, null);
            Show(tree);
            var bolt = UiaObjectAccessor.TryGetAccessible(tree.Handle).Children.Single();

            // The edit is told by the column's AbsoluteIndex, as the recorded clicks are, and the told value sets that column.
            tree.SetRowCellValue(tree.Nodes[0], tree.Columns[2], "7");
            Assert.Contains(_raised, r => r.Element == ElementProxy.StaticWrap(bolt) && r.Id == 30045 && "2:7".Equals(r.Value));
            // Only the first colon separates the column. Column 2 gets "1:2", and hidden column 1
            // keeps "steel".
            Pattern<UIA.IValueProvider>(bolt, 10002).SetValue("2:1:2");
            Assert.Equal(("steel", "1:2"), (tree.Nodes[0].GetDisplayText(1), tree.Nodes[0].GetDisplayText(2)));
        }

        [Fact]
        public void Winform_control_util_gives_the_screen_point_of_a_tree_list_row_or_cell()
        {
            TreeList tree = Tree();
            var box = new TextBox();
            Show(tree, box);
            Rectangle row = tree.Nodes[0].Bounds;
            Assert.True(WinformControlUtil.IsXtraTreeList(tree));
            Assert.False(WinformControlUtil.IsXtraTreeList(box));
            // Column -1 gives the row's left edge at its vertical middle, in screen coordinates.
            Assert.Equal(tree.PointToScreen(new Point(row.X, row.Y + row.Height / 2)), tree.GetTreeListNodeClickablePosition(0, -1));
            Point cell = tree.GetTreeListNodeClickablePosition(0, 1);
            // A cell point lies on the same middle line as the row.
            Assert.Equal(row.Y + row.Height / 2, tree.PointToClient(cell).Y);
            // Hit-testing that point lands in column 1, so the x coordinate falls inside the asked
            // column.
            Assert.Equal(tree.CalcHitInfo(tree.PointToClient(cell)).Column, tree.Columns[1]);
            // The tree has a single root row, so row 7 is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => tree.GetTreeListNodeClickablePosition(7, -1));
            // A control that is not a TreeList gets (-1, -1) instead of an exception.
            Assert.Equal(new Point(-1, -1), box.GetTreeListNodeClickablePosition(0, 0));
        }

        [Fact]
        public void Tab_page_is_selected_and_told_while_recording()
        {
            var tabs = new XtraTabControl { Dock = DockStyle.Fill };
            var general = new XtraTabPage { Name = "general" };
            var advanced = new XtraTabPage { Name = "advanced" };
            advanced.Controls.Add(new TextBox { Name = "depth" });
            tabs.TabPages.Add(general);
            tabs.TabPages.Add(advanced);
            Show(tabs);
            var tabsAccessible = UiaObjectAccessor.TryGetAccessible(tabs.Handle);
            // Each XtraTabPage has its own handle and its own accessible, separate from the tab
            // control's.
            var page = UiaObjectAccessor.TryGetAccessible(advanced.Handle);
            Assert.IsType<TabControlAccessible>(tabsAccessible);
            Assert.IsType<TabPageAccessible>(page);

            // Recording is switched on before Select, so the selection event is raised.
            UIASupport.IsUIARecordingEnabled = true;
            Pattern<UIA.ISelectionItemProvider>(page, 10010).Select();
            Assert.Same(advanced, tabs.SelectedTabPage);
            // 20012 is the SelectionItem ElementSelected event.
            Assert.Contains(_raised, r => r.Element == ElementProxy.StaticWrap(page) && r.Id == 20012);
            Assert.Equal(1, Pattern<UIA.ISelectionItemProvider>(page, 10010).IsSelected);
            Assert.Equal(0, Pattern<UIA.ISelectionItemProvider>(UiaObjectAccessor.TryGetAccessible(general.Handle), 10010).IsSelected);
            // The page's item container also finds the controls placed on the page, here the text
            // box named "depth".
            Assert.Equal("depth", Find(page, "depth").Name);
        }

        [Fact]
        public void Toolbar_button_check_edit_and_radio_group_are_driven_by_their_patterns()
        {
            var save = new BarButtonItem { Caption = "Save", Hint = "Save the file" };
            int clicks = 0;
            save.ItemClick += (sender, e) => clicks++;
            var bar = new Bar { BarName = "Tools" };
            bar.LinksPersistInfo.Add(new LinkPersistInfo(save));
            // The bar manager is attached before Show builds the root, so the root's children
            // include a ToolBarAccessible for the bar.
            new BarManager { Bars = { bar } }.Form = _form;
            var check = new CheckEdit { Top = 40 };
            var radio = new RadioGroup { Top = 80 };
            radio.Properties.Items.AddRange(new[] { new RadioGroupItem(1, "One"), new RadioGroupItem(2, "Two"), new RadioGroupItem(3, "Three") });
            var root = Show(check, radio);

            var toolbar = root.Children.OfType<ToolBarAccessible>().Single();
            // The bar has one link, so the toolbar accessible has exactly one child, an invoke
            // item.
            var button = Assert.IsType<ToolBarInvokeItemAccessible>(Assert.Single(toolbar.Children));
            Pattern<UIA.IInvokeProvider>(button, 10000).Invoke();
            // Invoke posts the click, so the queue is pumped until the handler has run.
            PumpUntil(() => clicks > 0);
            Assert.Equal(1, clicks);
            // The AutomationId's last segment comes from the item's Hint, not its Caption.
            Assert.Equal("Save the file", button.AutomationId.Split('.').Last());
            // 20009 is the Invoke Invoked event.
            Assert.Contains(_raised, r => r.Element == ElementProxy.StaticWrap(button) && r.Id == 20009);

            // The check edit's provider implements DevExpress's own toggle interface, not the
            // interop one. The raised property value still uses the interop ToggleState.
            var toggle = Pattern<DevExpress.UIAutomation.IToggleProvider>(UiaObjectAccessor.TryGetAccessible(check.Handle), 10015);
            toggle.Toggle();
            Assert.True(check.Checked);
            Assert.Equal(DevExpress.UIAutomation.ToggleState.On, toggle.ToggleState);
            // 30086 is the ToggleState property. No pump is needed, because Toggle changed Checked
            // before returning.
            Assert.Contains(_raised, r => r.Id == 30086 && UIA.ToggleState.ToggleState_On.Equals(r.Value));

            var value = Pattern<DevExpress.UIAutomation.IValueProvider>(UiaObjectAccessor.TryGetAccessible(radio.Handle), 10002);
            value.SetValue("2");
            // "2" selects the third item (value 3), not the item whose value is 2.
            Assert.Equal(3, radio.EditValue);
            // Value reads back the same "2" text that was set.
            Assert.Equal("2", value.Value);
        }
    }
}
