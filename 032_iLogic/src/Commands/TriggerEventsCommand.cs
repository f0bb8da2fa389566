/*
 * Shows the event-triggers dialog for the active edit document and saves the edited lists when the
 * user confirms. OnExecute stores the document, and ShowEventTriggersDialog builds the rule
 * connector and the view model. GetAllListsViewModel checks write permission on the global rules
 * map, locks it when writable, and fills _allLists. The finally block unlocks the map whenever
 * write permission was held. ShowConfigDialog rebuilds everything after a confirmed configuration
 * change, so the save uses the latest _allLists.
 */
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.UI;
using Autodesk.iLogic.UI.EventsFireRules.View;
using Autodesk.iLogic.UI.EventsFireRules.ViewModel;
using Autodesk.iLogic.UiBuilderCore;
using iLogic.My.Resources;
using iLogic.UiBuilderConnect;
using System;
using System.Windows.Forms;
using System.Windows.Interop;
using CommonUI = Autodesk.iLogic.CommonUI.UI;
using Form = System.Windows.Forms.Form;

namespace iLogic.Commands
{
	[AddinCommand("EventTriggers", IconRes = "triggerEvents", HelpId = "Event_Triggers", CommandType = Inventor.CommandTypesEnum.kShapeEditCmdType)]
	internal class TriggerEventsCommand : SimpleCommand
	{
		/// <summary>
		/// The fields hold state shared by the dialog callbacks and the finally block during one
		/// execution.
		/// </summary>
		private Inventor.Document _doc;
		private RuleDocumentConnector _ruleConnector;
		private GlobalRulesOnEventsManager _globalRulesManager;
		private FilePermissionStatus _fps;
		private RulesOnEventsAllLists _allLists;

		public TriggerEventsCommand() : base(StandardAddInServer.Instance.Application, showHelp: false)
		{
		}

		protected override void OnExecute()
		{
			_doc = CadDocUtil.GetActiveEditDoc(ThisApplication);
			if (_doc == null)
				return;

			ShowEventTriggersDialog();
		}

		private void ShowEventTriggersDialog()
		{
			_globalRulesManager = iLogicCentral.Instance.GlobalRulesOnEventsManager;
			_ruleConnector = new RuleDocumentConnector(_doc, iLogicCentral.Instance.InventorServerObject, false);
			try
			{
				var vm = GetAllListsViewModel();
				var dlg = new RulesOnEventsDialog(vm, ThisApplication.GeneralOptions.TextAppearance, ThisApplication.GeneralOptions.TextSize,
					this.ShowSecurityOptionsDialog, this.ShowConfigDialog, this.ShowHelp, StandardAddInServer.SettingsProviderApply);
				// The owner is set to Inventor's main frame window handle, so the WPF dialog is
				// parented to the application window.
				var windowInteropHelper = new WindowInteropHelper(dlg);
				var mainWindowHandle = new HwndWrapper((IntPtr)ThisApplication.MainFrameHWND);
				windowInteropHelper.Owner = mainWindowHandle.Handle;
				var result = dlg.ShowDialog();
				// ShowDialog returns a nullable bool; only true saves, while false and null
				// discard the edits.
				if (result == true)
					_allLists.SaveChanges(_globalRulesManager);
			}
			catch (Exception ex)
			{
				// Any failure, including one raised while building the view model, is shown as a
				// message box and not rethrown.
				CommonUI.OurMessageBox.Show(ex.Message, CommandResources.EventTriggers_DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// _fps is still null if an exception occurred before the permission check, and
				// then no unlock is attempted.
				if (_fps != null && _fps.HaveWritePermission)
				{
					_globalRulesManager.ApplyRulesMapLock(false);
				}
			}
		}

		private void InitializeFilePermissionStatus()
		{
			_fps = _globalRulesManager.CanModifyRulesMap();
			if (_fps.HaveWritePermission)
			{
				// The lock is taken only with write permission, which matches the condition for
				// the unlock in ShowEventTriggersDialog's finally block.
				_globalRulesManager.ApplyRulesMapLock(true);
			}
		}

		private RulesOnEventsAllListsViewModel GetAllListsViewModel()
		{
			InitializeFilePermissionStatus();

			GlobalRulesOnEvents globalRules = _globalRulesManager.EnsureGlobalRules();
			// The external rule lister is passed as a method group, so RulesOnEventsAllLists can
			// call it when it needs the items.
			_allLists = new RulesOnEventsAllLists(_doc, iLogicCentral.Instance.InventorServerObject, globalRules, _fps,
				ExternalRules.ExternalRulesList.GetAllExternalRuleItems);
			return new RulesOnEventsAllListsViewModel(_allLists, _ruleConnector);
		}

		/// <summary>
		/// Returns null when configuration is not confirmed with OK; otherwise it re-runs the
		/// permission check and replaces _allLists.
		/// </summary>
		private RulesOnEventsAllListsViewModel ShowConfigDialog(IntPtr owner)
		{
			if (ConfigurationCommand.ShowDialog(owner) == DialogResult.OK)
				return GetAllListsViewModel();
			return null;
		}

		private void ShowSecurityOptionsDialog(IntPtr owner)
		{
			using (var securityDialog = new Security.SecurityOptionsDialog())
			{
				securityDialog.OwnerDialog = owner;
				securityDialog.ShowDialog();
			}
		}
	}
}
