using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Electrical.AceInvAddIn
{
    // This dialog is for standalone component for testing the winforms component
    // Used before to aid V1 development but since this is just a test,
    // decided to leave it even in V2

    internal class TestDlg : Form
    {
        Inventor.Application m_application = null;
        InsertComponentCmd m_insertCompCmd = null;


        /// <summary>
        /// Test form hosting the catalog control in a modeless window.
        /// </summary>
        public TestDlg(Inventor.Application application, InsertComponentCmd insertCompCmd)
        {
            InitializeComponent();

            CatalogControl control = new CatalogControl(application, insertCompCmd);
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);

            m_application = application;
            m_insertCompCmd = insertCompCmd;
        }
        public void ShowInInventor()
        {
            // Owning the form by the host main frame keeps it above the host window.
            WindowHandleWrapper inventorWin = new WindowHandleWrapper((IntPtr)m_application.MainFrameHWND);
            this.Show(inventorWin);
        }

        /// <summary>
        /// Adapts a raw window handle to IWin32Window so it can serve as a WinForms owner.
        /// </summary>
        private class WindowHandleWrapper : IWin32Window
        {
            public System.Runtime.InteropServices.HandleRef m_Handle;

            public IntPtr Handle
            {
                get { return m_Handle.Handle; }
            }

            public WindowHandleWrapper(IntPtr handle)
            {
                m_Handle = new System.Runtime.InteropServices.HandleRef(this, handle);
            }

        }

        #region Event Handlers
        /// <summary>
        /// The button is created hidden, so this only runs if it is made visible.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string filePath = @"V:\AcadE\AceInventor\AceInvAddin\Lib\nut.ipt";

            m_insertCompCmd.Execute(filePath, null);
        }
        /// <summary>
        /// Stops the insert command when the form closes so it does not keep running without the
        /// form.
        /// </summary>
        private void TestDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_insertCompCmd.StopCommand();
        }


        #endregion



        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button button1;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(197, 68);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Insert";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TestDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.button1);
            this.Name = "TestDlg";
            this.Text = "TestDlg";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TestDlg_FormClosed);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
