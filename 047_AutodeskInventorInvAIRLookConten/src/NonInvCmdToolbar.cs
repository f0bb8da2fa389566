/*
 * A toolbar not tied to an Inventor command, whose buttons act as bit flags. Setup finds its
 * ToolBarSource in Module.ToolbarResources under ToolbarSourceKey and points every button at one
 * shared ICommand. That command forwards clicks to ContentUtil.ToolbarTerm by toolbar name and
 * button Id. ToolbarCheckState packs the checked buttons' CommandParameter values into one mask,
 * and unpacks a mask back into checked states. After a click or a mask change, the button whose
 * parameter is the eClear filter state is enabled only while some flag is set, and its image
 * switches to match.
 */
using System;
using System.Linq;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using System.Windows.Input;


namespace Autodesk.Inventor.InvAIRLookContent
{
    //////////////////////////////////////////////////////////////////////////////
    /// \brief A toolbar that does not belong to any Inventor command
    /// 
    class NonInvCmdToolbar : InvToolbar
    {
        #region Methodss
        ///////////////////////////////////////////////////////////////////////
        public NonInvCmdToolbar(string name)
            : base(name, false)
        {

        }


        ///////////////////////////////////////////////////////////////////////
        public override void Setup()
        {
            _SetToolbarHandler();
        }

        ///////////////////////////////////////////////////////////////////////
        /// \brief Reset the command of each commandItem in the toolbar.
        ///
        private void _SetToolbarHandler()
        {
            // Without both a name and a source key there is nothing to look up, so the buttons
            // keep their current handlers.
            if (Name == null || ToolbarSourceKey == null)
            {
                return;
            }

            // One command instance is shared by all buttons; Execute tells them apart by the item
            // passed as its parameter.
            ToolbarCommand TBCmd = new ToolbarCommand(this);

            Object o = Module.ToolbarResources[ToolbarSourceKey];
            ToolBarSource toolBar = o as ToolBarSource;

            if (toolBar == null)
            {
                return;
            }

            // Each item is cast to RibbonCommandItem, so every item in the source must be a
            // command item.
            foreach(RibbonItem item in toolBar.Items)
            {
                ((RibbonCommandItem)item).CommandHandler = TBCmd;
            }

        }



        #endregion

        #region Properties
        /// <summary>
        /// The getter ORs the CommandParameter values of checked items. With parameters 1, 2 and 4
        /// and the first and last checked, it returns 5. It returns 0 when the source is missing or
        /// nothing is checked.
        /// </summary>
        public uint ToolbarCheckState
        { 
            get
            {
                Object o = Module.ToolbarResources[ToolbarSourceKey];
                ToolBarSource toolBar = o as ToolBarSource;

                if (toolBar == null)
                {
                    return 0x00;
                }

                uint nCheck = 0x00;
                uint nState;

                foreach (RibbonCommandItem item in toolBar.Items)
                {
                    if (item.IsChecked)
                    {
                        nState = Convert.ToUInt32(item.CommandParameter);
                        nCheck |= nState;
                    }
                }

                return nCheck;
            }
            set
            {
                // update button status
                Object o = Module.ToolbarResources[ToolbarSourceKey];
                ToolBarSource toolBar = o as ToolBarSource;

                if (toolBar == null)
                {
                    return;
                }

                foreach (RibbonCommandItem item in toolBar.Items)
                {
                    uint cmd = Convert.ToUInt32(item.CommandParameter);
                    uint result = value & cmd;
                    // A button counts as checked when its parameter shares any bit with value.
                    // Setting 5 checks the 1 and 4 buttons and unchecks the 2 button.
                    item.IsChecked = (result != 0);
                }
                // Keeps the clear button in step with the check states just written.
                UpdateClearFilterButtonState();
            }
        }

        public void UpdateClearFilterButtonState()
        {
            Object o = Module.ToolbarResources[ToolbarSourceKey];
            ToolBarSource toolBar = o as ToolBarSource;

            if (toolBar == null)
            {
                return;
            }

            // Finds the first button whose CommandParameter is FilterToolbarCheckState.eClear. If
            // there is none, nothing changes.
            RibbonItem ClearedFilterBtn = toolBar.Items.FirstOrDefault<RibbonItem>(x => (InvToolbarManager.FilterToolbarCheckState)((RibbonCommandItem)x).CommandParameter == InvToolbarManager.FilterToolbarCheckState.eClear);

            if (ClearedFilterBtn != null)
            {
                // Enabled only while the mask is nonzero, meaning at least one button with a
                // nonzero parameter is checked.
                ClearedFilterBtn.IsEnabled = ToolbarCheckState != 0x0;
                // When enabled, the button uses the shared "SearchToolBarRemoveFilterItem" image
                // name. When disabled, it uses the name stored under its own Id.
                string strResId = ClearedFilterBtn.IsEnabled ? Module.ToolbarResDict["SearchToolBarRemoveFilterItem"] as string : Module.ToolbarResDict[ClearedFilterBtn.Id] as string;
                ClearedFilterBtn.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(InvToolbarManager.GetToolbarImagePath() + strResId, UriKind.RelativeOrAbsolute));
            }
        }
        #endregion

        #region class Toolbar command
        //////////////////////////////////////////////////////////////////////////
        ///
        private class ToolbarCommand : ICommand
        {
            public ToolbarCommand(NonInvCmdToolbar toolbar)
            {
                mToolbar = toolbar;
            }

            public bool CanExecute(object parameter)
            {
                // Always executable; enabling is handled directly on the buttons instead, as in
                // UpdateClearFilterButtonState.
                return true;
            }

            public event EventHandler CanExecuteChanged
            {
                // Subscribers are handed to CommandManager.RequerySuggested; the command keeps no
                // subscriber list of its own.
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public void Execute(object parameter)
            {
                // Parameters that are not RibbonCommandItem are ignored.
                RibbonCommandItem item = parameter as RibbonCommandItem;
                if (item == null)
                {
                    return;
                }

                ContentUtil.ToolbarTerm.BtnExecute(mToolbar.Name, item.Id);
                // Runs after BtnExecute, so the clear button reflects the check states as they
                // stand once the click is handled.
                mToolbar.UpdateClearFilterButtonState();
            }

            private NonInvCmdToolbar mToolbar;
        }
        #endregion
    }
}
