/*
 * Combo box that rejects any edit value that is not already one of its Properties.Items, so typed
 * or assigned values outside the list are cancelled.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>
    /// A combo-box which does not allow manual change.
    /// </summary>
    public class NotEditableComboBox : ComboBoxEdit
    {
        public NotEditableComboBox()
        {
            EditValueChanging += OnEditValueChanging;
        }

        private void OnEditValueChanging(object sender, ChangingEventArgs e)
        {
            // Contains uses the items' equality, so a string only matches an equal item.
            if (!Properties.Items.Contains(e.NewValue))
                e.Cancel = true;
        }
    }
}
