/*
 * Loads a XAML resource dictionary of balloons; clicking the auto-save balloon runs AppFileSaveCmd
 * through ContentUtil.RibbonTerm.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Threading;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class BalloonsDictionary : ResourceDictionary
    {
        public BalloonsDictionary ()
        {
            InitializeComponent();
        }

        private void AutoSaveBalloonClicked(object sender, RoutedEventArgs e)
        {
			ContentUtil.RibbonTerm.ExecuteCommand("AppFileSaveCmd");
        }
    }
}
