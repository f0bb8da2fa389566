using Inventor;

namespace iLogic.CustomButtonDefinition
{
    internal partial class GlobalFormsButtonManager
    {
        /// <summary>
        /// The host's button of a global form, "iLogic.Form:" and the form's name, shown as the name with the form's icons
        /// (or the default ones); a click shows the form for the active edit document.
        /// </summary>
        private void CreateFormCommand(string formName)
        {
            if (_buttonDefinitionMap.ContainsKey(formName))
            {
                return;
            }

            var icons = GetIcons(formName);
            var addin = StandardAddInServer.Instance;
            ButtonDefinition button = addin.Application.CommandManager.ControlDefinitions.AddButtonDefinition(
                formName, "iLogic.Form:" + formName, CommandTypesEnum.kShapeEditCmdType, addin.ClientIdString, formName, formName,
                icons.SmallIcon, icons.LargeIcon);
            button.OnExecute += context => LaunchForm(formName);
            _buttonDefinitionMap[formName] = new ButtonDefinitionWithRootPath(CurrentRootPath, button);
        }
    }
}
