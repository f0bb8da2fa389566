// The ribbon UI's shared resource dictionaries: strings, menu texts, the ribbon's context menu, the contextual mini toolbar's tooltips.
using System;
using System.Windows;

namespace Autodesk.Inventor.InvRibbonUIResources
{
    public static class ResourceModules
    {
        // Kept as objects, so that the class names no WPF type in its fields.
        private static object s_strings;
        private static object s_menus;
        private static object s_flowRibbonMenu;
        private static object s_contextualMiniToolbar;

        /// <summary>The texts by key (a missing key gives null).</summary>
        public static StringTable StringResources { get; } = new StringTable(() => Load(ref s_strings, "StringResources"));

        public static ResourceDictionary MenuResources => Load(ref s_menus, "MenuResources");

        public static ResourceDictionary FlowRibbonMenuResource => Load(ref s_flowRibbonMenu, "FlowRibbonMenu");

        public static ResourceDictionary ContextualMiniToolbarResources => Load(ref s_contextualMiniToolbar, "ContextualMiniToolbar");

        /// <summary>Each dictionary is read once, from this assembly's Resources folder.</summary>
        private static ResourceDictionary Load(ref object dictionary, string name)
        {
            if (dictionary == null)
            {
                dictionary = Application.LoadComponent(new Uri("/Autodesk.Inventor.InvRibbonUIResources;component/Resources/" + name + ".xaml", UriKind.Relative));
            }
            return (ResourceDictionary)dictionary;
        }
    }
}
