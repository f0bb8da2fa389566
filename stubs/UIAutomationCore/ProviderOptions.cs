// Stand-in for UIAutomationCore: how a provider wants UIA to call it.
using System;

namespace interop.UIAutomationCore
{
    [Flags]
    public enum ProviderOptions
    {
        ProviderOptions_ClientSideProvider = 0x1,
        ProviderOptions_ServerSideProvider = 0x2,
        ProviderOptions_NonClientAreaProvider = 0x4,
        ProviderOptions_OverrideProvider = 0x8,
        ProviderOptions_ProviderOwnsSetFocus = 0x10,
        ProviderOptions_UseComThreading = 0x20
    }
}
