// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): an editor command.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public abstract class EditActionBase
    {
        public virtual bool CanExecute(object parameter, SyntaxEditor syntaxEditor) => syntaxEditor != null;

        public abstract void Execute(object parameter, SyntaxEditor syntaxEditor);
    }
}
