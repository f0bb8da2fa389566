/*
 * Data context for the document properties dialog, holding the editable pairs and the commit and
 * cancel commands. Only replacing Pairs raises PropertyChanged. The commands are plain properties,
 * so changing them after bindings are made does not reach those bindings.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Selmevex.Core.Framework.Utility;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class DocumentPropertiesViewModel : INotifyPropertyChanged
    {
        ObservableCollection<NameValuePair> m_pairs;
        /// <summary>
        /// CallerMemberName supplies the calling member's name when no name is passed; the Pairs
        /// setter passes "Pairs" explicitly.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Adding, removing or replacing pairs in the collection is reported by
        /// ObservableCollection itself; this setter signals only that a whole new collection has
        /// been assigned.
        /// </summary>
        public ObservableCollection<NameValuePair> Pairs
        {
            get { return m_pairs; }
            set { m_pairs = value; this.RaisePropertyChanged("Pairs"); }
        }
        ICommand m_commitCommand;
        public ICommand CommitCommand
        {
            get
            {
                return m_commitCommand;
            }
            set
            {
                m_commitCommand = value;
            }
        }
        ICommand m_cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                return m_cancelCommand;
            }
            set
            {
                m_cancelCommand = value;
            }
        }
    }
}
