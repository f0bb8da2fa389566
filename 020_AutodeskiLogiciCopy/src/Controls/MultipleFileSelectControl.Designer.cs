namespace Autodesk.iLogic.iCopy.Controls
{
    partial class MultipleFileSelectControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleFileSelectControl));
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.drawingGroupBox = new System.Windows.Forms.GroupBox();
            this.drawingFileList = new FileSelectionTreeView();
            this.assemblyGroupBox = new System.Windows.Forms.GroupBox();
            this.assemblyFileList = new FileSelectionTreeView();
            this.partGroupBox = new System.Windows.Forms.GroupBox();
            this.partFileList = new FileSelectionTreeView();
            this.otherGroupBox = new System.Windows.Forms.GroupBox();
            this.otherFileList = new FileSelectionTreeView();
            this.layoutPanel.SuspendLayout();
            this.drawingGroupBox.SuspendLayout();
            this.assemblyGroupBox.SuspendLayout();
            this.partGroupBox.SuspendLayout();
            this.otherGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutPanel
            // 
            resources.ApplyResources(this.layoutPanel, "layoutPanel");
            this.layoutPanel.Controls.Add(this.drawingGroupBox, 0, 0);
            this.layoutPanel.Controls.Add(this.assemblyGroupBox, 1, 0);
            this.layoutPanel.Controls.Add(this.partGroupBox, 0, 1);
            this.layoutPanel.Controls.Add(this.otherGroupBox, 1, 1);
            this.layoutPanel.Name = "layoutPanel";
            // 
            // drawingGroupBox
            // 
            this.drawingGroupBox.Controls.Add(this.drawingFileList);
            resources.ApplyResources(this.drawingGroupBox, "drawingGroupBox");
            this.drawingGroupBox.Name = "drawingGroupBox";
            this.drawingGroupBox.TabStop = false;
            // 
            // drawingFileList
            // 
            resources.ApplyResources(this.drawingFileList, "drawingFileList");
            this.drawingFileList.Name = "drawingFileList";
            this.drawingFileList.FileCheckedChanged += new System.EventHandler<FileCheckedEventArgs>(this.OnFileCheckedChanged);
            // 
            // assemblyGroupBox
            // 
            this.assemblyGroupBox.Controls.Add(this.assemblyFileList);
            resources.ApplyResources(this.assemblyGroupBox, "assemblyGroupBox");
            this.assemblyGroupBox.Name = "assemblyGroupBox";
            this.assemblyGroupBox.TabStop = false;
            // 
            // assemblyFileList
            // 
            resources.ApplyResources(this.assemblyFileList, "assemblyFileList");
            this.assemblyFileList.Name = "assemblyFileList";
            this.assemblyFileList.FileCheckedChanged += new System.EventHandler<FileCheckedEventArgs>(this.OnFileCheckedChanged);
            // 
            // partGroupBox
            // 
            this.partGroupBox.Controls.Add(this.partFileList);
            resources.ApplyResources(this.partGroupBox, "partGroupBox");
            this.partGroupBox.Name = "partGroupBox";
            this.partGroupBox.TabStop = false;
            // 
            // partFileList
            // 
            resources.ApplyResources(this.partFileList, "partFileList");
            this.partFileList.Name = "partFileList";
            this.partFileList.FileCheckedChanged += new System.EventHandler<FileCheckedEventArgs>(this.OnFileCheckedChanged);
            // 
            // otherGroupBox
            // 
            this.otherGroupBox.Controls.Add(this.otherFileList);
            resources.ApplyResources(this.otherGroupBox, "otherGroupBox");
            this.otherGroupBox.Name = "otherGroupBox";
            this.otherGroupBox.TabStop = false;
            // 
            // otherFileList
            // 
            resources.ApplyResources(this.otherFileList, "otherFileList");
            this.otherFileList.Name = "otherFileList";
            this.otherFileList.FileCheckedChanged += new System.EventHandler<FileCheckedEventArgs>(this.OnFileCheckedChanged);
            // 
            // MultipleFileSelectControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutPanel);
            this.Name = "MultipleFileSelectControl";
            this.layoutPanel.ResumeLayout(false);
            this.drawingGroupBox.ResumeLayout(false);
            this.assemblyGroupBox.ResumeLayout(false);
            this.partGroupBox.ResumeLayout(false);
            this.otherGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private System.Windows.Forms.GroupBox drawingGroupBox;
        private System.Windows.Forms.GroupBox assemblyGroupBox;
        private System.Windows.Forms.GroupBox partGroupBox;
        private System.Windows.Forms.GroupBox otherGroupBox;
        internal FileSelectionTreeView drawingFileList;
        internal FileSelectionTreeView assemblyFileList;
        internal FileSelectionTreeView partFileList;
        internal FileSelectionTreeView otherFileList;
    }
}
