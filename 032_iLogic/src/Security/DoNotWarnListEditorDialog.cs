/*
 * Dialog that lists rules whose warnings were silenced this session and lets the user turn
 * warnings back on. It builds a grouped list from DoNotWarnAgainCache.Rules and binds it to the
 * grid, then sets headers and widths on the generated columns. On OK, each ticked row's hash ids
 * are removed from the cache; unticked rows stay silenced. Edits touch only the copied list, so
 * closing without OK leaves the cache as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Common.Utility;

namespace iLogic.Security
{
	[PersistWindowState]
	class DoNotWarnListEditorDialog : CommonModalDialog
	{
		private SortableBindingList<DoNotWarnRule> _rules;
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel mainTableLayoutPanel;
		private TableLayoutPanel commandButtonTableLayoutPanel;
		private DataGridView dataGridView1;
		private Button enableAllButton;
		private Button disableAllButton;
		private ToolTip toolTip1;

		public DoNotWarnListEditorDialog()
		{
			InitializeComponent();

			InitializeData();

			// The grid generates its columns from DoNotWarnRule's public properties when bound, so
			// InitializeColumns must come after this. Properties marked Browsable(false) get no
			// column.
			dataGridView1.DataSource = _rules;
			InitializeColumns();

			//turn on light theme support, no dark theme content available yet
			TheHelpButton.SupportLightThemeOnly();

			//provide the context sensitive help topic
			TheHelpButton.HelpTopic = "About_iLogic.htm";
		}

		private void InitializeData()
		{
			_rules = DoNotWarnRule.CreateList(DoNotWarnAgainCache.Rules);
		}

		private void InitializeColumns()
		{
			foreach (DataGridViewColumn column in dataGridView1.Columns)
			{
				column.SortMode = DataGridViewColumnSortMode.Automatic;

				column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

				// Column names match property names. With Fill mode, weights 10, 30 and 60 share
				// the width in those proportions.
				if (column.Name == "Warn")
				{
					column.HeaderText = SecurityResources.Enabled;
					column.FillWeight = 10f;
					column.MinimumWidth = 20;
				}
				else if (column.Name == "RuleName")
				{
					column.HeaderText = SecurityResources.Rule;
					column.FillWeight = 30f;
				}
				else if (column.Name == "FilePath")
				{
					column.HeaderText = SecurityResources.ItemLocationColumnHeader;
					column.FillWeight = 60f;
				}
			}
		}

		//override so we can handle the "OK" event
		protected override void OnOkButton()
		{
			// Commits a checkbox still in edit so its value is seen by the loop below.
			dataGridView1.EndEdit();

			foreach (DoNotWarnRule rule in _rules)
			{
				if (rule.Warn)
				{
					// One row can stand for several cache entries, so every id it holds is
					// removed.
					foreach (string hashId in rule.HashIds)
						DoNotWarnAgainCache.Remove(hashId);
				}
			}
		}

		//event methods
		private void enableAllButton_Click(object sender, EventArgs e)
		{
			ApplyWarnToAll(true);
		}

		private void disableAllButton_Click(object sender, EventArgs e)
		{
			ApplyWarnToAll(false);
		}

		private void ApplyWarnToAll(bool warn)
		{
			// The list is copied with ToList to use ForEach. DoNotWarnRule raises no change
			// notifications, so Refresh is needed to redraw the new values.
			_rules.ToList().ForEach(r => r.Warn = warn);

			dataGridView1.Refresh();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoNotWarnListEditorDialog));
			this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.commandButtonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.enableAllButton = new System.Windows.Forms.Button();
			this.disableAllButton = new System.Windows.Forms.Button();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.mainTableLayoutPanel.SuspendLayout();
			this.commandButtonTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// mainTableLayoutPanel
			// 
			resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
			this.mainTableLayoutPanel.Controls.Add(this.commandButtonTableLayoutPanel, 0, 1);
			this.mainTableLayoutPanel.Controls.Add(this.dataGridView1, 0, 0);
			this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
			// 
			// commandButtonTableLayoutPanel
			// 
			resources.ApplyResources(this.commandButtonTableLayoutPanel, "commandButtonTableLayoutPanel");
			this.commandButtonTableLayoutPanel.Controls.Add(this.enableAllButton, 0, 0);
			this.commandButtonTableLayoutPanel.Controls.Add(this.disableAllButton, 1, 0);
			this.commandButtonTableLayoutPanel.Name = "commandButtonTableLayoutPanel";
			// 
			// enableAllButton
			// 
			resources.ApplyResources(this.enableAllButton, "enableAllButton");
			this.enableAllButton.Name = "enableAllButton";
			this.enableAllButton.UseVisualStyleBackColor = true;
			this.enableAllButton.Click += new System.EventHandler(this.enableAllButton_Click);
			// 
			// disableAllButton
			// 
			resources.ApplyResources(this.disableAllButton, "disableAllButton");
			this.disableAllButton.Name = "disableAllButton";
			this.disableAllButton.UseVisualStyleBackColor = true;
			this.disableAllButton.Click += new System.EventHandler(this.disableAllButton_Click);
			// 
			// dataGridView1
			// 
			this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dataGridView1, "dataGridView1");
			this.dataGridView1.Name = "dataGridView1";
			// 
			// DoNotWarnListEditorDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mainTableLayoutPanel);
			this.Name = "DoNotWarnListEditorDialog";
			this.ShowHelpButton = true;
			this.SupportOldTheme = true;
			this.Controls.SetChildIndex(this.mainTableLayoutPanel, 0);
			this.mainTableLayoutPanel.ResumeLayout(false);
			this.mainTableLayoutPanel.PerformLayout();
			this.commandButtonTableLayoutPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
