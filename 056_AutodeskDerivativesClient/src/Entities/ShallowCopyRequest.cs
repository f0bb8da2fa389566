/*
 * Request and response shapes for a shallow copy: the request carries the copy body, an ACM
 * session and a SyncMode flag, and the response returns a list of URNs and a result string.
 */
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Newtonsoft.Json;

namespace Autodesk.Derivatives.Client.Entities
{
    public class ShallowCopyRequest : RestRequest
    {
        public ShallowCopyBody Body { get; set; }
        public AcmSession AcmSession { get; set; }

        public bool SyncMode { get; set; }
    }

    public class ShallowCopyResponse : RestResponse
    {
        public IEnumerable<string> Urns { get; set; }
        public string Result { get; set; }
    }
}
