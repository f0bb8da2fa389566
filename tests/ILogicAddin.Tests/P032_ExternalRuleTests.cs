/*
 * Checks that a rule file placed in the external rule folder becomes a command named
 * "iLogic.Rule:" plus the file name; running it makes the rule write a temporary file that the
 * test reads back.
 */
namespace ILogicAddin.Tests
{
    using System.IO;
    using Inventor;
    using Xunit;

    public class P032_ExternalRuleTests
    {
        [Fact]
        public void RuleFileInTheOptionsFolderIsAButtonThatRunsIt()
        {
            string output = Path.Combine(Path.GetTempPath(), "iLogicAddinTests-" + System.Guid.NewGuid().ToString("N") + ".txt");
            using (var host = new AddinHost("Hello.iLogicVb|System.IO.File.WriteAllText(\"" + output.Replace("\\", "\\\\") + "\", \"hello\")"))
            {
                host.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
                host.Run("iLogic.Rule:Hello.iLogicVb");
                Assert.Equal("hello", System.IO.File.ReadAllText(output));
            }
            System.IO.File.Delete(output);
        }
    }
}
