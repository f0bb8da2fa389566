// Stand-in for the UI Automation client: the desktop's root element. No UIA core runs here, so no window is below it:
// a search finds the root itself when its scope holds the element and the condition holds, else nothing.
using System;
using System.Collections.Generic;

namespace UIAutomationClient
{
    internal sealed class DesktopElement : IUIAutomationElement
    {
        public string CurrentAutomationId => "";
        public string CurrentClassName => "#32769";
        public string CurrentFrameworkId => "Win32";
        public int CurrentHasKeyboardFocus => 0;
        public int CurrentIsEnabled => 1;
        public int CurrentIsOffscreen => 0;
        public string CurrentLocalizedControlType => "pane";
        public int CurrentControlType => UIA_ControlTypeIds.UIA_PaneControlTypeId;
        public string CurrentName => "Desktop";
        public string CurrentHelpText => "";
        /// <summary>
        /// Zero here; UI Automation gives the desktop window's handle.
        /// </summary>
        public IntPtr CurrentNativeWindowHandle => IntPtr.Zero;
        public OrientationType CurrentOrientation => OrientationType.OrientationType_None;
        /// <summary>
        /// All zeros here; the real root's rectangle covers the screen.
        /// </summary>
        public tagRECT CurrentBoundingRectangle => new tagRECT();
        public string CachedAutomationId => CurrentAutomationId;
        public string CachedFrameworkId => CurrentFrameworkId;

        public object GetCurrentPropertyValue(int propertyId)
        {
            switch (propertyId)
            {
                case UIA_PropertyIds.UIA_ControlTypePropertyId: return CurrentControlType;
                case UIA_PropertyIds.UIA_LocalizedControlTypePropertyId: return CurrentLocalizedControlType;
                case UIA_PropertyIds.UIA_NamePropertyId: return CurrentName;
                case UIA_PropertyIds.UIA_AutomationIdPropertyId: return CurrentAutomationId;
                case UIA_PropertyIds.UIA_ClassNamePropertyId: return CurrentClassName;
                case UIA_PropertyIds.UIA_IsOffscreenPropertyId: return false;
                case UIA_PropertyIds.UIA_FrameworkIdPropertyId: return CurrentFrameworkId;
                case UIA_PropertyIds.UIA_IsSelectionItemPatternAvailablePropertyId: return false;
                // Unlisted ids give null here; UI Automation returns the property's default value.
                default: return null;
            }
        }

        public object GetCurrentPattern(int patternId)
        {
            return null;
        }

        public int GetClickablePoint(out tagPOINT clickable)
        {
            clickable = new tagPOINT();
            return 0;
        }

        public IUIAutomationElement FindFirst(TreeScope scope, IUIAutomationCondition condition)
        {
            return (scope & TreeScope.TreeScope_Element) != 0 && UiaCondition.Test(condition, this) ? this : null;
        }

        public IUIAutomationElementArray FindAll(TreeScope scope, IUIAutomationCondition condition)
        {
            var found = new List<IUIAutomationElement>();
            if (FindFirst(scope, condition) != null)
            {
                found.Add(this);
            }
            return new UiaElementArray(found);
        }

        public IUIAutomationElement FindFirstBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest)
        {
            // The cache request is ignored: its TreeFilter narrows nothing and nothing gets
            // cached.
            return FindFirst(scope, condition);
        }

        public IUIAutomationElementArray FindAllBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest)
        {
            return FindAll(scope, condition);
        }
    }
}
