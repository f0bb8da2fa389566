/*
 * Typed user-scoped settings. Each property reads and writes the value kept under its own name
 * through the ApplicationSettingsBase indexer and casts it back to the property's type.
 * DefaultSettingValue gives the text that is converted to that type when nothing has been saved.
 * Default is one instance, made thread-safe with Synchronized and shared by every caller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using Autodesk.iLogic.Interfaces;

namespace iLogic.Properties
{
	/// <summary>
	/// The add-in's user settings: the rule editor's layout, font and snippets, the log levels, the rule browser's
	/// visibility and tab, the security mode, the XML export option. The add-in gives it the provider that keeps them
	/// in its settings folder (StandardAddInServer.SettingsInitialize) and saves them on Deactivate.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized marks this same instance as synchronized and returns it, so the cast back
		/// to Settings holds.
		/// </summary>
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool AddRuleCodeblocksDefault
		{
			// Each indexer key equals its property's name, and a key with no matching setting
			// throws. Renaming a property changes its stored key, so earlier saved values would no
			// longer be read.
			get { return (bool)this["AddRuleCodeblocksDefault"]; }
			set { this["AddRuleCodeblocksDefault"] = value; }
		}

		/// <summary>
		/// An integer default of 0 is what a reader gets before any width, height or index is
		/// saved.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int EditRuleComponentsTreeWidth
		{
			get { return (int)this["EditRuleComponentsTreeWidth"]; }
			set { this["EditRuleComponentsTreeWidth"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string EditRuleCurrentCategory
		{
			get { return (string)this["EditRuleCurrentCategory"]; }
			set { this["EditRuleCurrentCategory"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int EditRuleCurrentModelTree
		{
			get { return (int)this["EditRuleCurrentModelTree"]; }
			set { this["EditRuleCurrentModelTree"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool EditRuleDynaParamInCompo
		{
			get { return (bool)this["EditRuleDynaParamInCompo"]; }
			set { this["EditRuleDynaParamInCompo"] = value; }
		}

		/// <summary>
		/// The font, the two snippet lists and the completion filters declare no
		/// DefaultSettingValue, so their first value does not come from text here.
		/// </summary>
		[UserScopedSetting]
		public Font EditRuleFont
		{
			get { return (Font)this["EditRuleFont"]; }
			set { this["EditRuleFont"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int EditRuleParameterTreeWidth
		{
			get { return (int)this["EditRuleParameterTreeWidth"]; }
			set { this["EditRuleParameterTreeWidth"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int EditRuleSnippetsCurrentTree
		{
			get { return (int)this["EditRuleSnippetsCurrentTree"]; }
			set { this["EditRuleSnippetsCurrentTree"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string EditRuleSnippetsCustomFilename
		{
			get { return (string)this["EditRuleSnippetsCustomFilename"]; }
			set { this["EditRuleSnippetsCustomFilename"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int EditRuleTopHgt
		{
			get { return (int)this["EditRuleTopHgt"]; }
			set { this["EditRuleTopHgt"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string ExternalRuleCurrentDir
		{
			get { return (string)this["ExternalRuleCurrentDir"]; }
			set { this["ExternalRuleCurrentDir"] = value; }
		}

		/// <summary>
		/// True is the value used until the user saves another choice.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool HighSecurityMode
		{
			get { return (bool)this["HighSecurityMode"]; }
			set { this["HighSecurityMode"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool LogBatchUpdateMode
		{
			get { return (bool)this["LogBatchUpdateMode"]; }
			set { this["LogBatchUpdateMode"] = value; }
		}

		/// <summary>
		/// The default text 4 is converted to the property's type, so the unboxing cast to int
		/// finds an int.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("4")]
		public int LogLevel
		{
			get { return (int)this["LogLevel"]; }
			set { this["LogLevel"] = value; }
		}

		/// <summary>The iLogic, Inventor and System completion filters on or off, in that order (null until first saved).</summary>
		[UserScopedSetting]
		[SettingsSerializeAs(SettingsSerializeAs.Xml)]
		public System.Collections.Generic.List<bool> RuleEditorCompletionFilterIsActive
		{
			// SerializeAs Xml writes the list through XML serialization rather than as a single
			// converted string.
			get { return (System.Collections.Generic.List<bool>)this["RuleEditorCompletionFilterIsActive"]; }
			set { this["RuleEditorCompletionFilterIsActive"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int RuleEditorSyntaxColoring
		{
			get { return (int)this["RuleEditorSyntaxColoring"]; }
			set { this["RuleEditorSyntaxColoring"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int RuleEntryExitMessageLevel
		{
			get { return (int)this["RuleEntryExitMessageLevel"]; }
			set { this["RuleEntryExitMessageLevel"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ShowRuleBrowser
		{
			get { return (bool)this["ShowRuleBrowser"]; }
			set { this["ShowRuleBrowser"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string SnippetsDockPanelLayout
		{
			get { return (string)this["SnippetsDockPanelLayout"]; }
			set { this["SnippetsDockPanelLayout"] = value; }
		}

		/// <summary>
		/// The key keeps the property's spelling; changing it in only one of the three places
		/// breaks the lookup.
		/// </summary>
		[UserScopedSetting]
		public List<string> SnippetsExpanededCategories
		{
			get { return (List<string>)this["SnippetsExpanededCategories"]; }
			set { this["SnippetsExpanededCategories"] = value; }
		}

		[UserScopedSetting]
		public ArrayList SnippetsFavoriteList
		{
			get { return (ArrayList)this["SnippetsFavoriteList"]; }
			set { this["SnippetsFavoriteList"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool SnippetsFavoriteTreeDisplayed
		{
			get { return (bool)this["SnippetsFavoriteTreeDisplayed"]; }
			set { this["SnippetsFavoriteTreeDisplayed"] = value; }
		}

		/// <summary>
		/// The default text All is parsed as the XmlSaveOption member of that name.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("All")]
		public XmlSaveOption XmlSaveOption
		{
			get { return (XmlSaveOption)this["XmlSaveOption"]; }
			set { this["XmlSaveOption"] = value; }
		}

		/// <summary>
		/// With an empty default text, the first read returns an empty string, not null; the same
		/// holds for the other string settings here.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string iLogicBrowserTabPageName
		{
			get { return (string)this["iLogicBrowserTabPageName"]; }
			set { this["iLogicBrowserTabPageName"] = value; }
		}
	}
}
