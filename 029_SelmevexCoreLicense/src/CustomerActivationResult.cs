using System.Runtime.Serialization;

namespace Selmevex.Core.License
{
    /// <summary>
    /// The answer of the customer activation service to an activation or deactivation.
    /// </summary>
    [DataContract]
    public class CustomerActivationResult
    {
    }
}
