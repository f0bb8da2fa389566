using System;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// The Design Copy command's entry: opens the Design Copy window over the host application; while it
    /// runs, the copy engine reaches the application and the iLogic automation through <see cref="Instance"/>.
    /// </summary>
    public sealed class iCopyController : IDisposable
    {
        public iCopyController(Inventor.Application inventorApplication, IiLogicAutomation automation)
        {
            InventorApplication = inventorApplication;
            iLogicAutomation = automation;
            Instance = this;
        }

        public static iCopyController Instance { get; private set; }

        public Inventor.Application InventorApplication { get; }

        public IiLogicAutomation iLogicAutomation { get; }

        /// <summary>
        /// Shows the Design Copy window until the user closes it.
        /// </summary>
        public void Run()
        {
            using var form = new MainForm(InventorApplication, iLogicAutomation);
            form.ShowDialog();
        }

        public void Dispose()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
