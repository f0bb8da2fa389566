/*
 * Keeps the per-session set of silenced rule warnings and builds the rows the editor dialog shows
 * for them. DoNotWarnAgainCache maps an id to a RuleWithPath that holds only strings copied from
 * the rule and document. DoNotWarnRule.CreateList groups cache entries so one row stands for every
 * id of the same document rule or external file. Each row keeps its ids, so clearing the row
 * removes all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Windows;

using Autodesk.iLogic.Core.Security;
using Autodesk.Windows;
using Autodesk.iLogic.Core;

using Autodesk.UiaSupport;
using Inventor;
using Autodesk.iLogic.Common.Utility;

namespace iLogic.Security
{
	/// <summary>
	/// Caches the rules that the user has chosen NOT to show warning messages for this session.
	/// </summary>
	class DoNotWarnAgainCache
	{
		/// <summary>
		/// Static, so one dictionary is shared process-wide; keys use the default case-sensitive
		/// comparison.
		/// </summary>
		private static Dictionary<string, RuleWithPath> rules;

		static DoNotWarnAgainCache()
		{
			rules = new Dictionary<string, RuleWithPath>();
		}

		internal static bool Contains(string id)
		{
			return rules.ContainsKey(id);
		}

		/// <summary>
		/// An existing id is overwritten rather than raising an error.
		/// </summary>
		internal static void Add(string id, RuleWithUnsafeItems ruleWui)
		{
			rules[id] = new RuleWithPath(ruleWui);
		}

		internal static void Remove(string id)
		{
			// Removing an id that is not present does nothing.
			rules.Remove(id);
		}

		//read only accessor to dictionary data
		internal static IDictionary<string, RuleWithPath> Rules
		{
			get { return rules; }
		}

		internal static void Clear()
		{
			rules.Clear();
		}
	}

	//contains a rule and its path pulled from the rule, used for the DoNotWarnAgainCache
	class RuleWithPath
	{
		//properties
		internal string RuleName { get; private set; }
		internal string DocumentPath { get; private set; }
		internal string DocumentInternalName { get; private set; }
		internal string ExternalRulePath { get; private set; }

		/// <summary>
		/// Example: ExternalRulePath empty and DocumentPath set gives DocumentPath; any non-empty
		/// ExternalRulePath wins.
		/// </summary>
		internal string Path
		{
			get
			{
				return string.IsNullOrEmpty(ExternalRulePath) ? DocumentPath : ExternalRulePath;
			}
		}

		//constructors
		internal RuleWithPath(RuleWithUnsafeItems ruleWui)
		{
			// Only the strings are kept, not the rule or document objects.
			ExternalRuleReference externRuleRef = ruleWui.Rule as ExternalRuleReference;
			if (externRuleRef != null)
				ExternalRulePath = externRuleRef.FilePath;

			RuleName = ruleWui.Rule.Name;
			DocumentPath = ruleWui.Document.FullFileName;
			DocumentInternalName = ruleWui.Document.InternalName;
		}
	}

	class DoNotWarnRule
	{
		public bool Warn { get; set; }
		public string RuleName { get; private set; }
		public string FilePath { get; private set; }

		[System.ComponentModel.Browsable(false)]
		public List<string> HashIds { get; private set; }

		[System.ComponentModel.Browsable(false)]
		public string DocumentInternalName { get; private set; }

		internal DoNotWarnRule(RuleWithPath ruleWithPath)
		{
			HashIds = new List<string>();

			RuleName = ruleWithPath.RuleName;
			FilePath = ruleWithPath.Path;
			DocumentInternalName = ruleWithPath.DocumentInternalName;
		}

		private void AddHashId(string hashId)
		{
			HashIds.Add(hashId);
		}

		/// <summary>
		/// Document rules are keyed by internal name, ":" and rule name, case-sensitive. External
		/// rules are keyed by file path, ignoring case. Example: two ids whose external paths
		/// differ only in letter case give one row holding both ids. All document rows come before
		/// all external rows.
		/// </summary>
		internal static SortableBindingList<DoNotWarnRule> CreateList(IDictionary<string, RuleWithPath> rulesWithPaths)
		{
			var localDictionary = new Dictionary<string, DoNotWarnRule>();
			var externalDictionary = new Dictionary<string, DoNotWarnRule>(StringComparer.OrdinalIgnoreCase);

			foreach (var ruleWithPath in rulesWithPaths)
			{
				var rwp = ruleWithPath.Value;
				if (string.IsNullOrEmpty(rwp.ExternalRulePath))
				{
					var key = rwp.DocumentInternalName + ":" + rwp.RuleName;
					AddToDictionary(localDictionary, key, ruleWithPath.Key, rwp);
				}
				else
					AddToDictionary(externalDictionary, rwp.ExternalRulePath, ruleWithPath.Key, rwp);
			}

			var list = new SortableBindingList<DoNotWarnRule>();

			foreach (var kvp in localDictionary)
				list.Add(kvp.Value);

			foreach (var kvp in externalDictionary)
				list.Add(kvp.Value);

			return list;
		}

		private static void AddToDictionary(Dictionary<string, DoNotWarnRule> dictionary, string key, string hashId, RuleWithPath rwp)
		{
			DoNotWarnRule rule;
			// The first entry seen for a key creates the row, so the row's name and path come from
			// that entry; later ones add only their id.
			if (!dictionary.TryGetValue(key, out rule))
			{
				rule = new DoNotWarnRule(rwp);
					dictionary[key] = rule;
			}

			rule.AddHashId(hashId);
		}
	}
}
