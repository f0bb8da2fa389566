/*
 * Exposes the form designer's localized strings, each looked up by name through one shared
 * ResourceManager on every read. Culture picks the language; while it is null,
 * ResourceManager.GetString uses the current UI culture. A name that is absent from the resources
 * reads as null. ConfirmDeleteForm is a format string: FormButtonControl.ConfirmDelete fills it
 * with the form's name as its one argument.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// The form designer's texts and messages (Resources/FormDesignerMessages.resx).
	/// </summary>
	public static class FormDesignerMessages
	{
		/// <summary>
		/// Created once for the whole process. The base name has to match the name of the resources
		/// embedded in this assembly, or lookups throw MissingManifestResourceException.
		/// </summary>
		public static ResourceManager ResourceManager { get; } =
			new ResourceManager("Autodesk.iLogic.UiBuilder.Resources.FormDesignerMessages", typeof(FormDesignerMessages).Assembly);

		/// <summary>
		/// Nothing is cached here, so setting the culture changes the language of every later read.
		/// </summary>
		public static CultureInfo Culture { get; set; }

		public static string CannotFindRule => ResourceManager.GetString("CannotFindRule", Culture);

		public static string CannotFindExternalRule => ResourceManager.GetString("CannotFindExternalRule", Culture);

		public static string FormIsReadOnly => ResourceManager.GetString("FormIsReadOnly", Culture);

		/// <summary>
		/// This is a composite format string, so its text must keep a placeholder for the single
		/// argument that string.Format passes in.
		/// </summary>
		public static string ConfirmDeleteForm => ResourceManager.GetString("ConfirmDeleteForm", Culture);

		public static string Title => ResourceManager.GetString("Title", Culture);

		public static string Forms => ResourceManager.GetString("Forms", Culture);

		public static string Parameters => ResourceManager.GetString("Parameters", Culture);

		public static string Rules => ResourceManager.GetString("Rules", Culture);

		public static string ExternalRules => ResourceManager.GetString("ExternalRules", Culture);

		public static string iProperties => ResourceManager.GetString("iProperties", Culture);

		public static string Codeblocks => ResourceManager.GetString("Codeblocks", Culture);

		public static string Add => ResourceManager.GetString("Add", Culture);

		public static string Group => ResourceManager.GetString("Group", Culture);

		public static string Tab => ResourceManager.GetString("Tab", Culture);

		public static string TabGroup => ResourceManager.GetString("TabGroup", Culture);

		public static string Row => ResourceManager.GetString("Row", Culture);

		public static string MoveUp => ResourceManager.GetString("MoveUp", Culture);

		public static string MoveDown => ResourceManager.GetString("MoveDown", Culture);

		public static string Delete => ResourceManager.GetString("Delete", Culture);

		public static string Preview => ResourceManager.GetString("Preview", Culture);
	}
}
