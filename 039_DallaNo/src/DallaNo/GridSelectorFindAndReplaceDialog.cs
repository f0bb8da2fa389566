#region Includes

using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms; 


#endregion

namespace DallaNo
{
    /// <summary>
    /// Find and replace dialog that passes each action to a TreeListBlockSelector, which does the
    /// search in the grid.
    /// </summary>
    public class GridSelectorFindAndReplaceDialog : FindAndReplaceDialog
    {
        #region Private Fields

        private TreeListBlockSelector m_driverGridSelector;

        #endregion

        #region Member functions not within regions

        // Note. If Find & Replace dialog needs to change ownership for some reason - just recreate dialog each time with required owner.
        public GridSelectorFindAndReplaceDialog(Form owner,
            TreeListBlockSelector driver,
            bool replace,
            string searchText,
            bool     matchCase,
            bool     directionDown) 
            :base(owner,replace, searchText,matchCase,directionDown)
        {
            InitializeComponent();
            
            // The main form will provide needed iconography.
            Icon = owner.Icon;

            m_driverGridSelector = driver;

            // Uses the grid's font so the dialog text matches the grid.
            Font = driver.Font;
        }

        /// <summary>
        /// Lets one open dialog switch to another grid without being created again.
        /// </summary>
        public void ChangeDriver(TreeListBlockSelector driver)
        {
            m_driverGridSelector = driver;
        }

        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.Container components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridSelectorFindAndReplaceDialog));
            SuspendLayout();
            // 
            // GridSelectorFindAndReplaceDialog
            // 
            string keepReplaceDlgCaption = Text;
            resources.ApplyResources(this, "$this");
            if(IsReplaceDialog == false)
                Text = keepReplaceDlgCaption;
            Name = "GridSelectorFindAndReplaceDialog";
            StatusComboSearchVisible = true;
            ResumeLayout(false);
            PerformLayout();
            TopMost = false;
        }

        #endregion

        protected override void OnFindButtonClick()
        {
            m_driverGridSelector.OnFind(
                SearchText,
                MatchCase,
                SearchDirectionDown);

            // NOTE. This dialog is NOT modal, so it must not call DialogResult,
            // because this code is executed not only when Find button is pressed.
        }
        
        protected override void OnReplaceButtonClick()
        {
            m_driverGridSelector.OnReplace(
                SearchText,
                MatchCase,
                SearchDirectionDown,
                ReplaceText);
        }
        
        /// <summary>
        /// Replace all takes no direction, since every match is processed.
        /// </summary>
        protected override void OnReplaceAllButtonClick()
        {
            m_driverGridSelector.OnReplaceAll(
                SearchText,
                MatchCase,
                ReplaceText);
        }
    }
}
