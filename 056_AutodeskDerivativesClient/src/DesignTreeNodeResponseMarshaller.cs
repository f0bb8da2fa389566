/*
 * Turns an HTTP response body into a DesignTreeNode by loading the whole JSON into a JObject and
 * handing it to a fresh DesignTreeParser, instead of using default deserialization.
 */
using Autodesk.Derivatives.Client.Bubble;
using Autodesk.Http.Fluent.Implementation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Derivatives.Client
{
    public class DesignTreeNodeResponseMarshaller : JsonResponseMarshaller<DesignTreeNode>
    {
        protected override async Task MarshalAsync(Http.Fluent.JsonResponse<DesignTreeNode> output, HttpResponseMessage input, CancellationToken ct)
        {
            // The stream and reader are disposed once the body is set; ConfigureAwait(false)
            // avoids resuming on the caller's context.
            using (Stream content = await (input.Content.ReadAsStreamAsync()).ConfigureAwait(continueOnCapturedContext: false))
            using (var data = new JsonTextReader(new StreamReader(content)))
            {
                JObject jObject = JObject.Load(data);
                DesignTreeParser designTreeParser = new DesignTreeParser();
                output.Body = designTreeParser.ReadDesignNode(jObject);
            }
        }
    }
}
