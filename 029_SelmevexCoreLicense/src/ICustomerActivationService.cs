/*
 * WCF service contract for product activation, in which each activation, deactivation or status
 * call takes a CustomerQueryRequest, plus a string-in, string-out HandShakeTest operation.
 */
using System.ServiceModel;

namespace Selmevex.Core.License
{
    [ServiceContract]
    public interface ICustomerActivationService
    {
        [OperationContract]
        CustomerActivationResult ActivateProduct(CustomerQueryRequest request);
        [OperationContract]
        CustomerActivationResult DeActivateProduct(CustomerQueryRequest request);
        [OperationContract]
        CustomerActivationStatus GetStatus(CustomerQueryRequest request);
        [OperationContract]
        string HandShakeTest(string input);
    }
}
