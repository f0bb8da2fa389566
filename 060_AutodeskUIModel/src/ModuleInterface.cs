using System;
using System.Windows.Data;

namespace Autodesk.UIModel
{
	public static class ModuleInterface
	{
        /// <summary>
        /// This function initializes the Application class. It gets called by Presentation subsystem.
        /// </summary>
		public static bool Initialize(ulong hMainFrame)
		{
			// The App instance is created even when the handle is zero, so a call that returns
			// false still leaves the Application set up.
			if (_Application == null)
			{
				// Create the Application class.
				_Application = new App();
			}
			// A zero handle leaves HWND_MainFrame unchanged.
			if (hMainFrame == 0)
				return false;
			HWND_MainFrame = new IntPtr((long)hMainFrame);
			return true;
		}
		/// <summary>
		/// This function sets the main window. This function Called when SnDA loads external UIModel
		/// dll so that the UIModel can know the fresh hMainFrame.
		/// </summary>
		public static void SetAppMainWindow(ulong hMainFrame)
		{
			// Zero is ignored so that the last valid handle is kept.
			if (hMainFrame != 0)
				HWND_MainFrame = new IntPtr((long)hMainFrame);
		}
		/// <summary>
		/// The HWND of the main frame window.
		/// </summary>
		public static System.IntPtr HWND_MainFrame { get; private set; }

		// resource converter
        public static IValueConverter ResourceRetriever { get; set; }

        private static App _Application;
    }
}
