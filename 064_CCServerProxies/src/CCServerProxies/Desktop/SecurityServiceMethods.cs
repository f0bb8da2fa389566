using CCServerProxies.Security;

using Connectivity.Core.DataAccess;
using Connectivity.Core.Services;

namespace CCServerProxies.Desktop
{
    /// <summary>
    /// Desktop sign-in only builds a context locally; nothing is checked against a server.
    /// </summary>
    public class SecurityServiceMethods
    {

        /// <summary>
        /// A new service object is created on each access.
        /// </summary>
        private static Connectivity.Core.Services.SecurityService Service { get { return new Connectivity.Core.Services.SecurityService(); } }

        //To prevent instantiation
        private SecurityServiceMethods()
        {
        }
        /// <summary>
        /// Signs on to a desktop database (empty for the DC server name is implied as it's a local database).
        /// </summary>
        public static SecurityContext SignIn(string dbLocation) { return new SecurityContext(1, dbLocation, "DesktopContent", "", "", "", SecurityContext.AccessOptionEnum.Both); }

        /// <summary> Desktop signout method (just here for API completeness). </summary>
        public static void SignOut(SecurityContext secCtxt) {}
    }
}
