namespace iLogic
{
	/// <summary>
	/// Vault types are used only in no-inlining methods, so the vault assembly is resolved only
	/// when those methods run.
	/// </summary>
	internal class iLogicVaultGlue
	{
		/// <summary>
		/// Instantiates the iLogicVault object and returns it in an object
		/// reference.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
		internal static System.Object CreateiLogicVault()
		{
			Autodesk.iLogic.Vault.iLogicVaultClass iLogicVault = null;
			try
			{
				iLogicVault = new Autodesk.iLogic.Vault.iLogicVaultClass();
			}
			catch (System.Exception ex)
			{
				throw new System.InvalidOperationException(Autodesk.iLogic.Core.Resources.ExceptionMsgs.VaultMustBeLoaded, ex);
			}

			// Basic edition is rejected even when construction succeeds.
			if (iLogicVault.IsVaultBasic)
			{
				throw new System.InvalidOperationException(Autodesk.iLogic.Core.Resources.ExceptionMsgs.VaultBasicNotSupported);
			}

			return iLogicVault;
		}


		/// <summary>
		/// Checks to see if Vault is loaded in Inventor by checking for a specific assembly.
		/// </summary>
		/// <returns>True if Vault assembly is found, false otherwise</returns>
		internal static bool VaultIsAvailable()
		{
			foreach (var assemblyName in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				// Looks only at assemblies already loaded in this domain, by name prefix. Nothing
				// is loaded here.
				if (assemblyName.FullName.StartsWith("Autodesk.Connectivity.WebServices"))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets a reference to the iLogicVault's assembly if Vault is present.
		/// </summary>
		/// <returns>Vault's assembly if Vault is loaded and functional</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
		internal static System.Reflection.Assembly GetiLogicVaultAssemblyIfFunctional()
		{
			// This check comes first so the vault type is resolved only when its client is already
			// loaded.
			if (VaultIsAvailable())
			{
				return typeof(Autodesk.iLogic.Vault.iLogicVaultClass).Assembly;
			}

			return null;
		}
	}

}
