using System.Windows.Input;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMLabelLink")]
    public class UIMLabelLink : UIMLabel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UIMLabelLink()
            : base()
        {
            // This replaces the template set by the base constructor.
            Template = UITemplate.LabelLink;

            ClickLabelCommand = new UIMRelayCommand(
                (parameter) =>
                {
                    // The command parameter is not used. Every click raises the same notification.
                    _OnClicked(parameter);
                }
            );
        }

        /// <summary>
        /// A handler to link clicke across UI framework
        /// </summary>
        public ICommand ClickLabelCommand { get; private set; }

        /// <summary>
        /// When the link is clicked, tell command target about the event
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void _OnClicked(object parameter)
        {
            // A link click is reported as ButtonClicked, so command targets handle it like a
            // button.
            root_Fire_NotifyEvent(EUIMNotifyCode.ButtonClicked);
        }

        /// <summary>
        /// Auto generated code. Please see base class's comment
        /// </summary>
        public override UIMItem CopyConstructor()
        {
            return new UIMLabelLink();
        }
    }
}
