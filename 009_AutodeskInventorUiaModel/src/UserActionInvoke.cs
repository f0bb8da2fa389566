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
    /// Represent the action of invoking UI elements, such as clicking button, Enter on edit box.
    /// </summary>
    public class UserActionInvoke : UserActionBase
    {
        /// <summary>
        /// Invokes count as user actions from the start, so _CoreValidate never runs for them.
        /// </summary>
        public UserActionInvoke()
        {
            TriggerSource = ActionTrigger.User;
        }

        /// <summary>
        /// An invoke carries no value, so two invokes on the same object are always the same
        /// action.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            return true;
        }
    }
}
