using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.CompilerServices;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Listview selection changed events may contain Select or Deselect.
    /// </summary>
    public enum SelectionType
    {
        Select,
        Deselect,
        // The player's spellings: Ordinary, Click and LEFT select, RemoveFrom deselects.
        Ordinary = Select,
        Click = Select,
        LEFT = Select,
        RemoveFrom = Deselect,
        AddTo = 2,
    }

    /// <summary>
    /// Represent the action of selecting an element, such as table row of inventor parameter.
    /// </summary>
    public class UserActionSelection : UserActionBase
    {
        public UserActionSelection()
        {
            // Select is the default for deserialized actions.
            SelectionType = SelectionType.Select;
        }

        public UserActionSelection(SelectionType type)
        {
            SelectionType = type;
        }

        public SelectionType SelectionType { get; set; }

        /// <summary>
        /// Two selections match when both are selections of the same type.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            UserActionSelection o = obj as UserActionSelection;
            return (o != null && o.SelectionType == this.SelectionType);
        }
    }

    /// <summary>
    /// Detect selections in the graphic windows. These would yield optional comments.
    /// </summary>
    public class UserActionSceneViewSelection : UserActionSelection
    {
        /// <summary>
        /// The parameterless constructor leaves TriggerSource unset, unlike the one taking a type.
        /// </summary>
        public UserActionSceneViewSelection()
        {
        }

        public UserActionSceneViewSelection(SelectionType type) : base(type)
        {
            // Scene view selections with a type are marked as comments rather than user actions.
            TriggerSource = ActionTrigger.Comment;
        }
    }
}
