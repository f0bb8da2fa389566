/*
 * Loads the module's XAML resource dictionaries on demand and caches them. Each public property
 * passes its own static backing field by reference to _LoadResourcesIfNull, together with a
 * component path inside the AdUIModel assembly. The first read of a property loads its dictionary
 * and stores it in that field. Later reads return the same stored instance. The template selectors
 * and search helpers elsewhere read TemplateResources through this class.
 */
using System;
using System.Windows;

namespace Autodesk.UIModel
{
	/// <summary>
	/// Provides access to module resources.
	/// </summary>
	static internal class Module
    {
        /// <summary>
        /// Internal resource.
        /// </summary>
		public static ResourceDictionary CommonModuleResources => _LoadResourcesIfNull(ref _CommonModuleResources, @"/AdUIModel;component/Resources/StringRes.xaml");
		/// <summary>
		/// Backing fields like this one stay null until their property is first read;
		/// _LoadResourcesIfNull fills them through its ref parameter.
		/// </summary>
		private static ResourceDictionary _CommonModuleResources;

        /// <summary>
        /// Internal resource.
        /// </summary>
		public static ResourceDictionary TemplateResources => _LoadResourcesIfNull(ref _TemplateResources, @"/AdUIModel;component/Theme/Templates.xaml");
		private static ResourceDictionary _TemplateResources;

        /// <summary>
        /// Internal resource.
        /// </summary>
		public static ResourceDictionary ContextMenuItemResources => _LoadResourcesIfNull(ref _ContextMenuResources, @"/AdUIModel;component/Theme/ContextMenuItems.xaml");
		private static ResourceDictionary _ContextMenuResources;

		/// <summary>
		/// Internal resource.
		/// </summary>
		public static ResourceDictionary PresetResource => _LoadResourcesIfNull(ref _PresetResource, @"/AdUIModel;component/Theme/Preset.xaml");
		private static ResourceDictionary _PresetResource;

		/// <summary>
		/// Internal resource.
		/// </summary>
		public static ResourceDictionary StylesResource => _LoadResourcesIfNull(ref _StylesResource, @"/AdUIModel;component/Theme/Styles.xaml");
		private static ResourceDictionary _StylesResource;

		/// <summary>
		/// Internal resource.
		/// </summary>
		public static ResourceDictionary ThemeResource => _LoadResourcesIfNull(ref _ThemeResource, @"/AdUIModel;component/Theme/Generic.xaml");
		private static ResourceDictionary _ThemeResource;

		/// <summary>
		/// Internal resource.
		/// </summary>
		public static ResourceDictionary ListViewResource => _LoadResourcesIfNull(ref _ListViewResource, @"/AdUIModel;component/Theme/ListView.xaml");
		private static ResourceDictionary _ListViewResource;


		/// <summary>
		/// Internal resource.
		/// </summary>
		public static ResourceDictionary GenericContextMenuResource => _LoadResourcesIfNull(ref _GenericContextMenuResource, @"/AdUIModel;component/Theme/GenericContextMenu.xaml");
		private static ResourceDictionary _GenericContextMenuResource;

		/// <summary>
		/// Uses the same lazy, cached loading as the properties above, reading its dictionary from
		/// the Themes folder.
		/// </summary>
		public static ResourceDictionary ThemeMapResource => _LoadResourcesIfNull(ref _ThemeMapResources, @"/AdUIModel;component/Themes/ThemeMap.xaml");
		private static ResourceDictionary _ThemeMapResources;


		/// <summary>
		/// Writes the loaded dictionary back through the ref parameter, so the caller's static
		/// field holds it and later calls skip loading.
		/// </summary>
		static ResourceDictionary _LoadResourcesIfNull(ref ResourceDictionary input, string resourePath)
		{
			// A field that is already set is returned as is, so each XAML file is parsed at most
			// once while loading succeeds.
			if (input == null)
			{
				// The paths begin with '/', so RelativeOrAbsolute parses them as relative
				// component URIs, the form Application.LoadComponent accepts.
				var uri = new Uri(resourePath, UriKind.RelativeOrAbsolute);
				// If the loaded root is not a ResourceDictionary, 'as' yields null, the field
				// stays null and the next read tries again; exceptions from LoadComponent reach
				// the property's caller.
				input = Application.LoadComponent(uri) as ResourceDictionary;
			}
			return input;
		}
	}
}
