/*
 * Signs in to a vault server and turns the login result into a client SecurityContext. It also
 * supplies the server connection that other proxies use. SignIn records its result in a static
 * field. GetServerConn prefers the EdmSecurity connection and falls back to that recorded login,
 * so SignIn must have run when EdmSecurity supplies no connection.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Library;

using Connectivity.InventorAddin.EdmAddin;

using LoginResult = Autodesk.DataManagement.Client.Framework.Vault.Results.LogInResult;

namespace CCServerProxies.Remote
{
    public class SecurityServiceMethods
	{
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private SecurityServiceMethods()
		{
		}

		#region SecurityServiceProvider Interface

		/// <summary>
		/// Last SignIn result, shared by all callers; each SignIn overwrites it, even with an
		/// unsuccessful result.
		/// </summary>
		static LoginResult m_curLogInResult;

		public static CCServerProxies.Security.SecurityContext SignIn(string userName, string userPassword, string knowledgeVault, string remoteHost)
		{
			return GetClientSC(
					m_curLogInResult = ConnectionManager.LogIn(remoteHost, knowledgeVault, userName, userPassword, AuthenticationFlags.ReadOnly, null));

		}

		internal static CCServerProxies.Security.SecurityContext GetClientSC(LoginResult loginResult)
		{
			CCServerProxies.Security.SecurityContext clientSC = null;
			// Returns null when the login result or its connection is missing.
			if (loginResult != null && loginResult.Connection != null)
			{
				clientSC = new 
					CCServerProxies.Security.SecurityContext
					(	loginResult.Connection.UserID,
						loginResult.Connection.Ticket,
						loginResult.Connection.Server,
						loginResult.Connection.UserName,
						loginResult.Password,
						loginResult.Connection.Vault,
						CCServerProxies.Security.SecurityContext.AccessOptionEnum.edm_ReadWriteAccess
					);
			}
			return clientSC;
		}

		internal static Connection GetServerConn(CCServerProxies.Security.SecurityContext clientSC)
		{
			Connection conn = null;

			// With separate login, the content connection is used only while signed in, whether as
			// a named user or anonymously; otherwise the vault connection is used.
			if (EdmSecurity.Instance.SeparateLogin)
			{
				if (EdmSecurity.Instance.IsCCSignedIn() || EdmSecurity.Instance.IsCCSignedInAsAnonymous())
				{
					conn = EdmSecurity.Instance.ContentConnection;
				}
			}
			else
			{
				conn = EdmSecurity.Instance.VaultConnection;
			}

			// Falls back to the recorded SignIn connection; the result stays null if neither
			// source has one.
			if (conn == null && m_curLogInResult != null)
			{
				conn = m_curLogInResult.Connection;
			}

			return conn;
		}

		#endregion
	}
}
