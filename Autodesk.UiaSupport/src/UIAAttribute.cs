using System;

namespace Autodesk.UiaSupport
{
    /// <summary>
    /// Marks a method that a UI Automation replay script calls.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class UIAAttribute : Attribute
    {
    }
}
