namespace Autodesk.Inventor.InvAIRLookContent;

// Define the constants used in content.
public sealed class Consts
{
	// AIR thumbnail styles.
	public const int THUMBNAIL_BORDERTHICKNESS = 0;
	/// <summary>
	/// The thumbnail is 172 by 130; with a zero border the whole area is image.
	/// </summary>
	public const int THUMBNAIL_WIDTH = 172;
	public const int THUMBNAIL_HEIGHT = 130;
	/// <summary>
	/// The thumbnail sits 5 above the tab, and the tooltip another 5 above the thumbnail.
	/// </summary>
	public const int THUMBNAIL_ABOVE_TAB = 5;
	/// <summary>
	/// 7000 milliseconds is the 7 second delay before a thumbnail shows.
	/// </summary>
	public const int THUMBNAIL_DELAY = 7000; // in milliseconds (default 7 seconds)

	// AIR tooltip styles.
	public const int TOOLTIP_HEIGHT_SINGLE = 20;
	/// <summary>
	/// 32 is the tooltip height for two text lines, against 20 for one.
	/// </summary>
	public const int TOOLTIP_HEIGHT_DOUBLE = 32;
	public const int TOOLTIP_WIDTH_MAX = 450;
	public const int TOOLTIP_ABOVE_THUMBNAIL = 5;

	// AIR polyline shape.
	public const int POLYLINE_CORNERRADIUS = 4;

	// AIR timer interval for testing whether cursor is still on Ribbon for drag&drop.
	public const int INTERVAL_TEST_DRAGDROP = 500;

	// Internal name for the common commands
	public const string CMIN_CLOSE = "menuClose";
	/// <summary>
	/// These strings must match the host's internal command names exactly, because commands are
	/// looked up by name.
	/// </summary>
	public const string CMIN_CLOSE_ALL = "AppCloseAllCmd";
	public const string CMIN_CLOSE_TABS = "AppCloseDocTabsCmd";
	public const string CMIN_MINIMIZE = "menuMinimize";
	public const string CMIN_MAXIMIZE = "menuMaximize";
	public const string CMIN_RESTORE = "menuRestore";
	public const string CMIN_SAVE = "AppFileSaveCmd";
	public const string CMIN_PROPERTY = "AppiPropertiesWrapperCmd";
	public const string CMIN_HIDE_MS_LABEL = "AppHideModelStateLabel";
	public const string CMIN_SHOW_DISPLAY_NAME = "AppShowDisplayName";

	// InfoCenter command names.
	public const string INFOCENTER_ABOUT_INV_ID = "AppAboutInventorCmd";
	public const string INFOCENTER_HELP_BUTTON_ID = "AppMenuHelpTopicsCmd";
	public const string INFOCENTER_EXCHANGE_BUTTON_ID = "ID_IC_ExchangeButton";
	public const string INFOCENTER_ASSISTANT_BUTTON_ID = "ID_IC_SupportAssistantButton";
	public const string INFOCENTER_ASSISTANT_CMD_ID = "AppAutodeskAssistantCmd";
}
