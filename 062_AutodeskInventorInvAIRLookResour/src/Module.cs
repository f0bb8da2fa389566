// The ribbon resources' dictionary: images and tooltips of the built-in commands, by id.
using System;
using System.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class Module
    {
        private static object s_resources;

        public static ResourceDictionary Resources
        {
            get
            {
                if (s_resources == null)
                {
                    s_resources = Application.LoadComponent(new Uri("/InvAIRLookResources;component/Resources/RibbonResources.xaml", UriKind.Relative));
                }
                return (ResourceDictionary)s_resources;
            }
        }

        /// <summary>Whether the dictionary holds a tooltip of the command (under its id and ToolTip).</summary>
        public static bool HasToolTip(string id)
        {
            return Resources.Contains(id + "ToolTip");
        }
    }
}
