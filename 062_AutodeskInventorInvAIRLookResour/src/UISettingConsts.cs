/*
 * Gathers the file name and the setting, node and attribute names used for ribbon and toolbar
 * customization as string constants in one place. Being const, each value is copied into any
 * assembly compiled against it, so a changed value reaches other assemblies only when they are
 * rebuilt. A value change also alters the name written for that setting, so settings stored under
 * the old name are no longer matched by it.
 */
namespace Autodesk.Inventor.InvAIRLookResources
{
	/// <summary>
	/// The class is sealed and has only constants, so it is used through its type name and never
	/// needs an instance.
	/// </summary>
	public sealed class UISettingConsts
	{
		/// <summary>
		/// The only file name here; the other values name settings, nodes and attributes.
		/// </summary>
		public const string CUSTOMIZATIONFILENAME = "RibbonCustomization.xml";

		public const string SETTING_RIBBONUI = "InvRibbonUICustomization";

		public const string SETTING_RIBBONSTATES = "RibbonStates";

		public const string SETTING_RIBBONNODE = "Ribbon";

		public const string SETTING_RIBBONID = "RibbonID";

		public const string SETTING_INVVERSION = "InventorVersion";

		public const string SETTING_INVLANGID = "InventorLangID";

		public const string SETTING_OSVERSION = "OSVersion";

		public const string SETTING_QATNODE = "QuickAccessToolBar";

		public const string SETTING_REVID = "RevID";

		public const string SETTING_RIBBONCONTROL = "RibbonControl";

		public const string SETTING_TABS = "Tabs";

		public const string SETTING_TAB = "Tab";

		public const string SETTING_PANEL = "Panel";

		public const string SETTING_COOKIE = "Cookie";

		public const string SETTING_RIBBONAPPERANCE = "RibbonApperance";

		public const string SETTING_CUSTOMPANELS = "InvCustomPanels";

		public const string SETTING_CUSTOMPANEL = "InvCustomPanel";

		/// <summary>
		/// These two values are short words, so they must stay distinct from the other names they
		/// are read alongside.
		/// </summary>
		public const string SETTING_CUSTOMPANEL_LARGEBUTTON = "Large";

		public const string SETTING_CUSTOMPANEL_SHOWTEXT = "Text";

		public const string SETTING_RIBBONTAB = "RibbonTab";

		public const string SETTING_TABID = "TabID";

		public const string SETTING_CUSTOMITEM = "InvCustomItem";

		public const string SETTING_SOURCETABID = "SourceTabID";

		public const string SETTING_SOURCEPANELID = "SourcePanelID";

		public const string SETTING_QATID = "QatID";

		public const string SETTING_EXPANDEDFLYOUTS = "InvExpandedFlyouts";

		public const string SETTING_EXPANDEDFLYOUT = "InvExpandedFlyout";

		public const string SETTING_QAT = "InvQATCustomization";

		public const string SETTING_ABOVERIBBON = "IsAboveRibbon";

		public const string SETTING_MENUBARVISIBLE = "IsMenuBarVisible";

		public const string SETTING_QATLOCATION = "Location";

		public const string SETTING_SLIDEOUTS = "InvSlideout";

		public const string SETTING_ENTRY_MOVEDITEM = "InvMovedItem";

		public const string SETTING_BUTTON_RESIZE = "InvButtonResize";

		public const string SETTING_ENTRY_RESIZEDITEM = "InvResizedItem";

		public const string SETTING_ENTRY_SIZE = "NewSize";
	}
}
