namespace UiaTools.Tests
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using System.Xml;
    using Autodesk.Inventor.UiaModel;
    using Xunit;

    /// <summary>
    /// The recorded-case model as the player (048) loads and runs it. Mouse groups (MouseActions,
    /// MouseActionEx) hold a PresentationCore type and do not load under mono; a case is loaded by
    /// WPF's XamlReader, so here it is built from objects the way that reader builds it.
    /// </summary>
    public class P009_AutodeskInventorUiaModelTests
    {
        sealed class Bridge : PlayerBridge
        {
            public readonly List<string> Calls = new List<string>();
            public void StartPerformanceTimer(string timerName) => Calls.Add("StartTimer " + timerName);
            public void StopPerformanceTimer(string timerName) => Calls.Add("StopTimer " + timerName);
            public void StartCapacityMeasure(string name) => Calls.Add("StartCapacity " + name);
            public void StopCapacityMeasure(string name) => Calls.Add("StopCapacity " + name);
        }

        sealed class CommentDeterminator : IActionTriggerDeterminator
        {
            public bool DetermineTrigger(UserActionBase action)
            {
                action.TriggerSource = ActionTrigger.Comment;
                return true;
            }
        }

        [Fact]
        public void CaseBuiltAsTheXamlReaderBuildsItKeepsItsSettingsActionsAndValidations()
        {
            // Sample.uic: the attributes go through the property types' converters, children into Actions.
            var theCase = new UiaCase { BuildNumber = "33400" };
            theCase.Settings = (UiaCaseSetting)TypeDescriptor.GetConverter(typeof(UiaCaseSetting)).ConvertFromInvariantString("UndoSteps=1;DelayMs=250");
            var invoke = new UserActionInvoke { AutomationId = "PartExtrudeCmd", Name = "Extrude", UISource = AutomationObjectSource.RibbonButton };
            var edits = new EditValueChanges { AutomationId = "Edit_Distance", Name = "Distance", ItemUISource = AutomationObjectSource.PropertyPanel };
            edits.Actions.Add(new UserActionValue { NewValue = "1" });
            edits.Actions.Add(new UserActionValue { NewValue = "10 mm" });
            var validation = new ElementValidation { AutomationId = "Extrusion1" };
            validation.ElementPath.Add(new PathIdentifier { Type = UiaElementPathIdentifierType.Name, Value = "Extrusion1" });
            theCase.Actions.Add(invoke);
            theCase.Actions.Add(edits);
            theCase.Actions.Add(new KeyboardAction { Message = Win32MessageEnum.WM_KEYDOWN, Key = Win32VirtualKey.VK_RETURN });
            theCase.Actions.Add(validation);

            Assert.Equal(250, theCase.Settings["DelayMs"]);
            Assert.Equal("UndoSteps=1;DelayMs=250", TypeDescriptor.GetConverter(typeof(UiaCaseSetting)).ConvertToInvariantString(theCase.Settings));
            Assert.Equal(Consts.TESTCASE_AUTOMATIONID, theCase.AutomationId);
            Assert.Equal(AutomationObjectSource.Platform, theCase.UISource);
            Assert.False(theCase.ShouldSerializeAutomationId());
            Assert.Equal(AutomationObjectSource.UIAElement, validation.UISource);
            Assert.Equal("Name=Extrusion1\\", validation.ElementPath.ToString());

            // The player flattens a group before replay: each item takes the group's element back.
            edits.FlatAll(null);
            Assert.All(edits.Actions, x => Assert.Equal(("Edit_Distance", AutomationObjectSource.PropertyPanel), (x.AutomationId, x.UISource)));
        }

        [Fact]
        public void TriggerSourceIsDecidedOnFirstReadByTheDeterminatorThenByIdAndFocus()
        {
            Assert.Equal(ActionTrigger.Program, new UserActionToggle { IsEnabled = true, HasKeyboardFocus = true }.TriggerSource);
            Assert.Equal(ActionTrigger.Program, new UserActionToggle { AutomationId = "Check", IsEnabled = true }.TriggerSource);
            Assert.Equal(ActionTrigger.User, new UserActionToggle { AutomationId = "Check", IsEnabled = true, HasKeyboardFocus = true }.TriggerSource);
            UiaInterface.ActionTriggerDeterminator = new CommentDeterminator();
            try
            {
                Assert.Equal(ActionTrigger.Comment, new UserActionToggle { AutomationId = "Check" }.TriggerSource);
            }
            finally
            {
                UiaInterface.ActionTriggerDeterminator = null;
            }
        }

        [Fact]
        public void ActionsOnOneElementGroupAndLoseTheirOwnIdentityUntilFlattened()
        {
            UserActionValue Edit(string id, string value, AutomationObjectSource source = AutomationObjectSource.PropertyPanel)
                => new UserActionValue(value) { AutomationId = id, Name = "Distance", UISource = source };

            Assert.True(UserActionGroup.CanGroup(Edit("Edit_Distance", "1"), Edit("Edit_Distance", "10")));
            Assert.False(UserActionGroup.CanGroup(Edit("Edit_Distance", "1"), Edit("Edit_Angle", "10")));
            Assert.False(UserActionGroup.CanGroup(Edit("Edit_Distance", "1", AutomationObjectSource.ComboBox), Edit("Edit_Distance", "10", AutomationObjectSource.ComboBox)));
            Assert.False(UserActionGroup.CanGroup(Edit(null, "1", AutomationObjectSource.Dialog), Edit(null, "10", AutomationObjectSource.Dialog)));
            Assert.False(UserActionGroup.CanGroup(new UserActionInvoke { AutomationId = "OK", Name = "OK" }, new UserActionInvoke { AutomationId = "OK", Name = "Cancel" }));

            var group = new EditValueChanges(Edit("Edit_Distance", "1"), Edit("Edit_Distance", "10"));
            Assert.False(group.GroupIt(Edit("Edit_Angle", "5")));
            Assert.True(UserActionGroup.CanGroup(Edit("Edit_Distance", "100"), group));
            Assert.True(group.GroupIt(Edit("Edit_Distance", "100")));
            Assert.Equal(3, group.Actions.Count);
            Assert.All(group.Actions, x => Assert.False(x.ShouldSerializeUISource() || x.ShouldSerializeAutomationId()));
            Assert.True(group.ShouldSerializeItemUISource());
            Assert.False(group.ShouldSerializeUISource());
        }

        [Fact]
        public void ParentAndWindowAncestorAreWrittenOnlyWhereReplayNeedsThem()
        {
            var panel = new AutomationObject { ControlType = 50003 };
            Assert.True(new UserActionValue { UISource = AutomationObjectSource.ComboBox, Parent = new AutomationObject(), ParentAutomationId = "Combo" }.ShouldSerializeParentAutomationId());
            Assert.True(new UserActionValue { UISource = AutomationObjectSource.PropertyPanel, Parent = panel, ParentName = "Panel" }.ShouldSerializeParentName());
            Assert.False(new UserActionValue { UISource = AutomationObjectSource.PropertyPanel, Parent = new AutomationObject(), ParentName = "Panel" }.ShouldSerializeParentName());
            Assert.True(new UserActionValue { Framework = "Win32", ControlType = 50007, Parent = new AutomationObject(), ParentName = "List" }.ShouldSerializeParentName());
            Assert.False(new UserActionValue { UISource = AutomationObjectSource.ComboBox, ParentAutomationId = "Combo" }.ShouldSerializeParentAutomationId());
            Assert.True(new LegacyAction { ParentAutomationId = "Tool" }.ShouldSerializeParentAutomationId());
            Assert.True(new UserActionInvoke { UISource = AutomationObjectSource.Dialog, WindowAncestorName = "Extrude" }.ShouldSerializeWindowAncestorName());
            Assert.False(new UserActionInvoke { UISource = AutomationObjectSource.RibbonButton, WindowAncestorName = "Extrude" }.ShouldSerializeWindowAncestorName());
            Assert.False(new UserActionInvoke { Application = ApplicationType.Inventor }.ShouldSerializeApplication());
            Assert.True(new UserActionInvoke { Application = ApplicationType.Protein }.ShouldSerializeApplication());
        }

        [Fact]
        public void SameActionNeedsTheSameTypeElementAndValue()
        {
            var started = new UserActionManipulation(ManipulationType.Started) { AutomationId = "Cube" };
            Assert.True(started.IsSameAction(new UserActionManipulation(ManipulationType.Started) { AutomationId = "Cube" }));
            Assert.False(started.IsSameAction(new UserActionManipulation(ManipulationType.Started) { AutomationId = "Arrow" }));
            Assert.False(new UserActionManipulation("1,2").IsSameAction(new UserActionManipulation("1,3")));
            Assert.True(new KeyboardAction(Win32MessageEnum.WM_KEYDOWN, Win32VirtualKey.VK_TAB, ModifierKeys.Shift)
                .IsSameAction(new KeyboardAction(Win32MessageEnum.WM_KEYDOWN, Win32VirtualKey.VK_TAB, ModifierKeys.None)));
            Assert.False(new UserActionValue("1") { AutomationId = "E" }.IsSameAction(new UserActionTriad("1") { AutomationId = "E" }));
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
                performance.Stop();
                Assert.Equal(new[] { "StartTimer Open", "StartCapacity Mem", "StopCapacity Mem", "StopTimer Open" }, bridge.Calls);
            }
            finally
            {
                ModuleInterface.PlayerBridge = null;
            }
        }

        [Fact]
        public void CaseResultWritesVersionActionResultsDocumentsAndSummaryInOrder()
        {
            CaseResult.Reset();
            SummaryResult.x.CompletedActionCount = 3;
            SummaryResult.x.FailedActionCount = 1;
            CaseResult.Current.VersionResult.Inventor = "31.20";
            CaseResult.Current.VersionResult.ShapeManager = "231";
            var element = new UIAElementResult { AutomationId = "OK", Name = "OK", IsEnabled = true, ContentName = "Text" };
            element.AddProperty("ControlType", "Button");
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
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                CaseResult.Current.Serialize(writer);
            }
            Assert.Equal("<CaseResult><VersionResult Inventor=\"31.20\" ShapeManager=\"231\" /><uiaxml>"
                + "<UIAElementResult AutomationId=\"OK\" Name=\"OK\" IsEnabled=\"True\" IsVisible=\"True\" ControlType=\"Button\"><Text Value=\"OK\" /></UIAElementResult>"
                + "<ErrorResult AutomationId=\"Cancel\" Name=\"Cancel\" Error=\"not found\" />"
                + "<GDIResult GDIObjects=\"2\" UserObjects=\"-1\" />"
                + "<ModulesVersionResult><VersionResult Unversioned_Count=\"1\" Unsigned_Count=\"1\"><Unversioned><Module>b.dll</Module></Unversioned><Unsigned><Module>b.dll</Module></Unsigned></VersionResult>"
                + "<All><Module Name=\"a.dll\" Version=\"1.0\" Signature=\"CA\" /><Module Name=\"b.dll\" Version=\"\" Signature=\"\" /></All></ModulesVersionResult>"
                + "</uiaxml><Document Name=\"Part1.ipt\" /><SummaryResult CompletedActionCount=\"3\" FailedActionCount=\"1\" /></CaseResult>", text.ToString());

            CaseResult.Reset();
            Assert.Empty(CaseResult.Current.Items);
            Assert.Equal(0, SummaryResult.x.CompletedActionCount);
        }

        [Fact]
        public void RecordedMessagesDecodeToTheirWin32Fields()
        {
            var mouse = Helper.ParseMouseMessage("[513, 1, 131341],[12, 34, 0]");
            Assert.Equal((513, 1UL, 131341UL), (mouse.message, mouse.wParam, mouse.lParam));
            Assert.True(Helper.DetectMouseButtonDownNotification("[516, 2, 65537],[1, 1, 0]", out _));
            Assert.False(Helper.DetectMouseButtonDownNotification("[514, 0, 65537],[1, 1, 0]", out _));
            Assert.Null(Helper.DetectMouseButtonDownNotification("[512, 0, 65537],[1, 1, 0]", out _));

            var key = Helper.ParseKeyboardMessage("[256,65,2752513]:F1", out var none);
            Assert.Equal((256, 65UL, 2752513UL, ModifierKeys.None), (key.message, key.wParam, key.lParam, none));
            Helper.ParseKeyboardMessage("[256,65,2752513],[10,20],[2,4]", out var modifiers);
            Assert.Equal(ModifierKeys.Control | ModifierKeys.Shift, modifiers);
        }

        [Fact]
        public void SettingsFromTheServerXmlAreAddedWithTheirOptionsAndBadXmlIsIgnored()
        {
            UiaSettings.Instance.Items.Clear();
            UiaSettings.Instance.SetItemsViaXML("<UiaSettings>"
                + "<UiaSetting Id='UndoSteps' Category='General' Name='Undo steps' Default='1' Value='3'><Option Name='One' Value='1'/><Option Name='Three' Value='3'/></UiaSetting>"
                + "<UiaSetting Id='Delay' Category='Replay' Name='Delay' Default='0' Value='0'/></UiaSettings>");
            UiaSettings.Instance.SetItemsViaXML("<Settings><UiaSetting Id='X' Default='0' Value='0'/></Settings>");
            UiaSettings.Instance.SetItemsViaXML("<UiaSettings><UiaSetting Id='Y' Default='zero' Value='0'/></UiaSettings>");

            var items = UiaSettings.Instance.Items.ToList();
            Assert.Equal(new[] { "UndoSteps", "Delay" }, items.Select(x => x.Id));
            Assert.Equal((3, false), (items[0].Value, items[0].IsDefault()));
            Assert.Equal(new[] { "One=1", "Three=3" }, items[0].Options.Select(x => x.Name + "=" + x.Value));
            Assert.True(items[1].IsDefault());
            UiaSettings.Instance.Items.Clear();
        }
    }
}
