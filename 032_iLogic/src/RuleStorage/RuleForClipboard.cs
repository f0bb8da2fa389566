/*
 * A serializable copy of a rule's name, texts, code-block data and options, using its own full
 * type name as the clipboard format name.
 */
using System;


namespace iLogic.RuleStorage
{
	[Serializable]
	public class RuleForClipboard
	{
		public string Name { get; set; }
		public string Text { get; set; }
		public string RawText { get; set; }
		public string CodeblocksData { get; set; }
		public RuleOptions RuleOptions { get; set; }

		public static string FormatName
		{
			get { return typeof(RuleForClipboard).FullName; }
		}

		public RuleForClipboard()
		{
		}

		internal RuleForClipboard(ILmiRule rule)
		{
			this.Name = rule.Name;
			this.Text = rule.RuleText;
			this.RawText = rule.RawRuleText;
			this.CodeblocksData = rule.CodeblocksData;
			this.RuleOptions = rule.RuleOptions;
		}

		internal bool IsValid()
		{
			// Rejects a missing name or missing options; null texts still count as valid.
			return !string.IsNullOrEmpty(this.Name) && this.RuleOptions != null;
		}
	}
}
