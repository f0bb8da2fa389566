// The file type's options (see its XAML): drop-downs of the options category whose data the host gives.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Autodesk.Inventor.Dialogs.FileDialog.Control
{
    public partial class FileDialogOptionsUserControl : UserControl
    {
        public FileDialogOptionsUserControl()
        {
            InitializeComponent();
        }

        internal FileDialogUI Owner { get; set; }

        internal FileDialogOptionsViewModel OptionsUCVM { get; private set; }

        /// <summary>Makes the options of the owner's dialog and asks the host for their data.</summary>
        internal void Initialize()
        {
            OptionsUCVM = new FileDialogOptionsViewModel(Owner.FileDialogData);
            DataContext = OptionsUCVM;
            GetAllOptionsDataForUI();
        }

        internal void GetAllOptionsDataForUI()
        {
            for (int id = 0; id < FileDialogOptionsViewModel.OptionCount; ++id)
            {
                OptionsUCVM.GetOptionsDataForUI(id);
            }
        }
    }

    /// <summary>The options: ids 0 to 10 of the options category (the ids that the dialog names), each with int values.</summary>
    internal class FileDialogOptionsViewModel
    {
        internal const int OptionCount = 11;
        private readonly FileDialogData _Data;

        public FileDialogOptionsViewModel(FileDialogData data)
        {
            _Data = data;
            for (int id = 0; id < OptionCount; ++id)
            {
                var option = new FileDialogDropDownCommon(data, FileDialogControlCategory.eOptionsControl, id, SelectorItemValueType.eInt) { Id = "Option_" + id };
                option.Visibility = System.Windows.Visibility.Collapsed;
                data.RegisterControl((int)FileDialogControlCategory.eOptionsControl, id, option.GetControlDataForUI);
                Options.Add(option);
            }
        }

        public ObservableCollection<FileDialogDropDownCommon> Options { get; } = new ObservableCollection<FileDialogDropDownCommon>();

        public void GetOptionsDataForUI(int optionCtrlId)
        {
            _Data.GetControlDataForUI((int)FileDialogControlCategory.eOptionsControl, optionCtrlId);
        }
    }
}
