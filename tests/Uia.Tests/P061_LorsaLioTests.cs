/*
 * Queries the form-level accessible tree the way a UIA client would. The constructor shows a form
 * with a named OK button and an unnamed text box, wraps it in a FormAccessible root and registers
 * it with UiaObjectAccessor. Tests then go through ElementProxy for navigation, properties,
 * bounds, hit testing and focus. They also cover removal when a control is disposed, the factory's
 * choice of accessible type, event forwarding only while UiaCoreExports has subscribers, and XML
 * output of element info. Dispose only disposes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using LorsaLio.Uia;
using Xunit;
using UIA = interop.UIAutomationCore;

namespace Uia.Tests
{
    public class P061_LorsaLioTests : IDisposable
    {
        private readonly Form _form;
        private readonly Button _ok;
        private readonly TextBox _box;
        private readonly FormAccessible _root;

        public P061_LorsaLioTests()
        {
            // The form's Name appears in every AutomationId below, as the "Form_MainForm" segment.
            _form = new Form { Name = "MainForm", StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(300, 200) };
            _ok = new Button { Name = "okButton", Text = "OK", Location = new Point(10, 10), Size = new Size(80, 25) };
            // Left without a Name, so its AutomationId is built another way, as "TextBox_1".
            _box = new TextBox { Location = new Point(10, 50), Width = 100 };
            _form.Controls.Add(_ok);
            _form.Controls.Add(_box);
            _form.Show();
            Application.DoEvents();
            // Built after Show and DoEvents, so both controls already have handles when the root
            // is created.
            _root = new FormAccessible(_form);
            UiaObjectAccessor.AddFormAcessible(_root);
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        /// <summary>
        /// The proxies also implement IRawElementProviderSimple, which holds GetPropertyValue and
        /// GetPatternProvider.
        /// </summary>
        private static UIA.IRawElementProviderSimple Simple(object proxy) => (UIA.IRawElementProviderSimple)proxy;

        [Fact]
        public void Provider_answers_a_client_for_a_form_and_its_controls()
        {
            var rootProxy = ElementProxy.StaticWrap(_root);
            // Children come in the order the controls were added: the button first, then the text
            // box.
            var ok = rootProxy.Navigate(UIA.NavigateDirection.NavigateDirection_FirstChild);
            var box = ok.Navigate(UIA.NavigateDirection.NavigateDirection_NextSibling);

            Assert.Equal("okButton", Simple(ok).GetPropertyValue(30005));
            // 30011 is AutomationId, made of one "Type_Name" segment per level joined by dots.
            Assert.Equal("Form_MainForm.Button_okButton", Simple(ok).GetPropertyValue(30011));
            Assert.Equal("Form_MainForm.TextBox_1", Simple(box).GetPropertyValue(30011));
            // 30003 is ControlType; 50000 is Button.
            Assert.Equal(50000, Simple(ok).GetPropertyValue(30003));
            // Assert.Same: navigation gives back the same proxy objects rather than new ones.
            Assert.Same(rootProxy, ok.Navigate(UIA.NavigateDirection.NavigateDirection_Parent));
            Assert.Same(box, rootProxy.Navigate(UIA.NavigateDirection.NavigateDirection_LastChild));

            Point okOnScreen = _ok.PointToScreen(Point.Empty);
            UIA.UiaRect rect = ok.get_BoundingRectangle();
            // The rectangle is in screen coordinates, with its size taken from the button's 80×25.
            Assert.Equal(new[] { okOnScreen.X, okOnScreen.Y, 80.0, 25.0 }, new[] { rect.left, rect.top, rect.width, rect.height });

            Point boxCenter = _box.PointToScreen(new Point(_box.Width / 2, _box.Height / 2));
            Assert.Same(box, rootProxy.ElementProviderFromPoint(boxCenter.X, boxCenter.Y));
            // A point inside the form but on no child resolves to the root itself.
            Assert.Same(rootProxy, rootProxy.ElementProviderFromPoint(_form.Right - 5, _form.Bottom - 5));
            // The form sits at (100, 100), so screen point (0, 0) is outside it, and no element is
            // found.
            Assert.Null(rootProxy.ElementProviderFromPoint(0, 0));

            box.SetFocus();
            // Lets the focus message be handled before focus is read back.
            Application.DoEvents();
            Assert.Same(box, rootProxy.GetFocus());
            // 30008 is HasKeyboardFocus.
            Assert.Equal(true, Simple(box).GetPropertyValue(30008));
        }

        [Fact]
        public void Navigation_stops_at_the_ends_of_the_sibling_list()
        {
            var rootProxy = ElementProxy.StaticWrap(_root);
            var first = rootProxy.Navigate(UIA.NavigateDirection.NavigateDirection_FirstChild);
            var last = rootProxy.Navigate(UIA.NavigateDirection.NavigateDirection_LastChild);

            Assert.Null(first.Navigate(UIA.NavigateDirection.NavigateDirection_PreviousSibling));
            Assert.Null(last.Navigate(UIA.NavigateDirection.NavigateDirection_NextSibling));
            // The root form has no parent in this tree.
            Assert.Null(rootProxy.Navigate(UIA.NavigateDirection.NavigateDirection_Parent));
        }

        [Fact]
        public void A_disposed_control_leaves_the_tree_and_the_accessor()
        {
            // Read before Dispose so the same handle can be looked up afterward.
            IntPtr boxHandle = _box.Handle;
            Assert.NotNull(UiaObjectAccessor.TryGetAccessible(boxHandle));

            _box.Dispose();

            Assert.Null(UiaObjectAccessor.TryGetAccessible(boxHandle));
            // Only the OK button remains as a child of the root.
            Assert.Equal(1, _root.ChildrenCount);
            Assert.Same(UiaObjectAccessor.TryGetAccessible(_form.Handle), _root);
        }

        [Fact]
        public void Factory_creates_the_type_a_UiaSupport_assembly_maps_the_role_to()
        {
            // 012 (Autodesk.DevExpressUiaSupport.dll, beside the factory) maps a push button to the button accessible.
            int clicks = 0;
            _ok.Click += (sender, e) => clicks++;
            ((UIA.IInvokeProvider)Simple(ElementProxy.StaticWrap(UiaObjectAccessor.TryGetAccessible(_ok.Handle))).GetPatternProvider(10000)).Invoke();
            Assert.Equal(1, clicks);

            var check = new CheckBox();
            _form.Controls.Add(check);
            // A plain WinForms CheckBox is given CheckEditAccessible.
            Assert.Equal("CheckEditAccessible", UiaAccessibleFactory.CreateControlAccessible(check, _root).GetType().Name);

            var page = new DevExpress.XtraTab.XtraTabPage();
            _form.Controls.Add(page);
            var fromClassName = UiaAccessibleFactory.CreateControlAccessible(page, _root);
            Assert.Equal("TabPageAccessible", fromClassName.GetType().Name);
            Assert.Equal(AccessibleRole.PageTab, page.AccessibleRole);
            // The factory also registers what it creates, so the accessor finds it by the page's
            // handle.
            Assert.Same(fromClassName, UiaObjectAccessor.TryGetAccessible(page.Handle));

            // A plain TextBox gets null, with no accessible created.
            Assert.Null(UiaAccessibleFactory.CreateControlAccessible(new TextBox(), _root));

            var item = new TreeNode();
            Assert.Same(item, UiaAccessibleFactory.CreateVirtualItemAccessible<Autodesk.DevExpressUiaSupport.TreeNodeAccessible>(item, _root, AccessibleRole.OutlineItem).VirtualItem);
            // The same item with the Text role gets null.
            Assert.Null(UiaAccessibleFactory.CreateVirtualItemAccessible<Autodesk.DevExpressUiaSupport.TreeNodeAccessible>(item, _root, AccessibleRole.Text));
        }

        [Fact]
        public void Events_reach_the_core_only_while_a_client_listens()
        {
            // No handler is attached to UiaCoreExports yet, so no client counts as listening, and
            // the raise below goes nowhere.
            Assert.False(UiaCoreProviderApi.UiaClientsAreListening());
            _root.RaiseAutomationEvent(20012);

            UIA.IRawElementProviderSimple raisedFor = null;
            int raisedId = 0;
            object newValue = null;
            Action<UIA.IRawElementProviderSimple, int> onEvent = (p, id) => { raisedFor = p; raisedId = id; };
            Action<UIA.IRawElementProviderSimple, int, object, object> onChange = (p, id, o, n) => newValue = n;
            UIA.UiaCoreExports.AutomationEventRaised += onEvent;
            UIA.UiaCoreExports.PropertyChangedEventRaised += onChange;
            try
            {
                // Subscribing to the UiaCoreExports events is what makes clients count as
                // listening here.
                Assert.True(UiaCoreProviderApi.UiaClientsAreListening());
                _root.RaiseAutomationEvent(20012);
                _root.RaiseAutomationPropertyChangedEvent(30045, "", "new");
            }
            finally
            {
                // Unhooked in finally because the events are static and would otherwise outlive
                // the test.
                UIA.UiaCoreExports.AutomationEventRaised -= onEvent;
                UIA.UiaCoreExports.PropertyChangedEventRaised -= onChange;
            }

            // The event is raised for the root's proxy, the same object StaticWrap returns.
            Assert.Same(ElementProxy.StaticWrap(_root), raisedFor);
            Assert.Equal(20012, raisedId);
            Assert.Equal("new", newValue);
        }

        [Fact]
        public void Element_info_is_serialized_as_xml_without_declaration_or_namespaces()
        {
            var info = new AutomationElementInfo { Name = "OK", ControlType = 50000, Parent = new AutomationElementInfo { Name = "Main" } };

            string xml = ElementInfoHelper.SerializeAutomationElementInfo(new ElementInfoCollector(30045, "v", info));

            // The target property id and value come first, then the element info, whose Parent is
            // written before its own ControlType and Name.
            Assert.StartsWith("<UiaInfo><TargetPropertyId>30045</TargetPropertyId><Value>v</Value><AutomationElementInfo><Parent>", xml);
            Assert.Contains("<Name>Main</Name></Parent>", xml);
            Assert.Contains("<ControlType>50000</ControlType><Name>OK</Name></AutomationElementInfo></UiaInfo>", xml);
            Assert.DoesNotContain("xmlns", xml);
            // A null collector serializes to an empty string, not to an empty element.
            Assert.Equal("", ElementInfoHelper.SerializeAutomationElementInfo(null));
        }
    }
}
