/*
 * Resource manager for designer forms that first reads culture-specific resources embedded in the
 * form type's own assembly, and otherwise falls back to the normal lookup.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Resources.Extensions;
using System.Runtime.CompilerServices;

namespace Autodesk.iLogic.RuntimeDialogs
{
    public sealed class InAssemblyComponentResourceManager : ComponentResourceManager
    {
        private readonly Assembly _assembly;
        private readonly string _baseName;

        public InAssemblyComponentResourceManager(Type t) : base(t)
        {
            if (t is null)
            {
                throw new ArgumentNullException(nameof(t));
            }
            _assembly = t.Assembly;
            _baseName = t.FullName ?? t.Namespace + "." + t.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            // For a type named A.B.Form and culture de-DE, the manifest name is
            // A.B.Form.de-DE.resources. A null or invariant culture, or no such stream, defers to
            // the base lookup.
            if (culture != null && !ReferenceEquals(culture, CultureInfo.InvariantCulture))
            {
                var resourceName = _baseName + "." + culture.Name + ".resources";
                var stream = _assembly.GetManifestResourceStream(resourceName);
                if (stream != null)
                {
                    // DeserializingResourceReader from System.Resources.Extensions reads the
                    // embedded .resources stream.
                    return new ResourceSet(new DeserializingResourceReader(stream));
                }
            }
            return base.InternalGetResourceSet(culture, createIfNotExists, tryParents);
        }
    }
}
