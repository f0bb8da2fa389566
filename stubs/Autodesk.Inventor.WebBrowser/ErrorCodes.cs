// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the load error codes, under the names of both versions that the parts use.
namespace Autodesk.Inventor.WebBrowser
{
    public enum ErrorCodes
    {
        UNKNOWN,
        TIMED_OUT,
        ERR_ABORTED,
        ERR_TIMED_OUT,
        ERR_CONNECTION_TIMED_OUT,
        ERR_CACHE_LOCK_TIMEOUT,
        ERR_DNS_TIMED_OUT,
        ERR_NAME_NOT_RESOLVED,
        ERR_INTERNET_DISCONNECTED,
        NET_ERROR_ABORTED,
        NET_ERROR_TIMED_OUT,
        NET_ERROR_CONNECTION_TIMED_OUT,
        NET_ERROR_NAME_NOT_RESOLVED,
        NET_ERROR_INTERNET_DISCONNECTED
    }
}
