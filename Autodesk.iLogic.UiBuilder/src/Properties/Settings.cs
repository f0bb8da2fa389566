using System.Configuration;
using System.Drawing;

namespace Autodesk.iLogic.UiBuilder.Properties
{
	/// <summary>
	/// The user's settings of the form designer: its window's size and place and the width of its
	/// lists. The add-in gives it the provider that keeps them with its other settings.
	/// </summary>
	public sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		[UserScopedSetting]
		[DefaultSettingValue("0, 0")]
		public Size EditorSize
		{
			get { return (Size)this["EditorSize"]; }
			set { this["EditorSize"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0, 0")]
		public Point EditorLocation
		{
			get { return (Point)this["EditorLocation"]; }
			set { this["EditorLocation"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int EditorSplitterDistance
		{
			get { return (int)this["EditorSplitterDistance"]; }
			set { this["EditorSplitterDistance"] = value; }
		}
	}
}
