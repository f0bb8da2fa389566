/*
 * Names a URN and a scope whose status is asked for, plus an ACM session.
 */
using Autodesk.Http.DevPortal;

namespace Autodesk.Derivatives.Client.Entities
{
    public class GetScopeStatusRequest
    {
        public string Urn { get; set; }
        public string Scope { get; set; }
        public AcmSession AcmSession { get; set; }
    }
}
