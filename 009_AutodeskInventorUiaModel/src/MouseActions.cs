/*
 * Turns one recorded Win32 mouse message and its recorded value string into a group of replayable
 * mouse actions. Create picks the button from the message and splits the value at the first "],"
 * so the leading message triple can be rebuilt. It then emits the synthetic move and button
 * messages for a click, press, release or double click, each followed by the original trailing
 * text. The resulting groups report SceneView as their item source, and FlatAll marks a trailing
 * move as Skip when the next action is not mouse input.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Group the mouse actions
    /// </summary>
    public class MouseActions : UserActionGroup
    {
        /// <summary>
        /// the string for separator of the message and co-ordinates to indentify message is finished, from where the co-ordinates of action will be defined
        /// </summary>
        private const string _SEPARATOR_ = "],";

        /// <summary>
        /// the format string for string assembly of windows message to be passed for replay.
        /// </summary>
        private const string _MOUSEMESSAGE_FORMAT_ = "[{0}, {1}, {2}],";

        /// <summary>
        /// the custom messages that are recorded as a click of the left, right and middle mouse button.
        /// </summary>
        private const int _LBUTTONCLICK_ = 1125;
        /// <summary>
        /// These custom click messages, together with _LBUTTONCLICK_, make Create emit a full move,
        /// press, release, move sequence rather than a single transition.
        /// </summary>
        private const int _RBUTTONCLICK_ = 1126;
        private const int _MBUTTONCLICK_ = 1127;

        /// <summary>
        /// Every mouse group uses SceneView as its item source, whatever the grouped actions
        /// report.
        /// </summary>
        public MouseActions()
        {
            ItemUISource = AutomationObjectSource.SceneView;
        }

        /// <summary>
        /// The base constructor runs first, so first and second are checked by GroupIt against
        /// first's UISource. ItemUISource is replaced with SceneView only afterwards, so every
        /// later GroupIt call is checked against SceneView.
        /// </summary>
        public MouseActions(UserActionBase first, UserActionBase second) : base(first, second)
        {
            ItemUISource = AutomationObjectSource.SceneView;
        }

        public string DisplayName
        {
            get
            {
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// Create sets this from the message. It defaults to Left, which is also what Create keeps
        /// when the message matches no button.
        /// </summary>
        public MouseButton Button { get; set; }

        /// <summary>
        /// The base call must come first: it rewrites every child's UISource to ItemUISource, which
        /// would undo the Skip set below.
        /// </summary>
        public override void FlatAll(UserActionBase nextAction)
        {
            base.FlatAll(nextAction);
            // Only a group with more than one action, followed by something other than a
            // MouseActions group or a MouseAction, has a trailing move marked Skip. Otherwise the
            // last move is kept for replay.
            if (Actions.Count() > 1 && !(nextAction is MouseActions) && !(nextAction is MouseAction))
            {
                var lastAction = Actions.Last();
                if (IsMouseMoveAction(lastAction))
                {
                    lastAction.UISource = AutomationObjectSource.Skip;
                }
            }
        }

        /// <summary>
        /// Returns null when newValue cannot be split, or when msg.message is none of the twelve
        /// button messages handled below; otherwise the returned group's Button is set.
        /// </summary>
        public static MouseActions Create(WIN32_MSG msg, string newValue)
        {
            MouseButton button = MouseButton.Left;
            ulong buttonValue = 0;
            int messageDown = 0;
            int messageUp = 0;

            // buttonValue is the flag for the chosen button. Clearing it with & ~ and setting it
            // with | gives the wParam before and after the press: with buttonValue 2 and wParam 3,
            // the cleared value is 1 and the set value stays 3.
            if (msg.message == _LBUTTONCLICK_
                || msg.message == WIN32Const.WM_LBUTTONDBLCLK
                || msg.message == WIN32Const.WM_LBUTTONDOWN
                || msg.message == WIN32Const.WM_LBUTTONUP)
            {
                button = MouseButton.Left;
                buttonValue = WIN32Const.MK_LBUTTON;
                messageDown = WIN32Const.WM_LBUTTONDOWN;
                messageUp = WIN32Const.WM_LBUTTONUP;
            }
            else if (msg.message == _MBUTTONCLICK_
                || msg.message == WIN32Const.WM_MBUTTONDBLCLK
                || msg.message == WIN32Const.WM_MBUTTONDOWN
                || msg.message == WIN32Const.WM_MBUTTONUP)
            {
                button = MouseButton.Middle;
                buttonValue = WIN32Const.MK_MBUTTON;
                messageDown = WIN32Const.WM_MBUTTONDOWN;
                messageUp = WIN32Const.WM_MBUTTONUP;
            }
            else if (msg.message == _RBUTTONCLICK_
                || msg.message == WIN32Const.WM_RBUTTONDBLCLK
                || msg.message == WIN32Const.WM_RBUTTONDOWN
                || msg.message == WIN32Const.WM_RBUTTONUP)
            {
                button = MouseButton.Right;
                buttonValue = WIN32Const.MK_RBUTTON;
                messageDown = WIN32Const.WM_RBUTTONDOWN;
                messageUp = WIN32Const.WM_RBUTTONUP;
            }

            // Only remainingMessage is used from the split. origMessage is rebuilt from msg for
            // each synthetic step, and the text after the separator is appended to each step
            // unchanged.
            string origMessage;
            string remainingMessage;
            if (!_SplitMouseMessage(newValue, out origMessage, out remainingMessage))
            {
                return null;
            }

            MouseActions result = null;
            // A custom click becomes four steps: a move with the flag cleared, a press with it
            // set, a release with it cleared, and a final move with it cleared.
            if (msg.message == _LBUTTONCLICK_
                || msg.message == _RBUTTONCLICK_
                || msg.message == _MBUTTONCLICK_)
            {
                origMessage = _BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam & ~buttonValue, msg.lParam);
                MouseAction movePreclickAction = new MouseAction(origMessage + remainingMessage);
                origMessage = _BuildMouseMessage(messageDown, msg.wParam | buttonValue, msg.lParam);
                MouseAction downAction = new MouseAction(origMessage + remainingMessage);

                result = new MouseClick(movePreclickAction, downAction);

                // GroupIt adds nothing and returns false when CanBeAdded rejects a step, and that
                // result is not checked here.
                result.GroupIt(new MouseAction(_BuildMouseMessage(messageUp, msg.wParam & ~buttonValue, msg.lParam) + remainingMessage));
                result.GroupIt(new MouseAction(_BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam & ~buttonValue, msg.lParam) + remainingMessage));
            }
            else if (msg.message == WIN32Const.WM_LBUTTONDOWN
                || msg.message == WIN32Const.WM_MBUTTONDOWN
                || msg.message == WIN32Const.WM_RBUTTONDOWN)
            {
                // A press becomes a move with the flag cleared, the press with it set, and a move
                // with the flag still set, leaving the button held.
                origMessage = _BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam & ~buttonValue, msg.lParam);
                MouseAction go1Action = new MouseAction(origMessage + remainingMessage);
                origMessage = _BuildMouseMessage(msg.message, msg.wParam | buttonValue, msg.lParam);
                MouseAction go2Action = new MouseAction(origMessage + remainingMessage);

                result = new MouseDown(go1Action, go2Action);

                result.GroupIt(new MouseAction(_BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam | buttonValue, msg.lParam) + remainingMessage));
            }
            else if (msg.message == WIN32Const.WM_LBUTTONUP
                || msg.message == WIN32Const.WM_MBUTTONUP
                || msg.message == WIN32Const.WM_RBUTTONUP)
            {
                // A release mirrors the press: a move with the flag set, the release with it
                // cleared, then a move with it cleared.
                origMessage = _BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam | buttonValue, msg.lParam);
                MouseAction goAction = new MouseAction(origMessage + remainingMessage);
                origMessage = _BuildMouseMessage(msg.message, msg.wParam & ~buttonValue, msg.lParam);
                MouseAction goOutAction = new MouseAction(origMessage + remainingMessage);

                result = new MouseUp(goAction, goOutAction);

                result.GroupIt(new MouseAction(_BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam & ~buttonValue, msg.lParam) + remainingMessage));
            }
            else if (msg.message == WIN32Const.WM_LBUTTONDBLCLK
                || msg.message == WIN32Const.WM_MBUTTONDBLCLK
                || msg.message == WIN32Const.WM_RBUTTONDBLCLK)
            {
                // A double click emits the recorded double-click message with the flag set, then
                // that button's release and a final move, both with the flag cleared. No separate
                // press message is emitted.
                origMessage = _BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam & ~buttonValue, msg.lParam);
                MouseAction goAction = new MouseAction(origMessage + remainingMessage);
                origMessage = _BuildMouseMessage(msg.message, msg.wParam | buttonValue, msg.lParam);
                MouseAction goOutAction = new MouseAction(origMessage + remainingMessage);

                result = new MouseDoubleClick(goAction, goOutAction);

                result.GroupIt(new MouseAction(_BuildMouseMessage(messageUp, msg.wParam & ~buttonValue, msg.lParam) + remainingMessage));
                result.GroupIt(new MouseAction(_BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam & ~buttonValue, msg.lParam) + remainingMessage));
            }

            if (result == null)
            {
                return result;
            }

            result.Button = button;
            return result;
        }

        /// <summary>
        /// Builds a single move from msg. buttonValue is zero, so &amp; ~buttonValue leaves wParam
        /// and any button flags it carries unchanged. Returns null when newValue cannot be split.
        /// </summary>
        public static MouseMove CreateMouseMove(WIN32_MSG msg, string newValue)
        {
            ulong buttonValue = 0;

            string origMessage;
            string remainingMessage;
            if (!_SplitMouseMessage(newValue, out origMessage, out remainingMessage))
            {
                return null;
            }

            origMessage = _BuildMouseMessage(WIN32Const.WM_MOUSEMOVE, msg.wParam & ~buttonValue, msg.lParam);
            return new MouseMove(origMessage + remainingMessage);
        }

        /// <summary>
        /// Splits at the first separator and keeps the separator with the message part, so "[7, 1,
        /// 2],xyz" gives "[7, 1, 2]," and "xyz". An index of -1 (no separator) or 0 (separator at
        /// the very start) fails and leaves both outputs empty.
        /// </summary>
        private static bool _SplitMouseMessage(string mouseMessage, out string winMessage, out string remainder)
        {
            winMessage = "";
            remainder = "";

            int index = mouseMessage.IndexOf(_SEPARATOR_);
            if (index <= 0)
            {
                return false;
            }

            winMessage = mouseMessage.Substring(0, index + _SEPARATOR_.Length);
            remainder = mouseMessage.Substring(index + _SEPARATOR_.Length);
            return true;
        }

        /// <summary>
        /// Produces the layout that the split expects, so (7, 1, 2) gives "[7, 1, 2],".
        /// </summary>
        private static string _BuildMouseMessage(int message, ulong w, ulong l)
        {
            return string.Format(_MOUSEMESSAGE_FORMAT_, message, w, l);
        }

        /// <summary>
        /// MouseAction has different NewValue but viewing them on user level is basically no difference
        /// </summary>
        public static bool IsMouseMoveAction(UserActionBase action)
        {
            var mouseAction = action as MouseAction;
            // The ", " after the number keeps a message number that only begins with the same
            // digits from matching. Actions that are not a MouseAction, including groups, return
            // false.
            if (mouseAction != null && mouseAction.NewValue.StartsWith($"[{WIN32Const.WM_MOUSEMOVE}, "))
                return true;
            return false;
        }

        public static bool IsMouseDownAction(UserActionBase action)
        {
            var mouseAction = action as MouseAction;
            // Only the left-button press message is recognized; middle and right presses return
            // false.
            if (mouseAction != null && mouseAction.NewValue.StartsWith($"[{WIN32Const.WM_LBUTTONDOWN}, "))
                return true;
            return false;
        }
    }
    
    /// <summary>
    /// Sequence of actions that indicates a mouse button click.
    /// </summary>
    public class MouseClick : MouseActions
    {
        public MouseClick()
        {
        }

        public MouseClick(UserActionBase first, UserActionBase second) : base(first, second)
        {
        }

        /// <summary>
        /// Other groups never serialize their UISource; a click writes it only when it has been set
        /// to Browser.
        /// </summary>
        protected override bool _ShouldSerializeUISource()
        {
            return UISource == AutomationObjectSource.Browser;
        }
    }

    /// <summary>
    /// Sequence of actions that indicates a mouse button press.
    /// </summary>
    public class MouseDown : MouseActions
    {
        public MouseDown()
        {
        }

        public MouseDown(UserActionBase first, UserActionBase second) : base(first, second)
        {
        }
    }

    /// <summary>
    /// Sequence of actions that indicates a mouse button release.
    /// </summary>
    public class MouseUp : MouseActions
    {
        public MouseUp()
        {
        }

        public MouseUp(UserActionBase first, UserActionBase second) : base(first, second)
        {
        }
    }

    /// <summary>
    /// Sequence of actions that indicates a mouse button double click.
    /// </summary>
    public class MouseDoubleClick : MouseActions
    {
        public MouseDoubleClick()
        {
        }

        public MouseDoubleClick(UserActionBase first, UserActionBase second) : base(first, second)
        {
        }
    }
}
