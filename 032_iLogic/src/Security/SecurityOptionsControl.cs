/*
 * Presents the add-in's security options (high security mode, rule inspection, and the
 * rules-on-events filter) in a form, and keeps the labels and accepted-item tabs that depend on
 * them in step as the user changes them. The constructor builds the controls, and only outside the
 * designer does it load values from the shared CommonSettings, Properties.Settings.Default and
 * SecurityModeSite. Checkbox handlers route through UpdateHighSecurityDependentControls and
 * UpdateAcceptedItemsUiVisibility, which rebuild the tab set. SaveChanges writes the form state
 * back and then tells each accepted-item list control to save its own changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Configuration;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Security;

namespace iLogic.Security
{
	public class SecurityOptionsControl : UserControl
	{
		/// <summary>
		/// Read once, before InitializeComponent, from LicenseManager; it keeps the designer from
		/// touching runtime-only services.
		/// </summary>
		private bool designMode;

		/// <summary>
		/// Stays null in design mode; it is assigned in InitializeOptions and later read by
		/// UpdateHighSecurityDependentControls and SaveChanges.
		/// </summary>
		private CommonSettings settings;

		private IContainer components;

		private TableLayoutPanel mainTableLayoutPanel;

		private GroupBox operationGroupBox;

		private TableLayoutPanel tableLayoutPanel2;

		private CheckBox inspectRulesCheckBox;

		private CheckBox highSecurityModeCheckBox;

		private Label restartPendingLabel;

		private Label recommendationLabel;

		private Label doNotCheckLabel;

		private GroupBox groupBox1;

		private Label eventsRecommendedLabel;

		private RadioButton allEventsDisabledButton;

		private RadioButton afterOpenDisabled;

		private RadioButton allEventsEnabledButton;

		private TabControl locationsTabControl;

		private TabPage projectsTabPage;

		private TabPage externalRuleFoldersTabPage;

		private TableLayoutPanel eventRulesTableLayoutPanel;

		private TabPage documentsTabPage;

		private SecurityItemListControl documentsListControl;

		private TabPage trustedRulesTabPage;

		private SecurityItemListControl trustedRulesListControl;

		private TabPage rulesTabPage;

		private SecurityItemListControl rulesListControl;

		private TabPage externalRulesTabPage;

		private ProjectsListControl projectsListControl;

		private SecurityItemListControl externalRulesListControl;

		private SecurityItemListControl externalRuleFoldersListControl;

		private TableLayoutPanel topRowLayoutPanel;

		private Button editListOfDisabledRulesButton;

		public SecurityOptionsControl()
		{
			designMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
			InitializeComponent();
			ItalicizeSomeLabels();
			if (!designMode)
			{
				InitializeOptions();
				InitializeScope();
				UpdateEditListOfDisabledRulesButton();
			}
		}

		private void InitializeOptions()
		{
			// Must be assigned before the checkbox is set below, because changing Checked raises
			// CheckedChanged, whose handler reads settings.
			settings = iLogicCentral.Instance.CommonSettings;
			bool controlledByPolicy = SecurityModeSite.ControlledByPolicy;
			// Under policy the box shows the resolved running mode; otherwise it shows the stored
			// preference, which can differ from the running mode until a restart.
			highSecurityModeCheckBox.Checked = (controlledByPolicy ? (SecurityModeSite.Mode == ResolvedSecurityMode.High) : Properties.Settings.Default.HighSecurityMode);
			highSecurityModeCheckBox.Enabled = !controlledByPolicy;
			UpdateHighSecurityModeCheckBoxText();
			// Called directly because setting Checked to the value it already has raises no
			// CheckedChanged event.
			UpdateHighSecurityDependentControls();
			// A filter value not matched by any case leaves every radio button unchecked.
			switch (settings.RulesOnEventsFilter)
			{
			case RulesOnEventsFilter.AllEventsEnabled:
				allEventsEnabledButton.Checked = true;
				break;
			case RulesOnEventsFilter.AfterOpenDisabled:
				afterOpenDisabled.Checked = true;
				break;
			case RulesOnEventsFilter.AllEventsDisabled:
				allEventsDisabledButton.Checked = true;
				break;
			}
		}

		private void UpdateHighSecurityDependentControls()
		{
			bool isHighSecurity = highSecurityModeCheckBox.Checked;
			// High security forces inspection on and locks the box without changing
			// settings.RuleInspectionEnabled; SaveChanges therefore skips the inspection setting
			// while high security is checked.
			if (isHighSecurity)
			{
				inspectRulesCheckBox.Checked = true;
				inspectRulesCheckBox.Enabled = false;
			}
			else
			{
				inspectRulesCheckBox.Checked = settings.RuleInspectionEnabled;
				inspectRulesCheckBox.Enabled = true;
			}
			UpdateRestartPendingLabel();
			UpdateRecommendationLabel();
			UpdateAcceptedItemsUiVisibility();
		}

		private void UpdateHighSecurityModeCheckBoxText()
		{
			highSecurityModeCheckBox.Text = (SecurityModeSite.ControlledByPolicy ? SecurityResources.HighSecurityModeSetByAdministrator : SecurityResources.HighSecurityMode);
		}

		private void UpdateRecommendationLabel()
		{
			bool isHighSecurity = highSecurityModeCheckBox.Checked;
			bool isInspectingRules = inspectRulesCheckBox.Checked;
			// The recommendation appears only when both options are off, and its wording depends
			// on whether policy controls the mode.
			if (isHighSecurity || isInspectingRules)
			{
				recommendationLabel.Visible = false;
				return;
			}
			recommendationLabel.Visible = true;
			recommendationLabel.Text = (SecurityModeSite.ControlledByPolicy ? SecurityResources.RecommendInspectingRules : SecurityResources.RecommendSettingSecurityOption);
		}

		private void UpdateRestartPendingLabel()
		{
			if (SecurityModeSite.ControlledByPolicy)
			{
				restartPendingLabel.Visible = false;
				return;
			}
			bool isHighSecurity = SecurityModeSite.Mode == ResolvedSecurityMode.High;
			bool wantsHighSecurity = highSecurityModeCheckBox.Checked;
			// Compares the requested state with the running mode; for example, running High with
			// the box unchecked shows the "disabled on restart" text.
			restartPendingLabel.Visible = wantsHighSecurity != isHighSecurity;
			restartPendingLabel.Text = (wantsHighSecurity ? SecurityResources.HighSecurityWillBeEnabledOnRestart : SecurityResources.HighSecurityWillBeDisabledOnRestart);
		}

		private void UpdateAcceptedItemsUiVisibility()
		{
			bool isHighSecurity = highSecurityModeCheckBox.Checked;
			bool isInspectingRules = inspectRulesCheckBox.Checked;
			bool hasAcceptedSingleRuleGrants = AcceptedRulesLists.HasAcceptedSingleRuleGrants();
			// Three outcomes: inspection on with high security off shows all six tabs; both off
			// with single-rule grants present shows only the rules tab; any other combination
			// hides the tabs, the label and the button.
			bool onlyChoice = isInspectingRules && !isHighSecurity;
			bool bottomTwo = !isHighSecurity && !isInspectingRules && hasAcceptedSingleRuleGrants;
			bool show = onlyChoice || bottomTwo;
			locationsTabControl.Enabled = show;
			locationsTabControl.Visible = show;
			doNotCheckLabel.Visible = show;
			editListOfDisabledRulesButton.Visible = show;
			if (show)
			{
				if (onlyChoice)
				{
					EnsureFullAcceptanceTabs();
					return;
				}
				EnsureMotwOnlyAcceptanceTabs();
				// Loads the rules list directly so that the only visible tab has data without
				// waiting for a tab selection event.
				rulesListControl.LoadDataIfRequired();
			}
		}

		private TabPage[] GetAllAcceptanceTabsInOrder()
		{
			// Fixes the full tab order; AcceptanceTabsAreFull compares against it by position, and
			// it matches the order the designer adds the pages.
			return new TabPage[6] { trustedRulesTabPage, rulesTabPage, documentsTabPage, projectsTabPage, externalRulesTabPage, externalRuleFoldersTabPage };
		}

		private bool AcceptanceTabsAreFull()
		{
			TabPage[] fullInOrder = GetAllAcceptanceTabsInOrder();
			// Pages are compared by reference and position, so a missing, extra or reordered page
			// counts as not full.
			if (locationsTabControl.TabPages.Count != fullInOrder.Length)
			{
				return false;
			}
			for (int i = 0; i < fullInOrder.Length; i++)
			{
				TabPage tp = locationsTabControl.TabPages[i];
				TabPage expected = fullInOrder[i];
				if (tp != expected)
				{
					return false;
				}
			}
			return true;
		}

		private bool AcceptanceTabsAreMotwOnly()
		{
			return locationsTabControl.TabPages.Count == 1 && locationsTabControl.TabPages[0] == rulesTabPage;
		}

		private void EnsureFullAcceptanceTabs()
		{
			// Returns early so an unchanged tab set is not cleared, which would lose the current
			// selection.
			if (AcceptanceTabsAreFull())
			{
				return;
			}
			// Saved before Clear; because AddRange restores all six pages, any earlier selection
			// that was not null is selected again.
			TabPage preserve = locationsTabControl.SelectedTab;
			TabPage[] allInOrder = GetAllAcceptanceTabsInOrder();
			locationsTabControl.TabPages.Clear();
			locationsTabControl.TabPages.AddRange(allInOrder);
			if (preserve != null && locationsTabControl.TabPages.Contains(preserve))
			{
				locationsTabControl.SelectedTab = preserve;
			}
		}

		private void EnsureMotwOnlyAcceptanceTabs()
		{
			if (!AcceptanceTabsAreMotwOnly())
			{
				locationsTabControl.TabPages.Clear();
				locationsTabControl.TabPages.Add(rulesTabPage);
				locationsTabControl.SelectedTab = rulesTabPage;
			}
		}

		private void HighSecurityModeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			UpdateHighSecurityDependentControls();
		}

		private void InitializeScope()
		{
			if (!designMode)
			{
				// The designer leaves every list at AcceptedListScope.None; real scopes and tab
				// captions are assigned here.
				trustedRulesListControl.Scope = AcceptedListScope.Global;
				trustedRulesTabPage.Text = SecurityResources.TrustedRulesTab;
				documentsListControl.Scope = AcceptedListScope.Documents;
				rulesListControl.Scope = AcceptedListScope.Rules;
				rulesTabPage.Text = SecurityResources.AcceptedRulesTab;
				projectsListControl.Scope = AcceptedListScope.Projects;
				externalRulesListControl.Scope = AcceptedListScope.ExternalRules;
				externalRuleFoldersListControl.Scope = AcceptedListScope.ExternalRuleFolders;
			}
		}

		private void ItalicizeSomeLabels()
		{
			// A single italic Font instance is shared by both labels.
			Font italicised = new Font(recommendationLabel.Font, FontStyle.Italic);
			recommendationLabel.Font = italicised;
			eventsRecommendedLabel.Font = italicised;
		}

		internal void SaveChanges()
		{
			bool dirtySecurity = false;
			// Compares against the stored preference, not the running mode, and is always false
			// under policy.
			bool securityModeChanged = !SecurityModeSite.ControlledByPolicy && highSecurityModeCheckBox.Checked != Properties.Settings.Default.HighSecurityMode;
			// The inspection box is only meaningful when high security is off, since it is forced
			// on otherwise.
			if (!highSecurityModeCheckBox.Checked)
			{
				bool newState = inspectRulesCheckBox.Checked;
				if (newState != settings.RuleInspectionEnabled)
				{
					settings.RuleInspectionEnabled = newState;
					dirtySecurity = true;
					// Turning inspection on discards cached compiled code: the code table is
					// marked for removal, and the always-true predicate clears every external
					// rule.
					if (newState)
					{
						iLogicCentral.Instance.CodeTable.MarkForRemoveAll();
						iLogicCentral.Instance.ExternalRules.ClearCompiledCode((string r) => true);
					}
				}
			}
			if (securityModeChanged)
			{
				// Only updated in memory here; it is persisted by Properties.Settings.Default.Save
				// after the list controls have saved.
				Properties.Settings.Default.HighSecurityMode = highSecurityModeCheckBox.Checked;
			}
			RulesOnEventsFilter newOption = GetCurrentRuleEventsOption();
			if (newOption != settings.RulesOnEventsFilter)
			{
				settings.RulesOnEventsFilter = newOption;
				dirtySecurity = true;
			}
			// Shared options are saved only when the inspection setting or the event filter
			// actually changed.
			if (dirtySecurity)
			{
				StandardAddInServer.Instance.ShareableOptionsManager.Save();
			}
			documentsListControl.SaveChanges();
			trustedRulesListControl.SaveChanges();
			rulesListControl.SaveChanges();
			projectsListControl.SaveChanges();
			externalRulesListControl.SaveChanges();
			externalRuleFoldersListControl.SaveChanges();
			if (securityModeChanged)
			{
				try
				{
					// A failure is reported in a message box and not rethrown, so the in-memory
					// preference keeps the new value.
					Properties.Settings.Default.Save();
				}
				catch (Exception ex)
				{
					MessageUtil.ShowErrorMessage(SecurityResources.HighSecurityModeSaveFailed + Environment.NewLine + ex.Message, My.Resources.Titles.iLogic);
				}
			}
			// Runs again after the lists are saved, because HasAcceptedSingleRuleGrants is
			// re-queried and can change which tabs are shown.
			UpdateAcceptedItemsUiVisibility();
		}

		private RulesOnEventsFilter GetCurrentRuleEventsOption()
		{
			// AllEventsEnabled is the fallback whenever neither of the other two buttons is
			// checked, including when no button is selected.
			if (afterOpenDisabled.Checked)
			{
				return RulesOnEventsFilter.AfterOpenDisabled;
			}
			if (allEventsDisabledButton.Checked)
			{
				return RulesOnEventsFilter.AllEventsDisabled;
			}
			return RulesOnEventsFilter.AllEventsEnabled;
		}

		private void InspectRulesCheckedChanged(object sender, EventArgs e)
		{
			UpdateRecommendationLabel();
			UpdateAcceptedItemsUiVisibility();
		}

		private void UpdateEditListOfDisabledRulesButton()
		{
			// Enabled only while DoNotWarnAgainCache.Rules has entries; it is re-checked after the
			// editor dialog closes, since the dialog can empty the list.
			editListOfDisabledRulesButton.Enabled = DoNotWarnAgainCache.Rules.Count > 0;
		}

		private void editListOfDisabledRulesButton_Click(object sender, EventArgs e)
		{
			using (DoNotWarnListEditorDialog dialog = new DoNotWarnListEditorDialog())
			{
				dialog.ShowDialog();
			}
			UpdateEditListOfDisabledRulesButton();
		}

		private void LocationsTabControlSelected(object sender, TabControlEventArgs e)
		{
			// Each list loads lazily the first time its tab is selected, through
			// LoadDataIfRequired.
			if (e.TabPage == documentsTabPage)
			{
				documentsListControl.LoadDataIfRequired();
			}
			else if (e.TabPage == trustedRulesTabPage)
			{
				trustedRulesListControl.LoadDataIfRequired();
			}
			else if (e.TabPage == rulesTabPage)
			{
				rulesListControl.LoadDataIfRequired();
			}
			else if (e.TabPage == projectsTabPage)
			{
				projectsListControl.LoadDataIfRequired();
			}
			else if (e.TabPage == externalRulesTabPage)
			{
				externalRulesListControl.LoadDataIfRequired();
			}
			else if (e.TabPage == externalRuleFoldersTabPage)
			{
				externalRuleFoldersListControl.LoadDataIfRequired();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Releases designer-tracked components before the base control disposes its child
			// controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds every control, applies text and layout from the resource file, and wires the
		/// CheckedChanged, Click and Selected handlers that the logic above depends on.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityOptionsControl));
			mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			operationGroupBox = new System.Windows.Forms.GroupBox();
			tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			restartPendingLabel = new System.Windows.Forms.Label();
			recommendationLabel = new System.Windows.Forms.Label();
			doNotCheckLabel = new System.Windows.Forms.Label();
			locationsTabControl = new System.Windows.Forms.TabControl();
			trustedRulesTabPage = new System.Windows.Forms.TabPage();
			trustedRulesListControl = new iLogic.Security.SecurityItemListControl();
			documentsTabPage = new System.Windows.Forms.TabPage();
			documentsListControl = new iLogic.Security.SecurityItemListControl();
			rulesTabPage = new System.Windows.Forms.TabPage();
			rulesListControl = new iLogic.Security.SecurityItemListControl();
			projectsTabPage = new System.Windows.Forms.TabPage();
			projectsListControl = new iLogic.Security.ProjectsListControl();
			externalRulesTabPage = new System.Windows.Forms.TabPage();
			externalRulesListControl = new iLogic.Security.SecurityItemListControl();
			externalRuleFoldersTabPage = new System.Windows.Forms.TabPage();
			externalRuleFoldersListControl = new iLogic.Security.SecurityItemListControl();
			topRowLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			inspectRulesCheckBox = new System.Windows.Forms.CheckBox();
			highSecurityModeCheckBox = new System.Windows.Forms.CheckBox();
			editListOfDisabledRulesButton = new System.Windows.Forms.Button();
			groupBox1 = new System.Windows.Forms.GroupBox();
			eventRulesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			allEventsEnabledButton = new System.Windows.Forms.RadioButton();
			allEventsDisabledButton = new System.Windows.Forms.RadioButton();
			afterOpenDisabled = new System.Windows.Forms.RadioButton();
			eventsRecommendedLabel = new System.Windows.Forms.Label();
			mainTableLayoutPanel.SuspendLayout();
			operationGroupBox.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			locationsTabControl.SuspendLayout();
			trustedRulesTabPage.SuspendLayout();
			documentsTabPage.SuspendLayout();
			rulesTabPage.SuspendLayout();
			projectsTabPage.SuspendLayout();
			externalRulesTabPage.SuspendLayout();
			externalRuleFoldersTabPage.SuspendLayout();
			topRowLayoutPanel.SuspendLayout();
			groupBox1.SuspendLayout();
			eventRulesTableLayoutPanel.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(mainTableLayoutPanel, "mainTableLayoutPanel");
			mainTableLayoutPanel.Controls.Add(operationGroupBox, 0, 0);
			mainTableLayoutPanel.Controls.Add(groupBox1, 0, 1);
			mainTableLayoutPanel.Name = "mainTableLayoutPanel";
			resources.ApplyResources(operationGroupBox, "operationGroupBox");
			operationGroupBox.Controls.Add(tableLayoutPanel2);
			operationGroupBox.Name = "operationGroupBox";
			operationGroupBox.TabStop = false;
			resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
			tableLayoutPanel2.Controls.Add(topRowLayoutPanel, 0, 0);
			tableLayoutPanel2.Controls.Add(restartPendingLabel, 0, 1);
			tableLayoutPanel2.Controls.Add(recommendationLabel, 0, 2);
			tableLayoutPanel2.Controls.Add(doNotCheckLabel, 0, 3);
			tableLayoutPanel2.Controls.Add(locationsTabControl, 0, 4);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			resources.ApplyResources(restartPendingLabel, "restartPendingLabel");
			restartPendingLabel.Name = "restartPendingLabel";
			resources.ApplyResources(recommendationLabel, "recommendationLabel");
			recommendationLabel.Name = "recommendationLabel";
			resources.ApplyResources(doNotCheckLabel, "doNotCheckLabel");
			doNotCheckLabel.Name = "doNotCheckLabel";
			locationsTabControl.Controls.Add(trustedRulesTabPage);
			locationsTabControl.Controls.Add(rulesTabPage);
			locationsTabControl.Controls.Add(documentsTabPage);
			locationsTabControl.Controls.Add(projectsTabPage);
			locationsTabControl.Controls.Add(externalRulesTabPage);
			locationsTabControl.Controls.Add(externalRuleFoldersTabPage);
			resources.ApplyResources(locationsTabControl, "locationsTabControl");
			locationsTabControl.Name = "locationsTabControl";
			locationsTabControl.SelectedIndex = 0;
			locationsTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(LocationsTabControlSelected);
			trustedRulesTabPage.Controls.Add(trustedRulesListControl);
			resources.ApplyResources(trustedRulesTabPage, "trustedRulesTabPage");
			trustedRulesTabPage.Name = "trustedRulesTabPage";
			trustedRulesTabPage.UseVisualStyleBackColor = true;
			resources.ApplyResources(trustedRulesListControl, "trustedRulesListControl");
			trustedRulesListControl.Name = "trustedRulesListControl";
			trustedRulesListControl.Scope = Autodesk.iLogic.Core.Security.AcceptedListScope.None;
			documentsTabPage.Controls.Add(documentsListControl);
			resources.ApplyResources(documentsTabPage, "documentsTabPage");
			documentsTabPage.Name = "documentsTabPage";
			documentsTabPage.UseVisualStyleBackColor = true;
			resources.ApplyResources(documentsListControl, "documentsListControl");
			documentsListControl.Name = "documentsListControl";
			documentsListControl.Scope = Autodesk.iLogic.Core.Security.AcceptedListScope.None;
			rulesTabPage.Controls.Add(rulesListControl);
			resources.ApplyResources(rulesTabPage, "rulesTabPage");
			rulesTabPage.Name = "rulesTabPage";
			rulesTabPage.UseVisualStyleBackColor = true;
			resources.ApplyResources(rulesListControl, "rulesListControl");
			rulesListControl.Name = "rulesListControl";
			rulesListControl.Scope = Autodesk.iLogic.Core.Security.AcceptedListScope.None;
			projectsTabPage.Controls.Add(projectsListControl);
			resources.ApplyResources(projectsTabPage, "projectsTabPage");
			projectsTabPage.Name = "projectsTabPage";
			projectsTabPage.UseVisualStyleBackColor = true;
			resources.ApplyResources(projectsListControl, "projectsListControl");
			projectsListControl.Name = "projectsListControl";
			projectsListControl.Scope = Autodesk.iLogic.Core.Security.AcceptedListScope.None;
			externalRulesTabPage.Controls.Add(externalRulesListControl);
			resources.ApplyResources(externalRulesTabPage, "externalRulesTabPage");
			externalRulesTabPage.Name = "externalRulesTabPage";
			externalRulesTabPage.UseVisualStyleBackColor = true;
			resources.ApplyResources(externalRulesListControl, "externalRulesListControl");
			externalRulesListControl.Name = "externalRulesListControl";
			externalRulesListControl.Scope = Autodesk.iLogic.Core.Security.AcceptedListScope.None;
			externalRuleFoldersTabPage.Controls.Add(externalRuleFoldersListControl);
			resources.ApplyResources(externalRuleFoldersTabPage, "externalRuleFoldersTabPage");
			externalRuleFoldersTabPage.Name = "externalRuleFoldersTabPage";
			externalRuleFoldersTabPage.UseVisualStyleBackColor = true;
			resources.ApplyResources(externalRuleFoldersListControl, "externalRuleFoldersListControl");
			externalRuleFoldersListControl.Name = "externalRuleFoldersListControl";
			externalRuleFoldersListControl.Scope = Autodesk.iLogic.Core.Security.AcceptedListScope.None;
			resources.ApplyResources(topRowLayoutPanel, "topRowLayoutPanel");
			topRowLayoutPanel.Controls.Add(inspectRulesCheckBox, 0, 0);
			topRowLayoutPanel.Controls.Add(editListOfDisabledRulesButton, 1, 0);
			topRowLayoutPanel.Controls.Add(highSecurityModeCheckBox, 0, 1);
			topRowLayoutPanel.Name = "topRowLayoutPanel";
			resources.ApplyResources(inspectRulesCheckBox, "inspectRulesCheckBox");
			inspectRulesCheckBox.Name = "inspectRulesCheckBox";
			inspectRulesCheckBox.UseVisualStyleBackColor = true;
			inspectRulesCheckBox.CheckedChanged += new System.EventHandler(InspectRulesCheckedChanged);
			resources.ApplyResources(highSecurityModeCheckBox, "highSecurityModeCheckBox");
			highSecurityModeCheckBox.Name = "highSecurityModeCheckBox";
			highSecurityModeCheckBox.UseVisualStyleBackColor = true;
			highSecurityModeCheckBox.CheckedChanged += new System.EventHandler(HighSecurityModeCheckBox_CheckedChanged);
			resources.ApplyResources(editListOfDisabledRulesButton, "editListOfDisabledRulesButton");
			editListOfDisabledRulesButton.Name = "editListOfDisabledRulesButton";
			editListOfDisabledRulesButton.UseVisualStyleBackColor = true;
			editListOfDisabledRulesButton.Click += new System.EventHandler(editListOfDisabledRulesButton_Click);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(eventRulesTableLayoutPanel);
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			resources.ApplyResources(eventRulesTableLayoutPanel, "eventRulesTableLayoutPanel");
			eventRulesTableLayoutPanel.Controls.Add(allEventsEnabledButton, 0, 0);
			eventRulesTableLayoutPanel.Controls.Add(allEventsDisabledButton, 0, 2);
			eventRulesTableLayoutPanel.Controls.Add(afterOpenDisabled, 0, 1);
			eventRulesTableLayoutPanel.Controls.Add(eventsRecommendedLabel, 1, 1);
			eventRulesTableLayoutPanel.Name = "eventRulesTableLayoutPanel";
			resources.ApplyResources(allEventsEnabledButton, "allEventsEnabledButton");
			allEventsEnabledButton.Name = "allEventsEnabledButton";
			allEventsEnabledButton.TabStop = true;
			allEventsEnabledButton.UseVisualStyleBackColor = true;
			resources.ApplyResources(allEventsDisabledButton, "allEventsDisabledButton");
			allEventsDisabledButton.Name = "allEventsDisabledButton";
			allEventsDisabledButton.TabStop = true;
			allEventsDisabledButton.UseVisualStyleBackColor = true;
			resources.ApplyResources(afterOpenDisabled, "afterOpenDisabled");
			afterOpenDisabled.Name = "afterOpenDisabled";
			afterOpenDisabled.TabStop = true;
			afterOpenDisabled.UseVisualStyleBackColor = true;
			resources.ApplyResources(eventsRecommendedLabel, "eventsRecommendedLabel");
			eventsRecommendedLabel.Name = "eventsRecommendedLabel";
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(mainTableLayoutPanel);
			Name = "SecurityOptionsControl";
			mainTableLayoutPanel.ResumeLayout(false);
			mainTableLayoutPanel.PerformLayout();
			operationGroupBox.ResumeLayout(false);
			operationGroupBox.PerformLayout();
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			locationsTabControl.ResumeLayout(false);
			trustedRulesTabPage.ResumeLayout(false);
			documentsTabPage.ResumeLayout(false);
			rulesTabPage.ResumeLayout(false);
			projectsTabPage.ResumeLayout(false);
			externalRulesTabPage.ResumeLayout(false);
			externalRuleFoldersTabPage.ResumeLayout(false);
			topRowLayoutPanel.ResumeLayout(false);
			topRowLayoutPanel.PerformLayout();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			eventRulesTableLayoutPanel.ResumeLayout(false);
			eventRulesTableLayoutPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
