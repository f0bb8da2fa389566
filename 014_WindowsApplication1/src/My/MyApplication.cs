using System;

namespace WindowsApplication1.My
{
    /// <summary>
    /// The program's start, the part the VB application framework generated: Form1 is the main form, and when it
    /// closes the Shutdown listeners (the settings' auto-save) are told.
    /// </summary>
    internal sealed class MyApplication
    {
        internal bool SaveMySettingsOnExit { get; set; } = true;

        internal event EventHandler Shutdown;

        [STAThread]
        internal static void Main()
        {
            System.Windows.Forms.Application.Run(new Form1());
            MyProject.Application.Shutdown?.Invoke(MyProject.Application, EventArgs.Empty);
        }
    }
}
