namespace iLogic.My.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ExceptionMsgs
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExceptionMsgs()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan is null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iLogic.Resources.ExceptionMsgs", typeof(ExceptionMsgs).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error during the activation of the iLogic configuration dialog
        ///{0}.
        /// </summary>
        internal static string ActivationError
        {
            get
            {
                return ResourceManager.GetString("ActivationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please save assembly first..
        /// </summary>
        internal static string AssemblyCannotBePlacedIntoItself
        {
            get
            {
                return ResourceManager.GetString("AssemblyCannotBePlacedIntoItself", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read-only flag cannot be turned off.
        ///
        ///Please try turning off read-only in Windows instead..
        /// </summary>
        internal static string CannotClearReadOnlyFlag
        {
            get
            {
                return ResourceManager.GetString("CannotClearReadOnlyFlag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t edit parameters which are from a library or which belong to In-Place components..
        /// </summary>
        internal static string CannotEditLibraryDocument
        {
            get
            {
                return ResourceManager.GetString("CannotEditLibraryDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t place document assembly into itself.
        /// </summary>
        internal static string CannotPlaceADocumentWithAIPComponents
        {
            get
            {
                return ResourceManager.GetString("CannotPlaceADocumentWithAIPComponents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t place a library or read-only assembly..
        /// </summary>
        internal static string CannotPlaceiAssembly
        {
            get
            {
                return ResourceManager.GetString("CannotPlaceiAssembly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t place a library, &quot;may not save&quot; or read-only part..
        /// </summary>
        internal static string CannotPlaceiPart
        {
            get
            {
                return ResourceManager.GetString("CannotPlaceiPart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A component can&apos;t be substitute and positioned at the same time, i.e. constrained to an input object..
        /// </summary>
        internal static string CannotPlaceSubstitute
        {
            get
            {
                return ResourceManager.GetString("CannotPlaceSubstitute", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Component not resolved.
        ///
        ///In the Assembly Browser right-click and choose Resolve..
        /// </summary>
        internal static string CannotPlaceUnresolved
        {
            get
            {
                return ResourceManager.GetString("CannotPlaceUnresolved", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to save file &quot;{0}&quot;..
        /// </summary>
        internal static string CannotSaveIconFile
        {
            get
            {
                return ResourceManager.GetString("CannotSaveIconFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to changed by {0}.
        /// </summary>
        internal static string ChangedOneOtherRule
        {
            get
            {
                return ResourceManager.GetString("ChangedOneOtherRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to changed by {0} and {1} other rules.
        /// </summary>
        internal static string ChangedSeveralOtherRules
        {
            get
            {
                return ResourceManager.GetString("ChangedSeveralOtherRules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The iLogic add-in must be used while there is an Inventor document open..
        /// </summary>
        internal static string CommandRequiresDocument
        {
            get
            {
                return ResourceManager.GetString("CommandRequiresDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A compile error seems to have occurred in the Check In Rule. See the ThumbnailRule.log file for more details..
        /// </summary>
        internal static string CompileErrorInVaultCheckInRule
        {
            get
            {
                return ResourceManager.GetString("CompileErrorInVaultCheckInRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error during the iLogic configuration dialog:
        ///{0}.
        /// </summary>
        internal static string ConfigurationError
        {
            get
            {
                return ResourceManager.GetString("ConfigurationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not create a rule for {0}: {1}.
        /// </summary>
        internal static string CouldNotCreateARule
        {
            get
            {
                return ResourceManager.GetString("CouldNotCreateARule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find form &quot;{0}&quot;..
        /// </summary>
        internal static string CouldNotFindForm
        {
            get
            {
                return ResourceManager.GetString("CouldNotFindForm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document was modified by the Check In Rule. The document will be saved again in XML format..
        /// </summary>
        internal static string DocumentModifiedByCheckInRule
        {
            get
            {
                return ResourceManager.GetString("DocumentModifiedByCheckInRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The TreeNodeClick and SelectionChange events are disabled in a Check In Rule. Undo/redo operations are also disabled. Open the ThumbnailRule.log file for more details. This file is in the directory where the file thumbnail is generated. Go to the Vault Options dialog and select the Number Data Conversion tab to view where thumbnails are generated. .
        /// </summary>
        internal static string DocumentModifiedByCheckInRuleMoreInfo
        {
            get
            {
                return ResourceManager.GetString("DocumentModifiedByCheckInRuleMoreInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not open the iLogic snippets file..
        /// </summary>
        internal static string ErrorOpeningSnippetsFile
        {
            get
            {
                return ResourceManager.GetString("ErrorOpeningSnippetsFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error reading the file.
        /// </summary>
        internal static string ErrorReadingTheFile
        {
            get
            {
                return ResourceManager.GetString("ErrorReadingTheFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The rule {0} could not be found in the list of iLogic rules for the file {1}, so the Check In Rule code was not executed. Please check the Vault log file for details..
        /// </summary>
        internal static string ExternalRuleNotFoundInVaultCheckIn
        {
            get
            {
                return ResourceManager.GetString("ExternalRuleNotFoundInVaultCheckIn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File not found.
        /// </summary>
        internal static string FileNotFound
        {
            get
            {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error occurred reading iLogic Event Trigger file: &quot;{0}&quot;..
        /// </summary>
        internal static string GlobalEventTriggersConfigurationError
        {
            get
            {
                return ResourceManager.GetString("GlobalEventTriggersConfigurationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error occurred reading iLogic Event Trigger file: &quot;{0}&quot;..
        /// </summary>
        internal static string GlobalEventTriggersFileError
        {
            get
            {
                return ResourceManager.GetString("GlobalEventTriggersFileError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There was an error opening the XML file.
        /// </summary>
        internal static string iLogicReadXML
        {
            get
            {
                return ResourceManager.GetString("iLogicReadXML", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This version of iLogic requires at least Inventor 11.
        /// </summary>
        internal static string InventorVersionError
        {
            get
            {
                return ResourceManager.GetString("InventorVersionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name cannot be blank.
        /// </summary>
        internal static string NameCannotBeBlank
        {
            get
            {
                return ResourceManager.GetString("NameCannotBeBlank", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This name is an object or variable already being used by iLogic and can&apos;t be assigned to the {0}..
        /// </summary>
        internal static string NamedEntityConflict
        {
            get
            {
                return ResourceManager.GetString("NamedEntityConflict", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This name is an object already used in VB and can&apos;t be used for rule, parameter, or formula ID names.
        /// </summary>
        internal static string NamedEntityConflictTooltip
        {
            get
            {
                return ResourceManager.GetString("NamedEntityConflictTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An iLogic object in the iLogic browser is already using this name and can&apos;t be used again..
        /// </summary>
        internal static string NameIsAlreadyBeingUsedInTheiLogicTree
        {
            get
            {
                return ResourceManager.GetString("NameIsAlreadyBeingUsedInTheiLogicTree", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This name is not valid, or it is already being used in this document. You may only use letters, numbers, and underscore. Names cannot start with numbers..
        /// </summary>
        internal static string NameIsNotValidOrIsAlreadyUsedInThisDocument
        {
            get
            {
                return ResourceManager.GetString("NameIsNotValidOrIsAlreadyUsedInThisDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There was a problem finding the folder. This can occur if there are missing parent folders. No Check In Rule generation will occur..
        /// </summary>
        internal static string NoWritePermissionOnFolder
        {
            get
            {
                return ResourceManager.GetString("NoWritePermissionOnFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please save assembly first..
        /// </summary>
        internal static string PlaceComponent_AssemblyNotSaved
        {
            get
            {
                return ResourceManager.GetString("PlaceComponent_AssemblyNotSaved", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sorry, iLogic Place Component only supports assemblies..
        /// </summary>
        internal static string PlaceComponent_AssemblyOnly
        {
            get
            {
                return ResourceManager.GetString("PlaceComponent_AssemblyOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please delete the text or create a new rule..
        /// </summary>
        internal static string PleaseDeleteTextOrCreateANewRule
        {
            get
            {
                return ResourceManager.GetString("PleaseDeleteTextOrCreateANewRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compile error on line {0}: {1}.
        /// </summary>
        internal static string RuleCompileErrorOnLine
        {
            get
            {
                return ResourceManager.GetString("RuleCompileErrorOnLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The rule needs aSub Main and End Sub around the code..
        /// </summary>
        internal static string RuleNeedsASubMainAndEndSub
        {
            get
            {
                return ResourceManager.GetString("RuleNeedsASubMainAndEndSub", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A runtime error seems to have occurred in the Check In Rule. See the ThumbnailRule.log file for more details..
        /// </summary>
        internal static string RuntimeErrorInVaultCheckInRule
        {
            get
            {
                return ResourceManager.GetString("RuntimeErrorInVaultCheckInRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The active component does not contain a flat pattern..
        /// </summary>
        internal static string SheetMetalNoFlatPattern
        {
            get
            {
                return ResourceManager.GetString("SheetMetalNoFlatPattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Did not find &quot;{0}&quot; in any iLogic rules..
        /// </summary>
        internal static string TextNotFound
        {
            get
            {
                return ResourceManager.GetString("TextNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The following parameters could not be created or assigned due to an unknown problem:
        ///{0}.
        /// </summary>
        internal static string TheFollowingParametersCouldNotBeCreatedOrAssigned
        {
            get
            {
                return ResourceManager.GetString("TheFollowingParametersCouldNotBeCreatedOrAssigned", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There was a problem using you rule editor dialog settings.
        /// </summary>
        internal static string ThereWasAProblemUsingYourRuleEditorDialogSettings
        {
            get
            {
                return ResourceManager.GetString("ThereWasAProblemUsingYourRuleEditorDialogSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The text was not found in any other rules..
        /// </summary>
        internal static string TheTextWasNotFoundInAnyOtherRules
        {
            get
            {
                return ResourceManager.GetString("TheTextWasNotFoundInAnyOtherRules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This command only works in an empty rule..
        /// </summary>
        internal static string ThisCommandOnlyWorksInAnEmptyRule
        {
            get
            {
                return ResourceManager.GetString("ThisCommandOnlyWorksInAnEmptyRule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This equation is not valid..
        /// </summary>
        internal static string ThisEquationIsNotValid
        {
            get
            {
                return ResourceManager.GetString("ThisEquationIsNotValid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Check-in is canceled. A reason may have been provided in the Progress window which may need to be scrolled up..
        /// </summary>
        internal static string VaultCheckInCanceledNoMessage
        {
            get
            {
                return ResourceManager.GetString("VaultCheckInCanceledNoMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &quot;Reason for edits/comments&quot; dialog was unable to open. Canceling check-in operation..
        /// </summary>
        internal static string VaultCheckInCouldNotOpen
        {
            get
            {
                return ResourceManager.GetString("VaultCheckInCouldNotOpen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Check In Cancel - Reason.
        /// </summary>
        internal static string VaultReasonForCancelTitle
        {
            get
            {
                return ResourceManager.GetString("VaultReasonForCancelTitle", resourceCulture);
            }
        }
    }
}
