using System.ComponentModel;

namespace AnyCADPropertyMappingTool
{
    /// <summary>
    /// Pairs a CAD format's display name with the full path of its mapping file;
    /// FileOperation.GetCADFormatItems sets both for each file it recognizes.
    /// </summary>
    public class CADFormatItem : INotifyPropertyChanged
    {
        public string CADFormat { get; set; } // Property
        public string CADFilePath { get; set; } //Property

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
