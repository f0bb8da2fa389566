/*
 * Continue command that moves activation to the next select button still lacking input. Candidates
 * are the visible, enabled select buttons ForEach reaches that are not inside a list-view column
 * definition. A candidate counts as broken when it is not Filled, and counts for continuing only
 * when it is also not inside an active list-view item.
 */
namespace Autodesk.UIModel
{
    using System.Collections.Generic;
    using System.Linq;
    internal class UIMContinueCommand : UIMCmdPanelCommand
    {
        /// <summary>
        /// Executable when two or more buttons need continuing, or exactly one that is not the
        /// panel's active select button; a single unfilled button that is already active gives
        /// false.
        /// </summary>
        protected override bool _CanExecute(UIMCmdPanel panel)
        {
            List<UIMSelectButton> buttons = _FindAllSelectButtons(panel);
            int n = buttons.Count(x => _IsSelectButtonBrokenNotActive(x));
            if (n >= 2) { return true; }
            if (n == 1 && buttons.FirstOrDefault(x => _IsSelectButtonBrokenNotActive(x)) != panel.ActiveSelectButton) { return true; }
            return false;
        }
        protected override void _Execute(UIMCmdPanel panel)
        {
            // Nothing happens while the active select button is itself unfilled, so the user must
            // finish it first.
            if (panel.ActiveSelectButton != null && this._IsSelectButtonBroken(panel.ActiveSelectButton)) { return; }
            List<UIMSelectButton> allBtns = _FindAllSelectButtons(panel);
            try
            {
                // Position comes from the active button, or else from the first button inside an
                // active list-view item; -1 means the search below starts at index 0 with no wrap.
                int nSelectBtn = allBtns.IndexOf(panel.ActiveSelectButton);
                if (nSelectBtn == -1) { nSelectBtn = allBtns.FindIndex(x => _IsActiveInListView(x)); }

                // For example, with [A unfilled, B active and filled, C filled], the search starts
                // at C, finds nothing, and wraps to activate A; any exception is swallowed.
                int ret = allBtns.FindIndex(nSelectBtn + 1, x => _IsSelectButtonBrokenNotActive(x));
                if (ret >= 0) { _Activate(allBtns[ret]); return; }
                if (nSelectBtn >= 0)
                {
                    UIMSelectButton first = allBtns.FirstOrDefault(x => _IsSelectButtonBrokenNotActive(x));
                    if (first != null) { _Activate(first); }
                }
            }
            catch (System.Exception) { }
        }
        /// <summary>
        /// A button inside a list-view item is reached by activating that row; any other button
        /// gets an emulated click.
        /// </summary>
        private void _Activate(UIMSelectButton button)
        {
            UIMListViewItem li = button.GetParent<UIMListViewItem>();
            if (li != null)
            { li.IsActive = true; }
            else { button.EmulateClick(); }
        }
        /// <summary>
        /// The list is in ForEach order: base items, then toolbar, then header group.
        /// </summary>
        protected List<UIMSelectButton> _FindAllSelectButtons(UIMCmdPanel panel)
        {
            List<UIMSelectButton> ret = new List<UIMSelectButton>();
            panel.ForEach(x =>
            {
                UIMSelectButton sbtn = x as UIMSelectButton;
                if (sbtn != null &&
                    sbtn.Visibility == System.Windows.Visibility.Visible &&
                    sbtn.IsEnabled &&
                    sbtn.GetParent<UIMListViewColumnDefinition>() == null)
                {
                    ret.Add(sbtn);
                }
            });
            return ret;
        }
        private bool _IsSelectButtonBroken(UIMSelectButton button)
        {
            return button.Filled != UIMSelectButtonFilledState.Filled;
        }
        private bool _IsSelectButtonBrokenNotActive(UIMSelectButton button)
        {
            if (!_IsSelectButtonBroken(button)) { return false; }

            if (_IsActiveInListView(button)) { return false; }

            return true;
        }
        private bool _IsActiveInListView(UIMSelectButton button)
        {
            UIMListViewItem li = button.GetParent<UIMListViewItem>();
            return (li != null) && li.IsActive ? true : false;
        }
    }
}
