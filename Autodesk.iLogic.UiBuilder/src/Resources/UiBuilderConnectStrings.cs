/*
 * Exposes the launcher context menu's texts as properties, each looked up by key in the assembly's
 * UiBuilderConnectStrings resources on every read.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.UiBuilder.Resources
{
	/// <summary>
	/// The texts of the launcher's context menu (UiBuilderConnectStrings.resx).
	/// </summary>
	public static class UiBuilderConnectStrings
	{
		public static ResourceManager ResourceManager { get; } =
			new ResourceManager("Autodesk.iLogic.UiBuilder.Resources.UiBuilderConnectStrings", typeof(UiBuilderConnectStrings).Assembly);

		/// <summary>
		/// While null, lookups use the current UI culture. Setting it changes the language of every
		/// later read.
		/// </summary>
		public static CultureInfo Culture { get; set; }

		public static string Edit => ResourceManager.GetString("Edit", Culture);

		public static string CopyForm => ResourceManager.GetString("CopyForm", Culture);

		public static string PasteForm => ResourceManager.GetString("PasteForm", Culture);

		public static string DeleteForm => ResourceManager.GetString("DeleteForm", Culture);

		public static string DeleteButton => ResourceManager.GetString("DeleteButton", Culture);
	}
}
