/*
 * Defines a module-level attribute, allowed once per module and not inherited, that records an
 * integer version passed to its constructor.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            this.Version = version;
        }
    }
}
