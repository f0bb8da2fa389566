/*
 * Discovers the local desktop connector service and keeps its connection details in one config
 * object, together with the host process id and a status code, which is returned to the page as
 * JSON. InitializeDesktopConnectorService reuses the stored config unless a refresh is requested
 * or the last status was not success. In that case Initialize builds a fresh config, starting at
 * the error status, and fills it from the service. ExceptionHandlerEvent maps API exceptions
 * during discovery to status codes, so callers get a status string instead; other exception types
 * are not caught.
 */
using System.Diagnostics;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Inventor.AppHome
{
    public class DesktopConnectorServiceProvider
    {
        #region Private Variables

        #region Private sub-classes
        /// <summary>
        /// Status codes are plain strings compared by value in IsConnectionValid, and the page
        /// receives them as the Status text.
        /// </summary>
        private class DCServiceStatus
        {
            internal static string ERROR = "eError";
            internal static string SUCCESS = "eSuccess";
            internal static string NOTINSTALLED = "eNotInstalled";
            internal static string NOTRUNNING = "eNotRunning";
            internal static string NOTCONNECTED = "eNotConnected";
            internal static string REQUIRESUPDATE = "eRequiresUpdate";
            internal static string APIREQUIRESUPDATE = "eAPIRequiresUpdate";
            internal static string FORCEDUPDATE = "eForcedUpdate";
            internal static string HTTPERROR = "eHTTPError";
        }
        #endregion

        #endregion

        #region public method
        public class DCServiceConfig
        {
            public int HostProcessId { get; set; } //Get host process id
            public string Token { get; set; } //host's token info for authentication
            public string RestEndPoint { get; set; } //Service URL
            public string Status { get; set; } //config status e.g. DCServiceStatus.SUCCESS, DCServiceStatus.NOTCONNECTED etc
         }

        /// <summary>
        /// Null until the first Initialize, and replaced rather than updated on each
        /// re-initialization.
        /// </summary>
        public DCServiceConfig m_DcServiceConfig { get; set; }

       public string InitializeDesktopConnectorService(bool bRefresh)
       {
            // Example: after a NOTRUNNING result, the next call retries discovery even with
            // bRefresh false; after success it returns the same data without contacting the
            // service.
            if (bRefresh || !IsConnectionValid())
            {
                Initialize();
            }
            // Serializes the config's four properties into JSON for the page.
            string dcServiceData = JSON_Parser.Stringify(m_DcServiceConfig);

            if (dcServiceData != string.Empty)
            {
                return dcServiceData;
            }

            return string.Empty;
        }

        public string GetDesktopConnectorServiceData(bool bRefresh)
        {
            return InitializeDesktopConnectorService(bRefresh);
        }

       public bool IsConnectionValid()
        {
            return (m_DcServiceConfig != null && m_DcServiceConfig.Status == DCServiceStatus.SUCCESS);
        }

        #endregion //public method

        #region Private method

        /// <summary>
        /// Tests run in order and the first matching type wins; anything unmatched gets the generic
        /// error status. Requires m_DcServiceConfig to exist, which Initialize guarantees by
        /// creating it first.
        /// </summary>
        private void ExceptionHandlerEvent(ApiException ex)
        {
            if (ex is DesktopConnectorNotInstalledException)
                m_DcServiceConfig.Status = DCServiceStatus.NOTINSTALLED;
            else if (ex is DesktopConnectorNotRunningException)
                m_DcServiceConfig.Status = DCServiceStatus.NOTRUNNING;
            else if (ex is DesktopConnectorRequiresUpdateException)
                m_DcServiceConfig.Status = DCServiceStatus.REQUIRESUPDATE;
            else if (ex is DesktopConnectorApiRequiresUpdateException)
                m_DcServiceConfig.Status = DCServiceStatus.APIREQUIRESUPDATE;
            else if (ex is DesktopConnectorForcedUpdateException)
                m_DcServiceConfig.Status = DCServiceStatus.FORCEDUPDATE;
            else if (ex is ApiExpectedException)
                m_DcServiceConfig.Status = DCServiceStatus.HTTPERROR;
            else
                m_DcServiceConfig.Status = DCServiceStatus.ERROR;
        }

        private void Initialize()
        {
            // Defaults are set before discovery so every failure path reports error with empty
            // fields and process id 0. This includes a null token or endpoint that raises no
            // exception.
            m_DcServiceConfig = new DCServiceConfig();
            m_DcServiceConfig.HostProcessId = 0;
            m_DcServiceConfig.Token = string.Empty;
            m_DcServiceConfig.RestEndPoint = string.Empty;
            m_DcServiceConfig.Status = DCServiceStatus.ERROR; //Default value being Error

            var ctx = new ExecutionContext();
            using (var dcService = new DesktopConnectorService(ctx))
            {
                try
                {
                    // retrieve desktop connector service
                    dcService.Discover();

                    //check for desktop connector service details
                    DesktopConnectorWebServiceInfo webServiceInfo = dcService.GetWebServiceInfo();
                    Process currentProcess = Process.GetCurrentProcess();
                    // Id, token and endpoint must all be present before success is recorded, and
                    // success is the only status IsConnectionValid accepts.
                    if ((currentProcess.Id >= 0) && (webServiceInfo.Token != null) && (webServiceInfo.Endpoint != null))
                    {
                        m_DcServiceConfig.HostProcessId = currentProcess.Id;
                        m_DcServiceConfig.Token = webServiceInfo.Token;
                        m_DcServiceConfig.RestEndPoint = webServiceInfo.Endpoint.ToString();
                        m_DcServiceConfig.Status = DCServiceStatus.SUCCESS;
                    }
                }
                catch (ApiException ex)
                {
                    // Only ApiException types are mapped; the service object is still disposed by
                    // the using block.
                    ExceptionHandlerEvent(ex);
                }
            }
        }

        #endregion //private method
    }
}
