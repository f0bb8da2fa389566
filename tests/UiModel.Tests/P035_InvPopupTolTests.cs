namespace UiModel.Tests
{
    using Autodesk.Inventor.IPC;
    using Xunit;

    public class P035_InvPopupTolTests
    {
        [Fact]
        public void TheModulesEntryPointRegistersThePopupFactory()
        {
            string text = HostSession.Run("");

            Assert.Contains("initialized InvPopupTol", text);
            Assert.Equal("PopupTol", CommTermFactory.Find("PopupTol").Name);
        }
    }
}
