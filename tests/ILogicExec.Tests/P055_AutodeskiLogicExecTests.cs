namespace ILogicExec.Tests
{
    using System;
    using Autodesk.iLogic.Exec.Security;
    using Inventor;
    using Xunit;

    public class P055_AutodeskiLogicExecTests
    {
        private static TestRulesHost NewHost(double length)
        {
            Document doc = new ApplicationObject().Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            ((ParametersObject)doc.Parameters).Add("Length", length);
            return new TestRulesHost(doc);
        }

        [Fact]
        public void Rule_CompilesRunsAndChangesTheDocumentParameter()
        {
            var host = NewHost(10.0);

            string assemblyName = host.CompileAndRun("    doc.Parameters(\"Length\").Value = doc.Parameters(\"Length\").Value * 2 + Math.Sqrt(16)");

            Assert.NotEqual("", assemblyName);
            Assert.Equal(24.0, host.Document.Parameters["Length"].Value);
            Assert.True(host.Finished);
        }

        [Fact]
        public void SyntaxError_ComesBackOnTheUsersLine()
        {
            var host = NewHost(1.0);

            var ex = Assert.Throws<FormatException>(() => host.CompileAndRun("    Dim a As Integer = 1\n    a = a + * 2\n    a = 3"));

            Assert.StartsWith("Error in rule: Rule0", ex.Message);
            Assert.Contains("Error on line 2 :", ex.Message);
            Assert.Equal(":2:BC30201", host.Errors[0]);
            Assert.Equal(2, AppDomain.CurrentDomain.GetData("ErrorLine"));
            Assert.Equal(1.0, host.Document.Parameters["Length"].Value);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ErrorInAnExternalRule_KeepsItsOwnLineAndName(bool forDebugging)
        {
            var host = NewHost(1.0);
            host.CompileForDebugging = forDebugging;
            host.ExternalRuleNames.Add("Helpers");
            host.ExternalRules["Helpers"] = "Public Module Helpers\n  Public Function Twice(x As Double) As Double\n    Return x *\n  End Function\nEnd Module";

            Assert.Throws<FormatException>(() => host.CompileAndRun("    doc.Parameters(\"Length\").Value = Twice(3)"));

            Assert.Equal("OtherVbRule:Helpers:3:BC30201", host.Errors[0]);
        }

        [Fact]
        public void MissingReference_IsReportedOnItsDirectiveLine()
        {
            var host = NewHost(1.0);
            host.DllNames.Add("NoSuchLibrary.dll");

            var ex = Assert.Throws<FormatException>(() => host.CompileAndRun("    doc.Parameters(\"Length\").Value = 3", header: "'ddReference \"NoSuchLibrary.dll\"\n"));

            Assert.Contains("Error on line 1 : AddReference \"NoSuchLibrary.dll\"", ex.Message);
            Assert.Equal(1.0, host.Document.Parameters["Length"].Value);
        }

        [Fact]
        public void PInvokeRule_IsRefusedAndNotRun()
        {
            var host = NewHost(1.0);
            string rule = "    doc.Parameters(\"Length\").Value = 5\nEnd Sub\n  Declare Function GetTickCount Lib \"kernel32\" () As Integer\n  Sub Unused()";

            string assemblyName = host.CompileAndRun(rule, checkUnsafeCode: true);

            Assert.Equal("", assemblyName);
            Assert.Contains("GetTickCount", host.ItemsToApprove);
            Assert.Equal(1.0, host.Document.Parameters["Length"].Value);
        }
    }
}
