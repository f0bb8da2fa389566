/*
 * Exposes the internal trust policy publicly: the two list getters pass straight through, and the
 * classification is translated into the interface library's enum.
 */
using System.Collections.Generic;
using Autodesk.iLogic.Interfaces;
using DllReferenceTrust = Autodesk.iLogic.Interfaces.DllReferenceClassification;
namespace Autodesk.iLogic.Exec.Security
{
	public static class TrustedAssemblyPolicyApi
	{
		public static IReadOnlyList<string> GetTrustedAssemblyFolders()
		{
			return TrustedAssemblyPolicy.GetTrustedAssemblyFolders();
		}
		public static IReadOnlyList<string> GetTrustedPublishers()
		{
			return TrustedAssemblyPolicy.GetTrustedPublishers();
		}
		/// <summary>
		/// The switch names BuiltIn and AdminTrusted, and every other result falls to default, so
		/// any value not listed maps to Refused.
		/// </summary>
		public static DllReferenceTrust ClassifyResolvedPath(string resolvedPath)
		{
			switch(TrustedAssemblyPolicy.ClassifyReference(resolvedPath))
			{
			case TrustedAssemblyPolicy.ReferenceTrust.BuiltIn:
				return DllReferenceTrust.BuiltIn;
			case TrustedAssemblyPolicy.ReferenceTrust.AdminTrusted:
				return DllReferenceTrust.AdminTrusted;
			default:
				return DllReferenceTrust.Refused;
			}
		}
	}
}
