namespace UiModel.Tests
{
    using Autodesk.Inventor.IPC;
    using Xunit;

    public class HostUiModulesTests
    {
        [Fact]
        public void AtStartTheHostCallsEachModulesEntryPoint_035And037RegisterTheirFactories()
        {
            // The terms' handlers open WPF windows, which mono cannot load; the host reaches the factories
            // that its messages go to (`send DockUI ...`, `send PopupTol ...`).
            string text = HostSession.Run("");

            Assert.Contains("initialized InvDockUI (True)", text);
            Assert.Contains("initialized InvPopupTol", text);
            Assert.Equal("DockUI", CommTermFactory.Find("DockUI").Name);
            Assert.Equal("PopupTol", CommTermFactory.Find("PopupTol").Name);
        }
    }
}
