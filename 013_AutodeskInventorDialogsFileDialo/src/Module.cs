// The file dialog module's resources: loads a dictionary of this assembly by its pack URI.
using System;
using System.Windows;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal static class Module
    {
        public static object LoadXAML(string uri)
        {
            return Application.LoadComponent(new Uri(uri, UriKind.Relative));
        }
    }
}
