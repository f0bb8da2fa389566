/*
 * Tests the iLogic core's main jobs through the automation API reached from AddinHost: storing,
 * running, listing and deleting rules, reporting compile errors, rerunning rules when a parameter
 * changes, external rules, saving and loading parameter XML, save-triggered rules, and the
 * security alert for rules that declare native functions. NewPart takes its values in the internal
 * length unit, while rules and get_ParamValue use millimetres, so a value of 1.0 reads as 10 mm.
 */
namespace ILogicExec.Tests
{
    using System.IO;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;
    using iLogic;
    using ILogicAddin.Tests;
    using Inventor;
    using File = System.IO.File;
    using Xunit;

    /// <summary>The iLogic core's jobs, through the automation API that the add-in (032) hands out (067 around the core's engine).</summary>
    public class ILogicCoreTests
    {
        [Fact]
        public void RuleInAPart_SurvivesSaveAndOpen_RunsByNameWithArguments_AndIsDeleted()
        {
            using var addin = new AddinHost();
            var api = addin.Api;
            Document part = addin.NewPart(("Length", 1.0, "mm"));
            // RuleArguments("By") reads the argument passed through RunRuleWithArguments, and CDbl
            // turns it into a number.
            api.AddRuleWithoutRunning(part, "Grow", "Length = Length + CDbl(RuleArguments(\"By\"))");
            api.AddRuleWithoutRunning(part, "Twice", "Length = Length * 2");
            string file = addin.PathOf("Box.ipt");
            part.SaveAs(file, false);
            // Closing and reopening shows that the rules are stored in the file.
            part.Close();

            Document opened = addin.Application.Documents.Open(file);
            var arguments = addin.Application.TransientObjects.CreateNameValueMap();
            arguments.Add("By", 5);
            // Grow runs on its own: Length reads as 10 mm, and 10 + 5 gives 15. Twice does not run
            // with it.
            int status = api.RunRuleWithArguments(opened, "Grow", arguments);

            Assert.Equal(iLogicStatus.Success, status);
            // Rules are listed in the order they were added.
            Assert.Equal(new[] { "Grow", "Twice" }, api.get_Rules(opened).Cast<iLogicRule>().Select(r => r.Name));
            Assert.Equal(15.0, (double)api.get_ParamValue(opened, "Length"), 9);
            // DeleteRule returns 0 when it removed the rule and -1 when no rule has that name.
            Assert.Equal(0, api.DeleteRule(opened, "Grow"));
            Assert.Equal(-1, api.DeleteRule(opened, "Grow"));
            api.DeleteAllRules(opened);
            Assert.Empty(api.get_Rules(opened).Cast<iLogicRule>());
        }

        [Fact]
        public void RuleWithAnError_TellsItsStatusAndTheUsersLine()
        {
            using var addin = new AddinHost();
            Document part = addin.NewPart(("Length", 1.0, "mm"));
            addin.Api.AddRuleWithoutRunning(part, "Broken", "Length = 2\nLength = Lenght * 2");

            // CompileRule reports each error as a string that starts with the user's line number
            // and ": ".
            var compiled = addin.Api.CompileRule(part, "Broken");
            int status = 0;
            string told = null;
            // Running the rule shows one dialog, and its text names the user's line.
            var titles = AddinHost.WhenShown<System.Windows.Forms.Form>(f => told = AddinHost.TextOf(f), () => status = addin.Api.RunRule(part, "Broken"));

            Assert.StartsWith("2: ", compiled.Errors.Cast<string>().Single());
            Assert.Equal(iLogicStatus.CompileError, status);
            Assert.Single(titles);
            Assert.Contains("Error on line 2 :", told);
        }

        [Fact]
        public void RuleThatUsesAParameter_RunsAgainWhenItChanges_ButNotWhenItIsOff()
        {
            using var addin = new AddinHost();
            Document part = addin.NewPart(("Width", 1.0, "mm"), ("Area", 0.0, "mm"));
            // Area reads Width and reruns when Width changes; Copy reads Width as well.
            addin.Api.AddRule(part, "Area", "Area = Width * 3");
            addin.Api.AddRule(part, "Copy", "Dim w As Double = Width");

            // The change triggers Area: 20 × 3 gives 60.
            addin.Api.set_ParamValue(part, "Width", 20.0);
            double afterChange = (double)addin.Api.get_ParamValue(part, "Area");
            // With automatic runs turned off, setting Width to 30 leaves Area at 60 instead of 90.
            addin.Api.GetRule(part, "Area").AutomaticOnParamChange = false;
            addin.Api.set_ParamValue(part, "Width", 30.0);

            Assert.Equal(60.0, afterChange, 9);
            Assert.Equal(60.0, (double)addin.Api.get_ParamValue(part, "Area"), 9);
        }

        [Fact]
        public void ExternalRule_RunsFromAFileInTheOptionsFolder()
        {
            // The host string gives one external rule: the file Grow.iLogicVb with the text after
            // the bar. The shared variable it sets proves which document it ran against.
            using var addin = new AddinHost("Grow.iLogicVb|Length = 50\nSharedVariable(\"ran\") = ThisDoc.Document.DisplayName");
            Document part = addin.NewPart(("Length", 1.0, "mm"));

            Assert.Equal(iLogicStatus.Success, addin.Api.RunExternalRule(part, "Grow"));
            // A name with no file behind it returns RuleNotFound.
            Assert.Equal(iLogicStatus.RuleNotFound, addin.Api.RunExternalRule(part, "Missing"));
            Assert.Equal(50.0, (double)addin.Api.get_ParamValue(part, "Length"), 9);
            Assert.Equal(part.DisplayName, addin.Central.SharedVariables["ran"]);
        }

        [Fact]
        public void ParametersSavedToXml_LoadIntoAnotherDocument()
        {
            using var addin = new AddinHost();
            Document first = addin.NewPart(("Length", 2.5, "mm"), ("Label", 0.0, "ul"));
            first.Parameters["Label"].Value = "Box";
            first.Parameters["Length"].IsKey = true;
            Document second = addin.NewPart(("Length", 1.0, "mm"));
            string file = addin.PathOf("params.xml");

            // The return value counts the parameters written: KeysOnly writes only Length, the one
            // key, while All writes both.
            Assert.Equal(1, addin.Api.ParametersXmlSave(first, file, XmlSaveOption.KeysOnly));
            Assert.Equal(2, addin.Api.ParametersXmlSave(first, file, XmlSaveOption.All));
            // The load returns 0 here, and Label, which the second part lacks, is added from the
            // file along with its text value.
            Assert.Equal(0, addin.Api.ParametersXmlLoad(second, file));
            // The value 2.5 in the internal unit reads back as 25 mm.
            Assert.Equal(25.0, (double)addin.Api.get_ParamValue(second, "Length"), 9);
            Assert.Equal("Box", addin.Api.get_ParamValue(second, "Label"));
        }

        [Fact]
        public void RuleTriggeredBySave_RunsOnSave_AsTheFilterAllows()
        {
            using var addin = new AddinHost();
            Document part = addin.NewPart(("Saves", 0.0, "ul"));
            addin.Api.AddRuleWithoutRunning(part, "Count", "Saves = Saves + 1");
            var triggers = addin.Api.EventTriggers;
            // Count is set to run after each save of this part.
            triggers.get_DocumentTriggeredRules(part)[TriggerEvent.AfterDocumentSave].Add(triggers.CreateTriggeredRule("Count", false));
            string file = addin.PathOf("Counted.ipt");

            part.SaveAs(file, false);
            // With every event disabled, the second save triggers nothing, so Saves stays at 1.
            addin.Central.CommonSettings.RulesOnEventsFilter = Autodesk.iLogic.Core.RulesOnEventsFilter.AllEventsDisabled;
            part.Save();

            Assert.Equal(1.0, (double)part.Parameters["Saves"].Value);
        }

        [Fact]
        public void PInvokeRule_IsRefusedByTheAddinsAlert_AcceptedForItsDocumentItRuns()
        {
            using var addin = new AddinHost();
            addin.Central.CommonSettings.RuleInspectionEnabled = true;
            Document part = addin.NewPart(("Length", 1.0, "mm"));
            // Rule inspection flags this rule because it declares a native function.
            addin.Api.AddRuleWithoutRunning(part, "Native", "Sub Main()\n  Length = 5\nEnd Sub\nDeclare Function GetTickCount Lib \"kernel32\" () As Integer");

            int refused = 0;
            string told = null;
            var alerts = AddinHost.WhenShown<System.Windows.Forms.Form>(f => told = AddinHost.TextOf(f), () => refused = addin.Api.RunRule(part, "Native"));
            // Accepting the rule for its file lets the next run go ahead without an alert, and the
            // rule then sets Length to 5.
            Autodesk.iLogic.Core.Security.AcceptedRules.StoreAcceptedScope(Autodesk.iLogic.Core.Security.AcceptedScope.File, part, null, null);
            int accepted = 0;
            var alertsAfter = AddinHost.WhenShown<System.Windows.Forms.Form>(f => { }, () => accepted = addin.Api.RunRule(part, "Native"));

            Assert.Equal(iLogicStatus.Refused, refused);
            Assert.Equal(new[] { "Security Alert" }, alerts);
            Assert.Contains("GetTickCount", told);
            Assert.Equal(iLogicStatus.Success, accepted);
            Assert.Empty(alertsAfter);
            Assert.Equal(5.0, (double)addin.Api.get_ParamValue(part, "Length"), 9);
        }
    }
}
