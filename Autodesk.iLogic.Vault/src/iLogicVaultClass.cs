namespace Autodesk.iLogic.Vault
{
    using System;
    using System.Linq;

    /// <summary>
    /// iLogicVault in rule code: the rules' access to the data-management server, through its client in the host.
    /// No such client is loaded here, so the object is refused at its making (the add-in reports that the client
    /// must be loaded).
    /// </summary>
    public class iLogicVaultClass
    {
        private const string ClientAssemblyPrefix = "Autodesk.Connectivity.WebServices";

        public iLogicVaultClass()
        {
            if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.FullName.StartsWith(ClientAssemblyPrefix, StringComparison.Ordinal)))
                throw new InvalidOperationException("No data-management client is loaded in the host.");
            throw new NotSupportedException("The data-management client's connection is not available to rules here.");
        }

        /// <summary>The client's basic edition, which rules can't use.</summary>
        public bool IsVaultBasic => false;
    }
}
