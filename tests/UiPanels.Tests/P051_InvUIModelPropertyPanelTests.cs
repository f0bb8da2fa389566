using Autodesk.Inventor.IPC;
using Autodesk.Inventor.UIModel.PropertyPanel;
using Xunit;

namespace UiPanels.Tests
{
    // 051 under mono: its start registers the dialogs' term; the term's helpers name WPF types, so the term is not created
    // here and its jobs are followed through the code. Its presets dictionary against the built assembly.
    public class P051_InvUIModelPropertyPanelTests
    {
        [Fact]
        public void Start_RegistersTheDialogTerm_WhichDoesNotLoadUnderMono()
        {
            string text = UiModel.Tests.HostSession.Run("send InvDialog DlgGetCommandSettings ulong:7");

            Assert.Contains("InvUIModelPropertyPanel cannot start here", text);
            Assert.Equal("InvDialog", CommTermFactory.Find("InvDialog").Name);
            Assert.Contains("error: Could not load file or assembly 'Presentation", text);
        }

        [Fact]
        public void ThePresetsThatThePanelsLoad_AreInTheBuiltAssembly()
        {
            Assert.Contains("resources/presets.baml", BuiltResources.Entries(typeof(InvDialogModule).Assembly));
        }
    }
}
