/*
 * Turns AddReference names into resolved names, one AssemblyReferenceResolution per input in the
 * same order, plus a case-insensitive set of the results. Short names without a .dll or .exe
 * extension get .dll appended. Those outside the two exempt prefixes then go through the caller's
 * resolver. Any non-empty result that is still not rooted is looked up among registered DLL paths.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.iLogic.Exec
{
	/// <summary>One entry per item in the user's AddReference list (same order).</summary>
	public sealed class AssemblyReferenceResolution
	{
		public AssemblyReferenceResolution(string referenceName, string resolvedPath)
		{
			ReferenceName = referenceName;
			ResolvedPath = resolvedPath;
		}

		public string ReferenceName { get; }

		public string ResolvedPath { get; }
	}

	public class AssemblyFinder
	{
		private const string DefaultAssemblyExtension = ".dll";

		/// <summary>
		/// Names differing only in case count once here, while resolvedReferences still holds an
		/// entry for every input.
		/// </summary>
		private HashSet<string> foundDllNames = new HashSet<string> ( StringComparer.OrdinalIgnoreCase );
		private readonly List<AssemblyReferenceResolution> resolvedReferences = new List<AssemblyReferenceResolution> ();

		public HashSet<string> FoundDllNames
		{
			get { return this.foundDllNames; }
		}

		public IReadOnlyList<AssemblyReferenceResolution> ResolvedReferences
		{
			get { return this.resolvedReferences; }
        }

        public AssemblyFinder(IEnumerable<string> dllNames, Func<string, string> filenameResolver)
		{
            foreach (string dllNameArg in dllNames)
            {
                string dllName = dllNameArg;
				string resolvedName = dllName;
				// Full assembly names skip extension handling and the resolver, but being
				// non-empty and unrooted they still reach the registered-path lookup.
				if (!OurDomainManager.IsAssemblyFullName ( dllNameArg ))
				{
					dllName = EnsureExtension ( dllName );
					resolvedName = dllName;
					if ((!dllName.StartsWith ( "Autodesk.", StringComparison.OrdinalIgnoreCase )) &&
						(!dllName.StartsWith ( "System.", StringComparison.OrdinalIgnoreCase )))
					{
						// A null or empty resolver result skips the registered-path lookup and is
						// stored as it is.
						resolvedName = filenameResolver.Invoke(dllName);
					}
				}

				// check for registered DLL paths
				if ((!string.IsNullOrEmpty ( resolvedName )) && (!Path.IsPathRooted ( resolvedName )))
				{
					resolvedName = OurDomainManager.FullDllNameToLoad ( dllName );
				}

				this.foundDllNames.Add ( resolvedName );
				this.resolvedReferences.Add ( new AssemblyReferenceResolution ( dllNameArg, resolvedName ) );
			}
		}

		public static string EnsureExtension ( string dllName )
		{
			if (!HasExeOrDllExtension ( dllName ))
				return dllName + DefaultAssemblyExtension;
			else
				return dllName;
		}

		/// <summary>
		/// Only a trailing .dll is removed, in any case; e.g. Foo.DLL becomes Foo, while Foo.exe
		/// stays unchanged.
		/// </summary>
		public static string RemoveDllExtension ( string dllName )
		{
			if (dllName.EndsWith ( DefaultAssemblyExtension, StringComparison.OrdinalIgnoreCase ))
				dllName = dllName.Substring ( 0, dllName.Length - 4 );

			return dllName;
		}

		/// <summary>
		/// Any exception from Path.GetExtension counts as no matching extension, so EnsureExtension
		/// then appends .dll.
		/// </summary>
		private static bool HasExeOrDllExtension ( string dllPath )
		{
			try
			{
				var ext = Path.GetExtension ( dllPath );
				return string.Equals ( ext, ".exe", StringComparison.OrdinalIgnoreCase ) ||
					string.Equals ( ext, DefaultAssemblyExtension, StringComparison.OrdinalIgnoreCase );
			}
			catch
			{
				return false;
			}
		}
	}
}
