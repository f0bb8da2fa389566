// Stand-in for the UI Automation client: a condition as the test of an element that the client's factory methods build.
using System;

namespace UIAutomationClient
{
    internal sealed class UiaCondition : IUIAutomationCondition
    {
        private readonly Func<IUIAutomationElement, bool> _test;

        public UiaCondition(Func<IUIAutomationElement, bool> test)
        {
            _test = test;
        }

        public static bool Test(IUIAutomationCondition condition, IUIAutomationElement element)
        {
            return ((UiaCondition)condition)._test(element);
        }
    }
}
