/*
 * Exposes the names of form-edit undo steps, each looked up by key in the UiStrings resources on
 * every read.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.UiBuilder.Resources
{
	/// <summary>
	/// The names of the undo steps of form edits (UiStrings.resx).
	/// </summary>
	public static class UiStrings
	{
		public static ResourceManager ResourceManager { get; } =
			new ResourceManager("Autodesk.iLogic.UiBuilder.Resources.UiStrings", typeof(UiStrings).Assembly);

		/// <summary>
		/// Null means the current UI culture is used.
		/// </summary>
		public static CultureInfo Culture { get; set; }

		public static string EditForm => ResourceManager.GetString("EditForm", Culture);

		public static string EditFormsAndRules => ResourceManager.GetString("EditFormsAndRules", Culture);

		public static string PasteForm => ResourceManager.GetString("PasteForm", Culture);
	}
}
