namespace Mcp.Tests
{
    using System.Collections.Generic;
    using Autodesk.ADPDesktopSDK;
    using Xunit;
    using JsonValue = Autodesk.ADPDesktopSDK.JsonValue;

    // The SDK wrapper: its JSON values, and its calls while the SDK's native libraries are not installed.
    public class P022_AdpDesktopSdkTests
    {
        [Fact]
        public void JsonValue_RoundTripsThroughText_WithPlainMembers()
        {
            const string text = "{\"id\":7,\"big\":5000000000,\"list\":[true,null,2.5,\"é<\"],\"inner\":{\"name\":\"x\"}}";
            JsonValue value = JsonValue.FromJsonString(text);
            Assert.Equal(text, value.GetJsonString());
            Assert.Equal(7, (int)value["id"]);
            Assert.Equal(5000000000L, (long)value["big"]);
            Assert.IsType<List<object>>(value["list"]);
            Assert.Equal("x", ((Dictionary<string, object>)value["inner"])["name"]);

            // A member keeps the value set, so what is added to it later is sent with it.
            var inner = new JsonValue();
            var outer = new JsonValue { ["inner"] = inner };
            inner["late"] = true;
            Assert.Equal("{\"inner\":{\"late\":true}}", outer.ToString());
        }

        [Fact]
        public void PanelCreateAssistant_WithoutTheNativeLibrary_AnswersCannotLoad()
        {
            Assert.Equal(ADPDesktopSDKAPI.ADP_SDK_ERR_CANNOT_LOAD_LIB, ADPDesktopSDKAPI.PanelCreateAssistant(out string panelId, new JsonValue(), System.IntPtr.Zero));
            Assert.Equal("", panelId);
        }
    }
}
