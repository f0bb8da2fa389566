using Autodesk.iLogic.CommonUI.UI;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace iLogic
{
    /// <summary>
    /// Dialog to ask user what to do with code snippets in a
    /// deleted Category.
    /// </summary>
    [DesignerGenerated()]
    internal partial class CategoryDeleteDialog
        : CommonForm
    {

        /// <summary>
        /// Result is read from DialogResult and the delete and move radio buttons; neither is
        /// checked by default here.
        /// </summary>
        public CategoryDeleteDialog()
        {
            InitializeComponent();
        }
    }
}
