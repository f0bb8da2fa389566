using System.Runtime.Serialization;

namespace Selmevex.Core.License
{
    /// <summary>
    /// The answer of the customer activation service to a status query.
    /// </summary>
    [DataContract]
    public class CustomerActivationStatus
    {
    }
}
