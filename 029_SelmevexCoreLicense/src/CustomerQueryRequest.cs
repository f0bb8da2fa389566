using System.Runtime.Serialization;

namespace Selmevex.Core.License
{
    /// <summary>
    /// The request sent to the customer activation service.
    /// </summary>
    [DataContract]
    public class CustomerQueryRequest
    {
    }
}
