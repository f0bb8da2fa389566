namespace Autodesk.iLogic.Core.VbParse
{
    using System;
    using System.Collections.Generic;

    /// <summary>Words of VB that the rule editor reads in a rule's lines.</summary>
    public static class VbKeywords
    {
        /// <summary>The access modifiers (case does not matter); "Protected Friend" is two of them.</summary>
        public static readonly HashSet<string> AccessKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Public", "Private", "Protected", "Friend",
        };
    }
}
