/*
 * Event data holding the set of possibly unsafe items and the rule object, both required to be
 * non-null, plus a flag handlers can set to suppress load approval.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.Exec
{
    public class SecurityCheckEventArgs : EventArgs
    {
        public SecurityCheckEventArgs( HashSet<string> possiblyUnsafeItems, object ruleObject )
        {
            PossiblyUnsafeItems = possiblyUnsafeItems ?? throw new ArgumentNullException( nameof( possiblyUnsafeItems ) );
            RuleObject = ruleObject ?? throw new ArgumentNullException( nameof( ruleObject ) );
        }

        public HashSet<string> PossiblyUnsafeItems { get; }

        public object RuleObject { get; }

        public bool SuppressLoadApproval { get; set; }
    }
}
