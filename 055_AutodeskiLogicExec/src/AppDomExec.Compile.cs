/*
 * Compiles iLogic rule text into an assembly in memory with the Visual Basic compiler, then loads
 * it into the current domain. CompileCodeHere gathers the sources in a fixed file-number order and
 * builds the reference list from the host's DLL names. Missing items are reported before any
 * compile. The assembly is emitted to memory and written to a temp DLL, passed through
 * CheckAndApprove when checking is on, and then loaded and registered. Missing references go
 * through RecordMissing and ReportErrors, and compile failures go to ProcessCompilerErrors; both
 * paths return before anything is loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using Microsoft.CodeAnalysis.Text;
using Microsoft.CodeAnalysis.VisualBasic;
using Autodesk.iLogic.Exec.Properties;
using Autodesk.iLogic.Exec.Security;

namespace Autodesk.iLogic.Exec
{
    public partial class AppDomExec
    {
        /// <summary>
        /// Source i is compiled as "iLogicRule.i.vb", so ExternalSources.GetSourceFileNumber reads i
        /// back from a diagnostic's path.
        /// </summary>
        private const string SourceFileBaseName = "iLogicRule";

        /// <summary>
        /// Compiles CodeText (one source, or two parts packed by PartialRulePackager) with the host's
        /// external sources and references, checks the result when asked, loads it and registers it in
        /// the domain's "CurrentAssem" slot. A failed or refused compile leaves that slot empty.
        /// </summary>
        public void CompileCodeHere()
        {
            var curDomain = AppDomain.CurrentDomain;
            // This runs before any of the early returns below, so a missing reference, a compiler
            // error or a refused approval leaves no assembly from an earlier compile registered.
            RegisterAssembly(null);
            // Nothing that the rule supplies is loaded while it compiles; the caller's scope restores
            // the flag.
            OurDomainManager.NoRuleSuppliedLoads = true;

            string[] ruleSources = PartialRulePackager.IsCombinedString(CodeText)
                ? PartialRulePackager.SeparateStrings(CodeText)
                : new[] { CodeText };
            // External sources begin right after the rule's parts. With a two-part rule and one
            // external file, the numbers are 0 and 1 for the rule and 2 for the file; with a
            // one-part rule, that file is 1.
            bool isTwoPartSource = ruleSources.Length == 2;
            string ruleText = ruleSources[0];

            // Only the first part is checked and rewritten. needVault also decides the vault
            // references and the global imports further down.
            bool needVault = iLogicVaultForCompiler.HasiLogicVaultObject(ruleText);
            if (needVault)
            {
                iLogicVaultForCompiler.RemoveConstructorCall(ref ruleText);
                ruleText = iLogicVaultForCompiler.AddiLogicVaultObject(ruleText);
            }

            var errorMessages = InitializeErrorMessages();
            bool haveReferenceErrors = false;

            // Sources in file-number order: the rule (and its second part), the external files, the
            // external rules. A missing one stays as an empty source so the numbers hold.
            var sourceStrings = new List<string>(ruleSources);
            // The vault-adjusted text replaces the first part, so both the compiled source and the
            // source hash in CheckAndApprove use the rewritten text.
            sourceStrings[0] = ruleText;
            var externSourceFiles = new List<string>(HostInterface.ExternalSourceFiles);
            foreach (var file in externSourceFiles)
            {
                string text = string.Empty;
                // RecordMissing always returns true, so the |= sets the flag. The loop goes on, so
                // every missing file is collected into one message.
                if (File.Exists(file))
                    text = ExternalSources.ReadSourceFile(file);
                else
                    haveReferenceErrors |= RecordMissing("AddVbFile", file, ruleText, errorMessages);
                sourceStrings.Add(text);
            }
            var externRuleNames = new List<string>(HostInterface.ExternalRuleNames);
            foreach (var ruleName in externRuleNames)
            {
                string text = HostInterface.GetExternalRuleText(ruleName);
                // A null text counts as a missing rule but still takes its empty slot, keeping the
                // later numbers in place.
                if (text == null)
                    haveReferenceErrors |= RecordMissing("AddVbRule", ruleName, ruleText, errorMessages);
                sourceStrings.Add(text ?? string.Empty);
            }

            var dllNames = new List<string>(HostInterface.DllNames);
            // The expanded system names join dllNames before the finder resolves them. The same
            // list later feeds GetDllLineNumbers and the source hash.
            ExternalReferences.AddExpandedSystemDlls(dllNames);
            var finder = new AssemblyFinder(dllNames, HostInterface.ResolveDllFileName);

            var references = new List<MetadataReference>();
            ExternalReferences.AddSystemReferences(references);
            ExternalReferences.AddiLogicReferences(references, m_applicationBase, needVault);
            // The replacement interop is preferred over the domain manager's location. When
            // neither yields a path, no interop reference is added.
            string interopPath = InteropVersionUnifier.GetReplacementInteropPath(m_applicationBase) ?? OurDomainManager.ReferencedInventorInteropLocation;
            if (!string.IsNullOrEmpty(interopPath))
                references.Add(MetadataReference.CreateFromFile(interopPath));

            var originInfo = new AssemblyReferenceOriginInfo();
            foreach (var resolution in finder.ResolvedReferences)
            {
                // The system DLLs and the host's interop are referenced already.
                if (ExternalReferences.MatchesReferencedSystemDll(resolution.ReferenceName) || OurDomainManager.IsInventorInterop(resolution.ReferenceName))
                    continue;
                string path = resolution.ResolvedPath;
                // A resolution only counts when its path is rooted and the file exists; a relative
                // or unresolved path is reported as missing.
                if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path) || !File.Exists(path))
                {
                    haveReferenceErrors |= RecordMissing("AddReference", resolution.ReferenceName, ruleText, errorMessages);
                    continue;
                }
                references.Add(MetadataReference.CreateFromFile(path));
                // The origin table records where each reference came from, so CheckAndApprove can
                // find remote origins.
                originInfo.Add(resolution.ReferenceName, path);
            }

            if (haveReferenceErrors)
            {
                // Reference errors end the compile with no warnings. ReportErrors either hands the
                // messages to the host or throws them.
                ReportErrors(errorMessages.ToString(), string.Empty);
                return;
            }

            int dllCount = OurDomainManager.GetData<int>(curDomain, OurDomainManager.DllCountPropertyName);
            // A domain DLL count of 3 gives the name "iLogicRule3".
            string assemblyName = SourceFileBaseName + dllCount.ToString(CultureInfo.InvariantCulture);
            string tempFolder = Path.Combine(Path.GetTempPath(), "iLogicBin");
            Directory.CreateDirectory(tempFolder);

            // For a debugger the sources are written out and the syntax trees carry their paths.
            bool forDebugging = HostInterface.CompileForDebugging;
            // _MYTYPE is "Windows" when any source uses the My namespace, and "Empty" otherwise.
            // This preprocessor symbol is what Visual Basic uses to decide how My is generated.
            var parseOptions = new VisualBasicParseOptions(LanguageVersion.Latest,
                preprocessorSymbols: new[] { new KeyValuePair<string, object>("_MYTYPE", MyNamespaceFinder.UsesMy(sourceStrings.ToArray()) ? "Windows" : "Empty") });
            var sourceFiles = new List<string>();
            var trees = new List<SyntaxTree>();
            for (int i = 0; i < sourceStrings.Count; i++)
            {
                // Without a debugger, source 2 is parsed under the bare name "iLogicRule.2.vb".
                // With one, it becomes a temp file such as "iLogicRule3.2.vb" in the iLogicBin
                // folder.
                string path = SourceFileBaseName + "." + i + ".vb";
                if (forDebugging)
                {
                    path = Path.Combine(tempFolder, assemblyName + "." + i + ".vb");
                    WriteTempSourceFile(path, sourceStrings[i], sourceFiles);
                    TempFiles.Add(path);
                }
                trees.Add(VisualBasicSyntaxTree.ParseText(SourceText.From(sourceStrings[i], Encoding.UTF8), parseOptions, path));
            }

            // Late binding is allowed (Option Strict Off), while Option Explicit still requires
            // declared variables. Debug builds are unoptimized.
            var options = new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                globalImports: ExternalReferences.GetGlobalImports(needVault),
                optionStrict: OptionStrict.Off, optionInfer: true, optionExplicit: true,
                optimizationLevel: forDebugging ? OptimizationLevel.Debug : OptimizationLevel.Release);
            var compilation = VisualBasicCompilation.Create(assemblyName, trees, references, options);
            var resourceFileNames = new List<string>(HostInterface.ResourceFileNames);
            // Each resource file is embedded as a public resource under its file name alone. It is
            // opened only when Emit reads it.
            var resources = resourceFileNames.Select(f => new ResourceDescription(Path.GetFileName(f), () => File.OpenRead(f), true)).ToList();

            byte[] peBytes;
            byte[] pdbBytes = null;
            using (var peStream = new MemoryStream())
            using (var pdbStream = new MemoryStream())
            {
                // A PDB is produced only for debugging, in the portable format that
                // Assembly.Load(peBytes, pdbBytes) accepts.
                EmitResult result = compilation.Emit(peStream, forDebugging ? pdbStream : null, manifestResources: resources,
                    options: forDebugging ? new EmitOptions(debugInformationFormat: DebugInformationFormat.PortablePdb) : null);
                if (!result.Success)
                {
                    // The external file and rule lists are passed in the same order as the
                    // sources, so the error mapping can turn file numbers back into names.
                    ProcessCompilerErrors(result, externSourceFiles, externRuleNames, isTwoPartSource, sourceFiles,
                        ExternalSources.GetDllLineNumbers(dllNames, ruleText), curDomain);
                    return;
                }
                peBytes = peStream.ToArray();
                if (forDebugging)
                    pdbBytes = pdbStream.ToArray();
            }

            // The checker reads the assembly from a file; the table keeps that file for the loaded
            // assembly.
            string dllPath = Path.Combine(tempFolder, assemblyName + "_" + Guid.NewGuid().ToString("N") + ".dll");
            // The GUID suffix makes the file name unique for every compile, even when the same
            // assembly name comes up again.
            File.WriteAllBytes(dllPath, peBytes);
            TempFiles.Add(dllPath);

            // When checking is off, nothing is asked. A refusal returns after the DLL is written,
            // so the assembly is never loaded or registered.
            if (m_checkUnsafeCode && !CheckAndApprove(dllPath, sourceStrings, dllNames, resourceFileNames, finder, originInfo))
                return;

            // The assembly is loaded from bytes, not from dllPath. AddEntry then links the loaded
            // assembly to the file it was written to.
            var assem = pdbBytes != null ? Assembly.Load(peBytes, pdbBytes) : Assembly.Load(peBytes);
            AssemblyLocationTable.AddEntry(assem, dllPath);
            RegisterRuleSuppliedDllRefs(finder.FoundDllNames);
            RegisterAssembly(assem);
        }

        /// <summary>
        /// Refused references, the checker's findings and remote-origin references are the possibly
        /// unsafe items. With any, the event's handlers are told; unless one of them suppresses the
        /// approval, the host approves or refuses the load under the key of the rule's sources and
        /// remote references.
        /// </summary>
        private bool CheckAndApprove(string dllPath, List<string> sourceStrings, List<string> dllNames, List<string> resourceFileNames,
            AssemblyFinder finder, AssemblyReferenceOriginInfo originInfo)
        {
            var evaluation = TrustedAssemblyPolicy.EvaluateReferences(finder.ResolvedReferences);
            // Findings are gathered in a set, so an item that both the checker and the policy
            // report is counted once.
            var items = RuleCodeChecker.Check(dllPath, RuleSourceSafety.FindUnsafeType(sourceStrings.ToArray()), evaluation.AdminTrustedAssemblyIdentities);
            items.UnionWith(evaluation.RefusedItems);
            if (originInfo.HasRemoteOriginReference)
                items.UnionWith(originInfo.GetRemoteOriginDisplayStrings());
            // With no findings, the load is approved without asking any handler or the host.
            if (items.Count == 0)
                return true;

            bool suppressApproval = false;
            // Taking a local copy means a handler removed after the null check cannot make the
            // call fail.
            var handlers = SecurityCheckEvent;
            if (handlers != null)
            {
                var args = new SecurityCheckEventArgs(items, m_ruleObject);
                handlers(this, args);
                // Any single handler can set the flag, which skips the host's approval entirely.
                suppressApproval = args.SuppressLoadApproval;
            }
            if (suppressApproval)
                return true;

            // The key is built from the DLL names, the resource files and the sources, and then
            // bound to the remote references.
            string sourceHash = RuleSourceHash.Calculate(dllNames, resourceFileNames, sourceStrings.ToArray());
            string boundSourceId = BoundSourceId.Calculate(sourceHash, originInfo.GetRemoteReferencesForBinding());
            return HostInterface.ApproveAssemblyLoad(items, boundSourceId);
        }

        private bool RecordMissing(string keyword, string itemName, string ruleText, StringBuilder errorMessages)
        {
            // The message is formatted with the keyword and the item, for example "AddVbFile" and
            // a file path.
            RecordExternalReferenceError(string.Format(CultureInfo.CurrentCulture, Resources.ExternalReferenceNotFound_Format, keyword, itemName),
                keyword, itemName, ruleText, errorMessages);
            // Always true, so callers can fold the result into their error flag with |=.
            return true;
        }

        /// <summary>
        /// As ProcessCompilerErrors ends: the host shows the messages, or they are thrown.
        /// </summary>
        private void ReportErrors(string errorMessages, string warningMessages)
        {
            // When the host does not show compiler errors, the messages surface as a
            // FormatException for the caller.
            if (HostInterface.ShowCompilerErrors)
                HostInterface.SetCompilerMessages(errorMessages, warningMessages, ErrorTitle);
            else
                throw new FormatException(errorMessages);
        }
    }
}
