/*
 * Abstract action that holds a nested list of child actions as its content, with UISource set to
 * Platform and a value comparison that always reports a match.
 */
using System.ComponentModel;
using System.Windows.Markup;

namespace Autodesk.Inventor.UiaModel
{
    [ContentPropertyAttribute("Actions")]
    public abstract class ScopedAction : UserActionBase
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UserActions Actions { get; } = new UserActions();

        public ScopedAction() : base()
        {
            UISource = AutomationObjectSource.Platform;
        }

        protected override bool _IsSameValue(UserActionBase obj)
        {
            return true;
        }
    }
}
