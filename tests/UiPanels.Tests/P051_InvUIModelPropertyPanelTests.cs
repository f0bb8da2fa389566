using Autodesk.Inventor.UIModel.PropertyPanel;
using Xunit;

namespace UiPanels.Tests
{
    // 051 under mono: the term's helpers name WPF types, so the term is not created here and its jobs are followed through
    // the code (its start: P031_InvUIModelBrowserTests). Its presets dictionary against the built assembly.
    public class P051_InvUIModelPropertyPanelTests
    {
        [Fact]
        public void ThePresetsThatThePanelsLoad_AreInTheBuiltAssembly()
        {
            Assert.Contains("resources/presets.baml", BuiltResources.Entries(typeof(InvDialogModule).Assembly));
        }
    }
}
