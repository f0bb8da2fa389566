/*
 * Input for a manifest fetch: URN, ACM session, a nullable Guid filter that defaults to null, and
 * a nullable augmented-manifest flag.
 */
using Autodesk.Http.DevPortal;
using System;

namespace Autodesk.Derivatives.Client.Entities
{
    public class GetManifestRequest
    {
        public Guid? Filter { get; set; } = null;
        public string Urn { get; set; }
        public AcmSession AcmSession { get; set; }
        public bool? GetAugmentedManifest { get; set; }
    }
}
