/*
 * Return codes of the SDK; S_OK is the library's success code.
 */
namespace Autodesk.ADPDesktopSDK
{
    public partial class ADPDesktopSDKAPI
    {
        public enum ReturnCodes
        {
            S_OK = ADP_SDK_ERR_SUCCESS,
        }
    }
}
