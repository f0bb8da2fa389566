/*
 * Tests the recorded-case model as the player uses it. A .uic case file is loaded as XAML into a
 * UiaCase with its actions, validations and settings. Other tests cover how actions group and
 * flatten, how a trigger source is decided, which properties get written, when two actions count
 * as the same, and how scoped validations call the PlayerBridge. The rest cover the XML that
 * CaseResult writes, Win32 message parsing and settings read from XML. Several tests set static
 * hooks or singletons (UiaInterface.ActionTriggerDeterminator, ModuleInterface.PlayerBridge,
 * CaseResult, SummaryResult, UiaSettings) and reset or clear them afterward.
 */
namespace UiaTools.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Input;
    using System.Xaml;
    using System.Xml;
    using Autodesk.Inventor.UiaModel;
    using Xunit;

    /// <summary>
    /// The recorded-case model as the player (048) loads and runs it. Mouse groups (MouseActions,
    /// MouseActionEx) hold a PresentationCore type and do not load under mono.
    /// </summary>
    public class P009_AutodeskInventorUiaModelTests
    {
        /// <summary>
        /// Records each measure call in order, so a test can check both which calls were made and
        /// their order.
        /// </summary>
        sealed class Bridge : PlayerBridge
        {
            public readonly List<string> Calls = new List<string>();
            public void StartPerformanceTimer(string timerName) => Calls.Add("StartTimer " + timerName);
            public void StopPerformanceTimer(string timerName) => Calls.Add("StopTimer " + timerName);
            public void StartCapacityMeasure(string name) => Calls.Add("StartCapacity " + name);
            public void StopCapacityMeasure(string name) => Calls.Add("StopCapacity " + name);
        }

        /// <summary>
        /// Sets TriggerSource itself and returns true. The test below shows that its answer then
        /// replaces the id-and-focus rule.
        /// </summary>
        sealed class CommentDeterminator : IActionTriggerDeterminator
        {
            public bool DetermineTrigger(UserActionBase action)
            {
                action.TriggerSource = ActionTrigger.Comment;
                return true;
            }
        }

        /// <summary>
        /// The XAML rules that WPF's XamlReader applies come from System.Xaml, which mono has; its
        /// schema context lists every type of an assembly to find one, and two of 009 do not load
        /// here, so clr-namespace names are looked up directly.
        /// </summary>
        sealed class ClrNamespaceContext : XamlSchemaContext
        {
            /// <summary>
            /// The two assemblies passed to the base cover the model types and System.Xaml's own
            /// types for names not found below.
            /// </summary>
            public ClrNamespaceContext() : base(new[] { typeof(UiaCase).Assembly, typeof(XamlType).Assembly })
            {
            }

            protected override XamlType GetXamlType(string xamlNamespace, string name, params XamlType[] typeArguments)
            {
                // Splits "clr-namespace:NS;assembly=Asm" into the namespace and the assembly name.
                var parts = xamlNamespace.Replace("clr-namespace:", "").Split(new[] { ";assembly=" }, StringSplitOptions.None);
                // Only a name with both parts is resolved here, by loading the assembly and asking
                // it for "NS.name". Any other name goes to the base lookup.
                var type = parts.Length == 2 ? Assembly.Load(parts[1]).GetType(parts[0] + "." + name) : null;
                // A type that was not found also falls back to the base lookup.
                return type != null ? GetXamlType(type) : base.GetXamlType(xamlNamespace, name, typeArguments);
            }
        }

        [Fact]
        public void CaseFileLoadsAsXamlIntoItsActionsValidationsAndSettings()
        {
            // The sample case sits in a Data folder beside the test assembly, whose path comes
            // from its CodeBase URI.
            var file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(P009_AutodeskInventorUiaModelTests).Assembly.CodeBase).LocalPath), "Data", "Sample.uic");
            UiaCase theCase;
            using (var reader = XmlReader.Create(file))
            {
                theCase = (UiaCase)XamlServices.Load(new XamlXmlReader(reader, new ClrNamespaceContext()));
            }

            // BuildNumber is read as a string, while the "DelayMs" setting comes back as the
            // number 250.
            Assert.Equal(("33400", 250), (theCase.BuildNumber, theCase.Settings["DelayMs"]));
            // The settings converter writes Key=Value pairs joined by ';', in file order.
            Assert.Equal("UndoSteps=1;DelayMs=250", TypeDescriptor.GetConverter(typeof(UiaCaseSetting)).ConvertToInvariantString(theCase.Settings));
            Assert.Equal((Consts.TESTCASE_AUTOMATIONID, AutomationObjectSource.Platform), (theCase.AutomationId, theCase.UISource));
            // The four actions come in file order, with the validation last.
            Assert.Equal(new[] { typeof(UserActionInvoke), typeof(EditValueChanges), typeof(KeyboardAction), typeof(ElementValidation) }, theCase.Actions.Select(x => x.GetType()));
            Assert.Equal(AutomationObjectSource.RibbonButton, theCase.Actions[0].UISource);
            Assert.Equal((Win32MessageEnum.WM_KEYDOWN, Win32VirtualKey.VK_RETURN), (((KeyboardAction)theCase.Actions[2]).Message, ((KeyboardAction)theCase.Actions[2]).Key));
            var validation = (ElementValidation)theCase.Actions[3];
            // The element path's text form keeps a trailing backslash.
            Assert.Equal((AutomationObjectSource.UIAElement, "Name=Extrusion1\\"), (validation.UISource, validation.ElementPath.ToString()));

            // The player flattens a group before replay: each item takes the group's element back.
            var edits = (EditValueChanges)theCase.Actions[1];
            edits.FlatAll(null);
            // After flattening, the group's items keep their own values, in order.
            Assert.Equal(new[] { "1", "10 mm" }, edits.Actions.Cast<UserActionValue>().Select(x => x.NewValue));
            Assert.All(edits.Actions, x => Assert.Equal(("Edit_Distance", AutomationObjectSource.PropertyPanel), (x.AutomationId, x.UISource)));
        }

        [Fact]
        public void TriggerSourceIsDecidedOnFirstReadByTheDeterminatorThenByIdAndFocus()
        {
            // With no AutomationId, the trigger is Program even when the element has focus.
            Assert.Equal(ActionTrigger.Program, new UserActionToggle { IsEnabled = true, HasKeyboardFocus = true }.TriggerSource);
            // With an id but no keyboard focus, the trigger is still Program.
            Assert.Equal(ActionTrigger.Program, new UserActionToggle { AutomationId = "Check", IsEnabled = true }.TriggerSource);
            // An id, enabled and focused together give User.
            Assert.Equal(ActionTrigger.User, new UserActionToggle { AutomationId = "Check", IsEnabled = true, HasKeyboardFocus = true }.TriggerSource);
            UiaInterface.ActionTriggerDeterminator = new CommentDeterminator();
            try
            {
                // Once a determinator is set, its answer wins even with no enabled or focus flags.
                Assert.Equal(ActionTrigger.Comment, new UserActionToggle { AutomationId = "Check" }.TriggerSource);
            }
            finally
            {
                // Cleared in finally because the determinator is static and would affect every
                // later action.
                UiaInterface.ActionTriggerDeterminator = null;
            }
        }

        [Fact]
        public void ActionsOnOneElementGroupAndLoseTheirOwnIdentityUntilFlattened()
        {
            // Builds a value edit named "Distance"; the source defaults to PropertyPanel.
            UserActionValue Edit(string id, string value, AutomationObjectSource source = AutomationObjectSource.PropertyPanel)
                => new UserActionValue(value) { AutomationId = id, Name = "Distance", UISource = source };

            // The same id and the PropertyPanel source group together.
            Assert.True(UserActionGroup.CanGroup(Edit("Edit_Distance", "1"), Edit("Edit_Distance", "10")));
            Assert.False(UserActionGroup.CanGroup(Edit("Edit_Distance", "1"), Edit("Edit_Angle", "10")));
            // The same id under the ComboBox source does not group.
            Assert.False(UserActionGroup.CanGroup(Edit("Edit_Distance", "1", AutomationObjectSource.ComboBox), Edit("Edit_Distance", "10", AutomationObjectSource.ComboBox)));
            // Dialog actions without an id do not group.
            Assert.False(UserActionGroup.CanGroup(Edit(null, "1", AutomationObjectSource.Dialog), Edit(null, "10", AutomationObjectSource.Dialog)));
            // Invokes with the same id but different names do not group.
            Assert.False(UserActionGroup.CanGroup(new UserActionInvoke { AutomationId = "OK", Name = "OK" }, new UserActionInvoke { AutomationId = "OK", Name = "Cancel" }));

            var group = new EditValueChanges(Edit("Edit_Distance", "1"), Edit("Edit_Distance", "10"));
            // GroupIt rejects an action on another element, so the group still holds two items.
            Assert.False(group.GroupIt(Edit("Edit_Angle", "5")));
            // CanGroup also accepts an existing group as its second argument.
            Assert.True(UserActionGroup.CanGroup(Edit("Edit_Distance", "100"), group));
            Assert.True(group.GroupIt(Edit("Edit_Distance", "100")));
            Assert.Equal(3, group.Actions.Count);
            // Grouped items write neither their own source nor their own id. The group writes the
            // items' source once, through ItemUISource, and not as its own UISource.
            Assert.All(group.Actions, x => Assert.False(x.ShouldSerializeUISource() || x.ShouldSerializeAutomationId()));
            Assert.True(group.ShouldSerializeItemUISource());
            Assert.False(group.ShouldSerializeUISource());
        }

        [Fact]
        public void ParentAndWindowAncestorAreWrittenOnlyWhereReplayNeedsThem()
        {
            var panel = new AutomationObject { ControlType = 50003 };
            // A ComboBox action writes ParentAutomationId when a Parent object is present.
            Assert.True(new UserActionValue { UISource = AutomationObjectSource.ComboBox, Parent = new AutomationObject(), ParentAutomationId = "Combo" }.ShouldSerializeParentAutomationId());
            // For PropertyPanel, ParentName is written only when the parent's ControlType is
            // 50003, the ComboBox type.
            Assert.True(new UserActionValue { UISource = AutomationObjectSource.PropertyPanel, Parent = panel, ParentName = "Panel" }.ShouldSerializeParentName());
            Assert.False(new UserActionValue { UISource = AutomationObjectSource.PropertyPanel, Parent = new AutomationObject(), ParentName = "Panel" }.ShouldSerializeParentName());
            // A Win32 action whose ControlType is 50007 (ListItem) writes ParentName.
            Assert.True(new UserActionValue { Framework = "Win32", ControlType = 50007, Parent = new AutomationObject(), ParentName = "List" }.ShouldSerializeParentName());
            // Without a Parent object, ParentAutomationId is not written even though it is set.
            Assert.False(new UserActionValue { UISource = AutomationObjectSource.ComboBox, ParentAutomationId = "Combo" }.ShouldSerializeParentAutomationId());
            // LegacyAction writes ParentAutomationId with no Parent at all.
            Assert.True(new LegacyAction { ParentAutomationId = "Tool" }.ShouldSerializeParentAutomationId());
            Assert.True(new UserActionInvoke { UISource = AutomationObjectSource.Dialog, WindowAncestorName = "Extrude" }.ShouldSerializeWindowAncestorName());
            // WindowAncestorName is written for a Dialog action but not for a RibbonButton action.
            Assert.False(new UserActionInvoke { UISource = AutomationObjectSource.RibbonButton, WindowAncestorName = "Extrude" }.ShouldSerializeWindowAncestorName());
            // Application is omitted when it is Inventor and written when it is Protein.
            Assert.False(new UserActionInvoke { Application = ApplicationType.Inventor }.ShouldSerializeApplication());
            Assert.True(new UserActionInvoke { Application = ApplicationType.Protein }.ShouldSerializeApplication());
        }

        [Fact]
        public void SameActionNeedsTheSameTypeElementAndValue()
        {
            var started = new UserActionManipulation(ManipulationType.Started) { AutomationId = "Cube" };
            Assert.True(started.IsSameAction(new UserActionManipulation(ManipulationType.Started) { AutomationId = "Cube" }));
            // The same type and kind of manipulation still differ when the AutomationId differs.
            Assert.False(started.IsSameAction(new UserActionManipulation(ManipulationType.Started) { AutomationId = "Arrow" }));
            // Manipulations built from different values differ.
            Assert.False(new UserActionManipulation("1,2").IsSameAction(new UserActionManipulation("1,3")));
            // Keyboard actions match on message and key; the modifier keys are not compared.
            Assert.True(new KeyboardAction(Win32MessageEnum.WM_KEYDOWN, Win32VirtualKey.VK_TAB, ModifierKeys.Shift)
                .IsSameAction(new KeyboardAction(Win32MessageEnum.WM_KEYDOWN, Win32VirtualKey.VK_TAB, ModifierKeys.None)));
            // The same id and value still differ when the action types differ.
            Assert.False(new UserActionValue("1") { AutomationId = "E" }.IsSameAction(new UserActionTriad("1") { AutomationId = "E" }));
            // Two delays never count as the same action.
            Assert.False(new ActionDelay().IsSameAction(new ActionDelay()));
        }

        [Fact]
        public void ScopedValidationsStartAndStopThePlayersMeasuresByTheirId()
        {
            var bridge = new Bridge();
            ModuleInterface.PlayerBridge = bridge;
            try
            {
                var performance = new WatchPerformance { AutomationId = "Open" };
                var capacity = new WatchCapacity { AutomationId = "Mem" };
                performance.Reset();
                capacity.Reset();
                capacity.Stop();
                // Stops are called in the reverse order of the starts, and the bridge receives
                // them in exactly that order.
                performance.Stop();
                Assert.Equal(new[] { "StartTimer Open", "StartCapacity Mem", "StopCapacity Mem", "StopTimer Open" }, bridge.Calls);
            }
            finally
            {
                // Cleared in finally because the bridge is static and would receive later tests'
                // measures.
                ModuleInterface.PlayerBridge = null;
            }
        }

        [Fact]
        public void CaseResultWritesVersionActionResultsDocumentsAndSummaryInOrder()
        {
            // Reset clears both the current result and the summary counts, as the asserts at the
            // end show.
            CaseResult.Reset();
            SummaryResult.Instance.CompletedActionCount = 3;
            SummaryResult.Instance.FailedActionCount = 1;
            CaseResult.Current.VersionResult.Inventor = "31.20";
            CaseResult.Current.VersionResult.ShapeManager = "231";
            var element = new UIAElementResult { AutomationId = "OK", Name = "OK", IsEnabled = true, ContentName = "Text" };
            // AddProperty becomes an attribute on the element.
            element.AddProperty("ControlType", "Button");
            // AddContentProperty becomes an attribute of a child element named after ContentName,
            // here "Text".
            element.AddContentProperty("Value", "OK");
            CaseResult.Append(element);
            CaseResult.Append(new ErrorResult(new UserActionInvoke { AutomationId = "Cancel", Name = "Cancel" }, "not found"));
            CaseResult.Append(new GDIResult { GDIObjects = 2, UserObjects = -1 });
            CaseResult.Append(new ModulesVersionResult(new List<ModulesVersionResult.ModuleVersion>
            {
                new ModulesVersionResult.ModuleVersion { FileName = "a.dll", Version = "1.0", SignatureIssuer = "CA" },
                new ModulesVersionResult.ModuleVersion { FileName = "b.dll", Version = "", SignatureIssuer = "" },
            }));
            var doc = new XmlDocument();
            doc.LoadXml("<Document Name='Part1.ipt'/>");
            CaseResult.AppendDocumentXml(new XmlResult { Node = doc.DocumentElement });

            var text = new StringWriter();
            // The declaration is omitted, so the compared string starts at the root element.
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                CaseResult.Current.Serialize(writer);
            }
            // IsVisible is written as True although the test never sets it. b.dll has an empty
            // version and an empty issuer, so it is counted once as unversioned and once as
            // unsigned. The document goes after uiaxml, and the summary comes last.
            Assert.Equal("<CaseResult><VersionResult Inventor=\"31.20\" ShapeManager=\"231\" /><uiaxml>"
                + "<UIAElementResult AutomationId=\"OK\" Name=\"OK\" IsEnabled=\"True\" IsVisible=\"True\" ControlType=\"Button\"><Text Value=\"OK\" /></UIAElementResult>"
                + "<ErrorResult AutomationId=\"Cancel\" Name=\"Cancel\" Error=\"not found\" />"
                + "<GDIResult GDIObjects=\"2\" UserObjects=\"-1\" />"
                + "<ModulesVersionResult><VersionResult Unversioned_Count=\"1\" Unsigned_Count=\"1\"><Unversioned><Module>b.dll</Module></Unversioned><Unsigned><Module>b.dll</Module></Unsigned></VersionResult>"
                + "<All><Module Name=\"a.dll\" Version=\"1.0\" Signature=\"CA\" /><Module Name=\"b.dll\" Version=\"\" Signature=\"\" /></All></ModulesVersionResult>"
                + "</uiaxml><Document Name=\"Part1.ipt\" /><SummaryResult CompletedActionCount=\"3\" FailedActionCount=\"1\" /></CaseResult>", text.ToString());

            CaseResult.Reset();
            Assert.Empty(CaseResult.Current.Items);
            Assert.Equal(0, SummaryResult.Instance.CompletedActionCount);
        }

        [Fact]
        public void RecordedMessagesDecodeToTheirWin32Fields()
        {
            // The first bracket holds message, wParam and lParam; 513 is WM_LBUTTONDOWN.
            var mouse = Helper.ParseMouseMessage("[513, 1, 131341],[12, 34, 0]");
            Assert.Equal((513, 1UL, 131341UL), (mouse.message, mouse.wParam, mouse.lParam));
            // A right button down (516) gives true, a left button up (514) gives false, and a
            // mouse move (512) gives null.
            Assert.True(Helper.DetectMouseButtonDownNotification("[516, 2, 65537],[1, 1, 0]", out _));
            Assert.False(Helper.DetectMouseButtonDownNotification("[514, 0, 65537],[1, 1, 0]", out _));
            Assert.Null(Helper.DetectMouseButtonDownNotification("[512, 0, 65537],[1, 1, 0]", out _));
            // A trailing ":W" with no second bracket still parses as a button down.
            Assert.True(Helper.DetectMouseButtonDownNotification("[513,1,131341]:W", out _));

            // A message with a ":F1" suffix parses with no modifiers.
            var key = Helper.ParseKeyboardMessage("[256,65,2752513]:F1", out var none);
            Assert.Equal((256, 65UL, 2752513UL, ModifierKeys.None), (key.message, key.wParam, key.lParam, none));
            // The extra brackets give Control plus Shift as the modifiers.
            Helper.ParseKeyboardMessage("[256,65,2752513],[10,20],[2,4]", out var modifiers);
            Assert.Equal(ModifierKeys.Control | ModifierKeys.Shift, modifiers);
        }

        [Fact]
        public void SettingsFromTheServerXmlAreAddedWithTheirOptionsAndBadXmlIsIgnored()
        {
            // UiaSettings.Instance is a singleton, so its items are cleared before and after the
            // test.
            UiaSettings.Instance.Items.Clear();
            UiaSettings.Instance.SetItemsViaXML("<UiaSettings>"
                + "<UiaSetting Id='UndoSteps' Category='General' Name='Undo steps' Default='1' Value='3'><Option Name='One' Value='1'/><Option Name='Three' Value='3'/></UiaSetting>"
                + "<UiaSetting Id='Delay' Category='Replay' Name='Delay' Default='0' Value='0'/></UiaSettings>");
            // A root element other than UiaSettings is ignored, so X is not added.
            UiaSettings.Instance.SetItemsViaXML("<Settings><UiaSetting Id='X' Default='0' Value='0'/></Settings>");
            // A Default that is not a number drops that setting, so Y is not added.
            UiaSettings.Instance.SetItemsViaXML("<UiaSettings><UiaSetting Id='Y' Default='zero' Value='0'/></UiaSettings>");

            var items = UiaSettings.Instance.Items.ToList();
            Assert.Equal(new[] { "UndoSteps", "Delay" }, items.Select(x => x.Id));
            // The value 3 differs from the default 1, so the setting is not at its default.
            Assert.Equal((3, false), (items[0].Value, items[0].IsDefault()));
            Assert.Equal(new[] { "One=1", "Three=3" }, items[0].Options.Select(x => x.Name + "=" + x.Value));
            // Delay's value equals its default of 0.
            Assert.True(items[1].IsDefault());
            UiaSettings.Instance.Items.Clear();
        }
    }
}
