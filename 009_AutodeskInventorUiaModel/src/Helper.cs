using System.Windows.Input;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Turns recorded mouse and keyboard text values back into raw window message fields.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Parse Mouse value to WIN32 message data.
        /// </summary>
        /// <param name="mouseValue"> value format is '[37,0,131341]:W'. Mean message is 37, wParam is 0, lParam is 131341.</param>
        public static WIN32_MSG ParseMouseMessage(string mouseValue)
        {
            // Starts all zero, so input that fails the length check yields message 0.
            var msg = new WIN32_MSG() { message = 0, wParam = 0, lParam = 0 };

            // Splitting on brackets and commas leaves empty pieces around the numbers; the loops
            // below skip them.
            var str = mouseValue.Split('[', ',', ']');
            // Fewer than 5 pieces leaves the message all zero; the scans also assume three
            // numeric pieces exist.
            if (str.Length >= 5)
            {
                int index = 0;
                while (string.IsNullOrEmpty(str[index])) ++index;
                // int.Parse throws on text that is not a number, so bad input raises instead of
                // returning zero.
                msg.message = int.Parse(str[index]);
                ++index;
                while (string.IsNullOrEmpty(str[index])) ++index;
                msg.wParam = ulong.Parse(str[index]);
                ++index;
                while (string.IsNullOrEmpty(str[index])) ++index;
                msg.lParam = ulong.Parse(str[index]);
            }

            return msg;
        }

        /// <summary>
        /// Returns true for any button down, false for any button up, and null for every other
        /// message.
        /// </summary>
        public static bool? DetectMouseButtonDownNotification(string mouseValue, out WIN32_MSG msg)
        {
            msg = ParseMouseMessage(mouseValue);

            if (msg.message == (int)Win32MessageEnum.WM_LBUTTONDOWN ||
                msg.message == (int)Win32MessageEnum.WM_RBUTTONDOWN ||
                msg.message == (int)Win32MessageEnum.WM_MBUTTONDOWN)
                return true;
            else if (msg.message == (int)Win32MessageEnum.WM_LBUTTONUP ||
                msg.message == (int)Win32MessageEnum.WM_RBUTTONUP ||
                msg.message == (int)Win32MessageEnum.WM_MBUTTONUP)
                return false;
            else
                return null;
        }

        /// <summary>
        /// Parse keyboard value to WIN32 message data.
        /// </summary>
        /// <param name="keyboardValue"> value format is '[256,65,2752513]:F1'. Mean message is WM_KEYDOWN, wParam is 65, lParam is 2752513.</param>
        public static WIN32_MSG ParseKeyboardMessage(string keyboardValue, out ModifierKeys modifierKeys)
        {
            // Modifiers stay None unless the value passes the length check below.
            modifierKeys = 0;
            var msg = new WIN32_MSG() { message = 0, wParam = 0, lParam = 0 };

            var str = keyboardValue.Split('[', ',', ']');
            // Five pieces is enough for one bracketed triple; shorter input returns an all-zero
            // message.
            if (str.Length >= 5)
            {
                int index = 0;
                while (string.IsNullOrEmpty(str[index])) ++index;
                msg.message = int.Parse(str[index]);
                ++index;
                while (string.IsNullOrEmpty(str[index])) ++index;
                msg.wParam = ulong.Parse(str[index]);
                ++index;
                while (string.IsNullOrEmpty(str[index])) ++index;
                msg.lParam = ulong.Parse(str[index]);

                // Modifier pieces are read from index 8 onward, since the loop pre-increments
                // before each read.
                index = 7;
                ulong m = 0;
                while (++index < str.Length)
                {
                    // Blank pieces between brackets are skipped instead of parsed.
                    if (string.IsNullOrWhiteSpace(str[index]) == false)
                    {
                        var temp = ulong.Parse(str[index]);
                        // Each piece is OR-ed in, so a repeated flag counts once.
                        m |= temp;
                    }
                }

                // The combined bits are cast straight to ModifierKeys, so the pieces must hold its
                // flag values.
                modifierKeys = (ModifierKeys)m;
            }

            return msg;
        }
    }
}
