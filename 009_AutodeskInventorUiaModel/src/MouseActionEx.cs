/*
 * Extended mouse actions. MouseActionEx holds the button, modifier keys, target element path,
 * relative click position and a free value string, and one subclass exists for each kind of
 * action: down, up, click, double-click and move. Create maps a MouseState to the matching
 * subclass, so the concrete type carries the kind of action while the State property is hidden
 * from serialization. The DesignerSerializationVisibility attributes decide what gets written:
 * ElementPath is the content property and is serialized as content, while DisplayName and
 * DisplayText are for display only.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Markup;

namespace Autodesk.Inventor.UiaModel
{
    [ContentPropertyAttribute("ElementPath")]
    public class MouseActionEx : UserActionBase
    {
        /// <summary>
        /// Released is 0, so default(MouseState) means Released; Create handles all five named
        /// values.
        /// </summary>
        public enum MouseState
        {
            Released = 0,
            Pressed,
            Move,
            Click,
            DoubleClick,
        }

        /// <summary>
        /// Each alias has the value of its counterpart, for example TopLeft and LeftTop are both 2,
        /// so either name parses to the same position and ToString on such a value may give either
        /// name.
        /// </summary>
        public enum Position
        {
            Middle = 0,
            Left, LeftTop, Top, RightTop, Right, RightBottom, Bottom, LeftBottom,

            // The player's names of the same places.
            MiddleLeft = Left, TopLeft = LeftTop, TopCenter = Top, TopRight = RightTop,
            MiddleRight = Right, BottomRight = RightBottom, BottomCenter = Bottom, BottomLeft = LeftBottom
        }

        /// <summary>
        /// Create never sets this, so every instance keeps Click whatever its subclass; it is also
        /// not written out.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MouseState State { get; set; } = MouseState.Click;

        /// <summary>
        /// Starts empty and the constructors turn a null value into empty.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string NewValue { get; set; } = string.Empty;

        /// <summary>
        /// Get-only and created once per instance, so callers fill it in place through AddRange or
        /// Clear instead of replacing it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PathIdentifiers ElementPath { get; } = new PathIdentifiers();

        public MouseActionEx()
        {
        }

        /// <summary>
        /// Copies the identifiers into this instance's own list, but the PathIdentifier objects
        /// themselves are shared with the caller; a null list leaves the path empty.
        /// </summary>
        public MouseActionEx(MouseButton button, ModifierKeys modifierKeys = ModifierKeys.None, PathIdentifiers pathIdentifiers = null, Position mousePostion = Position.Middle)
            : this()
        {
            Button = button;
            Modifier = modifierKeys;
            MousePosition = mousePostion;
            if (pathIdentifiers is not null)
            {
                ElementPath.AddRange(pathIdentifiers);
            }
        }

        /// <summary>
        /// Runs the button constructor first and then stores the value, with null mapped to the
        /// empty string.
        /// </summary>
        public MouseActionEx(string newValue, MouseButton button, ModifierKeys modifierKeys, PathIdentifiers pathIdentifiers, Position mousePostion = Position.Middle)
            : this(button, modifierKeys, pathIdentifiers, mousePostion)
        {
            NewValue = newValue ?? string.Empty;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayName
        {
            get { return this.GetType().Name; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayText
        {
            get
            {
                // For display only, for example "Button:Left, Automation ID:..., Name:...,
                // NewValue:..." with the current field values.
                return $"Button:{Button}, Automation ID:{AutomationId}, Name:{Name}, NewValue:{NewValue}";
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MouseButton Button { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ModifierKeys Modifier { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Position MousePosition { get; set; } = Position.Middle;

        /// <summary>
        /// Reports no two extended mouse actions as the same value, not even identical ones or an
        /// instance compared with itself.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            return false;
        }

        /// <summary>
        /// Copies the identity fields, source, PDB, value, button and modifier keys, then replaces
        /// the path. MousePosition and State are not copied, so they keep this instance's values.
        /// </summary>
        public void CopyBaseFrom(MouseActionEx action)
        {
            AutomationId = action.AutomationId;
            ClassName = action.ClassName;
            Name = action.Name;
            Framework = action.Framework;
            IsEnabled = action.IsEnabled;
            HasKeyboardFocus = action.HasKeyboardFocus;
            LocalizedControlType = action.LocalizedControlType;

            // copy UIAMouseEventAnchor.cs part member
            UISource = action.UISource;
            PDB = action.PDB;
            NewValue = action.NewValue;
            Button = action.Button;
            Modifier = action.Modifier;

            // Clearing first means the path is replaced rather than appended to.
            ElementPath.Clear();
            ElementPath.AddRange(action.ElementPath);
        }

        /// <summary>
        /// Example: Create(MouseButton.Right, MouseState.DoubleClick) returns a MouseDoubleClickEx
        /// with Button Right, no modifiers, an empty NewValue, an empty path and the Middle
        /// position. For Move, the button and keys arguments are dropped.
        /// </summary>
        public static MouseActionEx Create(MouseButton button, MouseState state, ModifierKeys keys = ModifierKeys.None, string value = "", PathIdentifiers pathIdentifiers = null, Position mousePosition = Position.Middle)
        {
            MouseActionEx mause;
            if (state == MouseState.Pressed)
            {
                mause = new MouseDownEx(value, button, keys, pathIdentifiers, mousePosition);
            }
            else if (state == MouseState.Released)
            {
                mause = new MouseUpEx(value, button, keys, pathIdentifiers, mousePosition);
            }
            else if (state == MouseState.Click)
            {
                mause = new MouseClickEx(value, button, keys, pathIdentifiers, mousePosition);
            }
            else if (state == MouseState.DoubleClick)
            {
                mause = new MouseDoubleClickEx(value, button, keys, pathIdentifiers, mousePosition);
            }
            else if (state == MouseState.Move)
            {
                mause = new MouseMoveEx(value, pathIdentifiers, mousePosition);
            }
            else
            {
                // Reached only when a MouseState value outside the five named members is passed,
                // giving a plain MouseActionEx.
                mause = new MouseActionEx(value, button, keys, pathIdentifiers, mousePosition);
            }

            return mause;
        }

        /// <summary>
        /// Disable this property from serializing.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeMousePosition()
        {
            // Middle is the default, so the position is written only when it differs, for example
            // TopLeft.
            return MousePosition != Position.Middle;
        }
    }

    /// <summary>
    /// The subclasses add no members; they differ only by type and use Left as the default button.
    /// </summary>
    public class MouseUpEx : MouseActionEx
    {
        public MouseUpEx()
            : base()
        {
        }

        public MouseUpEx(MouseButton button = MouseButton.Left)
            : base(button)
        {
        }

        public MouseUpEx(string newValue, MouseButton button = MouseButton.Left, ModifierKeys modifierKeys = ModifierKeys.None, PathIdentifiers pathIdentifiers = null, Position mousePostion = Position.Middle)
            : base(newValue, button, modifierKeys, pathIdentifiers, mousePostion)
        {
        }
    }

    public class MouseDownEx : MouseActionEx
    {
        public MouseDownEx()
            : base()
        {
        }

        public MouseDownEx(MouseButton button = MouseButton.Left)
            : base(button)
        {
        }

        public MouseDownEx(string newValue, MouseButton button = MouseButton.Left, ModifierKeys modifierKeys = ModifierKeys.None, PathIdentifiers pathIdentifiers = null, Position mousePostion = Position.Middle)
            : base(newValue, button, modifierKeys, pathIdentifiers, mousePostion)
        {
        }
    }

    public class MouseClickEx : MouseActionEx
    {
        public MouseClickEx()
            : base()
        {
        }

        public MouseClickEx(MouseButton button = MouseButton.Left)
            : base(button)
        {
        }

        public MouseClickEx(string newValue, MouseButton button = MouseButton.Left, ModifierKeys modifierKeys = ModifierKeys.None, PathIdentifiers pathIdentifiers = null, Position mousePostion = Position.Middle)
            : base(newValue, button, modifierKeys, pathIdentifiers, mousePostion)
        {
        }
    }

    public class MouseDoubleClickEx : MouseActionEx
    {
        public MouseDoubleClickEx()
            : base()
        {
        }

        public MouseDoubleClickEx(MouseButton button = MouseButton.Left)
            : base(button)
        {
        }

        public MouseDoubleClickEx(string newValue, MouseButton button = MouseButton.Left, ModifierKeys modifierKeys = ModifierKeys.None, PathIdentifiers pathIdentifiers = null, Position mousePostion = Position.Middle)
            : base(newValue, button, modifierKeys, pathIdentifiers, mousePostion)
        {
        }
    }

    public class MouseMoveEx : MouseActionEx
    {
        public MouseMoveEx()
            : base()
        {
        }

        /// <summary>
        /// Button and modifier keys are fixed to Left and None, so only the value, path and
        /// position vary.
        /// </summary>
        public MouseMoveEx(string newValue, PathIdentifiers pathIdentifiers = null, Position mousePostion = Position.Middle)
            : base(newValue, MouseButton.Left, ModifierKeys.None, pathIdentifiers, mousePostion)
        {
        }
    }
}
