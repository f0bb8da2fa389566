/*
 * Binds one UIMItem to a control supplied by a derived class, and turns the OK and Cancel keyboard
 * commands into clicks on the matching button of the item's command panel. Attach stores the item
 * and makes it the control's DataContext, and Detach undoes both. OK_Executed and Cancel_Executed
 * climb from the item to its root panel, find an enabled, visible default or cancel button, fire a
 * notify event and then run the button's ClickCommand.
 */
using System.Windows;
using System.Windows.Input;

namespace Autodesk.UIModel.UIMWindow
{
    public class UIMFloatingWindow : UIMWindowBase
    {
        public static RoutedUICommand OKCommand = new RoutedUICommand();
        public static RoutedUICommand CancelCommand = new RoutedUICommand();

        private UIMItem _RVEC;
        public UIMItem Data => _RVEC;

        /// <summary>
        /// Derived windows must override this to return a real control, because Attach and Detach
        /// set DataContext on whatever it returns.
        /// </summary>
        public virtual UIMRvecControl FloatingControl()
        {
            return null;
        }

        /// <summary>
        /// Detaches only when the given item is the very instance now attached; any other item is
        /// ignored.
        /// </summary>
        public void Detach(UIMItem item)
        {
            if (item == _RVEC)
            {
                Detach();
            }
        }

        public void Detach()
        {
            if (_RVEC != null)
            {
                // Clears the binding before dropping the field, so the control never keeps showing
                // an item the window no longer holds.
                FloatingControl().DataContext = null;
                _RVEC = null;
            }
        }

        public void Attach(UIMItem rvec)
        {
            _RVEC = rvec;
            FloatingControl().DataContext = _RVEC;
        }

        /// <summary>
        /// True only for an active UIMRvec whose selection covers the whole text; for a Value of
        /// "abc" that means Start 0 and End 3.
        /// </summary>
        public bool IsFullySelected()
        {
            UIMRvec rvec = _RVEC as UIMRvec;
            if (rvec == null)
            {
                return false;
            }

            if (!rvec.IsActive)
            {
                return false;
            }

            int len = rvec.Value.Length;

            if (rvec.Selection.Start == 0)
            {
                return rvec.Selection.End == len;
            }

            return false;
        }

        internal void OK_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Data == null)
            {
                return;
            }

            UIMCmdPanel root = Data.GetRoot();
            if (root == null)
            {
                return;
            }

            // enable commit error since commit is initiated by keyboard
            root.SetCommitError(true);

            UIMButton button = root.FindItem(x => x is UIMButton { IsDefault: true, IsEnabled: true, Visibility: Visibility.Visible }) as UIMButton;
            if (button == null)
            {
                return;
            }

            var command = button.ClickCommand;
            if (command != null && command.CanExecute(null))
            {
                // ENTER triggers commit and may contain value checking routines
                // Fire this before click event. It's useful when user changes
                // parameter in text box and quickly clicks a commit button
                root.fire_NotifyEvent(EUIMNotifyCode.PreCommitByEnter, button, null, null);
                command.Execute(null);
            }
        }

        internal void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Data == null)
            {
                return;
            }

            UIMCmdPanel root = Data.GetRoot();
            if (root == null)
            {
                return;
            }

            // Mirrors OK_Executed with the cancel button, but leaves the commit error setting
            // untouched.
            UIMButton button = root.FindItem(x => x is UIMButton { IsCancel:true ,IsEnabled: true, Visibility: Visibility.Visible }) as UIMButton;
            if (button == null)
            {
                return;
            }

            var command = button.ClickCommand;
            if (command != null && command.CanExecute(null))
            {
                // Fire cancel status
                root.fire_NotifyEvent(EUIMNotifyCode.PreCancelByESC, button, null, null);
                command.Execute(null);
            }
        }
    }
}
