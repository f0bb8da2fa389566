/*
 * Marks forms whose window state is saved, and stores a form's location, size and window state as
 * per-user settings, keyed by the form name. Each new FormSettings is passed to ApplyProvider when
 * that is set, so it must be assigned before any instance is created.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.Common.Utility
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PersistWindowStateAttribute : Attribute
	{
		public PersistWindowStateAttribute()
		{
			this.RestoreOnLoad = true;
		}

		public bool LocationOnly { get; set; }

		public bool RestoreOnLoad { get; set; }
	}

	public class FormSettings : ApplicationSettingsBase
	{
		public FormSettings(string formName)
			: base(formName)
		{
			if (ApplyProvider != null)
			{
				ApplyProvider(this);
			}
		}

		public static Action<ApplicationSettingsBase> ApplyProvider { get; set; }

		[UserScopedSetting]
		[DefaultSettingValue("0,0")]
		public Point FormLocation
		{
			get { return (Point)this["FormLocation"]; }
			set { this["FormLocation"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0,0")]
		public Size FormSize
		{
			get { return (Size)this["FormSize"]; }
			set { this["FormSize"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public FormWindowState FormState
		{
			// The default "0" is FormWindowState.Normal.
			get { return (FormWindowState)this["FormState"]; }
			set { this["FormState"] = value; }
		}
	}

}
