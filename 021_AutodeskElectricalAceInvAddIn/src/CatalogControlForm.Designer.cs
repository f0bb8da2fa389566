using Autodesk.Electrical.SharedControl;

namespace Autodesk.Electrical.AceInvAddIn
{
    partial class CatalogControlForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent(Mode modeType)
        {
            this.SuspendLayout();
            // 
            // CatalogControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(676, 441);
            if (modeType == Mode.BROWSER)
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            }
            this.Name = "CatalogControlForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CatalogControlForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CatalogControlForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
