// Stand-in for DevExpress WPF editors: the track bar, here a WPF slider; with range style settings the thumb moves the
// nearer end of the selection. EditValueChanged follows every change of the value or the selection.
namespace DevExpress.Xpf.Editors
{
    using System.Windows;
    using System.Windows.Controls;

    public class TrackBarEdit : Slider
    {
        private TrackBarStyleSettings m_styleSettings;
        private bool m_moving;

        public TrackBarEdit()
        {
            SelectionStart = Minimum;
            SelectionEnd = Minimum;
        }

        public event EditValueChangedEventHandler EditValueChanged;

        public TrackBarStyleSettings StyleSettings
        {
            get { return m_styleSettings; }
            set
            {
                m_styleSettings = value;
                IsSelectionRangeEnabled = value is TrackBarRangeStyleSettings;
            }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            if (m_moving)
                return;
            if (IsSelectionRangeEnabled)
            {
                m_moving = true;
                if (System.Math.Abs(newValue - SelectionStart) <= System.Math.Abs(newValue - SelectionEnd))
                    SelectionStart = newValue;
                else
                    SelectionEnd = newValue;
                m_moving = false;
            }
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A selection end set from outside is a new edit value too.
            if (!m_moving && IsSelectionRangeEnabled && (e.Property == SelectionStartProperty || e.Property == SelectionEndProperty))
                EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(e.OldValue, e.NewValue));
        }
    }
}
