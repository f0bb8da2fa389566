/*
 * Input for fetching derivative content: a URN, an ACM session and an AcceptEncoding string.
 */
using Autodesk.Http.DevPortal;

namespace Autodesk.Derivatives.Client.Entities
{
    public class GetDerivativeContentRequest
    {
        public string Urn { get; set; }
        public AcmSession AcmSession { get; set; }
        public string AcceptEncoding { get; set; }
    }
}
