/*
 * Models a text label that can be made active inside its container. The active state maps to
 * IsSelected, which raises a change notification. The currently selected text is fetched on demand
 * by raising a model event to the hosting UI.
 */
using Autodesk.UIModel.Events;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMText")]
    public class UIMText : UIMLabel
    {
        public const string IsSelectedPropertyName = "IsSelected";
        private bool _IsSelected;

        public UIMText()
            :
            base()
        {
            // Marks the item so its container may activate it; SetIsActive then sets IsSelected.
            IsActivatableInContainer = true;
        }

        /// <summary>
        /// Auto generated code. Please see base class's comment
        /// </summary>
        public override UIMItem CopyConstructor()
        {
            return new UIMText();
        }

        public override void SetIsActive(bool bActive)
        {
            IsSelected = bActive;
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    _NotifyPropertyChanged(IsSelectedPropertyName);
                }
            }
        }

        /// <summary>
        /// Each read asks the host UI currently showing the item for its selection. The value comes
        /// back through the event args. If no handler fills it in, the result is whatever the args
        /// hold by default.
        /// </summary>
        public string SelectionText
        {
            get
            {
                EditorGetSelectionTextEventArgs data = new EditorGetSelectionTextEventArgs();
                data.UIType = ActiveUIType;
                fire_ModelEvent(data);
                return data.SelectionText;
            }
        }
    }
}
