/*
 * Reply to an unregister request; it adds only a Result string to RestResponse.
 */
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Derivatives.Client.Entities
{
    public class UnregisterDesignResponseBody : RestResponse
    {
        public string Result { get; set; }
    }
}
