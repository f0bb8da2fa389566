using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Base class for those UI actions recognized in UiaRecorder.
    /// </summary>
    [ContentProperty("Id")]
    public abstract class UserActionBase : AutomationObject
    {
        /// <summary>
        /// It should be directely used only through the TriggerSource property.
        /// </summary>
        private ActionTrigger _TriggerSource;

        /// <summary>
        /// Determines if the action has the same value as obj.
        /// Derived classes must compare their specific values defined in their property NewValue.
        /// Return true if all needed properties have the same values.
        /// </summary>
        protected abstract bool _IsSameValue(UserActionBase obj);

        /// <summary>
        /// Set once when the action object is created; hidden from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime BirthTime { get; } = DateTime.Now;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UserActionBase() : base(null)
        {
        }

        /// <summary>
        /// Indicates which component generated this action. 
        /// The corresponding caption will be recorded for UI playback.
        /// </summary>
        public ActionTrigger TriggerSource
        {
            get
            {
                // Undetermined acts as "not yet computed": the first read runs _CoreValidate,
                // which must assign a value, or every read recomputes.
                if (_TriggerSource == ActionTrigger.Undetermined)
                {
                    _CoreValidate();
                }
                return _TriggerSource;
            }
            set { _TriggerSource = value; }
        }

        /// <summary>
        /// This function is to determine the value of TriggerSource.
        /// The result will impact the serialization to some extent.
        /// </summary>
        protected virtual void _CoreValidate()
        {
            // An external decision takes precedence; when it reports handled, TriggerSource is
            // expected to be set already.
            if (UiaInterface.DetermineTrigger(this))
            {
                return;
            }

            // An element with neither AutomationId nor Name cannot be found again on replay, so it
            // is treated as program-driven.
            if (string.IsNullOrEmpty(this.AutomationId) && string.IsNullOrEmpty(this.Name))
            {
                this.TriggerSource = ActionTrigger.Program;
                return;
            }

            // Only an enabled element that holds keyboard focus counts as user input; anything
            // else is assumed to be changed by the program.
            if (!this.IsEnabled || !this.HasKeyboardFocus)
            {
                this.TriggerSource = ActionTrigger.Program;
                return;
            }

            this.TriggerSource = ActionTrigger.User;
        }

        /// <summary>
        /// Determine if the object represents the same action as this object
        /// </summary>
        public bool IsSameAction(UserActionBase obj)
        {
            // Type is checked first so _IsSameValue implementations may assume obj is their own
            // type; obj must not be null.
            return this.GetType().Equals(obj.GetType())
                && this._IsSameObject(obj)
                && this._IsSameValue(obj);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PDB { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RecordAlways { get; set; }
    }
}
