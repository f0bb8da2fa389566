// Stand-in for the CAD host program: its main window (hidden), which add-ins' windows take as their owner by its
// handle; without a display there is none.
namespace Host
{
    using System;
    using System.Windows.Forms;

    public static class MainFrame
    {
        /// <summary>The handle of a new main window, or 0 when no window can be made.</summary>
        public static int Create()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                return 0;
            }
            try
            {
                return new Form { Text = "Host", ShowInTaskbar = false }.Handle.ToInt32();
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
