/*
 * Keeps a horizontal-alignment combo box in step with an AnnotationToolViewModel that serves as
 * the DataContext. Alignment changes in the view model set the combo index. A user selection
 * writes the matching enum back to the model. Both switches use the same order: 0 Left, 1 Right, 2
 * Fit, 3 Center. Setting SelectedIndex from the model fires SelectionChanged, which writes the
 * same value back; the model's setter returns early on an equal value, so the round trip stops
 * there.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls;

/// <summary>
/// Interaction logic for AnnotationToolControlWpf.xaml
/// </summary>
public partial class AnnotationToolControlWpf : UserControl
{
    public AnnotationToolControlWpf()
    {
        this.InitializeComponent();
    }

    public AnnotationToolViewModel ViewModel
    {
        get => (AnnotationToolViewModel)this.DataContext;
        set
        {
            // Detaches from the previous model, so a replaced model no longer moves this combo
            // box.
            if (this.ViewModel != null)
                this.ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;
            this.DataContext = value;
            if (value != null)
                value.PropertyChanged += this.ViewModel_PropertyChanged;
        }
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "AnnotationHorizontalAlignment")
        {
            // An alignment value outside these four cases leaves the current selection unchanged.
            switch (this.ViewModel.AnnotationHorizontalAlignment)
            {
                case TextHorizontalAlignment.Left:
                    this.HorizontalAlignmentComboBox.SelectedIndex = 0;
                    break;
                case TextHorizontalAlignment.Right:
                    this.HorizontalAlignmentComboBox.SelectedIndex = 1;
                    break;
                case TextHorizontalAlignment.Fit:
                    this.HorizontalAlignmentComboBox.SelectedIndex = 2;
                    break;
                case TextHorizontalAlignment.Center:
                    this.HorizontalAlignmentComboBox.SelectedIndex = 3;
                    break;
            }
        }
    }

    private void HorizontalAlignmentComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Selection changes are ignored while no view model is attached.
        if (this.ViewModel == null)
            return;
        // An index of -1 (nothing selected) matches no case and leaves the model unchanged.
        switch (this.HorizontalAlignmentComboBox.SelectedIndex)
        {
            case 0:
                this.ViewModel.AnnotationHorizontalAlignment = TextHorizontalAlignment.Left;
                break;
            case 1:
                this.ViewModel.AnnotationHorizontalAlignment = TextHorizontalAlignment.Right;
                break;
            case 2:
                this.ViewModel.AnnotationHorizontalAlignment = TextHorizontalAlignment.Fit;
                break;
            case 3:
                this.ViewModel.AnnotationHorizontalAlignment = TextHorizontalAlignment.Center;
                break;
        }
    }
}
