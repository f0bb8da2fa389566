/*
 * Command factories that give each command class the add-in's text and icon resource managers. The
 * rule-related variant takes its enabled state from a shared RuleRelatedEnabledChecker.
 */
using Autodesk.InventorAddins.Common;
using iLogic.My.Resources;
using Inventor;

namespace iLogic.Commands
{
    internal abstract class AddinBaseCommandFactory : CommandFactory
    {
        protected AddinBaseCommandFactory(System.Type commandType) : base(commandType)
        {
            CommandResourceManager = CommandResources.ResourceManager;
            IconResourceManager = StandardAddInServer.Instance.IconResourceManager;
        }
    }

    internal class SimpleAddinCommandFactory<T> : AddinBaseCommandFactory where T : SimpleCommand
    {
        internal SimpleAddinCommandFactory() : base(typeof(T))
        {
        }
    }

    internal class RuleRelatedCommandFactory<T> : AddinBaseCommandFactory where T : SimpleCommand
    {
        private readonly RuleRelatedEnabledChecker m_checker;

        internal RuleRelatedCommandFactory(RuleRelatedEnabledChecker checker) : base(typeof(T))
        {
            m_checker = checker;
        }

        /// <summary>
        /// Reads the checker's cached flag, so the value changes only when SetIsEnabled is called
        /// on that checker.
        /// </summary>
        public override bool CommandIsEnabled => m_checker.CommandIsEnabled;
    }
}
