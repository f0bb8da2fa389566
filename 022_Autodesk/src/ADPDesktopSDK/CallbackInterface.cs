/*
 * Base class for host callbacks: each virtual handler for UI messages, UI reply execution and
 * product window position returns 8 and sets its out values to null or zero until a subclass
 * overrides it.
 */
using System.Text.Json;
using System.Linq.Expressions;

namespace Autodesk.ADPDesktopSDK
{
    public abstract class CallbackInterface
    {
        // Handles a message coming from the UI.
        public virtual int HandleMessageFromUI(string panelId, string message, JsonValue args, out JsonValue outResult)
        {
            outResult = null;
            return 8;
        }

        public virtual int ExecuteMessageFromUIReply(JsonValue inParam)
        {
            return 8;
        }

        public virtual int PanelGetProductWindowPosition(out int left, out int top, out int width, out int height, JsonValue moreParam)
        {
            left = top = width = height = 0;
            return 8;
        }
    }
}
