using System.IO;
using Inventor;

namespace iLogic.CustomButtonDefinition
{
    internal partial class ExternalRulesButtonManager
    {
        /// <summary>
        /// The host's button of an external rule file, "iLogic.Rule:" and its path relative to its root, shown as the
        /// rule's name with its icons (or the default ones); a click runs the rule on the active edit document. A file
        /// that has a button already keeps it.
        /// </summary>
        private void CreateRuleCommand(string filePath, string rootPath)
        {
            if (_buttonDefinitionMap.ContainsKey(filePath))
            {
                return;
            }

            var icons = GetIcons(filePath, rootPath);
            var addin = StandardAddInServer.Instance;
            ButtonDefinition button = addin.Application.CommandManager.ControlDefinitions.AddButtonDefinition(
                Path.GetFileNameWithoutExtension(filePath), GetCommandInternalName(filePath), CommandTypesEnum.kShapeEditCmdType,
                addin.ClientIdString, filePath, Path.Combine(rootPath, filePath), icons.SmallIcon, icons.LargeIcon);
            button.OnExecute += context => ExecuteRule(filePath);
            _buttonDefinitionMap[filePath] = new ButtonDefinitionWithRootPath(rootPath, button);
            _totalCommandCount++;
        }
    }
}
