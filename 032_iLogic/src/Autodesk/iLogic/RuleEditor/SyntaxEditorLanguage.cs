/*
 * Holds one lazily built VB syntax language and its project assembly, which together give rule
 * code its IntelliPrompt references. The first read of Language creates the project assembly and
 * starts a background worker that adds the base references. It then builds the language with a
 * whitespace corrector, the shared control-key handler and a line number provider.
 * AddAssemblyReference and RemoveAssemblyReference track per-rule references in _addedReferences,
 * so ClearProjectSourceFiles can drop just those while the base set stays. Code that touches
 * projectAssembly directly, such as AddAssemblyReference, needs Language or ProjectAssembly to
 * have been read first.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Languages.DotNet;
using ActiproSoftware.Text.Languages.DotNet.Implementation;
using ActiproSoftware.Text.Languages.DotNet.Reflection;
using ActiproSoftware.Text.Languages.DotNet.Reflection.Implementation;
using ActiproSoftware.Text.Languages.VB;
using ActiproSoftware.Text.Languages.VB.Implementation;
using ActiproSoftware.Text.Languages.VB.Reflection;
using ActiproSoftware.Text.Scanners;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.Types;
using Autodesk.iLogic.Vault;
using CadDoc = Autodesk.iLogic.Core.ForRuleCode.RuleDocument;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Autodesk.iLogic.RuleEditor
{
    internal static class SyntaxEditorLanguage
    {
        private static VBSyntaxLanguage language;
        private static IProjectAssembly projectAssembly;
        /// <summary>
        /// Only references added through AddAssemblyReference, kept so they can be removed again
        /// without touching the base references.
        /// </summary>
        static List<IProjectAssemblyReference> _addedReferences = new List<IProjectAssemblyReference>();

        internal static VBSyntaxLanguage Language
        {
            get
            {
                if (language == null)
                {
                    using (new WaitCursor())
                    {
                        // Assigned before the worker starts because
                        // DotNetProjectAssemblyReferenceLoader reads this field on the worker
                        // thread.
                        projectAssembly = new VBProjectAssembly("iLogicRule");
                        var w = new BackgroundWorker();
                        w.DoWork += DotNetProjectAssemblyReferenceLoader;
                        // RunWorkerAsync returns at once, so the language can be returned before
                        // the base references are all in place.
                        w.RunWorkerAsync();

                        language = new VBSyntaxLanguage();
                        language.RegisterProjectAssembly(projectAssembly);
                        language.RegisterService(new VBWhiteSpaceCorrector());
                        language.RegisterService(_controlKeyHandler);
                        language.RegisterTextViewLineNumberProvider(new HeaderAwareLineNumberProvider());
                    }
                }
                return language;
            }
        }

        static bool? _savedIsDarkTheme;
        /// <summary>
        /// Rebuilds the completion filters connector on the first call and again whenever the theme
        /// differs from the one saved at the last rebuild. For example, a call after a
        /// dark-to-light switch rebuilds it, and a repeat call under the same theme does nothing.
        /// </summary>
        internal static void EnsureCompletionFiltersConnector()
        {
            bool isDarkTheme = Autodesk.iLogic.CommonUI.UI.ThemeState.IsDarkTheme;
            if (_savedIsDarkTheme is not bool isSavedDarkTheme || isSavedDarkTheme != isDarkTheme)
            {
                CustomCompletionFilters.FiltersConnector = new CustomCompletionFiltersConnector();
                _savedIsDarkTheme = isDarkTheme;
            }
        }
        /// <summary>
        /// One handler instance is registered with the language when it is built and is also
        /// exposed by the property below.
        /// </summary>
        private static ControlKeyHandler _controlKeyHandler = new ControlKeyHandler();
        internal static ControlKeyHandler ControlKeyHandler
        {
            get { return _controlKeyHandler; }
        }

        internal static IProjectAssembly ProjectAssembly
        {
            get
            {
                // Reading Language creates the language, and creating it sets projectAssembly as a
                // side effect.
                if (projectAssembly == null)
                {
                    var lang = Language;
                }
                return projectAssembly;
            }
        }

        /// <summary>
        /// Source files are cleared only if the project assembly exists, and parameter parsing
        /// paths are always cleared. Only the tracked extra references are removed; the base
        /// references added by the loader stay.
        /// </summary>
        internal static void ClearProjectSourceFiles()
        {
            if (projectAssembly != null)
            {
                projectAssembly.SourceFiles.Clear();
            }
            ParameterNameList.ClearPathsForParameterParsing();

            // Clear added assembly references.
            foreach (var _ref in _addedReferences)
            {
                // A non-empty tracked list implies AddAssemblyReference already used
                // projectAssembly, so it is non-null at this point.
                projectAssembly.AssemblyReferences.Remove(_ref);
            }
            _addedReferences.Clear();
        }

        /// <summary>
        /// First looks for an already loaded, non-dynamic assembly whose Location or FullName
        /// equals the argument ignoring case, and otherwise loads it. Any non-null reference is
        /// tracked and returned, and null comes back when a System name cannot be found.
        /// </summary>
        internal static IProjectAssemblyReference AddAssemblyReference(string assemblyNameOrPath)
        {
            IProjectAssemblyReference _ref = null;
            bool foundAssembly = false;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies have no file location, and reading Location on them throws.
                if (asm.IsDynamic)
                {
                    continue;
                }
                if (string.Equals(asm.Location, assemblyNameOrPath, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(asm.FullName, assemblyNameOrPath, StringComparison.OrdinalIgnoreCase))
                {
                    _ref = projectAssembly.AssemblyReferences.Add(asm);
                    foundAssembly = true;
                    break;
                }
            }
            if (!foundAssembly)
            {
                Assembly asm = null;

                // A rooted path is turned into an AssemblyName read from the file, and the
                // assembly is then loaded by that name.
                if (Path.IsPathRooted(assemblyNameOrPath))
                {
                    // It is a path rooted at the file system
                    AssemblyName an = AssemblyName.GetAssemblyName(assemblyNameOrPath);
                    asm = System.Reflection.Assembly.Load(an);
                }
                else
                {
                    try
                    {
                        // Only FileNotFoundException is handled. Any other load failure propagates
                        // to the caller.
                        asm = System.Reflection.Assembly.Load(assemblyNameOrPath);
                    }
                    catch (FileNotFoundException)
                    {
                        // Handle the case where it is a system assembly (System.xxx)
                        if (!assemblyNameOrPath.Contains(",") &&
                            assemblyNameOrPath.StartsWith("System.", StringComparison.OrdinalIgnoreCase))
                        {
                            // Only simple names such as "System.IO", with no comma, fall back to
                            // the GAC search. A name like "System.IO, Version=..." or "Foo"
                            // rethrows.
                            string assemblyPath = FindSystemDllPathInGac(assemblyNameOrPath);
                            if (!string.IsNullOrEmpty(assemblyPath))
                            {
                                // The search returns a full assembly name rather than a path, so
                                // this is a load by display name.
                                asm = System.Reflection.Assembly.Load(assemblyPath);
                            }
                        }
                        else
                        {
                            throw; // Rethrow the original exception.
                        }
                    }
                }
                if (asm != null)
                {
                    _ref = projectAssembly.AssemblyReferences.Add(asm);
                }
            }

            if (_ref != null)
            {
                // Remember added ref
                _addedReferences.Add(_ref);
            }

            return _ref;
        }

        /// <summary>
        /// Removing a reference that was never tracked is harmless for the list, since List.Remove
        /// just returns false.
        /// </summary>
        internal static void RemoveAssemblyReference(IProjectAssemblyReference reference)
        {
            _addedReferences.Remove(reference);
            projectAssembly.AssemblyReferences.Remove(reference);
        }

        /// <summary>
        /// Runs on the background worker thread started by Language. It adds mscorlib, System and
        /// System.Core by name, then the assemblies that define the listed types. The Vault
        /// assembly is added only when the glue returns one.
        /// </summary>
        private static void DotNetProjectAssemblyReferenceLoader(object sender, DoWorkEventArgs e)
        {
            IProjectAssemblyReferenceCollection assemblyReferences = projectAssembly.AssemblyReferences;
            assemblyReferences.AddMsCorLib();
            assemblyReferences.Add("System");
            assemblyReferences.Add("System.Core");
            assemblyReferences.Add(typeof(System.Windows.Forms.DialogResult).Assembly);
            assemblyReferences.Add(typeof(Microsoft.VisualBasic.Constants).Assembly);
            assemblyReferences.Add(typeof(global::Inventor.Application).Assembly);
            assemblyReferences.Add(typeof(iLogicRule).Assembly);
            assemblyReferences.Add(typeof(CadDoc).Assembly);
            assemblyReferences.Add(typeof(DocumentUnitsPoint).Assembly);

            Assembly vaultAsm = global::iLogic.iLogicVaultGlue.GetiLogicVaultAssemblyIfFunctional();
            if (vaultAsm != null)
            {
                assemblyReferences.Add(vaultAsm);
            }
        }

        #region Handle System DLLs in GAC (System.IO.dll etc.)
        /// <summary>
        /// The assembly that defines System.Diagnostics.Debug serves both as the version reference
        /// and as the place to find the GAC folder.
        /// </summary>
        private static Assembly SystemAssembly
        {
            get
            {
                return typeof(System.Diagnostics.Debug).Assembly;
            }
        }

        private static string _systemAssemblyFolder = null;
        /// <summary>
        /// Computed once and cached. The folder of SystemAssembly is cut just after "GAC_MSIL", so
        /// "X\GAC_MSIL\System\v4" becomes "X\GAC_MSIL". Without a match, or with a match at index
        /// 0, the folder is kept whole.
        /// </summary>
        private static string SystemAssemblyFolder
        {
            get
            {
                if (_systemAssemblyFolder == null)
                {
                    string sysAsmFolder = System.IO.Path.GetDirectoryName(SystemAssembly.Location);
                    int idx = sysAsmFolder.IndexOf(@"GAC_MSIL");

                    // System assemblies live under GAC_MSIL folder.
                    if (idx > 0)
                    {
                        _systemAssemblyFolder = sysAsmFolder.Substring(0, idx + @"GAC_MSIL".Length);
                    }
                    else
                    {
                        _systemAssemblyFolder = sysAsmFolder;
                    }
                }
                return _systemAssemblyFolder;
            }
        }

        /// <summary>
        /// Searches every subfolder for "&lt;name&gt;.dll" and returns the full name of the first
        /// file whose version equals SystemAssembly's version. It returns null when none matches.
        /// </summary>
        static string FindSystemDllPathInGac(string assemblyName)
        {
            // Get all .dll files under SystemAssemblyFolder and its subfolders.
            string[] dllFilePaths = Directory.GetFiles(SystemAssemblyFolder, assemblyName + ".dll", SearchOption.AllDirectories);

            // Use the same version as that of the system assembly
            foreach (string p in dllFilePaths)
            {
                var asmName = AssemblyName.GetAssemblyName(p);
                AssemblyName execName = SystemAssembly.GetName();
                if (asmName.Version == execName.Version)
                {
                    return asmName.FullName;
                }
            }
            return null;
        }
        #endregion
    }
}
