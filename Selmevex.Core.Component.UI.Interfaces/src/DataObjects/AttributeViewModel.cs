using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The attributes of the selected objects of one object type, a row a field. An edited row becomes the selected
    /// field and marks the model changed; Apply hands the changes to the owner (Applied), then takes the values as
    /// shown and drops the deleted rows, keeping the grid's scroll position. The host that shows the model sets
    /// CloseCommand.
    /// </summary>
    public class AttributeViewModel : ObservableObject
    {
        private string m_selectedFieldName;
        private int m_topDisplayedRowIndex;
        private bool m_hasChanges;

        public AttributeViewModel(Guid objectTypeId, string objectTypeDisplayName)
        {
            ObjectTypeId = objectTypeId;
            ObjectTypeDisplayName = objectTypeDisplayName;
            EditorRows.CollectionChanged += EditorRowsChanged;
            ApplyCommand = new DumbCommand(Apply);
        }

        /// <summary>Raised by Apply before the rows take their new values, with the modified and deleted rows marked.</summary>
        public event EventHandler Applied;

        public Guid ObjectTypeId { get; }
        public string ObjectTypeDisplayName { get; }
        public ObservableCollection<AttributeEditorRow> EditorRows { get; } = new ObservableCollection<AttributeEditorRow>();

        public ICommand ApplyCommand { get; }
        public ICommand CloseCommand { get; set; }

        /// <summary>Set by the grid: stores its scroll position in TopDisplayedRowIndex.</summary>
        public Action PreserveScrollInfo { get; set; }

        public string SelectedFieldName
        {
            get { return m_selectedFieldName; }
            set { Set(ref m_selectedFieldName, value); }
        }

        /// <summary>The first row the grid shows; setting it scrolls the grid.</summary>
        public int TopDisplayedRowIndex
        {
            get { return m_topDisplayedRowIndex; }
            set
            {
                m_topDisplayedRowIndex = value;
                RaisePropertyChanged(nameof(TopDisplayedRowIndex));
            }
        }

        public bool HasChanges
        {
            get { return m_hasChanges; }
            private set { Set(ref m_hasChanges, value); }
        }

        public void Apply()
        {
            PreserveScrollInfo?.Invoke();
            int top = TopDisplayedRowIndex;
            Applied?.Invoke(this, EventArgs.Empty);
            foreach (var row in EditorRows.Where(r => r.IsDeleted).ToList())
                EditorRows.Remove(row);
            foreach (var row in EditorRows)
            {
                row.OriginalValue = row.Value;
                row.IsModified = false;
            }
            HasChanges = false;
            TopDisplayedRowIndex = Math.Min(top, Math.Max(EditorRows.Count - 1, 0));
        }

        private void EditorRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (AttributeEditorRow row in e.NewItems)
                    row.PropertyChanged += RowChanged;
            }
            if (e.OldItems != null)
            {
                foreach (AttributeEditorRow row in e.OldItems)
                    row.PropertyChanged -= RowChanged;
            }
        }

        private void RowChanged(object sender, PropertyChangedEventArgs e)
        {
            var row = (AttributeEditorRow)sender;
            if (e.PropertyName == nameof(AttributeEditorRow.Value) || e.PropertyName == nameof(AttributeEditorRow.IsDeleted))
                SelectedFieldName = row.FieldName;
            if (e.PropertyName == nameof(AttributeEditorRow.IsModified) || e.PropertyName == nameof(AttributeEditorRow.IsDeleted))
                HasChanges = EditorRows.Any(r => r.IsModified || r.IsDeleted);
        }
    }
}
