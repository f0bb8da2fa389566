namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Hooks through which the add-in shows its own input dialogs for rule code; while a hook is
    /// null the runtime shows its built-in dialog.
    /// </summary>
    public static class RunDialogHost
    {
        public static InputListBoxHookDelegate InputListBox { get; set; }
        public static InputRadioBoxHookDelegate InputRadioBox { get; set; }
    }
}
