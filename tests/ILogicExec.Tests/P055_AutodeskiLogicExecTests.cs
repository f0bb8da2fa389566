/*
 * Tests the rule compiler as the iLogic core drives it. Each test writes a rule, and optionally
 * helper rules, into a fresh part, evaluates it through RuleEditAndRun with a RuleEvalContainer,
 * and then checks the status, the error list, the line numbers mapped back to the user's text and
 * the dialogs shown. The part's Length is 1.0 in the internal unit, which a rule reads as 10 mm.
 */
namespace ILogicExec.Tests
{
    using System;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;
    using iLogic;
    using iLogic.RuleStorage;
    using ILogicAddin.Tests;
    using Inventor;
    using Xunit;

    /// <summary>The rule compiler (055) as the iLogic core calls it: the core's container is its rules host.</summary>
    public class P055_AutodeskiLogicExecTests
    {
        /// <summary>The rule evaluated in a new part, as the add-in's core does; the texts of the dialogs it showed.</summary>
        private static (string told, Document doc, RuleEvalErrorList errors, RuleEvalStatus status) Run(string ruleText, params (string, string)[] otherRules)
        {
            using (var host = new AddinHost())
            {
                Document doc = host.NewPart(("Length", 1.0, "mm"));
                var list = new DocumentRuleList(doc);
                // Other rules are added first, under their own names, so that Rule0 can pull them
                // in with AddVbRule.
                foreach (var (name, text) in otherRules)
                    list.AddByName(name, false).RuleText = text;
                var rule = list.AddByName("Rule0", false);
                rule.RuleText = ruleText;
                var errors = new RuleEvalErrorList();
                // Stays at its default if the evaluation never sets it.
                RuleEvalStatus status = default;
                string told = null;
                // told joins the text of every form shown during the evaluation, and stays null if
                // none appears.
                AddinHost.WhenShown<System.Windows.Forms.Form>(f => told += AddinHost.TextOf(f),
                    () => status = new RuleEditAndRun(doc).RuleEvaluate(new RuleEvalContainer(rule, doc, errors)));
                return (told, doc, errors, status);
            }
        }

        [Fact]
        public void Rule_CompilesRunsAndChangesTheDocumentParameter()
        {
            var (_, doc, _, status) = Run("Length = Length * 2 + Math.Sqrt(16)");

            Assert.Equal(iLogicStatus.Success, status.status);
            // 10 × 2 + √16 gives 24 mm, which is stored as 2.4.
            Assert.Equal(2.4, (double)doc.Parameters["Length"].Value, 9);
        }

        [Fact]
        public void SyntaxError_ComesBackOnTheUsersLine()
        {
            var (told, doc, errors, status) = Run("Dim a As Integer = 1\na = a + * 2\na = 3");

            Assert.Equal(iLogicStatus.CompileError, status.status);
            // errLineNum counts from 1 in the user's text, and the faulty expression is on the
            // second line.
            Assert.Equal(2, status.errLineNum);
            Assert.Equal("BC30201", errors.Errors[0].ErrorNumber);
            // The line is also left in the app domain's data under the name ErrorLine.
            Assert.Equal(2, AppDomain.CurrentDomain.GetData("ErrorLine"));
            Assert.Contains("Error on line 2 :", told);
            // After a compile error the parameter is unchanged.
            Assert.Equal(1.0, (double)doc.Parameters["Length"].Value);
        }

        [Fact]
        public void ErrorInAnotherRule_KeepsItsOwnLineAndName()
        {
            var (_, _, errors, _) = Run("AddVbRule \"Helpers\"\nLength = Twice(3)",
                ("Helpers", "Public Module Helpers\n  Public Function Twice(x As Double) As Double\n    Return x *\n  End Function\nEnd Module"));

            // Warnings are skipped, and the first real error is checked.
            var error = errors.Errors.First(e => !e.isWarning);
            Assert.Equal((RuleSourceType.OtherVbRule, "Helpers", 3), (error.SourceType, error.SourceName, error.lineNum));
        }

        [Fact]
        public void MissingReference_IsReportedOnItsDirectiveLine()
        {
            var (told, doc, _, status) = Run("AddReference \"NoSuchLibrary.dll\"\nLength = 3");

            Assert.Equal(iLogicStatus.CompileError, status.status);
            Assert.Contains("Error on line 1 : AddReference \"NoSuchLibrary.dll\"", told);
            Assert.Equal(1.0, (double)doc.Parameters["Length"].Value);
        }
    }
}
