namespace Foundation.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using Host;
    using Inventor;
    using Xunit;

    public class HostTests
    {
        [Fact]
        public void NewSaveOpenQuit_RoundTripsThePartDocument()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ipt");
            var output = new StringWriter();
            var loop = new CommandLoop(new ApplicationObject(), new List<ApplicationAddInServer>(), output);
            loop.Run(new StringReader("new part\nsave " + file + "\nquit\nnew drawing\n"));

            var reopened = new ApplicationObject().Documents.Open(file);

            Assert.Equal(DocumentTypeEnum.kPartDocumentObject, reopened.DocumentType);
            Assert.Contains("new Part1", output.ToString());
            Assert.DoesNotContain("Drawing1", output.ToString());
            Assert.True(reopened.PropertySets.PropertySetExists("Design Tracking Properties", out _));
        }
    }
}
