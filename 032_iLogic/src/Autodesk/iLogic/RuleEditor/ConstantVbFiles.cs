/*
 * Supplies VB source text kept as embedded resources in the executing assembly, combining a base
 * rule module with an optional vault part and caching the combined text.
 */
using System.Reflection;
using iLogic;

namespace Autodesk.iLogic.RuleEditor
{
    internal static class ConstantVbFiles
    {
        #region ThisRuleModule

        private static string _thisRulePartialText;
        internal static string ThisRulePartialText
        {
            get
            {
                // Built once, on first read; the vault text is appended only if the vault is
                // available at that moment, and later changes in availability are not picked up.
                if (_thisRulePartialText is null)
                {
                    _thisRulePartialText = GetText("ThisRuleModule.txt");
                    if (iLogicVaultGlue.VaultIsAvailable())
                    {
                        _thisRulePartialText += GetText("ThisRuleiLogicVault.txt");
                    }
                }
                return _thisRulePartialText;
            }
        }

        #endregion

        internal static string GetText(string resourceName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            return StringResources.GetStringResourceDirect(assembly, $"iLogic.RuleEditor.{resourceName}");
        }
    }
}
