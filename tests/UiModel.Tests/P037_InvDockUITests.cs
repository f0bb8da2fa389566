namespace UiModel.Tests
{
    using Autodesk.Inventor.IPC;
    using Xunit;

    public class P037_InvDockUITests
    {
        [Fact]
        public void TheModulesEntryPointRegistersTheDockFactory()
        {
            // The term's handlers drive border windows (WPF), which mono cannot load; the host reaches the
            // factory that its messages go to.
            string text = HostSession.Run("");

            Assert.Contains("initialized InvDockUI (True)", text);
            Assert.Equal("DockUI", CommTermFactory.Find("DockUI").Name);
        }
    }
}
