// Stand-in for the electrical catalog's shared controls: the file dialog, shown by the dialog host that the program
// registered (constructing one makes it the current host); without one, none is shown.
namespace Autodesk.Electrical.SharedControl
{
    using System.Windows;

    public abstract class FileDialogHost
    {
        private static FileDialogHost s_host;

        protected FileDialogHost()
        {
            s_host = this;
        }

        /// <summary>The chosen file, or null.</summary>
        public static string BrowseFile(bool isSave, bool fileMustExist, bool pathMustExist, string title, string filter,
            bool isLookupMode, Window win) =>
            s_host?.BrowseFileInternal(title, filter, isLookupMode, win);

        protected abstract string BrowseFileInternal(string title, string filter, bool isLookupMode, Window win);
    }
}
