// Stand-in for the UI Automation client: an element's properties as a client reads them, its patterns and the searches below it.
using System;

namespace UIAutomationClient
{
    /// <summary>
    /// Declares only part of the real element interface; SetFocus, GetRuntimeId and
    /// BuildUpdatedCache, among others, are absent.
    /// </summary>
    public interface IUIAutomationElement
    {
        string CurrentAutomationId { get; }

        string CurrentClassName { get; }

        string CurrentFrameworkId { get; }

        int CurrentHasKeyboardFocus { get; }

        int CurrentIsEnabled { get; }

        int CurrentIsOffscreen { get; }

        string CurrentLocalizedControlType { get; }

        int CurrentControlType { get; }

        string CurrentName { get; }

        string CurrentHelpText { get; }

        IntPtr CurrentNativeWindowHandle { get; }

        OrientationType CurrentOrientation { get; }

        tagRECT CurrentBoundingRectangle { get; }

        string CachedAutomationId { get; }

        string CachedFrameworkId { get; }

        object GetCurrentPropertyValue(int propertyId);

        object GetCurrentPattern(int patternId);

        int GetClickablePoint(out tagPOINT clickable);

        IUIAutomationElement FindFirst(TreeScope scope, IUIAutomationCondition condition);

        IUIAutomationElementArray FindAll(TreeScope scope, IUIAutomationCondition condition);

        IUIAutomationElement FindFirstBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest);

        IUIAutomationElementArray FindAllBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest);
    }
}
