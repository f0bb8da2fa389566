using System.Resources;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// The names under which the standard document properties are shown (Resources/PropertyNames.resx);
	/// another property is shown under its own name.
	/// </summary>
	public static class PropertyLocalizedNames
	{
		private static readonly ResourceManager s_names =
			new ResourceManager("Autodesk.iLogic.UiBuilder.Resources.PropertyNames", typeof(PropertyLocalizedNames).Assembly);

		public static string GetLocalizedName(string propertyName) =>
			s_names.GetString(propertyName) ?? propertyName;
	}
}
