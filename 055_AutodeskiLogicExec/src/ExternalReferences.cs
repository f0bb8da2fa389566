/*
 * Builds the metadata references and global imports for compiling VB rules, and locates .NET
 * system DLLs for the running runtime. The runtime major version, runtime directory and system
 * reference list are computed once and cached in static fields. The desktop directory is only
 * known after GetSystemReferences has seen a loaded System.Windows.Forms assembly; until then the
 * search helpers ignore it. Above major version 4, extra system DLLs are referenced, and
 * AddExpandedSystemDlls adds the companion names listed for older assembly names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;

namespace Autodesk.iLogic.Exec
{
    public class ExternalReferences
    {
        /// <summary>
        /// Major version of the assembly holding System.Double, that is the core library; 0 means
        /// it has not been read yet.
        /// </summary>
        private static int _netMajorVersion;
        internal static int DotNetMajorVersion
        {
            get
            {
                if (_netMajorVersion == 0)
                {
                    var ver = Assembly.GetAssembly(typeof(double)).GetName().Version;
                    _netMajorVersion = ver.Major;
                }
                return _netMajorVersion;
            }
        }

        private static string _netRuntimeDirectory;
        internal static string DotNetRuntimeDirectory
        {
            get
            {
                if (_netRuntimeDirectory == null)
                {
                    _netRuntimeDirectory = RuntimeEnvironment.GetRuntimeDirectory();
                }
                return _netRuntimeDirectory;
            }
        }

        /// <summary>
        /// Set only by GetSystemReferences, to the folder of a loaded System.Windows.Forms
        /// assembly; null until then.
        /// </summary>
        private static string _dotNetWindowsDesktopDirectory;
        internal static string DotNetWindowsDesktopDirectory
        {
            get
            {
                return _dotNetWindowsDesktopDirectory;
            }
        }

        /// <summary>
        /// Searches the desktop folder first (only above major 4 and once it is known), then the
        /// runtime directory, then its WPF subfolder on major 4 only. Returns null if none of these
        /// has the file.
        /// </summary>
        internal static string FindDotNetSystemDll(string dllName)
        {
            int netMajor = DotNetMajorVersion;
            if (netMajor > 4)
            {
                if (!string.IsNullOrEmpty(_dotNetWindowsDesktopDirectory))
                {
                    var path = Path.Combine(_dotNetWindowsDesktopDirectory, dllName);
                    if (File.Exists(path))
                        return path;
                }
            }

            var runtimeDir = DotNetRuntimeDirectory;
            var fullName = Path.Combine( runtimeDir, dllName );
            if (File.Exists( fullName))
                return fullName;
            if (netMajor == 4)
            {
                fullName = Path.Combine( runtimeDir, "WPF", dllName );
                if (File.Exists( fullName))
                    return fullName;
            }
            return null;
        }

        /// <summary>
        /// Case-insensitive prefix test on the path string. A path under the runtime directory, or
        /// under the desktop folder above major 4, counts as a system DLL.
        /// </summary>
        internal static bool IsDotNetSystemDll(string fullPath)
        {
            if (fullPath.StartsWith(DotNetRuntimeDirectory, StringComparison.OrdinalIgnoreCase))
                return true;
            if ((DotNetMajorVersion > 4) && (!string.IsNullOrEmpty(_dotNetWindowsDesktopDirectory)))
            {
                if (fullPath.StartsWith(_dotNetWindowsDesktopDirectory, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

		/// <summary>
		/// Filled on first use and reused afterwards, so assemblies loaded later do not change the
		/// list.
		/// </summary>
		private static List<MetadataReference> _systemReferencesCache = null;
		internal static void AddSystemReferences(List<MetadataReference> references)
        {
            if (_systemReferencesCache == null)
                _systemReferencesCache = GetSystemReferences();
            references.AddRange(_systemReferencesCache);
		}

        private static List<MetadataReference> GetSystemReferences()
        {
            var references = new List<MetadataReference>();

            int netMajor = DotNetMajorVersion;
            // ReferencedSystemDlls is copied so the names added below leave the public array
            // unchanged.
            var sysnames = new List<string>( ReferencedSystemDlls );
            sysnames.Add("mscorlib.dll");
            sysnames.Add("netstandard.dll");
            sysnames.Add("System.Runtime.dll");
            sysnames.Add("System.Diagnostics.Process.dll");
            if (netMajor > 4)
            {
                sysnames.Add("Microsoft.VisualBasic.Core.dll");
                sysnames.Add("Microsoft.VisualBasic.Forms.dll");
                sysnames.Add("System.Windows.Forms.Primitives.dll");
                sysnames.Add("System.Private.Windows.Core.dll");
                sysnames.Add("System.Private.Windows.GdiPlus.dll");
                sysnames.Add("System.Diagnostics.TraceSource.dll");
                sysnames.Add("System.Collections.dll");
                sysnames.Add("System.Collections.Specialized.dll");
                sysnames.Add("System.ComponentModel.dll");
                sysnames.Add("System.ComponentModel.Primitives.dll");
                sysnames.Add("System.ComponentModel.TypeConverter.dll");
                sysnames.Add("System.Console.dll");
                sysnames.Add("System.Linq.dll");
                sysnames.Add("System.Linq.Expressions.dll");
                sysnames.Add("System.Linq.Parallel.dll");
                sysnames.Add("System.Linq.Queryable.dll");
                sysnames.Add("System.Text.RegularExpressions.dll");
            }

            // Keys are DLL file names and values are full paths, so each name is referenced once
            // and a loaded copy wins over the disk search below.
            var useTheseNames = new Dictionary<string, string>();

            // check if iLogic modules already loaded some of the system dlls
            var loadedAssems = AppDomain.CurrentDomain.GetAssemblies();
            // Each loaded assembly is matched by simple name against the file names without
            // extension; e.g. a loaded System.Linq matches System.Linq.dll, and its Location is
            // used.
            foreach (var ass in loadedAssems)
            {
                var assname = ass.GetName().Name;
                foreach (var netname in sysnames)
                {
                    var shortname = Path.GetFileNameWithoutExtension(netname);
                    if (string.Equals(assname, shortname, StringComparison.OrdinalIgnoreCase))
                    {
                        useTheseNames[netname] = ass.Location;
                        if (netname == "System.Windows.Forms.dll")
                        {
                            _dotNetWindowsDesktopDirectory = Path.GetDirectoryName(ass.Location);
                        }
                        break;
                    }
                }
            }

            // The core library is added under the key object unless a listed name already maps to
            // its path, which avoids a second reference to the same file.
            var mscorlibPath = typeof(object).GetTypeInfo().Assembly.Location;
            if (!useTheseNames.ContainsValue(mscorlibPath))
            {
                useTheseNames["object"] = mscorlibPath;
            }

            string runtimeDir = DotNetRuntimeDirectory;
            // Names not found among loaded assemblies are searched on disk, and names found
            // nowhere are left out without error.
            foreach (var netname in sysnames)
            {
                if (useTheseNames.ContainsKey(netname))
                    continue;
                var fullName = FindDotNetSystemDll(netname);
                if (fullName != null)
                {
                    useTheseNames[netname] = fullName;
                }
            }

            foreach (var fullName in useTheseNames.Values)
            {
                references.Add(MetadataReference.CreateFromFile(fullName));
            }

            return references;
        }

        public static string[] ReferencedSystemDlls { get; } = new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", "Microsoft.VisualBasic.dll" };

        /// <summary>
        /// Maps an older assembly name, without extension and compared ignoring case, to the names
        /// AddExpandedSystemDlls adds alongside it.
        /// </summary>
        static Dictionary<string, List<string>> _expandedDlls = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase)
        {
            { "System.Drawing", new List<string>() { "System.Drawing.Primitives", "System.Drawing.Common" } },
            { "System.Numerics", new List<string>() { "System.Runtime.Numerics"} },
            { "System.Runtime.Serialization", new List<string>() { "System.Private.DataContractSerialization", "System.Runtime.Serialization.Formatters", "System.Runtime.Serialization.Primitives", "System.Xml.ReaderWriter", "System.Private.Xml", "System.Xml.XmlSerializer"} },
            { "System.Web", new List<string>() { "System.Web.HttpUtility"} },
            { "System.Xml", new List<string>() { "System.Xml.ReaderWriter", "System.Private.Xml"} },
            { "System.Xml.Linq", new List<string>() { "System.Xml.XDocument", "System.Private.Xml.Linq", "System.Private.Xml"} },
            { "System.Data", new List<string>() { "System.Data.Common"} }
        };

        /// <summary>
        /// Appends the companion names of listed system assemblies to dllNames, skipping any
        /// already present with or without .dll, and returns whether anything was added. Full names
        /// are first reduced to a file name. E.g. [System.Xml.dll] gains System.Xml.ReaderWriter
        /// and System.Private.Xml.
        /// </summary>
        public static bool AddExpandedSystemDlls(List<string> dllNames)
        {
            // only useful on newer .NET versions, because assemblies are being split into more dlls there
            if (DotNetMajorVersion <= 4)
                return false;

            // A set, so a companion shared by two entries, such as System.Private.Xml for
            // System.Xml and System.Xml.Linq, is added once.
            var expandedNames = new HashSet<string>();
            foreach (var name in dllNames)
            {
                var short1 = name;
                if (OurDomainManager.IsAssemblyFullName(short1))
                {
                    short1 = OurDomainManager.GetFilenameFromFullName(short1);
                }
                if (!string.IsNullOrEmpty(short1))
                {
                    short1 = AssemblyFinder.RemoveDllExtension(short1);
                    List<string> listDlls;
                    if (_expandedDlls.TryGetValue(short1, out listDlls))
                    {
                        foreach (var dllToExpand in listDlls)
                        {
                            if (dllNames.Contains(dllToExpand, StringComparer.OrdinalIgnoreCase))
                                continue;
                            if (dllNames.Contains(dllToExpand + ".dll", StringComparer.OrdinalIgnoreCase))
                                continue;

                            // only add it if it doesn't already exist
                            expandedNames.Add(dllToExpand);
                        }
                    }
                }
            }
            if (expandedNames.Count > 0)
            {
                dllNames.AddRange( expandedNames);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the interfaces, runtime and types assemblies from applicationBase, plus a fourth
        /// when needVault is true. Each path goes to CreateFromFile without an existence check.
        /// </summary>
        internal static void AddiLogicReferences(List<MetadataReference> references, string applicationBase, bool needVault)
        {
            AddReferenceFromFolder(references, applicationBase, "Autodesk.iLogic.Interfaces.dll");
            AddReferenceFromFolder(references, applicationBase, "Autodesk.iLogic.Runtime.dll");
            AddReferenceFromFolder(references, applicationBase, "Autodesk.iLogic.Types.dll");
			if (needVault)
				AddReferenceFromFolder(references, applicationBase, "Autodesk.iLogic.Vault.dll");
        }

        private static void AddReferenceFromFolder(List<MetadataReference> references, string folder, string dllName)
        {
            references.Add(MetadataReference.CreateFromFile(System.IO.Path.Combine(folder, dllName)));
        }

        /// <summary>
        /// Namespaces every rule can use without its own imports; System.Math is among them, so its
        /// members such as Sqrt are callable unqualified.
        /// </summary>
        internal static List<GlobalImport> GetGlobalImports(bool needVault)
        {
            var globalImports = new List<GlobalImport>
            {
                GlobalImport.Parse("System"),
				GlobalImport.Parse("System.Linq"),
                GlobalImport.Parse("System.Math"),
                GlobalImport.Parse("System.Collections"),
                GlobalImport.Parse("System.Collections.Generic"),
                GlobalImport.Parse("System.Diagnostics"),
                GlobalImport.Parse("Microsoft.VisualBasic"),
                GlobalImport.Parse("Autodesk.iLogic.Interfaces"),
                GlobalImport.Parse("Autodesk.iLogic.Runtime"),
                GlobalImport.Parse("Autodesk.iLogic.Types")
            };
			if (needVault)
				globalImports.Add( GlobalImport.Parse("Autodesk.iLogic.Vault") );
			return globalImports;
        }

        /// <summary>
        /// True when the name, or the file name taken from a full assembly name, equals one of
        /// ReferencedSystemDlls ignoring case; e.g. system.core.dll matches.
        /// </summary>
        public static bool MatchesReferencedSystemDll(string dllname)
        {
            if (OurDomainManager.IsAssemblyFullName(dllname))
            {
                dllname = OurDomainManager.GetFilenameFromFullName(dllname);
                if (string.IsNullOrEmpty(dllname))
                {
                    return false;
                }
            }
            return Array.Exists(ReferencedSystemDlls, m => StringComparer.OrdinalIgnoreCase.Equals(dllname, m));
        }
    }
}
