/*
 * Code-behind for a user control whose whole appearance is defined in its XAML; it adds no logic.
 */
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for WarningIcon.xaml
    /// </summary>
    public partial class WarningIcon : UserControl
    {
        public WarningIcon()
        {
            InitializeComponent();
        }
    }
}
