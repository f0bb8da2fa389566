/*
 * Same inputs as a manifest request minus the augmented flag: URN, ACM session and a nullable Guid
 * filter.
 */
using Autodesk.Http.DevPortal;
using System;

namespace Autodesk.Derivatives.Client.Entities
{
    public class GetManifestStatusRequest
    {
        public Guid? Filter { get; set; } = null;
        public string Urn { get; set; }
        public AcmSession AcmSession { get; set; }
    }
}
