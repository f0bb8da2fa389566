namespace Autodesk.iLogic.Core.Automation
{
    using System.Collections;
    using Autodesk.iLogic.Common.Configuration;
    using Autodesk.iLogic.Exec.Security;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;
    using Inventor;

    /// <summary>The security mode (as the add-in registered it) and the rule compiler's trust policy.</summary>
    public class AutomationSecurityOptions : iLogicSecurityOptions
    {
        public iLogicSecurityMode SecurityMode => SecurityModeSite.Mode == ResolvedSecurityMode.HighSecurity ? iLogicSecurityMode.HighSecurity : iLogicSecurityMode.Standard;
        public bool SecurityModeControlledByPolicy => SecurityModeSite.ControlledByPolicy;
        public int TrustedAssemblyFolderCount => TrustedAssemblyPolicyApi.GetTrustedAssemblyFolders().Count;
        public IEnumerable TrustedAssemblyFolders => TrustedAssemblyPolicyApi.GetTrustedAssemblyFolders();
        public int TrustedPublisherCount => TrustedAssemblyPolicyApi.GetTrustedPublishers().Count;
        public IEnumerable TrustedPublishers => TrustedAssemblyPolicyApi.GetTrustedPublishers();

        /// <summary>The reference as the rule compiler would trust it, found as the document's rules find their files.</summary>
        public DllReferenceClassification ClassifyAddReference(Document document, string addReference)
        {
            string path = ExternalRuleFinder.FindNonRuleFile(addReference, document, iLogicCentral.Instance.InventorServerObject) ?? addReference;
            return TrustedAssemblyPolicyApi.ClassifyResolvedPath(path);
        }
    }
}
