using ActiproSoftware.Text;
using ActiproSoftware.Text.Languages.DotNet.Reflection;
using ActiproSoftware.Text.Languages.VB.Implementation;
using Autodesk.iLogic.Exec;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace iLogic.Controls
{
    class SyntaxEditorControlModel
    {
        /// <summary>
        /// Static, so every instance shares one language and one project assembly, and each
        /// constructor reassigns both from SyntaxEditorLanguage.
        /// </summary>
        private static VBSyntaxLanguage _language;
        private static IProjectAssembly _projectAssembly;

        private Autodesk.iLogic.RuleEditor.RuleContext _ruleContext;

        // Keep track of the parts, for easy changing the internal and external rule dependencies
        private FullVbClassName _mainClassName;
        private string _partialClassPath;
        /// <summary>
        /// Keyed by rule name, ignoring case. The value is the source file path queued in the
        /// project, which RemoveOldSourceFiles uses to remove it again.
        /// </summary>
        private readonly Dictionary<string, string> _otherInternalRuleFiles =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _otherExternalRuleFiles =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, IProjectAssemblyReference> _addedAssemblyReferences =
            new Dictionary<string, IProjectAssemblyReference>(StringComparer.OrdinalIgnoreCase);

        // Flags for nicety
        private bool _addedPartialClass;
        private bool _doneInitParametersModule;


        // ########  Constructor
        internal SyntaxEditorControlModel()
        {
            _language = Autodesk.iLogic.RuleEditor.SyntaxEditorLanguage.Language;
            _projectAssembly = Autodesk.iLogic.RuleEditor.SyntaxEditorLanguage.ProjectAssembly;

            // Goes through the property, not the field, so the color scheme learns the class name
            // from the start.
            MainClassName = new FullVbClassName("ThisRule");
        }


        internal VBSyntaxLanguage Language { get { return _language; } }

        private FullVbClassName MainClassName
        {
            get { return _mainClassName; }
            set
            {
                _mainClassName = value;
                // Keeps highlighting of the rule's own type in step with every rename of the main
                // class.
                Autodesk.iLogic.RuleEditor.SyntaxEditorColorScheme.ThisRuleTypeName = _mainClassName.ToString();
            }
        }


        /// <summary>
        /// This is called when the Code Editor is populated.
        /// </summary>
        /// <param name="ruleText"></param>
        /// <returns></returns>
        internal bool SetRuleText(string ruleText)
        {
            // Parse rule text into header and main texts
            var ruleWithHeader = new Autodesk.iLogic.RuleEditor.RuleWithHeader(ruleText, true);

            // Note we only consider these values if not StraightVb
            if (!IsStraightVb)
            {
                // While no rule context is attached, IsStraightVb is false, so these flags are
                // always taken from the parsed rule.
                NeedAutoClass = ruleWithHeader.NeedsClassStatement;
                NeedAutoSub = ruleWithHeader.NeedsSubStatement;
            }

            // Each call creates fresh temp files for header and main text. Paths from a previous
            // call are not reused.
            HeaderTextPath = Autodesk.iLogic.RuleEditor.TempFiles.Add();
            File.WriteAllText(HeaderTextPath, ruleWithHeader.HeaderText);

            MainTextPath = Autodesk.iLogic.RuleEditor.TempFiles.Add();
            File.WriteAllText(MainTextPath, ruleWithHeader.MainText);

            Autodesk.iLogic.RuleEditor.ParameterNameList.AddPathForParameterParsing(MainTextPath);

            // Returns whether there is anything interesting in the header
            return !String.IsNullOrWhiteSpace(ruleWithHeader.HeaderText);
        }

        /// <summary>
        /// Called when this RuleContext is attached to the SyntaxEditorControl, Or when this RuleContext is detached, by setting it to undefined.
        /// </summary>
        internal Autodesk.iLogic.RuleEditor.RuleContext RuleContext
        {
            set
            {
                _ruleContext = value;

                // The partial class is queued at most once while the rule is not straight VB, and
                // removed when it becomes straight VB. A later switch back writes a new partial
                // file.
                if (!IsStraightVb)
                {
                    if (!_addedPartialClass)
                    {
                        // Add the partial class holding InventorDoc and iLogicVB
                        _partialClassPath = iLogic.RuleEditor.ThisRulePartialSource.WritePartialSourceFile(_mainClassName);
                        _projectAssembly.SourceFiles.QueueFile(_language, _partialClassPath);
                        _addedPartialClass = true;
                    }
                }
                else if (_addedPartialClass && !string.IsNullOrEmpty(_partialClassPath))
                {
                    _projectAssembly.SourceFiles.Remove(_partialClassPath);
                    _addedPartialClass = false;
                }
            }
        }

        /// <summary>
        /// False when no rule context is attached.
        /// </summary>
        internal bool IsStraightVb { get {  return _ruleContext != null && _ruleContext.RuleBeingEdited.RuleOptions.IsStraightVb; } }


        // Not essential, so not worrying too much about speed etc.
        internal void EnsureParametersModule()
        {
            // Runs once per instance. The flag is set even when the module text is empty, so text
            // that appears later is not picked up.
            if (_doneInitParametersModule)
                return;

            var parametersModuleText = Autodesk.iLogic.RuleEditor.ParameterNameList.ParametersModuleText;
            if (!String.IsNullOrEmpty(parametersModuleText))
            {
                AddSourceUnit(parametersModuleText);
            }

            _doneInitParametersModule = true;
        }


        // ########  Auto-generated header
        internal string HeaderTextPath { get; private set; }
        internal string MainTextPath { get; private set; }
        internal bool NeedAutoClass { get; set; }
        internal bool NeedAutoSub { get; set; }

        internal string AutoHeaderText
        {
            get
            {
                var sb = new StringBuilder();
                var importsBlock = GetImportsBlock();
                sb.AppendLine(importsBlock);

                if (NeedAutoClass)
                    sb.AppendLine("Class ThisRule");

                if (NeedAutoSub)
                    sb.AppendLine("Sub Main()");

                return sb.ToString();
            }
        }

        internal string FooterText
        {
            get
            {
                var sb = new StringBuilder();
                // The leading blank line keeps "End Sub" off the last line of main text that lacks
                // a trailing newline.
                sb.AppendLine();
                // Closes in reverse order of AutoHeaderText (Sub inside Class), so the generated
                // wrapper nests correctly.
                if (NeedAutoSub)
                    sb.AppendLine("End Sub");
                if (NeedAutoClass)
                    sb.AppendLine("End Class");

                return sb.ToString();
            }
        }


        /// <summary>
        /// Returns the Imports used by every Rule.
        /// </summary>
        internal static string GetImportsBlock()
        {
            var importsBlock = Autodesk.iLogic.RuleEditor.ConstantVbFiles.GetText("HiddenHeader.txt");

            // Additional import for the VaultHandling class
            if (iLogicVaultGlue.VaultIsAvailable())
            {
                importsBlock += System.Environment.NewLine + "Imports Autodesk.iLogic.Vault" + System.Environment.NewLine;
            }

            return importsBlock;
        }

        /// <summary>
        /// Returns true if there was a change from the current settings
        /// </summary>
        /// <param name="classAndSubState"></param>
        /// <returns></returns>
        internal bool UpdateNeedClassAndSub(Autodesk.iLogic.RuleEditor.ClassAndSubState classAndSubState)
        {
            bool result = false;

            // Note we only consider these values if not StraightVb
            if (!IsStraightVb)
            {
                // Adjust main text to new Class and Sub settings
                if (classAndSubState.NeedsClassStatement != NeedAutoClass || classAndSubState.NeedsSubStatement != NeedAutoSub)
                {
                    NeedAutoClass = classAndSubState.NeedsClassStatement;
                    NeedAutoSub = classAndSubState.NeedsSubStatement;
                    result = true;
                }

                // Possibly need to adjust partial file
                var className = classAndSubState.MainClass != null ? classAndSubState.MainClass.FullName : FullVbClassName.DefaultFullClassName;
                if (!_mainClassName.IsEqualTo(className))
                {
                    // Set before writing, so the new partial file and the color scheme both use
                    // the new name.
                    MainClassName = className;
                    // Recreate internal part of the final class with the corrected name or namespace

                    var newPartialClassPath = iLogic.RuleEditor.ThisRulePartialSource.WritePartialSourceFile(_mainClassName);

                    // Correct the class both for intellisense and for compile
                    _projectAssembly.SourceFiles.Remove(_partialClassPath);
                    _partialClassPath = newPartialClassPath;
                    _projectAssembly.SourceFiles.QueueFile(_language, _partialClassPath);
                    _addedPartialClass = true;
                }
            }

            return result;
        }


        /// <summary>
        /// Called when the Header Text changes
        /// </summary>
        /// <param name="headerDocument"></param>
        internal void UpdateProjectExternals(IEditorDocument headerDocument)
        {
            try
            {
                // Any failure here is only traced. Steps already completed stay applied, so
                // internal rules may be updated while assemblies are not.
                var externals = new Autodesk.iLogic.RuleEditor.RuleExternals(headerDocument);
                UpdateRulesInDocument(externals.RulesInDocument);
                UpdateExternalRules(externals.ExternalRules);
                UpdateReferencedAssemblies(externals.References);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Exception in header processing: " + ex.Message);
            }
        }


        /// <summary>
        /// Writes text to a temporary file, and adds the file to the project.
        /// </summary>
        /// <param name="text"></param>
        string AddSourceUnit(string text)
        {
            var filePath = Autodesk.iLogic.RuleEditor.TempFiles.Add();
            File.WriteAllText(filePath, text);
            
            AddSourceFile(filePath);
            
            return filePath;
        }
        
        /// <summary>
        /// Adds the indicated file to the project, so IntelliSense will take it into account.
        /// </summary>
        /// <param name="filePath"></param>
        void AddSourceFile(string filePath)
        {
            _projectAssembly.SourceFiles.QueueFile(_language, filePath);
        }


        /// <summary>
        /// Called by UpdateProjectExternals(), to update externally-defined Sub Main, Class, etc.
        /// </summary>
        /// <param name="rulesInDocument"></param>
        void UpdateRulesInDocument(ISet<string> rulesInDocument)
        {
            // Add any new rules
            foreach (var ruleName in rulesInDocument)
            {
                var ruleText = _ruleContext.GetOtherRuleText(ruleName);
                // Rules with no text are not tracked. An already tracked rule is not re-read, so
                // later edits to it are not reflected.
                if (ruleText != null && !_otherInternalRuleFiles.ContainsKey(ruleName))
                {
                    // Add a new file to the project
                    _otherInternalRuleFiles[ruleName] = AddSourceUnit(ruleText);
                }
            }

            // Runs after adding, so rules still named in the header keep their files.
            RemoveOldSourceFiles(rulesInDocument, _otherInternalRuleFiles);
        }


        /// <summary>
        /// Called by UpdateProjectExternals(), to update externally-defined Functions, etc.
        /// </summary>
        /// <param name="externalRules"></param>
        void UpdateExternalRules(ISet<string> externalRules)
        {
            // Add any new rules
            foreach (var ruleName in externalRules)
            {
                // Use the smarter GetExternalRulePath, which properly handles the Include Rules and Rule Library compound names
                var fileName = _ruleContext.GetExternalRulePath(ruleName);
                
                if (!String.IsNullOrEmpty(fileName) && !_otherExternalRuleFiles.ContainsKey(ruleName))
                {
                    // A .vb rule file is queued under its own path and not copied. Removing it
                    // later only drops it from the project.
                    if (String.Equals(Path.GetExtension(fileName), ".vb", StringComparison.OrdinalIgnoreCase))
                    {
                        // New approach: If the file is already a .vb file, no need to copy it to a temp file.
                        _otherExternalRuleFiles[ruleName] = fileName;
                        AddSourceFile(fileName);
                    }
                    else
                    {
                        // Older path: For a .txt file, we need to copy the text to a temporary file
                        string ruleText = File.ReadAllText(fileName);
                        _otherExternalRuleFiles[ruleName] = AddSourceUnit(ruleText);
                    }
                }
            }

            RemoveOldSourceFiles(externalRules, _otherExternalRuleFiles);
        }


        /// <summary>
        /// Called by UpdateProjectExternals(), to update Referenced Assemblies
        /// </summary>
        /// <param name="assemblyNames"></param>
        void UpdateReferencedAssemblies(ISet<string> assemblyNames)
        {
            // Expanded system DLL names are added to the caller's set, so the finder searches for
            // them as well.
            AddExpandedSystemDlls(assemblyNames);

            // Use AssemblyFinder because, not only will it find any not-absolute .dll names in your path, but it is smart enough to find additional .dlls that may be part of the required group that was found
            var assemblyFinder = new AssemblyFinder(assemblyNames, _ruleContext.GetDllPath);

            // Add any new references
            foreach (var dllName in assemblyFinder.FoundDllNames)
            {
                if (!String.IsNullOrEmpty(dllName) && !_addedAssemblyReferences.ContainsKey(dllName))
                {
                    // The dictionary ignores case, so names differing only in case map to one
                    // reference.
                    var assemblyReference = Autodesk.iLogic.RuleEditor.SyntaxEditorLanguage.AddAssemblyReference(dllName);
                    // A null reference is not recorded, so the add is retried on the next header
                    // change.
                    if (assemblyReference != null)
                        _addedAssemblyReferences[dllName] = assemblyReference;
                }
            }

            // Remove any old references
            var toRemove = new HashSet<string>();
            foreach (var kvp in _addedAssemblyReferences)
            {
                if (!assemblyFinder.FoundDllNames.Contains(kvp.Key))
                {
                    toRemove.Add(kvp.Key);
                    Autodesk.iLogic.RuleEditor.SyntaxEditorLanguage.RemoveAssemblyReference(kvp.Value);
                }
            }
            foreach (var key in toRemove)
            {
                _addedAssemblyReferences.Remove(key);
            }
        }

        void AddExpandedSystemDlls(ISet<string> assemblyNames)
        {
            var assemblyNameStrings = assemblyNames.ToList();
            var oldCount = assemblyNameStrings.Count;
            // Only entries appended past the old count are copied back. For example, 3 names
            // growing to 5 adds indices 3 and 4.
            if (ExternalReferences.AddExpandedSystemDlls(assemblyNameStrings))
            {
                for (int i = oldCount; i < assemblyNameStrings.Count; i++)
                {
                    assemblyNames.Add(assemblyNameStrings[i]);
                }
            }
        }


        void RemoveOldSourceFiles(ISet<string> otherRules, Dictionary<string, string> fileDictionary)
        {
            // Same case-insensitive comparer as the file dictionaries, so every collected key
            // matches its dictionary entry.
            var toRemove = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in fileDictionary)
            {
                if (!otherRules.Contains(kvp.Key))
                {
                    toRemove.Add(kvp.Key);
                    _projectAssembly.SourceFiles.Remove(kvp.Value);
                }
            }
            foreach (var key in toRemove)
            {
                fileDictionary.Remove(key);
            }
        }

        /// <summary>
        /// Normally return headerText unchanged, but if it doesn't end in a newline, add one.
        /// </summary>
        /// <param name="headerText"></param>
        /// <returns></returns>
        internal static string AddNewlineIfRequired(string headerText)
        {
            // Null or empty text is returned unchanged, with no newline added.
            if (!string.IsNullOrEmpty(headerText) && !headerText.EndsWith(Environment.NewLine))
                headerText += Environment.NewLine;

            return headerText;
        }
    }
}
