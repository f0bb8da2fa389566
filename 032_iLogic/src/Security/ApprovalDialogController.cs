/*
 * Decides whether a rule flagged for unsafe code may run, using the refusal dialog or the alert
 * dialog followed by the scope dialog. Approvals are saved through AcceptedRules, either against
 * the template of an unsaved new document or for the chosen scope. Declined rules may go into
 * DoNotWarnAgainCache, so later runs are refused silently unless the rule matches RuleRunManually.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Security;

namespace iLogic.Security
{
	class ApprovalDialogController
	{
		private readonly RuleWithUnsafeItems ruleWui;
		private bool _isSaved;
		private TemplateFileInfo _templateFileInfo;

		internal static ILmiRule RuleRunManually { get; set; }

		internal ApprovalDialogController(RuleWithUnsafeItems rule)
		{
			this.ruleWui = rule;
			// A never-saved document has a counter of zero, and embedded rules in such a document
			// look up template info so approval can be stored for the template.
			_isSaved = ruleWui.Document.FileSaveCounter > 0;

			if (!ruleWui.RuleIsExternal && !_isSaved)
			{
				NewDocumentManager.TryGetTemplateFileInfo(ruleWui.Document.InternalName, out _templateFileInfo);
			}
		}

		internal bool GetApproval()
		{
			if (ruleWui.RefusalOnly)
			{
				return RefusalDialogLauncher.ShowRefusal(GetParentDialog(), ruleWui);
			}

			// A suppressed rule is refused without any dialog unless it is the manually run one.
			if (DoNotWarnAgainCache.Contains(ruleWui.SourceCodeId)
				&& !IsManuallyRun(ruleWui))
				return false;

			dynamic result = ShowDialogs();
			AcceptedScope scope = result.AcceptedScope;
			bool authorized = scope != AcceptedScope.NotAccepted;
			if (authorized && !ruleWui.PreliminaryOnly)
			{
				if (_templateFileInfo != null)
				{
					AcceptedRules.StoreTemplateFileAcceptance(_templateFileInfo);
				}
				else
				{
					AcceptedRules.StoreAcceptedScope(scope, ruleWui.Document, ruleWui.Rule, ruleWui.ContentBoundSourceCodeId);
				}
			}
			else if (result.DoNotShowAgain)
			{
				// Also reached for an authorized preliminary check, where DoNotShowAgain is false,
				// so caching happens only after refusal.
				DoNotWarnAgainCache.Add(ruleWui.SourceCodeId, ruleWui);
			}

			return authorized;
		}

		private static bool IsManuallyRun(RuleWithUnsafeItems ruleWui)
		{
			// External rules match by file path ignoring case. Embedded rules match by name and
			// the same document object, and an exception counts as no match.
			if (RuleRunManually != null)
			{
				//if rule is an external rule, compare with the record in the lmiRuleInFile object
				if (ruleWui.Rule is ExternalRuleReference refParent)
				{
					if (RuleRunManually is LmiRuleInFile lmiRuleInFile)
					{
						return string.Equals(lmiRuleInFile.FileName, refParent.FilePath, System.StringComparison.OrdinalIgnoreCase);
					}
				}
				//if rule is an embedded rule, compare with the record in the ruleInDocument object
				else
				{
					if (RuleRunManually is iLogic.RuleStorage.RuleInDocument ruleInDocument)
					{
						try
						{
							return ruleInDocument.Name == ruleWui.Rule.Name && ruleInDocument.Document == ruleWui.Document;
						}
						catch
						{
						}
					}
				}
			}
			return false;
		}

		private object ShowDialogs()
		{
			var isDefaultProject = InventorProject.CurrentProjectIsDefault(iLogicCentral.Instance.InventorServerObject as Inventor.InventorServer);
			var isInCurrentProject = InventorProject.IsInCurrentProject(ruleWui.Document);
			AlertDialogResult result;
			// Cancelling the scope dialog loops back to the alert dialog, so only declining the
			// alert ends with NotAccepted.
			while (true)
			{
				var canMarkAsSafe = ruleWui.RuleIsExternal || _isSaved || _templateFileInfo != null;
				var location = System.Drawing.Point.Empty;

				result = AlertDialogLauncher.ShowDialog(GetParentDialog(), ruleWui, canMarkAsSafe);
				if (!result.OkToRun)
				{
					break;
				}
				if (ruleWui.PreliminaryOnly)
				{
					// Preliminary checks skip the scope dialog, and GetApproval does not store
					// this scope.
					return new { AcceptedScope = AcceptedScope.Everywhere, DoNotShowAgain = false };
				}
				using (ApprovalScopeDialog approvalScopeDialog = new ApprovalScopeDialog(ruleWui, location, isDefaultProject, isInCurrentProject))
				{
					if (approvalScopeDialog.ShowDialog() == DialogResult.OK)
					{
						return new { approvalScopeDialog.AcceptedScope, result.DoNotShowAgain };
					}
				}
			}
			return new { AcceptedScope = AcceptedScope.NotAccepted, result.DoNotShowAgain };
		}

		private IntPtr GetParentDialog()
		{
			// Prefers an open modal form as owner and falls back to the main frame window, also on
			// error.
			try
			{
				var activeForm = Form.ActiveForm;
				if (activeForm != null && activeForm.Modal)
				{
					return activeForm.Handle;
				}
			}
			catch
			{
				// ignored
			}
			return (IntPtr)iLogicCentral.Instance.Application.MainFrameHWND;
		}
	}
}
