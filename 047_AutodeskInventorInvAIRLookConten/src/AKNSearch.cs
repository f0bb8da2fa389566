using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Builds the help search URL and reads its JSONP reply into an AKNResponse.
    /// </summary>
    internal class AKNSearch
    {
        /// <summary>
        /// Returns null on any failure: a status other than OK, a request exception or unparseable
        /// JSON. The call blocks the calling thread until the reply arrives.
        /// </summary>
        public static AKNResponse Search(string query)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("https://");
            sb.Append(_aknServer);
            // Outside production the stage suffix goes between host and domain, so the host
            // becomes "search-stage.example".
            if (!_isProduction)
            {
                sb.Append(_aknServerStage);
            }
            sb.Append(_aknServerDomain);
            sb.Append(_restApiBeforeQuery);
            // A null query is sent as empty. Escaping keeps '&' or '=' typed by the user from
            // splitting into extra parameters.
            sb.Append(Uri.EscapeDataString(query ?? string.Empty));
            sb.Append("&p=");
            sb.Append(_product);
            sb.Append("&v=");
            sb.Append(_version);
            sb.Append("&l=");
            sb.Append(_language);
            sb.Append(_restApiPostQuery);

            AKNResponse response = null;
            try
            {
                // With default credentials, the current Windows user's credentials are sent if the
                // server asks for them.
                HttpClient wc = new HttpClient(new HttpClientHandler() { UseDefaultCredentials = true });
                HttpResponseMessage msg = wc.GetAsync(sb.ToString()).GetAwaiter().GetResult();
                if (msg.StatusCode == HttpStatusCode.OK)
                {
                    string recvString = null;
                    StreamReader objReader = new StreamReader(msg.Content.ReadAsStream());
                    recvString = objReader.ReadToEnd();
                    objReader.Close();
                    msg.Dispose();
                    wc.Dispose();
                    // The string returned is not exactly what we need to deserialize. All we need to do
                    // is simply trim the stuff at the beginning and the end.
                    try
                    {
                        // The reply is wrapped in a callback call. Text runs from the first '{'
                        // and drops the last two characters: "jQ({"x":1});" has length 12 and
                        // start 3, giving 12-3-2=7 characters, "{"x":1}". Without a '{', Substring
                        // throws and the result stays null.
                        int jsonStart = recvString.IndexOf('{');
                        string jsonStr = recvString.Substring(jsonStart, recvString.Length - jsonStart - 2);
                        MemoryStream jsonStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonStr));
                        object resultObj = new DataContractJsonSerializer(typeof(AKNResponse)).ReadObject(jsonStream);
                        jsonStream.Close();
                        response = resultObj as AKNResponse;
                    }
                    catch (Exception)
                    {
                        // reading JSON failed
                    }
                }
            }
            catch (Exception)
            {
                // reading JSON service failed
            }

            return response;
        }

        /// <summary>
        /// Until this runs, Search uses the defaults below for product, version, language and
        /// production.
        /// </summary>
        public static void SetProductProfile()
        {
            // Never permit this string calculation to be controlled from within a single library since then we might
            // be able to trick it into caching bad search results.
            ContentUtil.RibbonMessageHandler.GetProductProfileForSearch(out _product, out _version, out _language);
            _isProduction = ContentUtil.RibbonMessageHandler.IsProduction();
        }

        #region Properties
        // These properties don't need to be saved to registry since they never change, by design.
        // You can alter the values here temporarily to test against stage or locally hosted servers.
        // Caution: If _aknServer is changed, the CORS has to be added for the new _aknServer if attempting Ajax call from WebBrowser control.

        //
        // Currently hosted on production
        //
        private static string _aknServer = @"search";
        private static string _aknServerStage = @"-stage";
        private static string _aknServerDomain = @".example";
        private static string _restApiBeforeQuery = @"/community/service/rest/inventor/resource/inventorchannel/search/jsonp?cb=jQuery1830580303127118166_1367966496090&q=";
        private static string _product = @"INVNTOR";
        private static string _version = @"2014";
        private static string _language = @"ENU";
        private static string _restApiPostQuery = @"&origin=upi&maxresults=25&source=all&_=1367966515370";
        private static bool _isProduction = true;
        #endregion
    }
}
