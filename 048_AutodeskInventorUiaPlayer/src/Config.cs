using System.Windows;
using System.Windows.Controls;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// Thread an action runs on: the application's dispatcher thread or the UI Automation thread.
    /// </summary>
    public enum UiaThread
    {
        Inventor,
        UIA
    }

    public enum ActionStatus
    {
        OK,
        Skip,
    }


    /// <summary>
    /// UIA Player configurations
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// (millisecond)
        /// </summary>
        public const int DEFAULT_ACTION_WAIT_TIME = 2000;
        /// <summary>
        /// (millisecond)
        /// </summary>
        public const int WAIT_TIME_OUT = 5000;
        /// <summary>
        /// (millisecond)
        /// </summary>
        public const int CHECKING_READY_INTERNAL = 100;
        /// <summary>
        /// (millisecond)
        /// </summary>
        public const int STANDALONE_PROCESS_INIT = 1000;

        /// <summary>
        /// DockPanel button Suffix
        /// </summary>
        public const string DOCKPANE_XBUTTON_EXT = ".x";


        /// <summary>
        /// DockPanel button Suffix
        /// </summary>
        public const string DOCKPANE_SEARCHBUTTON_EXT = ".1";

        /// <summary>
        /// DockPanel button Suffix
        /// </summary>
        public const string DOCKPANE_MENUBUTTON_EXT = ".2";

        /// <summary>
        /// DockPanel button Suffix
        /// </summary>
        public const string DOCKPANE_PLUSBUTTON_EXT = ".3";

        /// <summary>
        /// Separator of Custome Winform parent Id and child Id
        /// </summary>
        public const char SUB_AUTOMATION_SEP = '.';
    }
}
