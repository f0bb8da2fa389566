/*
 * Models one recorded keyboard event: the Win32 message, the virtual key and the modifier keys
 * held. Both constructors set AutomationId to the keyboard id and UISource to Keyboard, and the
 * WriteXml overrides leave those two and Name out of the output. Value comparison looks only at
 * Message and Key.
 */
using System;
using System.Windows.Input;

namespace Autodesk.Inventor.UiaModel
{
    public class KeyboardAction : UserActionBase
    {
        public KeyboardAction()
        {
            AutomationId = Consts.KEYBOARD_AUTOMATIONID;
            UISource = AutomationObjectSource.Keyboard;
        }

        public KeyboardAction(Win32MessageEnum message, Win32VirtualKey key, ModifierKeys modifierKeys)
        {
            AutomationId = Consts.KEYBOARD_AUTOMATIONID;
            UISource = AutomationObjectSource.Keyboard;

            Message = message;
            Key = key;
            ModifierKeys = modifierKeys;
        }

        public Win32MessageEnum Message { get; set; }
        public ModifierKeys ModifierKeys { get; set; }
        public Win32VirtualKey Key { get; set; }

        /// <summary>
        /// Modifier keys are ignored, so the same key pressed with Ctrl and without it compares as
        /// the same value.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            KeyboardAction keyboardAction = obj as KeyboardAction;
            return (keyboardAction != null
                && Object.Equals(Message, keyboardAction.Message)
                && Object.Equals(Key, keyboardAction.Key));
        }

        /// <summary>
        /// Follows the ShouldSerialize naming pattern: ModifierKeys is written only when some
        /// modifier is set, so None (0) is omitted.
        /// </summary>
        public bool ShouldSerializeModifierKeys()
        {
            return ModifierKeys != 0;
        }

        #region WriteXml
        protected override bool _ShouldSerializeAutomationId()
        {
            return false;
        }
        protected override bool _ShouldSerializeUISource()
        {
            return false;
        }
        protected override bool _ShouldSerializeName()
        {
            return false;
        }
        #endregion
    }
}
