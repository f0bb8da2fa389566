/*
 * Keeps an inspection plan's characteristics numbered and linked in list order: every change to
 * the collection, including the removal and the insertion of each drag move, reruns Renumber over
 * the whole list.
 */
using System.Collections.ObjectModel;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// An inspection plan: its characteristics in order, numbered from 1, each knowing its neighbours; a
    /// characteristic dragged onto another takes its place.
    /// </summary>
    public class InspectionPlanningViewModel : ObservableObject
    {
        private InspectionCharacteristic m_selectedCharacteristic;

        public InspectionPlanningViewModel()
        {
            Characteristics.CollectionChanged += (sender, e) => Renumber();
        }

        public ObservableCollection<InspectionCharacteristic> Characteristics { get; } = new ObservableCollection<InspectionCharacteristic>();

        public InspectionCharacteristic SelectedCharacteristic
        {
            get { return m_selectedCharacteristic; }
            set { Set(ref m_selectedCharacteristic, value); }
        }

        public void Reorder(InspectionCharacteristic characteristic, InspectionCharacteristic target)
        {
            // The selection moves only when the move succeeds; a drop off the list, on other data
            // or on itself leaves the plan and the selection as they were.
            if (ListMoves.MoveOnto(Characteristics, characteristic, target))
                SelectedCharacteristic = characteristic;
        }

        private void Renumber()
        {
            for (int i = 0; i < Characteristics.Count; i++)
            {
                var characteristic = Characteristics[i];
                // Example: with A, B, C, B gets Number 2, Previous A and Next C; A's Previous and
                // C's Next are null.
                characteristic.Number = i + 1;
                characteristic.Previous = i > 0 ? Characteristics[i - 1] : null;
                characteristic.Next = i < Characteristics.Count - 1 ? Characteristics[i + 1] : null;
            }
        }
    }
}
