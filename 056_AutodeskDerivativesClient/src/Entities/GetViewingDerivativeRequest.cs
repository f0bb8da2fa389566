using Autodesk.Http.DevPortal;

namespace Autodesk.Derivatives.Client.Entities
{
    public class GetViewingDerivativeRequest
    {
        public string Urn { get; set; }
        /// <summary>
        /// The URN of a viewable derivative
        /// </summary>
        public string DerivativeUrn { get; set; }
        /// <summary>
        /// Non-nullable, so it is false unless set.
        /// </summary>
        public bool Package { get; set; }
        public AcmSession AcmSession { get; set; }
    }
}
