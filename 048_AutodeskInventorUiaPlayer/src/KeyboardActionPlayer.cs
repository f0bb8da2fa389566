using Autodesk.Inventor.UiaModel;
using Autodesk.UiaSupport;
using System;
using static Autodesk.Inventor.UiaPlayer.UiaPlayer;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource(AutomationObjectSource.KeyboardInput)]
    [UISource(AutomationObjectSource.Keyboard)] // the source that every KeyboardAction carries
    class KeyboardActionPlayer : ActionPlayerBase
    {
        public KeyboardActionPlayer()
            : base("Keyboard Action Player")
        { }

        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            // The missing main frame is reported as an exception instead of false, so the action
            // fails at once instead of waiting.
            if (this._FindMainFrameHwnd() == IntPtr.Zero)
            {
                throw new PlayerException("Failed to find the main frame!");
            }
            else
                return true;
        }

        private IntPtr _FindMainFrameHwnd()
        {
            return InventorDispatcher.Invoke(() =>
            {
                return UiaTerm.Instance.GetActiveFrameHwnd();
            });
        }

        protected override void _Play(KeyboardAction action)
        {
            // Key-down messages are skipped: each key, Escape too, is replayed once, as a full press,
            // from its up message.
            if (action.Message == Win32MessageEnum.WM_KEYDOWN)
            {//We ignore down message
                //and we handle escape's up message as a whole so that the dialog won't be hiden due to escape key
                return;
            }

            // The recorded virtual key is narrowed to a short to match InputHelper's key type.
            if (!InputHelper.SimulateKeyboardInput((VirtualKeyShort)((short)action.Key), action.ModifierKeys))
            {
                throw new PlayerException("Failed to play the key input!");
            }
        }
    }
}
