using System;
using System.Linq;
using System.Text;
using System.Web;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// HTTP URI helpers for building and modifying URLs.
    /// </summary>
    public static class HttpUtil
    {
        /// <summary>
        /// Adds a query string parameter to a URI. The name=value pair
        /// is encoded so reserved characters in the value are percent-encoded.
        /// </summary>
        /// <param name="uri">Base URI.</param>
        /// <param name="name">Query parameter name.</param>
        /// <param name="value">Query parameter value (will be encoded).</param>
        /// <returns>New URI with the parameter appended.</returns>
        public static Uri AddQueryParameter(this Uri uri, string name, string value)
        {
            UriBuilder builder = new UriBuilder(uri);
            // The existing query is decoded here and re-encoded below, so escapes may be
            // normalised. For example, %20 comes back as +.
            var nameValueCollection = HttpUtility.ParseQueryString(uri.Query);
            // Add appends: a repeated name keeps both values and is written as q=a&q=b.
            nameValueCollection.Add(name, value);
            if (nameValueCollection.Count == 0)
            {
                builder.Query = string.Empty;
            }
            else
            {
                var sb = new StringBuilder();
                for (int index = 0; index < nameValueCollection.Count; index++)
                {
                    string key = nameValueCollection.GetKey(index);
                    key = HttpUtility.UrlEncode(key);
                    // A null key, from a query item without '=', is written bare with no "name=".
                    var prefix = (key != null) ? (key + "=") : string.Empty;
                    var values = nameValueCollection.GetValues(index);
                    if (sb.Length > 0)
                        sb.Append('&');
                    if (values == null || values.Length == 0)
                        sb.Append(prefix);
                    else if (values.Length == 1)
                    {
                        sb.Append(prefix);
                        sb.Append(HttpUtility.UrlEncode(values[0]));
                    }
                    else
                    {
                        for (int index2 = 0; index2 < values.Length; ++index2)
                        {
                            if (index2 > 0)
                                sb.Append('&');
                            sb.Append(prefix);
                            sb.Append(HttpUtility.UrlEncode(values[index2]));
                        }
                    }
                }
                builder.Query = sb.ToString();
            }

            return builder.Uri;
        }
    }
}
