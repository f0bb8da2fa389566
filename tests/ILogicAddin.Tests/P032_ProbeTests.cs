namespace ILogicAddin.Tests
{
    using System.Linq;
    using Inventor;
    using Xunit;

    public class P032_ProbeTests
    {
        [Fact]
        public void ActivateTwice()
        {
            using (var host = new AddinHost("Hello.iLogicVb|System.IO.File.WriteAllText(\"" + "/tmp/j23/hello.txt" + "\", \"hello\")"))
            {
                var names = host.Application.CommandManager.ControlDefinitions.Cast<ControlDefinition>().Select(d => d.InternalName).ToList();
                Assert.Contains("iLogic.AddRule", names);
                Assert.Contains("iLogic.Rule:Hello.iLogicVb", names);
                host.Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
                host.Run("iLogic.Rule:Hello.iLogicVb");
            }
            using (var host = new AddinHost())
            {
                Assert.Contains("iLogic.AddRule", host.Application.CommandManager.ControlDefinitions.Cast<ControlDefinition>().Select(d => d.InternalName));
            }
        }
    }
}
