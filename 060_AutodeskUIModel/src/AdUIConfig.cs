/*
 * Static holder of three XML file paths derived from one customization folder;
 * SetUICustomizationFolder is the only writer, and until it runs all three paths are null.
 * UI_ResetLayout deletes the states file, so saved item states are gone for later loads.
 */
using System;
using System.IO;

namespace Autodesk.UIModel
{
	/// <summary>
	/// Holds the locations of the UI customization files.
	/// </summary>
	public static class AdUIConfig
	{
		private const string COMMAND_SETTINGS_FILENAME = "CommandSettings.xml";
		private const string PRESET_SETTINGS_FILENAME = "PresetSettings.xml";
		private const string UI_DISPLAYSTATES_FILENAME = "UIDisplayStates.xml";

		private static string _UIStatusFile;
		private static string _CommandSettingsFile;
		private static string _PresetSettingsFile;

		public static string UIStatesFile
		{
			get
			{
				return _UIStatusFile;
			}
			private set
			{
				// The comparison ignores case, so a new path differing only in case keeps the
				// earlier spelling.
				if (!string.Equals(_UIStatusFile, value, StringComparison.CurrentCultureIgnoreCase))
				{
					_UIStatusFile = value;
				}
			}
		}

		public static string CommandSettingsFile
		{
			get
			{
				return _CommandSettingsFile;
			}
			private set
			{
				if (!string.Equals(_CommandSettingsFile, value, StringComparison.CurrentCultureIgnoreCase))
				{
					_CommandSettingsFile = value;
				}
			}
		}

		public static string PresetSettingsFile
		{
			get
			{
				return _PresetSettingsFile;
			}
			private set
			{
				if (!string.Equals(_PresetSettingsFile, value, StringComparison.CurrentCultureIgnoreCase))
				{
					_PresetSettingsFile = value;
				}
			}
		}

		/// <summary>Sets the UI customization folder.</summary>
		/// <param name="uiCustomizationFolder">The ui customization folder.</param>
		/// <remarks>
		/// The following three UI customization XML file names are used:
		/// 1) CommandSettings.xml
		/// 2) PresetSettings.xml
		/// 3) UIDisplayStates.xml
		/// </remarks>
		/// <seealso cref="AdUIStates" />
		public static void SetUICustomizationFolder (string uiCustomizationFolder)
		{
			// A null folder makes Path.Combine throw on the first line; the catch then leaves all
			// three paths unchanged.
			try
			{
				UIStatesFile = Path.Combine(uiCustomizationFolder, UI_DISPLAYSTATES_FILENAME);
				CommandSettingsFile = Path.Combine(uiCustomizationFolder, COMMAND_SETTINGS_FILENAME);
				PresetSettingsFile = Path.Combine(uiCustomizationFolder, PRESET_SETTINGS_FILENAME);
			}
			catch
			{
			}
		}


		public static void UI_ResetLayout()
		{
			try
			{
				// File.Delete does not throw for a missing file; a null path throws and is
				// swallowed.
				File.Delete(AdUIConfig.UIStatesFile);
			}
			catch
			{
			}
		}
	}
}
