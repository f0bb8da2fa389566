/*
 * A Windows Forms dialog of developer test buttons for an Inventor add-in. Each handler passes the
 * Inventor application, the add-in singleton and the document given at construction to one test
 * routine defined elsewhere. The constructor captures these three references once, every handler
 * shares them, and OnFormClosing clears them. The constructor attaches handlers for the
 * capitalised buttons, while InitializeComponent attaches them for the lowercase-named buttons.
 */
using System;
using System.Windows.Forms;
using iLogic.RuleStorage;

namespace iLogic
{
	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
	public class IlogicTestDialog : System.Windows.Forms.Form
	{
		private Inventor.Application m_application;
		private StandardAddInServer m_iLogicAddin;
		/// <summary>
		/// Document the tests act on, supplied by whoever opens the dialog.
		/// </summary>
		private Inventor.Document m_doc;

		internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
		internal System.Windows.Forms.Button OK_Button;
		internal System.Windows.Forms.Button Cancel_Button;
		internal System.Windows.Forms.Button ButtonCreateMany;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.TextBox TextBoxNumRules;
		internal System.Windows.Forms.Button ButtonListDoc;
		internal System.Windows.Forms.Button ButtonListAttribs;
		internal System.Windows.Forms.Button ButtonShowVersion;
		internal System.Windows.Forms.Button ButtonListCompos;
		internal System.Windows.Forms.Button ButtonTestCadUnits;
		internal System.Windows.Forms.Button ButtonFade;
		internal System.Windows.Forms.Button ButtonListRules;
		internal System.Windows.Forms.Button ButtonTouchAllParams;
		internal System.Windows.Forms.Button ButtonSettings;
		internal System.Windows.Forms.Button ButtonExportRules;
		internal System.Windows.Forms.Button ButtonImportRules;
		internal System.Windows.Forms.Button ButtonSettingsReset;
		internal System.Windows.Forms.Button ButtonSetRuleVersions;
		internal System.Windows.Forms.Button ButtonCOMRefCount;
		internal System.Windows.Forms.Button ButtonIndexSnippets;
		private System.Windows.Forms.Button buttonReadNewRules;
		private System.Windows.Forms.Button buttonWriteNewRules;
		private System.Windows.Forms.Button buttonDeleteNewRulesTest;
		private System.Windows.Forms.Button buttonReorderNewRules;
		private System.Windows.Forms.Button buttonDrivingRules;
		private System.Windows.Forms.Button buttonLocaleTest;

		/// <summary>
		/// InitializeComponent must run first, because the button fields stay null until it creates
		/// them and attaching Click to a null field would throw.
		/// </summary>
		public IlogicTestDialog(Inventor.Application inventorApplication, Inventor.Document doc)
		{
			InitializeComponent();
			m_application = inventorApplication;
			// The add-in reference comes from the StandardAddInServer.Instance singleton, not from
			// a parameter.
			m_iLogicAddin = StandardAddInServer.Instance;
			m_doc = doc;

			ButtonCreateMany.Click += ButtonCreateMany_Click;
			ButtonListDoc.Click += ButtonListDoc_Click;
			ButtonListAttribs.Click += ButtonListAttribs_Click;
			ButtonShowVersion.Click += ButtonShowVersion_Click;
			ButtonListCompos.Click += ButtonListCompos_Click;
			ButtonFade.Click += ButtonFade_Click;
			ButtonListRules.Click += ButtonListRules_Click;
			ButtonTouchAllParams.Click += ButtonTouchAllParams_Click;
			ButtonSettings.Click += ButtonSettings_Click;
			ButtonExportRules.Click += ButtonExportRules_Click;
			ButtonImportRules.Click += ButtonImportRules_Click;
			ButtonSettingsReset.Click += ButtonSettingsReset_Click;
			ButtonSetRuleVersions.Click += ButtonSetRuleVersions_Click;
			ButtonCOMRefCount.Click += ButtonCOMRefCount_Click;
			ButtonIndexSnippets.Click += ButtonIndexSnippets_Click;
		}

		/// <summary>
		/// Nulling the references before base.OnFormClosing releases this form's hold on the
		/// Inventor objects, so any handler that runs after closing sees null.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			m_doc = null;
			m_iLogicAddin = null;
			m_application = null;
			base.OnFormClosing(e);
		}

		private void ButtonCreateMany_Click(object sender, EventArgs e)
		{
			int numRules;
			// Text that is not an integer or falls outside int range makes the method return
			// silently, and so does zero or a negative count.
			if (!int.TryParse(TextBoxNumRules.Text, out numRules))
			{
				return;
			}
			if (numRules <= 0)
			{
				return;
			}
			IlogicTestB.CreateManyRules(m_application, m_iLogicAddin, m_doc, numRules);
		}

		private void ButtonListDoc_Click(object sender, EventArgs e)
		{
			//Test 1
			ILogicTestG.ListReferences(m_doc, m_application);

			//Test 2
			IlogicTestA.ListDocuments(m_application);
		}

		private void ButtonListAttribs_Click(object sender, EventArgs e)
		{
			m_iLogicAddin.OurBrowserPanes.RulesShowAttribData(m_doc);
		}

		private void ButtonShowVersion_Click(object sender, EventArgs e)
		{
			if (m_doc == null)
			{
				return;
			}
			IlogicTestA.ShowDocVersion(m_doc);
		}

		private void ButtonListCompos_Click(object sender, EventArgs e)
		{
			IlogicTestA.ListComponents(m_doc);
		}

		private void ButtonFade_Click(object sender, EventArgs e)
		{
			int i = 0;
			// The loop sets i to 90, 80 and so on down to 10, which is nine steps. The next value,
			// 0, is below 5 and ends the loop. Opacity therefore falls from 90/95 ≈ 0.95 to 10/95
			// ≈ 0.105 over about 0.9 s before the form closes.
			for (i = 90; i >= 5; i += -10)
			{
				// The 95d forces floating-point division, since integer i / 95 would be 0 for
				// every step.
				this.Opacity = i / 95d;
				// Sleep blocks the UI thread, so Refresh is needed to repaint the new opacity
				// before each pause.
				this.Refresh();
				System.Threading.Thread.Sleep(100);
			}
			this.Close();
		}

		private void ButtonListRules_Click(object sender, EventArgs e)
		{
			ILogicTestG.RuleEnumeratorTest(m_doc, m_iLogicAddin);
		}

		private void ButtonTouchAllParams_Click(object sender, EventArgs e)
		{
			IlogicTestA.TouchAllParams(m_application);
		}

		private void ButtonSettings_Click(object sender, EventArgs e)
		{
			ILogicTestG.SettingsTest();
		}

		private void ButtonExportRules_Click(object sender, EventArgs e)
		{
			RulesSaveAndRestore.RulesSave(m_iLogicAddin, m_doc);
		}

		private void ButtonImportRules_Click(object sender, EventArgs e)
		{
			RulesSaveAndRestore.RulesRestore(m_iLogicAddin, m_doc);
		}

		private void ButtonSettingsReset_Click(object sender, EventArgs e)
		{
			// Returns every setting in the application's Settings class to its default value.
			Properties.Settings.Default.Reset();
		}

		private void ButtonSetRuleVersions_Click(object sender, EventArgs e)
		{
			string response = Microsoft.VisualBasic.Interaction.InputBox("Enter a rule version date", "Rule Version Date", "20080929");
			// An empty reply, which is also what InputBox returns on Cancel, makes the method
			// return.
			if (string.IsNullOrEmpty(response))
			{
				return;
			}
			// IsNumeric also accepts values such as "1.5" that int.TryParse below rejects, so only
			// whole numbers within int range reach RulesSetVersion.
			if (!Microsoft.VisualBasic.Information.IsNumeric(response))
			{
				return;
			}
			int dt;
			if (!int.TryParse(response, out dt))
			{
				return;
			}
			RuleVersionTest.RulesSetVersion(m_doc, dt);
		}

		private void ButtonCOMRefCount_Click(object sender, EventArgs e)
		{
			ComRcwTest.TestRefCount(m_application);
		}

		private void ButtonIndexSnippets_Click(object sender, EventArgs e)
		{
			SnippetIndexNumbers.TestAddNumbers();
		}

		private void buttonReadNewRules_Click(object sender, EventArgs e)
		{
			// Each of the four rule-storage handlers builds a fresh RuleStorageTest, so no state
			// carries over between read, write, delete and rename runs.
			RuleStorageTest t = new RuleStorageTest(m_doc, m_application);
			t.ReadTest();
		}

		private void buttonWriteNewRules_Click(object sender, EventArgs e)
		{
			RuleStorageTest t = new RuleStorageTest(m_doc, m_application);
			t.WriteTest();
		}
		private void buttonDeleteNewRulesTest_Click(object sender, EventArgs e)
		{
			RuleStorageTest t = new RuleStorageTest(m_doc, m_application);
			t.DeleteTest();
		}

		private void buttonReorderNewRules_Click(object sender, EventArgs e)
		{
			RuleStorageTest t = new RuleStorageTest(m_doc, m_application);
			// The field is named for reordering, but the handler calls RenameTest, which matches
			// the button caption "Rename Rule".
			t.RenameTest();
		}

		private void buttonDrivingRules_Click(object sender, EventArgs e)
		{
			ILogicTestG.RuleParameterCounterTest(m_application, m_doc);
		}

		private void buttonLocaleTest_Click(object sender, EventArgs e)
		{
			ILogicTestG.LocaleTest(m_application);
		}

		/// <summary>
		/// OK_Button and Cancel_Button carry DialogResult values and are set as AcceptButton and
		/// CancelButton, so Enter and Escape close the dialog without any handler.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			OK_Button = new System.Windows.Forms.Button();
			Cancel_Button = new System.Windows.Forms.Button();
			ButtonCreateMany = new System.Windows.Forms.Button();
			Label1 = new System.Windows.Forms.Label();
			TextBoxNumRules = new System.Windows.Forms.TextBox();
			ButtonListDoc = new System.Windows.Forms.Button();
			ButtonListAttribs = new System.Windows.Forms.Button();
			ButtonShowVersion = new System.Windows.Forms.Button();
			ButtonListCompos = new System.Windows.Forms.Button();
			ButtonTestCadUnits = new System.Windows.Forms.Button();
			ButtonFade = new System.Windows.Forms.Button();
			ButtonListRules = new System.Windows.Forms.Button();
			ButtonTouchAllParams = new System.Windows.Forms.Button();
			ButtonSettings = new System.Windows.Forms.Button();
			ButtonExportRules = new System.Windows.Forms.Button();
			ButtonImportRules = new System.Windows.Forms.Button();
			ButtonSettingsReset = new System.Windows.Forms.Button();
			ButtonSetRuleVersions = new System.Windows.Forms.Button();
			ButtonCOMRefCount = new System.Windows.Forms.Button();
			ButtonIndexSnippets = new System.Windows.Forms.Button();
			buttonReadNewRules = new System.Windows.Forms.Button();
			buttonWriteNewRules = new System.Windows.Forms.Button();
			buttonDeleteNewRulesTest = new System.Windows.Forms.Button();
			buttonReorderNewRules = new System.Windows.Forms.Button();
			buttonDrivingRules = new System.Windows.Forms.Button();
			buttonLocaleTest = new System.Windows.Forms.Button();
			TableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			//
			// TableLayoutPanel1
			//
			TableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			TableLayoutPanel1.ColumnCount = 2;
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			TableLayoutPanel1.Controls.Add(OK_Button, 0, 0);
			TableLayoutPanel1.Controls.Add(Cancel_Button, 1, 0);
			TableLayoutPanel1.Location = new System.Drawing.Point(488, 437);
			TableLayoutPanel1.Name = "TableLayoutPanel1";
			TableLayoutPanel1.RowCount = 1;
			TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
			TableLayoutPanel1.Size = new System.Drawing.Size(146, 29);
			TableLayoutPanel1.TabIndex = 0;
			//
			// OK_Button
			//
			OK_Button.Anchor = AnchorStyles.None;
			OK_Button.DialogResult = DialogResult.OK;
			OK_Button.Location = new System.Drawing.Point(3, 3);
			OK_Button.Name = "OK_Button";
			OK_Button.Size = new System.Drawing.Size(67, 23);
			OK_Button.TabIndex = 0;
			OK_Button.Text = "OK";
			//
			// Cancel_Button
			//
			Cancel_Button.Anchor = AnchorStyles.None;
			Cancel_Button.DialogResult = DialogResult.Cancel;
			Cancel_Button.Location = new System.Drawing.Point(76, 3);
			Cancel_Button.Name = "Cancel_Button";
			Cancel_Button.Size = new System.Drawing.Size(67, 23);
			Cancel_Button.TabIndex = 1;
			Cancel_Button.Text = "Cancel";
			//
			// ButtonCreateMany
			//
			ButtonCreateMany.Location = new System.Drawing.Point(188, 285);
			ButtonCreateMany.Name = "ButtonCreateMany";
			ButtonCreateMany.Size = new System.Drawing.Size(110, 27);
			ButtonCreateMany.TabIndex = 1;
			ButtonCreateMany.Text = "Create Many Rules";
			ButtonCreateMany.UseVisualStyleBackColor = true;
			//
			// Label1
			//
			Label1.AutoSize = true;
			Label1.Location = new System.Drawing.Point(32, 292);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(86, 13);
			Label1.TabIndex = 2;
			Label1.Text = "Number of Rules";
			//
			// TextBoxNumRules
			//
			TextBoxNumRules.Location = new System.Drawing.Point(124, 288);
			TextBoxNumRules.Name = "TextBoxNumRules";
			TextBoxNumRules.Size = new System.Drawing.Size(59, 20);
			TextBoxNumRules.TabIndex = 3;
			//
			// ButtonListDoc
			//
			ButtonListDoc.Location = new System.Drawing.Point(11, 103);
			ButtonListDoc.Name = "ButtonListDoc";
			ButtonListDoc.Size = new System.Drawing.Size(102, 34);
			ButtonListDoc.TabIndex = 5;
			ButtonListDoc.Text = "List Documents";
			ButtonListDoc.UseVisualStyleBackColor = true;
			//
			// ButtonListAttribs
			//
			ButtonListAttribs.Location = new System.Drawing.Point(272, 58);
			ButtonListAttribs.Margin = new Padding(2);
			ButtonListAttribs.Name = "ButtonListAttribs";
			ButtonListAttribs.Size = new System.Drawing.Size(94, 32);
			ButtonListAttribs.TabIndex = 7;
			ButtonListAttribs.Text = "List Attributes";
			ButtonListAttribs.UseVisualStyleBackColor = true;
			//
			// ButtonShowVersion
			//
			ButtonShowVersion.Location = new System.Drawing.Point(11, 58);
			ButtonShowVersion.Margin = new Padding(2);
			ButtonShowVersion.Name = "ButtonShowVersion";
			ButtonShowVersion.Size = new System.Drawing.Size(148, 28);
			ButtonShowVersion.TabIndex = 12;
			ButtonShowVersion.Text = "Show Document Version";
			ButtonShowVersion.UseVisualStyleBackColor = true;
			//
			// ButtonListCompos
			//
			ButtonListCompos.Location = new System.Drawing.Point(11, 150);
			ButtonListCompos.Margin = new Padding(2);
			ButtonListCompos.Name = "ButtonListCompos";
			ButtonListCompos.Size = new System.Drawing.Size(102, 34);
			ButtonListCompos.TabIndex = 15;
			ButtonListCompos.Text = "List Components";
			ButtonListCompos.UseVisualStyleBackColor = true;
			//
			// ButtonTestCadUnits
			//
			ButtonTestCadUnits.Location = new System.Drawing.Point(400, 58);
			ButtonTestCadUnits.Margin = new Padding(2);
			ButtonTestCadUnits.Name = "ButtonTestCadUnits";
			ButtonTestCadUnits.Size = new System.Drawing.Size(94, 32);
			ButtonTestCadUnits.TabIndex = 25;
			ButtonTestCadUnits.Text = "Test CAD Units";
			ButtonTestCadUnits.UseVisualStyleBackColor = true;
			//
			// ButtonFade
			//
			ButtonFade.Location = new System.Drawing.Point(389, 377);
			ButtonFade.Margin = new Padding(2);
			ButtonFade.Name = "ButtonFade";
			ButtonFade.Size = new System.Drawing.Size(74, 26);
			ButtonFade.TabIndex = 33;
			ButtonFade.Text = "Fade Out";
			ButtonFade.UseVisualStyleBackColor = true;
			//
			// ButtonListRules
			//
			ButtonListRules.Location = new System.Drawing.Point(136, 108);
			ButtonListRules.Margin = new Padding(2);
			ButtonListRules.Name = "ButtonListRules";
			ButtonListRules.Size = new System.Drawing.Size(99, 28);
			ButtonListRules.TabIndex = 34;
			ButtonListRules.Text = "List Rules";
			ButtonListRules.UseVisualStyleBackColor = true;
			//
			// ButtonTouchAllParams
			//
			ButtonTouchAllParams.ImeMode = ImeMode.NoControl;
			ButtonTouchAllParams.Location = new System.Drawing.Point(146, 201);
			ButtonTouchAllParams.Margin = new Padding(2);
			ButtonTouchAllParams.Name = "ButtonTouchAllParams";
			ButtonTouchAllParams.Size = new System.Drawing.Size(122, 26);
			ButtonTouchAllParams.TabIndex = 36;
			ButtonTouchAllParams.Text = "Touch All Params";
			ButtonTouchAllParams.UseVisualStyleBackColor = true;
			//
			// ButtonSettings
			//
			ButtonSettings.Location = new System.Drawing.Point(432, 288);
			ButtonSettings.Margin = new Padding(2);
			ButtonSettings.Name = "ButtonSettings";
			ButtonSettings.Size = new System.Drawing.Size(62, 33);
			ButtonSettings.TabIndex = 37;
			ButtonSettings.Text = "Settings";
			ButtonSettings.UseVisualStyleBackColor = true;
			//
			// ButtonExportRules
			//
			ButtonExportRules.Location = new System.Drawing.Point(332, 333);
			ButtonExportRules.Margin = new Padding(2);
			ButtonExportRules.Name = "ButtonExportRules";
			ButtonExportRules.Size = new System.Drawing.Size(86, 25);
			ButtonExportRules.TabIndex = 39;
			ButtonExportRules.Text = "Export Rules";
			ButtonExportRules.UseVisualStyleBackColor = true;
			//
			// ButtonImportRules
			//
			ButtonImportRules.Location = new System.Drawing.Point(436, 332);
			ButtonImportRules.Margin = new Padding(2);
			ButtonImportRules.Name = "ButtonImportRules";
			ButtonImportRules.Size = new System.Drawing.Size(82, 25);
			ButtonImportRules.TabIndex = 40;
			ButtonImportRules.Text = "Import Rules";
			ButtonImportRules.UseVisualStyleBackColor = true;
			//
			// ButtonSettingsReset
			//
			ButtonSettingsReset.Location = new System.Drawing.Point(11, 202);
			ButtonSettingsReset.Margin = new Padding(2);
			ButtonSettingsReset.Name = "ButtonSettingsReset";
			ButtonSettingsReset.Size = new System.Drawing.Size(130, 25);
			ButtonSettingsReset.TabIndex = 41;
			ButtonSettingsReset.Text = "Reset My.Settings";
			ButtonSettingsReset.UseVisualStyleBackColor = true;
			//
			// ButtonSetRuleVersions
			//
			ButtonSetRuleVersions.Location = new System.Drawing.Point(401, 17);
			ButtonSetRuleVersions.Margin = new Padding(2);
			ButtonSetRuleVersions.Name = "ButtonSetRuleVersions";
			ButtonSetRuleVersions.Size = new System.Drawing.Size(119, 29);
			ButtonSetRuleVersions.TabIndex = 42;
			ButtonSetRuleVersions.Text = "Set Version in Rules";
			ButtonSetRuleVersions.UseVisualStyleBackColor = true;
			//
			// ButtonCOMRefCount
			//
			ButtonCOMRefCount.Location = new System.Drawing.Point(196, 333);
			ButtonCOMRefCount.Margin = new Padding(2);
			ButtonCOMRefCount.Name = "ButtonCOMRefCount";
			ButtonCOMRefCount.Size = new System.Drawing.Size(102, 24);
			ButtonCOMRefCount.TabIndex = 45;
			ButtonCOMRefCount.Text = "COM Ref Count";
			ButtonCOMRefCount.UseVisualStyleBackColor = true;
			//
			// ButtonIndexSnippets
			//
			ButtonIndexSnippets.Location = new System.Drawing.Point(19, 332);
			ButtonIndexSnippets.Margin = new Padding(2);
			ButtonIndexSnippets.Name = "ButtonIndexSnippets";
			ButtonIndexSnippets.Size = new System.Drawing.Size(122, 24);
			ButtonIndexSnippets.TabIndex = 46;
			ButtonIndexSnippets.Text = "Index New Snippets";
			ButtonIndexSnippets.UseVisualStyleBackColor = true;
			//
			// buttonReadNewRules
			//
			buttonReadNewRules.Location = new System.Drawing.Point(147, 380);
			buttonReadNewRules.Name = "buttonReadNewRules";
			buttonReadNewRules.Size = new System.Drawing.Size(96, 22);
			buttonReadNewRules.TabIndex = 49;
			buttonReadNewRules.Text = "Read New Rules";
			buttonReadNewRules.UseVisualStyleBackColor = true;
			buttonReadNewRules.Click += buttonReadNewRules_Click;
			//
			// buttonWriteNewRules
			//
			buttonWriteNewRules.Location = new System.Drawing.Point(263, 379);
			buttonWriteNewRules.Name = "buttonWriteNewRules";
			buttonWriteNewRules.Size = new System.Drawing.Size(104, 22);
			buttonWriteNewRules.TabIndex = 50;
			buttonWriteNewRules.Text = "Write New Rules";
			buttonWriteNewRules.UseVisualStyleBackColor = true;
			buttonWriteNewRules.Click += buttonWriteNewRules_Click;
			//
			// buttonDeleteNewRulesTest
			//
			buttonDeleteNewRulesTest.Location = new System.Drawing.Point(264, 408);
			buttonDeleteNewRulesTest.Name = "buttonDeleteNewRulesTest";
			buttonDeleteNewRulesTest.Size = new System.Drawing.Size(101, 25);
			buttonDeleteNewRulesTest.TabIndex = 51;
			buttonDeleteNewRulesTest.Text = "Delete Test";
			buttonDeleteNewRulesTest.UseVisualStyleBackColor = true;
			buttonDeleteNewRulesTest.Click += buttonDeleteNewRulesTest_Click;
			//
			// buttonReorderNewRules
			//
			buttonReorderNewRules.Location = new System.Drawing.Point(147, 412);
			buttonReorderNewRules.Name = "buttonReorderNewRules";
			buttonReorderNewRules.Size = new System.Drawing.Size(95, 20);
			buttonReorderNewRules.TabIndex = 52;
			buttonReorderNewRules.Text = "Rename Rule";
			buttonReorderNewRules.UseVisualStyleBackColor = true;
			buttonReorderNewRules.Click += buttonReorderNewRules_Click;
			//
			// buttonDrivingRules
			//
			buttonDrivingRules.Location = new System.Drawing.Point(264, 444);
			buttonDrivingRules.Name = "buttonDrivingRules";
			buttonDrivingRules.Size = new System.Drawing.Size(100, 21);
			buttonDrivingRules.TabIndex = 54;
			buttonDrivingRules.Text = "Driving Rules";
			buttonDrivingRules.UseVisualStyleBackColor = true;
			buttonDrivingRules.Click += buttonDrivingRules_Click;
			//
			// buttonLocaleTest
			//
			buttonLocaleTest.Location = new System.Drawing.Point(29, 437);
			buttonLocaleTest.Name = "buttonLocaleTest";
			buttonLocaleTest.Size = new System.Drawing.Size(94, 25);
			buttonLocaleTest.TabIndex = 56;
			buttonLocaleTest.Text = "Locale Test";
			buttonLocaleTest.UseVisualStyleBackColor = true;
			buttonLocaleTest.Click += buttonLocaleTest_Click;
			//
			// IlogicTestDialog
			//
			this.AcceptButton = OK_Button;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.CancelButton = Cancel_Button;
			this.ClientSize = new System.Drawing.Size(646, 478);
			this.Controls.Add(buttonLocaleTest);
			this.Controls.Add(buttonDrivingRules);
			this.Controls.Add(buttonReorderNewRules);
			this.Controls.Add(buttonDeleteNewRulesTest);
			this.Controls.Add(buttonWriteNewRules);
			this.Controls.Add(buttonReadNewRules);
			this.Controls.Add(ButtonIndexSnippets);
			this.Controls.Add(ButtonCOMRefCount);
			this.Controls.Add(ButtonSetRuleVersions);
			this.Controls.Add(ButtonSettingsReset);
			this.Controls.Add(ButtonImportRules);
			this.Controls.Add(ButtonExportRules);
			this.Controls.Add(ButtonSettings);
			this.Controls.Add(ButtonTouchAllParams);
			this.Controls.Add(ButtonListRules);
			this.Controls.Add(ButtonFade);
			this.Controls.Add(ButtonTestCadUnits);
			this.Controls.Add(ButtonListCompos);
			this.Controls.Add(ButtonShowVersion);
			this.Controls.Add(ButtonListAttribs);
			this.Controls.Add(ButtonListDoc);
			this.Controls.Add(TextBoxNumRules);
			this.Controls.Add(Label1);
			this.Controls.Add(ButtonCreateMany);
			this.Controls.Add(TableLayoutPanel1);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IlogicTestDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "iLogic Tests";
			TableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
