namespace Autodesk.iLogic.Interfaces
{
    using System.Collections.Generic;
    using Inventor;

    /// <summary>
    /// The side of the iLogic core that a rule is compiled and run for: it hands the rule compiler
    /// the rule's references and external sources, takes its errors with the user's line numbers and
    /// its load approval, and gives the running rule its document.
    /// </summary>
    public interface IRulesHost
    {
        /// <summary>
        ///The document that the rule runs in.</summary>
        Document Document { get; }

        /// <summary>
        ///The DLL names of the rule's AddReference lines.</summary>
        IList<string> DllNames { get; }

        /// <summary>
        ///The full file names of the rule's AddVbFile lines.</summary>
        IList<string> ExternalSourceFiles { get; }

        /// <summary>
        ///The rule names of the rule's AddVbRule lines.</summary>
        IList<string> ExternalRuleNames { get; }

        /// <summary>
        ///The full file names of the rule's AddResources lines.</summary>
        IList<string> ResourceFileNames { get; }

        /// <summary>
        ///The text of another rule named by AddVbRule, or null when there is none.</summary>
        string GetExternalRuleText(string ruleName);

        /// <summary>
        ///The file that an AddReference name stands for (a full path, or the name itself).</summary>
        string ResolveDllFileName(string dllName);

        /// <summary>
        ///True when the rule is compiled with its sources written out for a debugger.</summary>
        bool CompileForDebugging { get; }

        /// <summary>
        ///Asks whether the rule may be loaded although it uses the items found; the key names the
        ///rule's sources and remote references.</summary>
        bool ApproveAssemblyLoad(ICollection<string> possiblyUnsafeItems, string boundSourceId);

        IRuleErrorList GetErrorList();

        /// <summary>
        ///The line of the user's rule text for a line of the compiled text.</summary>
        int GetUserLineNum(int perspectiveLine);

        bool ShowCompilerErrors { get; }

        void SetCompilerMessages(string errorMessages, string warningMessages, string title);

        string CompileErrorDialogTitle(string codeName);

        void FinishRuleExecution();

        object GetiLogicVault();
    }
}
