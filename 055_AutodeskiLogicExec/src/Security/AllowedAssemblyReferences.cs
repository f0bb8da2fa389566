using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mono.Cecil;

namespace Autodesk.iLogic.Exec.Security
{
	/// <summary>
	/// Provides the set of allowed assembly references for script compilation.
	/// </summary>
	internal class AllowedAssemblyReferences
	{
		/// <summary>
		/// Fills _assemblyNames with one AssemblyName per assembly named in the filter tree. It
		/// tries three sources in turn and stops once every name has a value; names still null
		/// afterwards are checked only against the hard-coded table.
		/// </summary>
		internal static void Initialize(ReferenceFilterTree filterTree)
		{
			// Must run before the fallback below, which reads _possiblyNotLoaded. Indexer
			// assignment keeps repeat calls from throwing on duplicate keys.
			InitializePossiblyNotloadedInfo();

			// Parse the filter list for all the entire assembly name
			foreach(var filter in filterTree.AssemblyFilters)
			{
				// Null marks a name as wanted but not yet resolved. A name listed twice collapses
				// to one key, so totalCount counts distinct names.
				_assemblyNames[filter.AssemblyName] = null;
			}

			int totalCount = _assemblyNames.Count;
			int currentCount = 0;

			// On an unsigned Autodesk.iLogic.* assembly, get the referenced assemblies
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				AssemblyName anThis = loaded.GetName();
				if (anThis.Name == "Autodesk.iLogic" ||
					anThis.Name == "Autodesk.iLogic.UiBuilder" ||
					anThis.Name == "Autodesk.iLogic.CommonUI")
				{
					byte[] publicKey = anThis.GetPublicKey();
					// Only unsigned builds of these assemblies serve as the source of referenced
					// versions.
					if (publicKey == null || publicKey.Length == 0)
					{
						AssemblyName[] referencedAssemblyNames = loaded.GetReferencedAssemblies();
						foreach (AssemblyName referencedAssembly in referencedAssemblyNames)
						{
							AssemblyName saveName;
							if (_assemblyNames.TryGetValue(referencedAssembly.Name, out saveName))
							{
								// First match wins; a later assembly listing the same reference
								// does not overwrite it.
								if (saveName == null)
								{
									_assemblyNames[referencedAssembly.Name] = referencedAssembly;

									// If the count is equal to the total, we are done
									if (++currentCount == totalCount)
										break;
								}
							}
						}

						// If the count is equal to the total, we are done
						if (currentCount == totalCount)
							break;
					}
				}
			}

			// The filter tree must list System.Private.CoreLib, otherwise the indexer below throws
			// KeyNotFoundException.
			if (currentCount < totalCount)
			{
				// Look for the assembly that holds System.Object first.
				if (_assemblyNames["System.Private.CoreLib"] == null)
				{
					Assembly privateCoreLib = typeof(object).GetTypeInfo().Assembly; // fast

					// On .NET Framework System.Object lives in mscorlib, so this entry is only
					// filled on runtimes that have System.Private.CoreLib.
					if (privateCoreLib.FullName.StartsWith("System.Private.CoreLib"))
					{
						_assemblyNames["System.Private.CoreLib"] = privateCoreLib.GetName(); // slower
						currentCount++;
					}
				}

				// Then look for the rest.
				if (currentCount < totalCount)
				{
					// Accept loaded assemblies whose minimum version and public key token match
					// the known info of those that may not have been found yet.
					foreach (Assembly notLoaded in AppDomain.CurrentDomain.GetAssemblies())
					{
						var aName = notLoaded.GetName();
						string name = aName.Name;

						// Only the major version is compared: with a minimum of 7, versions 7.0
						// and 8.1 pass and 6.2 does not. The token must match byte for byte.
						if (_assemblyNames.TryGetValue(name, out AssemblyName savedName) &&
							savedName == null &&
							_possiblyNotLoaded.TryGetValue(name, out AssemblyIdInfo info) &&
							aName.Version.Major >= info.MinimumVersion &&
							ArraysEqual(aName.GetPublicKeyToken(), info.PublicKeyToken))
						{
							_assemblyNames[name] = aName;
							currentCount++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Hard-coded major version and public key token for assemblies that may be absent from the
		/// process when Initialize runs. Every entry needs major version 7 or higher.
		/// </summary>
		private static void InitializePossiblyNotloadedInfo()
		{
			// All the tokens that interest us
			byte[] MicrosoftBasicToken    = new byte[] {0xB0, 0x3F, 0x5F, 0x7F, 0x11, 0xD5, 0x0A, 0x3A};
			byte[] MicrosoftWinS4xToken   = new byte[] {0xB7, 0x7A, 0x5C, 0x56, 0x19, 0x34, 0xE0, 0x89};
			byte[] MicrosoftToken         = new byte[] {0x31, 0xBF, 0x38, 0x56, 0xAD, 0x36, 0x4E, 0x35};

			_possiblyNotLoaded["Microsoft.VisualBasic"]                   = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["Microsoft.VisualBasic.Core"]              = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["mscorlib"]                                = new AssemblyIdInfo(7, MicrosoftWinS4xToken);
			_possiblyNotLoaded["System.Collections"]                      = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Collections.Specialized"]          = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.ComponentModel"]                   = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.ComponentModel.Primitives"]        = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.ComponentModel.TypeConverter"]     = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Console"]                          = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Diagnostics.TraceSource"]          = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Linq"]                             = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Linq.Expressions"]                 = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Linq.Parallel"]                    = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Linq.Queryable"]                   = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.ObjectModel"]                      = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Runtime"]                          = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Runtime.Numerics"]                 = new AssemblyIdInfo(7, MicrosoftBasicToken);
			_possiblyNotLoaded["System.Text.RegularExpressions"]          = new AssemblyIdInfo(7, MicrosoftBasicToken);

			_possiblyNotLoaded["PresentationCore"]                        = new AssemblyIdInfo(7, MicrosoftToken);
			_possiblyNotLoaded["PresentationFramework"]                   = new AssemblyIdInfo(7, MicrosoftToken);
			_possiblyNotLoaded["System.Windows.Forms"]                    = new AssemblyIdInfo(7, MicrosoftWinS4xToken);
			_possiblyNotLoaded["System.Xaml"]                             = new AssemblyIdInfo(7, MicrosoftWinS4xToken);
			_possiblyNotLoaded["WindowsBase"]                             = new AssemblyIdInfo(7, MicrosoftToken);

			_possiblyNotLoaded["System.Windows.Forms.Primitives"]         = new AssemblyIdInfo(7, MicrosoftWinS4xToken);
			_possiblyNotLoaded["System.Web.HttpUtility"]                  = new AssemblyIdInfo(7, new byte[] {0xCC, 0x7B, 0x13, 0xFF, 0xCD, 0x2D, 0xDD, 0x51});
		}

		/// <summary>
		/// Determines whether the given assembly matches the known minimum version and public key token
		/// of an assembly that may not be loaded.
		/// </summary>
		/// <param name="assemNameRef"></param>
		/// <returns></returns>
		internal static bool NotLoadedButIsAllowed(AssemblyNameReference assemNameRef)
		{
			// Names missing from the table are never allowed by this path.
			if (_possiblyNotLoaded.TryGetValue(assemNameRef.Name, out AssemblyIdInfo info) &&
				assemNameRef.Version.Major >= info.MinimumVersion &&
				ArraysEqual(assemNameRef.PublicKeyToken, info.PublicKeyToken))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether the given Assembly Name Reference matches an allowed name reference. 
		/// </summary>
		/// <param name="assemNameRef"></param>
		/// <returns></returns>
		internal static bool IsAllowed(AssemblyNameReference assemNameRef)
		{
			bool allowed = true;

			// Names absent from the filter tree, or left unresolved by Initialize, fall back to
			// the hard-coded table.
			if (!_assemblyNames.TryGetValue(assemNameRef.Name, out AssemblyName assemName) || assemName == null)
			{
				// assembly is not in allowed list, so check the possibly not loaded info
				allowed = NotLoadedButIsAllowed(assemNameRef);
			}
			else if (!ArraysEqual(assemNameRef.PublicKeyToken, assemName.GetPublicKeyToken()))
			{
				// Public key tokens do NOT match. Every allowed assembly must have a matching public key token
				allowed = false;
			}
			else if (assemNameRef.Version.Major < assemName.Version.Major)
			{
				// The referenced major version must not be lower than the allowed one.
				allowed = false;
			}

			return allowed;
		}

		/// <summary>
		/// Two nulls count as equal; null against an empty array does not.
		/// </summary>
		private static bool ArraysEqual<T>(T[] a, T[] b)
		{
			if (a == null && b == null)
				return true;

			if (a == null || b == null)
				return false;

			return a.SequenceEqual(b);
		}

		// This provides AssemblyName for all assemblies that we want to allow as references
		private static Dictionary<string, AssemblyName> _assemblyNames = new Dictionary<string, AssemblyName>();

		// This provides a marker of those assemblies that may not be loaded. It holds the hard-coded
		// minimum version and the public key token.
		private static Dictionary<string, AssemblyIdInfo> _possiblyNotLoaded = new Dictionary<string, AssemblyIdInfo>();
	}

	internal class AssemblyIdInfo
	{
		/// <summary>
		/// Compared only against the major part of a version.
		/// </summary>
		internal int MinimumVersion { get; }
		internal byte[] PublicKeyToken { get; }

		internal AssemblyIdInfo(int minVersion, byte[] publicKeyToken)
		{
			MinimumVersion = minVersion;
			PublicKeyToken = publicKeyToken;
		}
	}
}
