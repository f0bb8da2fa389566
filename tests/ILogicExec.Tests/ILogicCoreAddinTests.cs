/*
 * Tests iLogic core parts that the add-in uses directly, beyond the automation API: event-trigger
 * lists saved through the global rules manager and its lock across sessions, the security
 * checker's use of compiled code, file and template acceptance of flagged rules, the add-in's
 * application-event handlers, multi-value lists, and text replacement across rules. Each test
 * builds its own AddinHost. A string given to the host names an external rule file and its text,
 * split at the bar, which a document or a trigger can then run by name.
 */
namespace ILogicExec.Tests
{
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Autodesk.iLogic.Core.Automation;
    using Autodesk.iLogic.Core.EventsFireRules;
    using Autodesk.iLogic.Core.EventsFireRules.Model;
    using Autodesk.iLogic.Core.Security;
    using Autodesk.iLogic.Interfaces;
    using iLogic;
    using ILogicAddin.Tests;
    using Inventor;
    using Xunit;

    /// <summary>The iLogic core as the add-in (032) reaches it beyond the automation API.</summary>
    public class ILogicCoreAddinTests
    {
        [Fact]
        public void EventTriggersDialogLists_SaveTheDocumentsAndTheGlobalRules_TheGlobalListIsLockedForOtherSessions()
        {
            using var addin = new AddinHost("Stamp.iLogicVb|Stamps = Stamps + 10");
            var manager = addin.Central.GlobalRulesOnEventsManager;
            // Puts the global list's file in the test folder; a second manager on the same file
            // plays another session.
            manager.FileName = addin.PathOf("Global.xml");
            var otherSession = new GlobalRulesOnEventsManager { FileName = manager.FileName };
            Document part = addin.NewPart(("Stamps", 0.0, "ul"), ("Saves", 0.0, "ul"));
            addin.Api.AddRuleWithoutRunning(part, "Count", "Saves = Saves + 1");

            // The lock is taken first, so the lists get this session's permission from
            // CanModifyRulesMap and the other session is checked while the lock is held.
            manager.ApplyRulesMapLock(true);
            var lists = new RulesOnEventsAllLists(part, null, manager.EnsureGlobalRules(), manager.CanModifyRulesMap(), null);
            // Both the document rule Count and the global rule Stamp are set to fire after a
            // document save.
            lists.DocumentRules[TriggerEvent.AfterDocumentSave].Add(new TriggeredRuleName("Count", false));
            lists.GlobalRules[TriggerEvent.AfterDocumentSave].Add("Stamp");
            // SaveChanges writes the document's triggers and the global list through the manager.
            lists.SaveChanges(manager);
            // Read while the lock is held, so the other session must not be allowed to change the
            // global list.
            bool otherMayChange = otherSession.CanModifyRulesMap().HaveWritePermission;
            manager.ApplyRulesMapLock(false);
            // This save fires both rules once: Saves goes from 0 to 1, and the external Stamp rule
            // adds 10 to Stamps.
            part.SaveAs(addin.PathOf("Stamped.ipt"), false);

            Assert.False(otherMayChange);
            // Once the lock is released, the other session gets write permission again and reads
            // the saved global list from the shared file.
            Assert.True(otherSession.CanModifyRulesMap().HaveWritePermission);
            Assert.Equal(new[] { "Stamp" }, otherSession.GetRules(TriggerEvent.AfterDocumentSave));
            Assert.Equal(1.0, (double)part.Parameters["Saves"].Value);
            Assert.Equal(10.0, (double)part.Parameters["Stamps"].Value);
        }

        [Fact]
        public void SecurityChecker_AnswersFromTheCompiledCode_UntilTheRuleChanges()
        {
            using var addin = new AddinHost();
            addin.Central.CommonSettings.RuleInspectionEnabled = true;
            Document part = addin.NewPart(("Length", 1.0, "mm"));
            // The rule declares a native function with Declare ... Lib, and the checker reports
            // that function by name.
            addin.Api.AddRuleWithoutRunning(part, "Native", "Sub Main()\nEnd Sub\nDeclare Function GetTickCount Lib \"kernel32\" () As Integer");
            var checker = new RuleSecurityCheckerImpl();

            // No run has compiled the rule yet, so the check needs a compile.
            bool requiredBefore = checker.CheckRule(addin.Api.GetRule(part, "Native")).CompileRequired;
            // Accepted for its document: it runs without the add-in's alert.
            AcceptedRules.StoreAcceptedScope(AcceptedScope.File, part, null, null);
            addin.Api.RunRule(part, "Native");
            // After the run, the checker answers from the code compiled during it without a new
            // compile, and it still lists GetTickCount as an issue.
            var afterRun = checker.CheckRule(addin.Api.GetRule(part, "Native"));
            // Changing the text makes the compiled code out of date, so the next check needs a
            // compile again.
            addin.Api.GetRule(part, "Native").Text += "\n' changed";

            Assert.True(requiredBefore);
            Assert.False(afterRun.CompileRequired);
            Assert.Contains(afterRun.SecurityIssues, i => i.Contains("GetTickCount"));
            Assert.True(checker.CheckRule(addin.Api.GetRule(part, "Native")).CompileRequired);
        }

        [Fact]
        public void UnsafeRuleOfANewDocument_AcceptedForItsTemplate_RunsInTheNextDocumentMadeFromIt()
        {
            using var addin = new AddinHost();
            addin.Central.CommonSettings.RuleInspectionEnabled = true;
            // Stored acceptances go to a file in the test folder.
            AcceptedRules.FileName = addin.PathOf("Accepted.xml");
            Document template = addin.NewPart(("Length", 1.0, "mm"));
            addin.Api.AddRuleWithoutRunning(template, "Native", "Sub Main()\n  Length = 5\nEnd Sub\nDeclare Function GetTickCount Lib \"kernel32\" () As Integer");
            string templateFile = addin.PathOf("Standard.ipt");
            template.SaveAs(templateFile, false);

            // Adding a document with the template path makes a new part from the saved template,
            // and that part carries the rule.
            Document first = addin.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject, templateFile);
            int refused = 0;
            // WhenShown returns the titles of the forms shown during the run; the refused run
            // shows one Security Alert.
            var alerts = AddinHost.WhenShown<System.Windows.Forms.Form>(f => { }, () => refused = addin.Api.RunRule(first, "Native"));
            // The template behind the new document is found by the document's internal name, and
            // the acceptance is stored against that information.
            Assert.True(NewDocumentManager.TryGetTemplateFileInfo(first.InternalName, out var info));
            AcceptedRules.StoreTemplateFileAcceptance(info);
            // A second document made from the same template runs the rule without being refused,
            // and the rule sets Length to 5.
            Document second = addin.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject, templateFile);

            Assert.Equal(iLogicStatus.Refused, refused);
            Assert.Equal(iLogicStatus.Success, addin.Api.RunRule(second, "Native"));
            Assert.Equal(new[] { "Security Alert" }, alerts);
            Assert.Equal(5.0, (double)addin.Api.get_ParamValue(second, "Length"), 9);
        }

        // The add-in's rule migrator (032's BrowserNodeRuleMigration) moves rules from the add-in's own browser pane of old
        // documents; the host stand-in makes no add-in panes (a document has its model browser alone), so no document here
        // needs it: only the add-in's handlers are followed.
        [Fact]
        public void AddinHandlers_AreConnectedWhileADocumentHoldsRules()
        {
            using var addin = new AddinHost();
            Document part = addin.NewPart(("Length", 1.0, "mm"));
            addin.Api.AddRuleWithoutRunning(part, "Twice", "Length = Length * 2");
            part.SaveAs(addin.PathOf("Ruled.ipt"), false);
            part.Close();
            // Closing the only document that holds rules disconnects the handlers.
            bool connectedAfterClose = AddinHandlersConnected(addin);

            Document opened = addin.Application.Documents.Open(addin.PathOf("Ruled.ipt"));
            // Opening the saved part, which holds a rule, connects them again.
            bool connectedWhileOpen = AddinHandlersConnected(addin);
            opened.Close();

            Assert.False(connectedAfterClose);
            Assert.True(connectedWhileOpen);
            Assert.False(AddinHandlersConnected(addin));
        }

        /// <summary>Whether the add-in's own handlers (032's application events) hear the host's document saves.</summary>
        private static bool AddinHandlersConnected(AddinHost addin) =>
            ((System.Delegate)typeof(ApplicationEventsObject).GetField("OnSaveDocument", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(addin.Application.ApplicationEvents))?.GetInvocationList().Any(d => d.Target?.GetType().Name == "AddinApplicationEvents") == true;

        [Fact]
        public void MultiValueList_SetThroughTheApi_MovesAValueThatIsNotInTheListToItsDefault()
        {
            using var addin = new AddinHost();
            Document part = addin.NewPart(("Size", 7.0, "ul"));
            // With these options, the value 7 is not in the new list and is moved; the test
            // observes that it becomes 20.
            addin.Api.MultiValueSetValueOptions(true, 1);

            // The list values are given as strings, while the value read back is numeric.
            addin.Api.set_ParamMultiValues(part, "Size", new[] { "10", "20", "30" });

            Assert.Equal(new[] { "10", "20", "30" }, addin.Api.get_ParamMultiValues(part, "Size"));
            Assert.Equal(20.0, (double)addin.Api.get_ParamValue(part, "Size"), 9);
        }

        [Fact]
        public void ReplaceInAllRules_ChangesWholeWordsInTheOtherRules()
        {
            using var addin = new AddinHost();
            Document part = addin.NewPart();
            addin.Api.AddRuleWithoutRunning(part, "Edited", "Width = 1");
            addin.Api.AddRuleWithoutRunning(part, "Other", "Width = Widths + width");
            // The rule named Edited is skipped, so only Other can change.
            var replace = new RuleVisitorTextReplace("Edited", "Width", "Depth", true, true);

            // Walks every rule of the part and applies the replacement to each one.
            DocumentRuleListTraverse.VisitAllRules(part, 0, replace);

            Assert.Equal(1, replace.RulesChangedCount);
            Assert.Equal("Width = 1", addin.Api.GetRule(part, "Edited").Text);
            // Only the exact word Width is replaced: Widths is a different word, and lowercase
            // width is left as it is.
            Assert.Equal("Depth = Widths + width", addin.Api.GetRule(part, "Other").Text);
        }
    }
}
