/*
 * Floating window for an rvec editor that builds its XAML content, runs the base window setup, and
 * returns its RVECPOPUP element as the floating control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel.FloatingRvec
{
    /// <summary>
    /// Interaction logic for FloatingRvecWindow.xaml
    /// </summary>

    public partial class FloatingRvecWindow : UIMWindow.UIMFloatingWindow
    {
        public FloatingRvecWindow()
        {
            this.InitializeComponent();
            this.InitializeBase();
        }

        public override UIMRvecControl FloatingControl()
        {
            return this.RVECPOPUP;
        }

   }
}
