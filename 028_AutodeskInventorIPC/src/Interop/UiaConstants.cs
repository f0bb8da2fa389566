namespace Autodesk.Ipc.Interop
{
    /// <summary>
    /// UI Automation event and property ids that the dialogs pass with their custom automation
    /// events (the values are those of UI Automation).
    /// </summary>
    public static class UiaConstants
    {
        public static class UiaEventId
        {
            public const int UIA_Invoke_InvokedEventId = 20009;
        }

        public static class UiaPropertyId
        {
            public const int UIA_ValueValuePropertyId = 30045;
        }
    }
}
