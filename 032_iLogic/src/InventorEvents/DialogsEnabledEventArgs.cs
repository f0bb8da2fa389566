/*
 * Event data holding the single flag that tells DialogsEnabled subscribers whether the non-modal
 * dialogs were just turned on or off.
 */
using System;

namespace iLogic.InventorEvents
{
    internal class DialogsEnabledEventArgs : EventArgs
    {
        internal DialogsEnabledEventArgs(bool enabled)
        {
            Enabled = enabled;
        }

        internal bool Enabled { get; set; }
    }
}
