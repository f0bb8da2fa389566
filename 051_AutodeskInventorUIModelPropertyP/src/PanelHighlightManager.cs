using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.UIModel;
using Autodesk.UIModel.Util;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>
    /// The "new" highlights of the open panels' items: an item that its panel marks new stays highlighted until the
    /// user has clicked it (060's PanelHighlightStates, kept in PanelHighlightStates.xml).
    /// </summary>
    internal class PanelHighlightManager
    {
        public static PanelHighlightManager Instance { get; } = new PanelHighlightManager();

        private readonly Dictionary<string, Visibility> _Visibilities = new Dictionary<string, Visibility>();

        /// <summary>The highlight of a panel's item as last updated; Collapsed for an item not seen.</summary>
        public Visibility GetVisibility(string dialogName, string itemName)
        {
            return _Visibilities.TryGetValue(PanelHighlightStates.GenerateKey(dialogName, itemName), out Visibility visibility) ? visibility : Visibility.Collapsed;
        }

        /// <summary>Updates the highlights while the panels are highlighted (PanelHighlightStates.IsHighlightPPanel).</summary>
        public void UpdatePanelsHighlight(bool bNotifyHost)
        {
            if (PanelHighlightStates.Instance.IsHighlightPPanel)
            {
                ForceUpdatePanelsHighlight(bNotifyHost);
            }
        }

        /// <summary>
        /// The clicked items of every open panel lose their highlight; with bNotifyHost a panel whose highlights
        /// changed tells the host (UpdatePanelHighlight).
        /// </summary>
        public void ForceUpdatePanelsHighlight(bool bNotifyHost)
        {
            foreach (DialogMapItem dialog in DialogManager.Instance.Dialogs)
            {
                UIMCmdPanel panel = dialog.Panel;
                bool changed = false;
                panel.ForEach(item =>
                {
                    if (string.IsNullOrEmpty(item.Id))
                    {
                        return;
                    }
                    if (item.HighlightNew == Visibility.Visible && PanelHighlightStates.Instance.IsClicked(panel.DialogName, item.Id))
                    {
                        item.HighlightNew = Visibility.Collapsed;
                        changed = true;
                    }
                    _Visibilities[PanelHighlightStates.GenerateKey(panel.DialogName, item.Id)] = item.HighlightNew;
                });
                if (changed && bNotifyHost)
                {
                    panel.fire_NotifyEvent(EUIMNotifyCode.UpdatePanelHighlight, panel);
                }
            }
        }
    }
}
