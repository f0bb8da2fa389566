using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// The form designer's texts and messages (Resources/FormDesignerMessages.resx).
	/// </summary>
	public static class FormDesignerMessages
	{
		public static ResourceManager ResourceManager { get; } =
			new ResourceManager("Autodesk.iLogic.UiBuilder.Resources.FormDesignerMessages", typeof(FormDesignerMessages).Assembly);

		public static CultureInfo Culture { get; set; }

		public static string CannotFindRule => ResourceManager.GetString("CannotFindRule", Culture);

		public static string CannotFindExternalRule => ResourceManager.GetString("CannotFindExternalRule", Culture);

		public static string FormIsReadOnly => ResourceManager.GetString("FormIsReadOnly", Culture);

		public static string ConfirmDeleteForm => ResourceManager.GetString("ConfirmDeleteForm", Culture);
	}
}
