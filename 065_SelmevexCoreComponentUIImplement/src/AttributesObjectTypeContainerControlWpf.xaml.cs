/*
 * Container control that gives one AttributeViewModel to two child attribute controls.
 */
using System.Windows.Controls;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for AttributesObjectTypeContainerControlWpf.xaml
    /// </summary>
    public partial class AttributesObjectTypeContainerControlWpf : UserControl
    {
        public AttributesObjectTypeContainerControlWpf()
        {
            this.InitializeComponent();
        }

        public AttributeViewModel ViewModel 
        { 
            // The getter reads only from ViewDelete. The setter gives the same instance to
            // ViewField and ViewDelete, so both children work on one model.
            get=>ViewDelete.ViewModel;
            set
            {
                ViewField.ViewModel = value;
                ViewDelete.ViewModel = value;
            } 
        }


    }
}
