using System.Windows;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Represent an action of toggle control that indicating a state or property. For example, change checked state of check box
    /// or select an item in a list box that may cancel selection automatically.
    /// </summary>
    public class UserActionToggle : UserActionBase
    {
        public UserActionToggle()
        {
        }

        /// <summary>
        /// NewValue is the toggle state as an integer.
        /// </summary>
        public UserActionToggle(int newValue)
        {
            this.NewValue = newValue;
        }

        public int NewValue { get; set; }

        public bool IsExpandCollapse { get; set; }

        /// <summary>
        /// The flag is written only when true.
        /// </summary>
        public bool ShouldSerializeIsExpandCollapse()
        {
            return this.IsExpandCollapse;
        }

        /// <summary>
        /// Toggles match only when they end in the same state.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            var o = obj as UserActionToggle;
            return o != null && this.NewValue == o.NewValue;
        }
    }
}
