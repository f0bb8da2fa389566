// Stand-in for UIAutomationCore: the provider interface a UIA client navigates a tree through.
using System;

namespace interop.UIAutomationCore
{
    public interface IRawElementProviderFragment
    {
        IRawElementProviderFragment Navigate(NavigateDirection direction);

        Array GetRuntimeId();

        UiaRect get_BoundingRectangle();

        Array GetEmbeddedFragmentRoots();

        void SetFocus();

        IRawElementProviderFragmentRoot FragmentRoot { get; }
    }
}
