using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class AutoSaveBalloonData : INotifyPropertyChanged
    {
        /// <summary>
        /// Static field: every instance shares one file name, including the one created in
        /// Balloons.xaml. Only the instance whose setter ran raises PropertyChanged.
        /// </summary>
        static string m_AutoSaveFileName;

        // Standard implementation of INotifyPropertyChanged: these three are the only parts that you need.
        public event PropertyChangedEventHandler PropertyChanged;  // Add handlers with "+="
        protected void Notify(string propName)  // Just a helper.
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public string AutoSaveFileName
        {
            get
            { 
                return m_AutoSaveFileName; 
            }
            set
            {
                if (m_AutoSaveFileName == value) return;
                m_AutoSaveFileName = value;
                Notify("AutoSaveFileName");
            }
        }
    }
}
