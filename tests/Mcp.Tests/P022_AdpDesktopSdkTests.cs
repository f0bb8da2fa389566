namespace Mcp.Tests
{
    using Autodesk.ADPDesktopSDK;
    using Xunit;

    // The SDK wrapper: its calls while the SDK's native libraries are not installed.
    public class P022_AdpDesktopSdkTests
    {
        [Fact]
        public void PanelCreateAssistant_WithoutTheNativeLibrary_AnswersCannotLoad()
        {
            Assert.Equal(ADPDesktopSDKAPI.ADP_SDK_ERR_CANNOT_LOAD_LIB, ADPDesktopSDKAPI.PanelCreateAssistant(out string panelId, new JsonValue(), System.IntPtr.Zero));
            Assert.Equal("", panelId);
        }
    }
}
