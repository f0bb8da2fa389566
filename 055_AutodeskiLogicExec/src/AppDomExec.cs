/*
 * Compiles VB rule code and runs the compiled rule, passing state between steps through AppDomain
 * data slots rather than return values. CompileCodeInOtherDomain copies its settings onto a fresh
 * AppDomExec, compiles it inside a compile scope, and reads the assembly name back from the
 * CurrentAssem slot, which RegisterAssembly writes. ExecCodeInOtherDomain finds that assembly by
 * full name and drives the IRuleInterface lifecycle on a new instance. Compiler diagnostics are
 * mapped to user line numbers through the host and are either shown or thrown as a
 * FormatException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using Microsoft.CodeAnalysis.VisualBasic;
using Autodesk.iLogic.Exec.Properties;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Exec
{
    [Serializable]
	public partial class AppDomExec
    {
        /// <summary>
        /// Directory of this assembly's file, set by CompileCodeInOtherDomain and copied to the
        /// compiling instance.
        /// </summary>
        private string m_applicationBase;
        private bool m_checkUnsafeCode;
        private object m_ruleObject;

        public string CodeName { get; private set; }
        public string CodeText { get; private set; }
        public string AssemblyName { get; private set; }
		public IRulesHost HostInterface { get; set; }
        
        public static event EventHandler<SecurityCheckEventArgs> SecurityCheckEvent;

        #region from other AppDomain users
        /// <summary>
        /// Compilation happens on a new instance in the current call; otherDomain is only read
        /// afterwards for the CurrentAssem slot. The compile step must therefore have stored the
        /// name there, since a null slot makes ToString throw.
        /// </summary>
        public string CompileCodeInOtherDomain( AppDomain otherDomain, string codeName, string codeText, bool checkUnsafeCode, object ruleObject )
        {
            var dllPath = GetType().Assembly.Location; 
            m_applicationBase = Path.GetDirectoryName( dllPath );
            m_checkUnsafeCode = checkUnsafeCode;
            m_ruleObject = ruleObject;

            // The fresh instance receives every setting, including the host, so the compile step
            // works on it and not on this object.
            var objectToRun = new AppDomExec();
            objectToRun.CodeName = codeName;
            objectToRun.CodeText = codeText;
            objectToRun.HostInterface = HostInterface;
			objectToRun.m_applicationBase = m_applicationBase;
            objectToRun.m_checkUnsafeCode = m_checkUnsafeCode;
            objectToRun.m_ruleObject = m_ruleObject;
            using (Security.NoRuleSuppliedLoadsScope.ForCompile())
            {
                objectToRun.CompileCodeHere();
            }
            return otherDomain.GetData( "CurrentAssem" ).ToString();
        }
        
        
        /// <summary>
        /// A null or empty name, which RegisterAssembly stores when no assembly was produced, means
        /// nothing runs.
        /// </summary>
        public void ExecCodeInOtherDomain( AppDomain otherDomain, string assemName )
        {
            if (string.IsNullOrEmpty(assemName))
                return;

            var objectToRun = new AppDomExec();
			objectToRun.HostInterface = HostInterface;
            objectToRun.AssemblyName = assemName;

            objectToRun.ExecCodeHere();
        }
        #endregion

        #region compilation members

        private void WriteTempSourceFile(string filename, string text, IList<string> sourceFiles)
        {
            File.WriteAllText(filename, text, Encoding.UTF8);
            sourceFiles.Add(filename);
        }

        /// <summary>
        /// Builds error and warning text from the Roslyn diagnostics, passes each one to the host's
        /// error list, and stores the first error's user line in curDomain's ErrorLine slot. With
        /// external sources, each diagnostic's file path is mapped back to a source name and type.
        /// That type decides whether the line goes through GetUserLineNum.
        /// </summary>
        private void ProcessCompilerErrors(EmitResult result, List<string> externSourceFiles, List<string> externRuleNames, bool isTwoPartSource, List<string>  sourceFiles, Dictionary<string,int> dllLineNumbers, AppDomain curDomain )
        {
            var errorList = HostInterface.GetErrorList();
            var haveExternalSources = externSourceFiles.Count > 0 || externRuleNames.Count > 0;
            var sourceType = RuleSourceType.Local;

            var errorMessages = InitializeErrorMessages();
            var warningMessages = new StringBuilder();

            int firstErrorLine = 0;

            // If any diagnostic has Id BC2017, every BC2000 diagnostic is skipped in the loop
            // below.
            bool skipThisId2000 = false;
            foreach (var diag in result.Diagnostics)
            {
                if (diag.Id == "BC2017")
                {
                    skipThisId2000 = true;
                    break;
                }
            }

            IList<Diagnostic> diags;
            // Sorting by file, line and column happens only when there are no external sources;
            // otherwise the compiler's order is kept.
            if (haveExternalSources == false)
                diags = SortDiagnostics(result.Diagnostics);
            else
                diags = result.Diagnostics;

            foreach (var diag in diags)
            {
                if (skipThisId2000 && diag.Id == "BC2000")
                    continue;

                var location = diag.Location.GetLineSpan();
                if (haveExternalSources)
                {
                    var tempFilename = location.Path;
                    string sourceName;
                    // Without debug temp files the source is found by a file number taken from the
                    // path; with them, by matching the path against those files.
                    if (sourceFiles.Count == 0)
                    {
                        sourceName = ExternalSources.GetSourceName( ExternalSources.GetSourceFileNumber(tempFilename), isTwoPartSource, externSourceFiles, externRuleNames, ref sourceType);
                    }
                    else
                    {
                        sourceName = ExternalSources.GetDebugSourceName( tempFilename, isTwoPartSource, sourceFiles, externSourceFiles, externRuleNames, ref sourceType);
                    }

                    if (errorList != null)
                        errorList.SetSource(sourceType, sourceName);
                }

                // sourceType starts as Local and only the external-source lookups change it, so
                // with no external sources every line goes through GetUserLineNum.
                int userLine = 0;
                var perspectiveLine = location.StartLinePosition.Line + 1;
                if (sourceType == RuleSourceType.Local)
                    userLine = HostInterface.GetUserLineNum(perspectiveLine);
                else
                {
                    userLine = perspectiveLine;
                }

                // For a BC2017 diagnostic whose line mapped to 0, the line is looked up from the
                // message text in dllLineNumbers.
                if (userLine == 0 && diag.Id == "BC2017")
                    userLine = ExternalSources.FindDllLineNumber( diag.GetMessage(), dllLineNumbers);

                bool isWarning = diag.Severity != DiagnosticSeverity.Error;
                if (!isWarning)
                    errorMessages.AppendLine( string.Format(CultureInfo.CurrentCulture, Resources.ErrorOnLine_Format, userLine, diag.GetMessage()));
                else
                    warningMessages.AppendLine( string.Format(CultureInfo.CurrentCulture, Resources.WarningOnLine_Format, userLine, diag.GetMessage()));

                if (errorList != null)
                    errorList.AddErrorMessage(userLine, location.StartLinePosition.Character, isWarning, diag.Id, diag.GetMessage());

                // firstErrorLine only marks that the first error was recorded, so ErrorLine holds
                // the user line of the first non-warning diagnostic in processing order.
                if (firstErrorLine == 0 && !isWarning)
                {
                    curDomain.SetData("ErrorLine", userLine);
                    firstErrorLine++;
                }
            }

            // When the host does not show compiler errors, the error text, title first, becomes
            // the FormatException message, and warnings are dropped.
            if (HostInterface.ShowCompilerErrors)
                HostInterface.SetCompilerMessages( errorMessages.ToString(), warningMessages.ToString(), ErrorTitle);
            else
                throw new FormatException(errorMessages.ToString());
        }

        /// <summary>
        /// Located diagnostics are ordered by file path, then line, then column, and unlocated ones
        /// follow. For example, (b.vb,3), (a.vb,9), none becomes (a.vb,9), (b.vb,3), none.
        /// </summary>
        private IList<Diagnostic> SortDiagnostics( ImmutableArray<Diagnostic> diagnostics )
        {
            var locationNone = diagnostics.Where( d => d.Location == Location.None );
            return diagnostics.Where( d => d.Location != Location.None )
                .OrderBy( d => d.Location.SourceTree?.FilePath )
                .ThenBy( d => d.Location.GetLineSpan().StartLinePosition.Line )
                .ThenBy( d => d.Location.GetLineSpan().StartLinePosition.Character )
                .Concat( locationNone )
                .ToList();
        }

        /// <summary>
        /// Finds the line of keyword and itemName in ruleText and translates it to a user line only
        /// when positive. The error goes both to the host list, as id I2000 at column 1, and to
        /// errorMessages.
        /// </summary>
        private void RecordExternalReferenceError( string errorMessage, string keyword, string itemName, string ruleText, StringBuilder errorMessages )
        {
            var timesMark = ExternalSources.FindExternalReferenceLineNumber( ruleText, keyword, itemName );
            if (timesMark > 0)
                timesMark = HostInterface.GetUserLineNum( timesMark );

            var errorList = HostInterface.GetErrorList();
            if ( errorList != null )
                errorList.AddErrorMessage( timesMark, 1, false, "I2000", errorMessage );

            errorMessages.AppendLine( string.Format( CultureInfo.CurrentCulture, Resources.ErrorOnLine_Format, timesMark, errorMessage ) );
        }

        private string ErrorTitle
        {
            get
            {
                return HostInterface.CompileErrorDialogTitle(CodeName);
            }
        }

        /// <summary>
        /// The text always begins with the dialog title and a blank line, so a thrown
        /// FormatException carries the title too.
        /// </summary>
        private StringBuilder InitializeErrorMessages()
        {
            var errorMessages = new StringBuilder();
            errorMessages.AppendLine(ErrorTitle).AppendLine();
            return errorMessages;
        }
        #endregion

        #region executing members
        /// <summary>
        /// Matches the exact full name among assemblies loaded in the current domain; if none
        /// matches, nothing runs and no error is raised.
        /// </summary>
        public void ExecCodeHere()
        {
            Assembly execAssem = null;
            foreach (var checkAsm in AppDomain.CurrentDomain.GetAssemblies())
                if (checkAsm.FullName == AssemblyName)
                {
                    execAssem = checkAsm;
                    break;
                }

            if (execAssem == null)
                return;
            
            ExecRuleInAssembly( execAssem );
        }

        /// <summary>
        /// On null only CurrentAssem is cleared, and ErrorLine and iLogicDllCount stay as they
        /// were. Otherwise each call resets ErrorLine and raises the count by one, e.g. from 4 to
        /// 5.
        /// </summary>
        private static void RegisterAssembly( Assembly assem )
        {
            var curDomain = AppDomain.CurrentDomain;
            if (assem == null)
            {
                curDomain.SetData( "CurrentAssem", string.Empty );
                return;
            }
            curDomain.SetData( "CurrentAssem", assem.FullName );

            // make sure we don't have an old error hanging around
            curDomain.SetData( "ErrorLine", 0 );

            // elsewhere, we need some unique names for assemblies
            var dllCount = OurDomainManager.GetData<int>(curDomain, "iLogicDllCount");
            curDomain.SetData( "iLogicDllCount", dllCount + 1 );
        }

		/// <summary>
		/// Runs SetHost, RuleParametersInit, Main and RuleParametersOutput in that order, then
		/// tells the host execution finished. An assembly with no type implementing IRuleInterface
		/// is skipped silently, and an exception in any step skips FinishRuleExecution.
		/// </summary>
		public void ExecRuleInAssembly( Assembly assem )
        {
            var foo = CreateObjectWithInterface( assem, "IRuleInterface" );
            if (foo == null)
                return;
            var ruleInterface = (IRuleInterface)foo;            

			ruleInterface.SetHost(HostInterface);

            ruleInterface.RuleParametersInit();
            ruleInterface.Main();
            ruleInterface.RuleParametersOutput();     
       
            HostInterface.FinishRuleExecution();
        }

		/// <summary>
		/// Each name is passed to OurDomainManager.AddDllRef in enumeration order.
		/// </summary>
		private static void RegisterRuleSuppliedDllRefs( IEnumerable<string> foundDllNames )
        {
            foreach (var foundDllName in foundDllNames)
            {
                OurDomainManager.AddDllRef( foundDllName );
            }
        }

        /// <summary>
        /// Creates an instance of the first type, in GetTypes order, that implements an interface
        /// with the given name, matched ignoring case. The instance is built by full type name
        /// through CreateInstance; null is returned if no type matches.
        /// </summary>
        public static object CreateObjectWithInterface( Assembly a, string interfaceName )
        {
            foreach (var type in a.GetTypes())
            {
                var iface = type.GetInterface( interfaceName, true );
                if (iface != null)
                    return a.CreateInstance( type.FullName );
            }
            return null;
        }
        #endregion
    }
}
