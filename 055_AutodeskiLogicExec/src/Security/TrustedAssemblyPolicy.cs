/*
 * Sorts resolved assembly reference paths into refused, built-in or administrator-trusted, using
 * fixed built-in locations plus machine policy. EvaluateReferences passes each resolution through
 * ClassifyReference. ClassifyReference checks built-in locations first, then loads the policy once
 * and tests trusted folders and trusted Authenticode publishers. The policy lists come from
 * multi-string values under an HKLM policy key and are read lazily under a lock. Nothing here
 * clears the loaded flag, so the lists stay cached for the life of the process. Refused references
 * come back as readable strings, while admin-trusted ones are reduced to name/token/version
 * identity keys.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.Win32;
namespace Autodesk.iLogic.Exec.Security
{
	internal static class TrustedAssemblyPolicy
	{
		/// <summary>
		/// EvaluateReferences records Refused and AdminTrusted outcomes and adds nothing for
		/// BuiltIn.
		/// </summary>
		internal enum ReferenceTrust
		{
			Refused,
			BuiltIn,
			AdminTrusted
		}
		/// <summary>
		/// Both sets compare case-insensitively, so repeated paths or identities collapse into one
		/// entry.
		/// </summary>
		internal sealed class ReferenceEvaluation
		{
			internal HashSet<string> RefusedItems{get;private set;}
			internal HashSet<string> AdminTrustedAssemblyIdentities{get;private set;}
			internal ReferenceEvaluation(HashSet<string> refusedItems,HashSet<string> adminTrustedAssemblyIdentities)
			{
				RefusedItems=refusedItems;
				AdminTrustedAssemblyIdentities=adminTrustedAssemblyIdentities;
			}
		}
		private const string PolicyKeyPath="SOFTWARE\\Policies\\Autodesk\\Inventor\\iLogic";
		private const string TrustedAssemblyFoldersValueName="TrustedAssemblyFolders";
		private const string TrustedPublishersValueName="TrustedPublishers";
		private const string PublisherEntryPrefix="Publisher=";
		private static readonly object PolicyLock=new object();
		/// <summary>
		/// Set last inside the lock, after both collections are assigned; volatile so the unlocked
		/// fast path in EnsurePolicyLoaded cannot see true before the collections are visible.
		/// </summary>
		private static volatile bool _policyLoaded;
		/// <summary>
		/// Null until EnsurePolicyLoaded runs; IsUnderTrustedFolder and IsSignedByTrustedPublisher
		/// read these without loading, so they depend on ClassifyReference calling
		/// EnsurePolicyLoaded first.
		/// </summary>
		private static ReadOnlyCollection<string> _trustedFolders;
		private static ReadOnlyCollection<string> _trustedPublishers;
		/// <summary>
		/// A null sequence yields two empty sets. An AdminTrusted file whose assembly identity
		/// cannot be read lands in neither set, so it is not reported as refused.
		/// </summary>
		internal static ReferenceEvaluation EvaluateReferences(IEnumerable<AssemblyReferenceResolution> resolutions)
		{
			HashSet<string> refusedItems=new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			HashSet<string> adminTrustedIdentities=new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			if(resolutions==null)
			{
				return new ReferenceEvaluation(refusedItems,adminTrustedIdentities);
			}
			foreach(AssemblyReferenceResolution resolution in resolutions)
			{
				switch(ClassifyReference(resolution.ResolvedPath))
				{
				case ReferenceTrust.Refused:
					refusedItems.Add(FormatRefusalItem(resolution.ReferenceName,resolution.ResolvedPath));
					break;
				case ReferenceTrust.AdminTrusted:
				{
					string identityKey=TryReadAssemblyIdentityKey(resolution.ResolvedPath);
					if(identityKey!=null)
					{
						adminTrustedIdentities.Add(identityKey);
					}
					break;
				}
				}
			}
			return new ReferenceEvaluation(refusedItems,adminTrustedIdentities);
		}
		internal static IReadOnlyList<string> GetTrustedAssemblyFolders()
		{
			EnsurePolicyLoaded();
			return _trustedFolders;
		}
		internal static IReadOnlyList<string> GetTrustedPublishers()
		{
			EnsurePolicyLoaded();
			return _trustedPublishers;
		}
		/// <summary>
		/// A blank path is refused. Built-in locations are checked before the policy loads, so a
		/// built-in reference is classified without reading the registry.
		/// </summary>
		internal static ReferenceTrust ClassifyReference(string resolvedPath)
		{
			if(string.IsNullOrWhiteSpace(resolvedPath))
			{
				return ReferenceTrust.Refused;
			}
			if(IsBuiltInTrustedLocation(resolvedPath))
			{
				return ReferenceTrust.BuiltIn;
			}
			EnsurePolicyLoaded();
			if(IsUnderTrustedFolder(resolvedPath)||IsSignedByTrustedPublisher(resolvedPath))
			{
				return ReferenceTrust.AdminTrusted;
			}
			return ReferenceTrust.Refused;
		}
		/// <summary>
		/// GetAssemblyName throws for a missing file or a non-assembly, and any such failure turns
		/// into null here.
		/// </summary>
		private static string TryReadAssemblyIdentityKey(string resolvedPath)
		{
			try
			{
				AssemblyName assemblyName=AssemblyName.GetAssemblyName(resolvedPath);
				return AssemblyIdentityKey(assemblyName.Name,assemblyName.GetPublicKeyToken(),assemblyName.Version);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Produces name/token/version, with the token as lowercase hex or the word null when
		/// absent; for example, name Foo with token bytes 0xAB,0x01 and version 1.2 gives
		/// Foo/ab01/1.2.0.0. An empty name returns null.
		/// </summary>
		internal static string AssemblyIdentityKey(string name,byte[] publicKeyToken,Version version)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			StringBuilder builder=new StringBuilder(name);
			builder.Append('/');
			if(publicKeyToken==null||publicKeyToken.Length==0)
			{
				builder.Append("null");
			}
			else
			{
				foreach(byte tokenByte in publicKeyToken)
				{
					builder.Append(tokenByte.ToString("x2"));
				}
			}
			builder.Append('/');
			AppendVersion(builder,version);
			return builder.ToString();
		}
		private static void AppendVersion(StringBuilder key,Version version)
		{
			if(version==null)
			{
				key.Append("0.0.0.0");
				return;
			}
			key.Append((version.Major<0)?0:version.Major).Append('.');
			key.Append((version.Minor<0)?0:version.Minor).Append('.');
			key.Append((version.Build<0)?0:version.Build).Append('.');
			key.Append((version.Revision<0)?0:version.Revision);
		}
		/// <summary>
		/// Returns true for an exact match with the referenced Inventor interop file, for any path
		/// under the Inventor folder, or for a .NET system DLL. Any exception, such as from an
		/// invalid path, gives false.
		/// </summary>
		internal static bool IsBuiltInTrustedLocation(string resolvedPath)
		{
			if(string.IsNullOrWhiteSpace(resolvedPath))
			{
				return false;
			}
			try
			{
				string fullPath=Path.GetFullPath(resolvedPath);
				if(!string.IsNullOrEmpty(OurDomainManager.ReferencedInventorInteropLocation)&&fullPath.Equals(OurDomainManager.ReferencedInventorInteropLocation,StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				string inventorPath=Autodesk.iLogic.Common.iLogicDirectories.InventorPath;
				// The Inventor folder is normalized with a trailing separator, so a sibling folder
				// whose name merely begins the same way does not match.
				if(!string.IsNullOrEmpty(inventorPath)&&fullPath.StartsWith(NormalizeFolderPath(inventorPath),StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				return ExternalReferences.IsDotNetSystemDll(fullPath);
			}
			catch
			{
				return false;
			}
		}
		private static bool IsUnderTrustedFolder(string resolvedPath)
		{
			if(_trustedFolders.Count==0)
			{
				return false;
			}
			string fullPath;
			try
			{
				fullPath=Path.GetFullPath(resolvedPath);
			}
			catch
			{
				return false;
			}
			// Entries already end in a separator, so C:\Tools\ matches C:\Tools\a.dll but not
			// C:\ToolsX\a.dll.
			foreach(string trustedFolder in _trustedFolders)
			{
				if(fullPath.StartsWith(trustedFolder,StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The file must exist and pass Authenticode verification, and its certificate must allow
		/// code signing, before any publisher entry is compared. The first matching entry wins.
		/// </summary>
		private static bool IsSignedByTrustedPublisher(string resolvedPath)
		{
			if(_trustedPublishers.Count==0)
			{
				return false;
			}
			if(!File.Exists(resolvedPath))
			{
				return false;
			}
			X509Certificate2 certificate;
			if(!AuthenticodeVerifier.TryVerifySigner(resolvedPath,out certificate))
			{
				return false;
			}
			try
			{
				if(!HasCodeSigningEku(certificate))
				{
					return false;
				}
				// Stripping separators lets the policy write thumbprints in any style; for
				// example, "AB:CD-12 34" and "abcd1234" compare equal.
				string thumbprint=NormalizeThumbprint(certificate.Thumbprint);
				foreach(string trustedPublisher in _trustedPublishers)
				{
					if(string.IsNullOrWhiteSpace(trustedPublisher))
					{
						continue;
					}
					// An entry starting with Publisher= names a subject to match; any other entry
					// is treated as a thumbprint.
					if(trustedPublisher.StartsWith(PublisherEntryPrefix,StringComparison.OrdinalIgnoreCase))
					{
						if(PublisherMatchesSubject(trustedPublisher.Substring(PublisherEntryPrefix.Length).Trim(),certificate))
						{
							return true;
						}
					}
					else if(!string.IsNullOrEmpty(thumbprint)&&string.Equals(NormalizeThumbprint(trustedPublisher),thumbprint,StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
				}
				return false;
			}
			catch
			{
				return false;
			}
			finally
			{
				// Runs on every path out of the try, including the early returns, so the
				// certificate obtained from verification is always released.
				certificate.Dispose();
			}
		}
		private static bool HasCodeSigningEku(X509Certificate2 certificate)
		{
			bool hasEkuExtension=false;
			X509ExtensionEnumerator extensions=certificate.Extensions.GetEnumerator();
			while(extensions.MoveNext())
			{
				X509Extension extension=extensions.Current;
				if(extension.Oid==null||!string.Equals(extension.Oid.Value,"2.5.29.37",StringComparison.Ordinal))
				{
					continue;
				}
				hasEkuExtension=true;
				// The collection can hold an untyped extension, and CopyFrom parses its raw data
				// into a typed EKU extension.
				X509EnhancedKeyUsageExtension ekuExtension=extension as X509EnhancedKeyUsageExtension;
				if(ekuExtension==null)
				{
					ekuExtension=new X509EnhancedKeyUsageExtension();
					ekuExtension.CopyFrom(extension);
				}
				OidEnumerator usages=ekuExtension.EnhancedKeyUsages.GetEnumerator();
				while(usages.MoveNext())
				{
					if(string.Equals(usages.Current.Value,"1.3.6.1.5.5.7.3.3",StringComparison.Ordinal))
					{
						return true;
					}
				}
			}
			// No EKU extension at all means usage is unrestricted, so the certificate passes; one
			// or more EKU extensions without code signing fail.
			return !hasEkuExtension;
		}
		/// <summary>
		/// The name matches if it equals the certificate's simple name or its Organization value,
		/// compared case-insensitively.
		/// </summary>
		private static bool PublisherMatchesSubject(string publisherName,X509Certificate2 certificate)
		{
			if(string.IsNullOrEmpty(publisherName))
			{
				return false;
			}
			string simpleName=certificate.GetNameInfo(X509NameType.SimpleName,forIssuer: false);
			if(!string.IsNullOrEmpty(simpleName)&&string.Equals(simpleName,publisherName,StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			string organization=ExtractRdnValue(certificate.SubjectName,"O");
			return !string.IsNullOrEmpty(organization)&&string.Equals(organization,publisherName,StringComparison.OrdinalIgnoreCase);
		}
		private static string ExtractRdnValue(X500DistinguishedName subject,string rdnName)
		{
			if(subject==null)
			{
				return null;
			}
			// Because of the "O=" prefix, an OU line does not match. The first matching line wins
			// and its quotes are stripped; for example, O="Example Org" gives Example Org.
			string prefix=rdnName+"=";
			string[] lines=subject.Decode(X500DistinguishedNameFlags.UseNewLines).Split(new string[2]
			{
				"\r\n",
				"\n"
			},StringSplitOptions.RemoveEmptyEntries);
			foreach(string line in lines)
			{
				string trimmed=line.Trim();
				if(trimmed.StartsWith(prefix,StringComparison.OrdinalIgnoreCase))
				{
					return trimmed.Substring(prefix.Length).Trim().Trim('"');
				}
			}
			return null;
		}
		/// <summary>
		/// Returns null when the input is blank or holds only separators, so such an entry never
		/// equals a real thumbprint.
		/// </summary>
		private static string NormalizeThumbprint(string thumbprint)
		{
			if(string.IsNullOrWhiteSpace(thumbprint))
			{
				return null;
			}
			StringBuilder builder=new StringBuilder(thumbprint.Length);
			string value=thumbprint;
			for(int i=0;i<value.Length;i++)
			{
				char c=value[i];
				if(!char.IsWhiteSpace(c)&&c!=':'&&c!='-')
				{
					builder.Append(c);
				}
			}
			if(builder.Length==0)
			{
				return null;
			}
			return builder.ToString();
		}
		/// <summary>
		/// Uses double-checked locking: the unlocked check makes later calls cheap, and the second
		/// check inside the lock stops two threads from both reading the registry.
		/// </summary>
		private static void EnsurePolicyLoaded()
		{
			if(_policyLoaded)
			{
				return;
			}
			lock(PolicyLock)
			{
				if(!_policyLoaded)
				{
					_trustedFolders=new ReadOnlyCollection<string>(ReadNormalizedFolderList(TrustedAssemblyFoldersValueName));
					_trustedPublishers=new ReadOnlyCollection<string>(ReadStringList(TrustedPublishersValueName));
					_policyLoaded=true;
				}
			}
		}
		/// <summary>
		/// Blank entries are dropped, and the remaining entries are normalized and then
		/// deduplicated case-insensitively.
		/// </summary>
		private static string[] ReadNormalizedFolderList(string valueName)
		{
			string[] values=ReadStringList(valueName);
			if(values==null||values.Length==0)
			{
				return new string[0];
			}
			return values.Where((string value)=>!string.IsNullOrWhiteSpace(value)).Select(NormalizeFolderPath)
				.Distinct(StringComparer.OrdinalIgnoreCase)
				.ToArray();
		}
		/// <summary>
		/// A missing key, a missing value or any registry exception yields an empty array, which
		/// leaves that trust path disabled.
		/// </summary>
		private static string[] ReadStringList(string valueName)
		{
			try
			{
				using RegistryKey registryKey=Registry.LocalMachine.OpenSubKey(PolicyKeyPath,writable: false);
				if(registryKey==null)
				{
					return new string[0];
				}
				// Only a multi-string value comes back as string[]; a value of any other type
				// becomes an empty list.
				return registryKey.GetValue(valueName) as string[] ?? new string[0];
			}
			catch
			{
				return new string[0];
			}
		}
		/// <summary>
		/// Resolves the folder to a full path and ensures a trailing separator; for example, "
		/// C:\Tools " becomes C:\Tools\.
		/// </summary>
		private static string NormalizeFolderPath(string folderPath)
		{
			if(string.IsNullOrWhiteSpace(folderPath))
			{
				return string.Empty;
			}
			string normalized=Path.GetFullPath(folderPath.Trim());
			if(!normalized.EndsWith(Path.DirectorySeparatorChar.ToString(),StringComparison.Ordinal))
			{
				normalized+=Path.DirectorySeparatorChar;
			}
			return normalized;
		}
		/// <summary>
		/// For example, Foo resolved to C:\x\Foo.dll gives: AddReference "Foo" (C:\x\Foo.dll).
		/// </summary>
		private static string FormatRefusalItem(string referenceName,string resolvedPath)
		{
			return string.Format("AddReference \"{0}\" ({1})",referenceName,resolvedPath);
		}
	}
}
