/*
 * Holds whether the header editor is shown and derives the code editor's grid placement from it,
 * raising change notifications so bound views refresh.
 */
using System.ComponentModel;

namespace iLogic.Controls
{
    // Provides bindable properties for the syntax editor control.
    internal class SyntaxEditorControlViewModel : INotifyPropertyChanged
    {
        private bool _headerEditorVisible;

        // Header editor when visible is shown above the main code editor
        public bool HeaderEditorIsVisible
        {
            get => _headerEditorVisible; set
            {
                _headerEditorVisible = value;
                OnPropertyChanged("HeaderEditorIsVisible");
                // The two grid properties are computed from this flag and have no setters, so they
                // are announced here or bindings would keep their old values.
                OnPropertyChanged("CodeEditorGridRow");
                OnPropertyChanged("CodeEditorGridRowSpan");
            }
        }

        public bool LineNumberVisible { get; set; } = true;

        #region Bindable Property

        /// <summary>
        /// Visible header gives row 2 with span 1; hidden gives row 0 with span 3, filling all
        /// three rows.
        /// </summary>
        public int CodeEditorGridRow { get { return HeaderEditorIsVisible ? 2 : 0; } }
        public int CodeEditorGridRowSpan { get { return HeaderEditorIsVisible ? 1 : 3; } }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public SyntaxEditorControlViewModel()
        {
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
