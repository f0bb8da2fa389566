/*
 * Code-behind for the mapping editor. It passes the command-line language and format to
 * MainWindowViewModel and loads the chosen mapping file into InitialProperties through XmlParser.
 * On save it writes ModifiedProperties back to the file. Closing, switching format and the Save
 * button all go through PromptSave or SaveFile, and the window position is restored from and
 * stored to user settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AnyCADPropertyMappingTool.Properties;
using System.ComponentModel;
using System.Collections.Generic;
using Application = System.Windows.Application;

namespace AnyCADPropertyMappingTool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        MainWindowViewModel viewModel = new MainWindowViewModel();
        public MainWindow(CommandLineParameter commandLineParameter)
        {
            viewModel.InitializeLanguage(commandLineParameter.Language);
            // When InitializeCADFormats returns true, the view model's current FileName is loaded
            // before the window is built; otherwise the folder path is cleared.
            if (viewModel.InitializeCADFormats(commandLineParameter.Format))
            {
                LoadFile();
            }
            else
            {
                viewModel.FolderPath = string.Empty;
            }
            // DataContext is set before InitializeComponent so the XAML bindings find the view
            // model as the elements are created. SetPosition runs last because it reads the Height
            // and Width that the XAML sets.
            DataContext = viewModel;
            InitializeComponent();
            SetPosition();
        }

        private void SaveFile()
        {
            if (viewModel.FileName == null)
                return;

            bool saved = XmlParser.Save(viewModel.FileName, viewModel.ModifiedProperties);
            // CopyProperties(false) runs even when Save fails; the error message naming the file
            // is shown only after it.
            viewModel.CopyProperties(false);
            if (!saved)
            {
                MessageBox.Show(String.Format(Application.Current.FindResource("SaveFileErrorMessage").ToString(), viewModel.FileName),
                    Application.Current.FindResource("SaveFileErrorTitle").ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            base.OnClosing(args);
            // Moving focus to the Save button makes a text box that is being edited lose focus, so
            // its text can be committed before PromptSave checks IsDirty.
            SaveButton.Focus();
            PromptSave();
            SavePostion();
        }

        private void PromptSave()
        {
            if (viewModel.FileName == null)
                return;

            // Closing is never cancelled here; answering No continues without writing the file.
            if (viewModel.IsDirty())
            {
                if (MessageBox.Show(Application.Current.FindResource("SaveFileMessage").ToString(),
                Application.Current.FindResource("SaveFileTitle").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    SaveFile();
                }
            }
        }

        private void LoadFile()
        {
            // CopyProperties(true) runs even after a failed load, when InitialProperties may be
            // empty or partly filled.
            bool loaded = XmlParser.Load(viewModel.FileName, viewModel.InitialProperties);
            viewModel.CopyProperties(true);
            if (!loaded)
            {
                MessageBox.Show(String.Format(Application.Current.FindResource("OpenFileErrorMessage").ToString(), viewModel.FileName),
                    Application.Current.FindResource("OpenFileErrorTitle").ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CADFormatComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // PromptSave has to run before FileName changes, because SaveFile writes to the file
            // that was being edited.
            PromptSave();
            if (viewModel.SelectedCADFormatItem == null)
                return;
            viewModel.FileName = viewModel.SelectedCADFormatItem.CADFilePath;
            LoadFile();
        }

        private void AnyCADPropertyTextLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox == null)
                return;
            foreach (PropertyItem propertyItem in viewModel.ModifiedProperties)
            {
                // The row is found through the TextBox Tag, which holds the InventorProperty key;
                // only the first matching row is updated.
                if (propertyItem.InventorProperty.Equals(textbox.Tag))
                {
                    // Any character of SeparatorString splits the text, and each piece is trimmed
                    // with blanks dropped. For example, if ';' is a separator, " A ; ;B" becomes
                    // [A, B].
                    string[] properties = textbox.Text.Split(Properties.Resources.SeparatorString.ToCharArray());
                    List<string> new_props = new List<string>();
                    foreach (string prop in properties)
                    {
                        string s_prop = prop.Trim();
                        if (s_prop.Equals(String.Empty))
                            continue;
                        new_props.Add(s_prop);
                    }
                    propertyItem.FillAnyCADProperty(new_props);
                    break;
                }
            }
        }

        private void HelpButtonClicked(object sender, RoutedEventArgs e)
        {
            viewModel.InvokeHelp();
        }

        private void SaveButtonClicked(object sender, RoutedEventArgs e)
        {
            SaveFile();
            Close();
        }

        private void CancelButtonClicked(object sender, RoutedEventArgs e)
        {
            // This runs before Close, so the PromptSave inside OnClosing sees the state that
            // CopyProperties(true) leaves.
            viewModel.CopyProperties(true);
            Close();
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                viewModel.InvokeHelp();
            }
        }

        private void FolderButtonClicked(object sender, RoutedEventArgs e)
        {
            viewModel.SelectFolderPath();
        }

        private void SetPosition()
        {
            double originalTop = Settings.Default.Top;
            double originalLeft = Settings.Default.Left;
            // The saved position is pulled back only when the window's centre would pass the
            // bottom or right edge of the virtual screen. For example, Height 400, screen height
            // 1080 and saved Top 900 give 900 + 200 > 1080, so Top becomes 680; negative results
            // are then clamped to 0.
            if (originalTop + Height / 2 > SystemParameters.VirtualScreenHeight)
            {
                originalTop = SystemParameters.VirtualScreenHeight - this.Height;
            }
            if (originalLeft + Width / 2 > SystemParameters.VirtualScreenWidth)
            {
                originalLeft = SystemParameters.VirtualScreenWidth - this.Width;
            }

            if (originalTop < 0)
                originalTop = 0;
            if (originalLeft < 0)
                originalLeft = 0;
            this.Top = originalTop;
            this.Left = originalLeft;
        }

        private void SavePostion()
        {
            Settings.Default.Top = this.Top;
            Settings.Default.Left = this.Left;
            Settings.Default.Save();
        }
    }
}
