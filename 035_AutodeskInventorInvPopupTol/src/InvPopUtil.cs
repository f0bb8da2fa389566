/*
 * Holds the single shared communication term that the dialogs use to reach the host.
 */
using System.ComponentModel.DataAnnotations;
//Project Referances
using Autodesk.Inventor.IPC;
using Autodesk.Inventor.IPC.ADP;

namespace Autodesk.Inventor.InvPopupTol
{
    static class InvPopUtil
    {
        internal static InvPopupCommTerm Term { get; set; }
    }

}
