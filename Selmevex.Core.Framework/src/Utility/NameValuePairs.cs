using System.Collections.Generic;

namespace Selmevex.Core.Framework.Utility
{
    /// <summary>
    /// A document's named values, in order.
    /// </summary>
    public class NameValuePairs : List<NameValuePair>
    {
    }
}
