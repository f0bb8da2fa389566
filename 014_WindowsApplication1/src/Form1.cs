/*
 * A Windows Forms dialog that copies a design folder under a new name with the Inventor Apprentice
 * Server. It finds the folder's .idw and .dwg drawings and saves a copy of each one and of every
 * document it references. In each copied path, the old folder name is replaced by the new name,
 * and an optional prefix can be added to the file name. Excel OLE attachments are copied and
 * relinked. Browsing or typing calls UpdateNewProjectName, which fills lblNewDesignPath and the
 * prefix box, and btnOK_Click then reads those controls as its inputs, so the preview label
 * doubles as the target directory.
 */
using System;
using System.Runtime.CompilerServices;
using Inventor;

namespace WindowsApplication1
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class Form1 : System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		public Form1()
		{
			// Assigning each control through its property below also attaches that control's event
			// handler, so no handler fires until this call has run.
			InitializeComponent();
		}
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// components is only non-null when the designer added non-visual components, so the
			// null test guards forms without any.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.dlgFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.txtDirectoryPath = new System.Windows.Forms.TextBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.txtNewName = new System.Windows.Forms.TextBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.lblNewDesignPath = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkPrependDesignNameToFileNames = new System.Windows.Forms.CheckBox();
			this.txtPrependDesignName = new System.Windows.Forms.TextBox();
			this.Label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			//btnBrowse
			//
			this.btnBrowse.Location = new System.Drawing.Point(288, 23);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(68, 23);
			this.btnBrowse.TabIndex = 0;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			//
			//txtDirectoryPath
			//
			this.txtDirectoryPath.Location = new System.Drawing.Point(15, 25);
			this.txtDirectoryPath.Name = "txtDirectoryPath";
			this.txtDirectoryPath.Size = new System.Drawing.Size(265, 20);
			this.txtDirectoryPath.TabIndex = 1;
			//
			//Label1
			//
			this.Label1.AutoSize = true;
			this.Label1.Location = new System.Drawing.Point(12, 9);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(160, 13);
			this.Label1.TabIndex = 2;
			this.Label1.Text = "Directory path of existing design:";
			//
			//txtNewName
			//
			this.txtNewName.Location = new System.Drawing.Point(15, 78);
			this.txtNewName.Name = "txtNewName";
			this.txtNewName.Size = new System.Drawing.Size(265, 20);
			this.txtNewName.TabIndex = 3;
			//
			//Label2
			//
			this.Label2.AutoSize = true;
			this.Label2.Location = new System.Drawing.Point(12, 62);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(107, 13);
			this.Label2.TabIndex = 4;
			this.Label2.Text = "Name of new design:";
			//
			//Label3
			//
			this.Label3.AutoSize = true;
			this.Label3.Location = new System.Drawing.Point(12, 101);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(90, 13);
			this.Label3.TabIndex = 5;
			this.Label3.Text = "New design path:";
			//
			//lblNewDesignPath
			//
			this.lblNewDesignPath.AutoSize = true;
			this.lblNewDesignPath.Location = new System.Drawing.Point(108, 101);
			this.lblNewDesignPath.Name = "lblNewDesignPath";
			this.lblNewDesignPath.Size = new System.Drawing.Size(0, 13);
			this.lblNewDesignPath.TabIndex = 6;
			//
			//btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(199, 202);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			//
			//btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(280, 202);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			//chkPrependDesignNameToFileNames
			//
			this.chkPrependDesignNameToFileNames.AutoSize = true;
			this.chkPrependDesignNameToFileNames.Checked = true;
			this.chkPrependDesignNameToFileNames.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkPrependDesignNameToFileNames.Location = new System.Drawing.Point(15, 180);
			this.chkPrependDesignNameToFileNames.Name = "chkPrependDesignNameToFileNames";
			this.chkPrependDesignNameToFileNames.Size = new System.Drawing.Size(173, 17);
			this.chkPrependDesignNameToFileNames.TabIndex = 9;
			this.chkPrependDesignNameToFileNames.Text = "Use new design name as prefix";
			this.chkPrependDesignNameToFileNames.UseVisualStyleBackColor = true;
			//
			//txtPrependDesignName
			//
			this.txtPrependDesignName.Location = new System.Drawing.Point(15, 154);
			this.txtPrependDesignName.Name = "txtPrependDesignName";
			this.txtPrependDesignName.Size = new System.Drawing.Size(265, 20);
			this.txtPrependDesignName.TabIndex = 10;
			//
			//Label4
			//
			this.Label4.AutoSize = true;
			this.Label4.Location = new System.Drawing.Point(12, 138);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(165, 13);
			this.Label4.TabIndex = 11;
			this.Label4.Text = "Prefix name for copied file names:";
			//
			//Form1
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(367, 237);
			this.Controls.Add(this.Label4);
			this.Controls.Add(this.txtPrependDesignName);
			this.Controls.Add(this.chkPrependDesignNameToFileNames);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblNewDesignPath);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.txtNewName);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.txtDirectoryPath);
			this.Controls.Add(this.btnBrowse);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.Text = "Copy Design";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		internal virtual System.Windows.Forms.FolderBrowserDialog dlgFolderBrowser {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _dlgFolderBrowser; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _dlgFolderBrowser = value; }
		}
		private System.Windows.Forms.FolderBrowserDialog _dlgFolderBrowser;
		/// <summary>
		/// Setters for controls with handlers detach the handler from the old control before
		/// attaching it to the new one, so replacing a control never leaves a handler on both or
		/// fires it twice.
		/// </summary>
		internal virtual System.Windows.Forms.Button btnBrowse {
 			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _btnBrowse; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_btnBrowse != null) {
					_btnBrowse.Click -= btnBrowse_Click;
				}
				_btnBrowse = value;
				if (_btnBrowse != null) {
					_btnBrowse.Click += btnBrowse_Click;
				}
			}
		}
		private System.Windows.Forms.Button _btnBrowse;
		internal virtual System.Windows.Forms.TextBox txtDirectoryPath {
 			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _txtDirectoryPath; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_txtDirectoryPath != null) {
					_txtDirectoryPath.TextChanged -= txtDirectoryPath_TextChanged;
				}
				_txtDirectoryPath = value;
				if (_txtDirectoryPath != null) {
					_txtDirectoryPath.TextChanged += txtDirectoryPath_TextChanged;
				}
			}
		}
		private System.Windows.Forms.TextBox _txtDirectoryPath;
		internal virtual System.Windows.Forms.Label Label1 {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _Label1; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label1 = value; }
		}
		private System.Windows.Forms.Label _Label1;
		internal virtual System.Windows.Forms.TextBox txtNewName {
 			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _txtNewName; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_txtNewName != null) {
					_txtNewName.TextChanged -= txtNewName_TextChanged;
				}
				_txtNewName = value;
				if (_txtNewName != null) {
					_txtNewName.TextChanged += txtNewName_TextChanged;
				}
			}
		}
		private System.Windows.Forms.TextBox _txtNewName;
		internal virtual System.Windows.Forms.Label Label2 {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _Label2; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label2 = value; }
		}
		private System.Windows.Forms.Label _Label2;
		internal virtual System.Windows.Forms.Label Label3 {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _Label3; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label3 = value; }
		}
		private System.Windows.Forms.Label _Label3;
		internal virtual System.Windows.Forms.Label lblNewDesignPath {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _lblNewDesignPath; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _lblNewDesignPath = value; }
		}
		private System.Windows.Forms.Label _lblNewDesignPath;
		internal virtual System.Windows.Forms.Button btnOK {
 			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _btnOK; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_btnOK != null) {
					_btnOK.Click -= btnOK_Click;
				}
				_btnOK = value;
				if (_btnOK != null) {
					_btnOK.Click += btnOK_Click;
				}
			}
		}
		private System.Windows.Forms.Button _btnOK;
		internal virtual System.Windows.Forms.Button btnCancel {
 			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _btnCancel; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_btnCancel != null) {
					_btnCancel.Click -= btnCancel_Click;
				}
				_btnCancel = value;
				if (_btnCancel != null) {
					_btnCancel.Click += btnCancel_Click;
				}
			}
		}
		private System.Windows.Forms.Button _btnCancel;
		internal virtual System.Windows.Forms.CheckBox chkPrependDesignNameToFileNames {
 			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _chkPrependDesignNameToFileNames; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_chkPrependDesignNameToFileNames != null) {
					_chkPrependDesignNameToFileNames.CheckedChanged -= chkPrependDesignNameToFileNames_CheckedChanged;
				}
				_chkPrependDesignNameToFileNames = value;
				if (_chkPrependDesignNameToFileNames != null) {
					_chkPrependDesignNameToFileNames.CheckedChanged += chkPrependDesignNameToFileNames_CheckedChanged;
				}
			}
		}
		private System.Windows.Forms.CheckBox _chkPrependDesignNameToFileNames;
		internal virtual System.Windows.Forms.TextBox txtPrependDesignName {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _txtPrependDesignName; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _txtPrependDesignName = value; }
		}
		private System.Windows.Forms.TextBox _txtPrependDesignName;
		internal virtual System.Windows.Forms.Label Label4 {
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _Label4; }
			[System.Diagnostics.DebuggerNonUserCode()]
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label4 = value; }
		}
		private System.Windows.Forms.Label _Label4;

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			dlgFolderBrowser.Description = "Select path of existing files.";
			dlgFolderBrowser.ShowDialog();
			string sFolderPath = dlgFolderBrowser.SelectedPath;

			// An empty SelectedPath leaves the text box and preview untouched.
			if ((sFolderPath != ""))
			{
				txtDirectoryPath.Text = sFolderPath;

				// Setting Text raises TextChanged only when the value differs, so this explicit
				// call still refreshes the preview when the same folder is picked again.
				UpdateNewProjectName();
			}
		}

		/// <summary>
		/// Fires on every keystroke, so the preview and prefix follow partial input.
		/// </summary>
		private void txtDirectoryPath_TextChanged(object sender, System.EventArgs e)
		{
			UpdateNewProjectName();
		}

		private void txtNewName_TextChanged(object sender, System.EventArgs e)
		{
			UpdateNewProjectName();
		}

		private void UpdateNewProjectName()
		{
			string sPath = txtDirectoryPath.Text;
			// Keeps everything up to and including the last path separator. For example,
			// "C:\Designs\Pump" gives "C:\Designs\", and with a new name of "Valve" the label
			// shows "C:\Designs\Valve". A path with no separator gives an empty parent.
			sPath = sPath.Substring(0, sPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

			// btnOK_Click uses this label text as the directory to check or create, so the preview
			// is also the real target.
			lblNewDesignPath.Text = sPath + txtNewName.Text;

			if (chkPrependDesignNameToFileNames.Checked)
			{
				// While the box is checked, any manual edit of the prefix is overwritten on the
				// next change to the path or name.
				txtPrependDesignName.Text = txtNewName.Text;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Just close the form
			this.Close();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Disable buttons until job is done to avoid starting additional process
			btnOK.Enabled = false;
			// Both buttons are re-enabled in the finally block, including after the early returns
			// below.
			btnCancel.Enabled = false;

			try
			{
				// An empty text box also fails this test.
				if ((!System.IO.Directory.Exists(txtDirectoryPath.Text)))
				{
					Microsoft.VisualBasic.Interaction.MsgBox("The specified path to the existing design does not exist.");
					return;
				}
				// An existing target only asks for confirmation, while a missing one is created.
				// Either way, processing continues only when the folder is present.
				if ((System.IO.Directory.Exists(lblNewDesignPath.Text)))
				{
					if ((Microsoft.VisualBasic.Interaction.MsgBox("The specified path for the new design already exists.  Any existing files in this directory may be overwritten.  Do you want to continue?", Microsoft.VisualBasic.MsgBoxStyle.Question | Microsoft.VisualBasic.MsgBoxStyle.YesNo) == Microsoft.VisualBasic.MsgBoxResult.No))
					{
						return;
					}
				}
				else
				{
					try
					{
						System.IO.Directory.CreateDirectory(lblNewDesignPath.Text);
					}
					catch (Exception ex)
					{
						Microsoft.VisualBasic.Interaction.MsgBox("Unable to create the directory for the new design: \"" + lblNewDesignPath.Text + "\"");
						return;
					}
				}

				string sExistingDesignName;
				string sExistingPath;
				sExistingPath = txtDirectoryPath.Text;
				// The existing design name is the last path segment: "C:\Designs\Pump" gives
				// "Pump". A trailing separator gives an empty name.
				sExistingDesignName = sExistingPath.Substring(sExistingPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

				string sNewDesignName;
				sNewDesignName = txtNewName.Text;

				string sPathToProjectFolder;
				// The parent folder keeps its trailing separator, "C:\Designs\" in the example.
				// Parent plus name rebuilds the source folder.
				sPathToProjectFolder = sExistingPath.Substring(0, sExistingPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);


				string sSearchPattern;
				string[] vListOfFiles1;
				string[] vListOfFiles2;
				string[] vListOfFilesToCopy;

				sSearchPattern = "*.idw";
				// Only files directly in the source folder are listed, not those in subfolders.
				vListOfFiles1 = System.IO.Directory.GetFiles(sPathToProjectFolder + sExistingDesignName, sSearchPattern);

				sSearchPattern = "*.dwg";
				vListOfFiles2 = System.IO.Directory.GetFiles(sPathToProjectFolder + sExistingDesignName, sSearchPattern);

				// The size is the sum of both counts. For example, 3 idw and 2 dwg files give 5
				// slots, and the dwg entries fill slots 3 and 4 after the idw entries.
				vListOfFilesToCopy = new string[(vListOfFiles1.Length + vListOfFiles2.Length - 1 + 1)];

				Int64 nFilesCounter;

				// Combine both lists

				// idw files
				for (nFilesCounter = 0; nFilesCounter <= (vListOfFiles1.Length - 1); nFilesCounter++)
				{
					vListOfFilesToCopy[(int)nFilesCounter] = vListOfFiles1[(int)nFilesCounter];
				}

				// dwg files
				for (nFilesCounter = 0; nFilesCounter <= (vListOfFiles2.Length - 1); nFilesCounter++)
				{
					vListOfFilesToCopy[(int)(vListOfFiles1.Length + nFilesCounter)] = vListOfFiles2[(int)nFilesCounter];
				}

				// Create an Inventor session so we can use the same ADK API functions as an add-in
				ApprenticeServerComponent inventorAppServer;
				// One server instance is created for the whole run and used to open every file in
				// the list.
				inventorAppServer = new ApprenticeServerComponent();

				string sFileToCopy;

				ApprenticeServerDocument referencedDocument;
				ApprenticeServerDocuments referencedDocuments;

				string sNewFileName;

				// For each file in the project folder
				foreach (string currentSFileToCopy in vListOfFilesToCopy)
				{
					sFileToCopy = currentSFileToCopy;

					// Do not try to build drawings/parts with dwg extensions if they are not true dwgs.
					if (((string.Compare(sFileToCopy.Substring(sFileToCopy.Length - 3), "dwg", false) == 0)))
					{
						// The suffix test compares case-sensitively against "dwg", and any DWG the
						// server does not recognise as an Inventor DWG is skipped without being
						// opened.
						if (!(inventorAppServer.FileManager.IsInventorDWG(sFileToCopy)))
						{
							continue;
						}
					}

					// Open the file
					ApprenticeServerDocument oApprenticeServerDoc;
					oApprenticeServerDoc = inventorAppServer.Open(sFileToCopy);

					FileSaveAs oFileSaveAs;
					// Every AddFileToSave call below queues onto this object, and the queue is
					// written out by ExecuteSaveCopyAs after the referenced documents are added.
					oFileSaveAs = inventorAppServer.FileSaveAs;

					// Compute output file's new path + name
					sNewFileName = oApprenticeServerDoc.FullFileName;
					// Replace changes every case-sensitive occurrence in the full path, folder and
					// file name alike. With "Pump" to "Valve", "C:\Designs\Pump\Pump_Base.idw"
					// becomes "C:\Designs\Valve\Valve_Base.idw".
					sNewFileName = sNewFileName.Replace(sExistingDesignName, sNewDesignName);

					// A non-empty prefix goes after the last path separator, joined with "_". For
					// example, prefix "V2" turns "C:\Designs\Valve\Valve.idw" into
					// "C:\Designs\Valve\V2_Valve.idw". An empty box means no prefix.
					if (!(string.Compare(txtPrependDesignName.Text, "", false) == 0))
					{
						Int32 iPathLength;
						iPathLength = sNewFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
						sNewFileName = sNewFileName.Substring(0, iPathLength) + txtPrependDesignName.Text + "_" + sNewFileName.Substring(iPathLength, (sNewFileName.Length - (iPathLength)));
					}

					// Delete file if it already exists, unless it is the drawing itself
					if ((System.IO.File.Exists(sNewFileName)) && string.Compare(sNewFileName, oApprenticeServerDoc.FullFileName, true) != 0)
					{
						// The name check is case-insensitive, so a drawing whose computed name
						// equals its own path is never deleted. This happens when its path holds
						// no old name and no prefix is set.
						System.IO.File.Delete(sNewFileName);
					}

					// This queues the drawing under its new name, and the copy is not written
					// until ExecuteSaveCopyAs runs.
					oFileSaveAs.AddFileToSave(oApprenticeServerDoc, sNewFileName);

					// Must copy ole info first.
					// Replace OLE Descriptor files for design
					foreach (ReferencedOLEFileDescriptor oRef in oApprenticeServerDoc.ReferencedOLEFileDescriptors)
					{
						ReferencedOLEFileDescriptor oOLEDescriptor = oRef;
						// OLE links are repointed before the save runs, so the copy references the
						// renamed Excel files.
						replaceOLEReferencedFiles(ref oOLEDescriptor, sExistingDesignName, sNewDesignName);
					}

					// Must save a copy to a new name after OLE is copied.
					referencedDocuments = oApprenticeServerDoc.AllReferencedDocuments;

					// Save a copy of each referenced document with new name.
					foreach (ApprenticeServerDocument currentReferencedDocument in referencedDocuments)
					{
						// AllReferencedDocuments covers every referenced document. A reference
						// whose path lacks the old name keeps its folder and, without a prefix,
						// its name too.
						referencedDocument = currentReferencedDocument;

						// Generate file name
						sNewFileName = referencedDocument.FullFileName;
						sNewFileName = sNewFileName.Replace(sExistingDesignName, sNewDesignName);

						if (!(string.Compare(txtPrependDesignName.Text, "", false) == 0))
						{
							Int32 iPathLength;
							iPathLength = sNewFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
							sNewFileName = sNewFileName.Substring(0, iPathLength) + txtPrependDesignName.Text + "_" + sNewFileName.Substring(iPathLength, (sNewFileName.Length - (iPathLength)));
						}

						// Ensure different assemblies are placed in new project file folder.
						if (!(System.IO.Directory.Exists(sNewFileName.Substring(0, sNewFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1))))
						{
							try
							{
								// This is needed when a reference sits in a subfolder.
								// "C:\Designs\Pump\Parts\a.ipt" maps to "C:\Designs\Valve\Parts\",
								// which may not exist yet.
								System.IO.Directory.CreateDirectory(sNewFileName.Substring(0, sNewFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1));
							}
							catch (Exception ex)
							{
								Microsoft.VisualBasic.Interaction.MsgBox("Unable to create the directory for the file: \"" + sNewFileName + "\"");
								// Returning here leaves the whole handler, so anything queued for
								// this drawing is never written. The finally block still
								// re-enables the buttons.
								return;
							}
						}

						// Add out now
						oFileSaveAs.AddFileToSave(referencedDocument, sNewFileName);

						// Delete file if it already exists, unless it is the referenced source file itself
						if ((System.IO.File.Exists(sNewFileName)) && string.Compare(sNewFileName, referencedDocument.FullFileName, true) != 0)
						{
							System.IO.File.Delete(sNewFileName);
						}

						// Need to set referenced ole files to new names before doing save copy as.
						foreach (ReferencedOLEFileDescriptor oRef in referencedDocument.ReferencedOLEFileDescriptors)
						{
							ReferencedOLEFileDescriptor oOLEDescriptor = oRef;
							// Each referenced document's Excel links are copied and relinked the
							// same way as the drawing's own.
							replaceOLEReferencedFiles(ref oOLEDescriptor, sExistingDesignName, sNewDesignName);
						}
					}

					// Do save copy as.
					oFileSaveAs.ExecuteSaveCopyAs();

					// Close referenced docs
					foreach (ApprenticeServerDocument currentReferencedDocument1 in referencedDocuments)
					{
						referencedDocument = currentReferencedDocument1;
						// Referenced documents are closed only after the save has run, because the
						// queued saves need them open.
						referencedDocument.Close();
					}
					inventorAppServer.Close();

				}

				// This message is shown only when every listed file has been processed without an
				// exception or early return.
				Microsoft.VisualBasic.Interaction.MsgBox("Finished copying design.");

			}
			catch (Exception ex)
			{
				// Any exception from file access or the Inventor API ends the whole run here, with
				// files already saved left in place.
				Microsoft.VisualBasic.Interaction.MsgBox("Unexpected error while processing files.");
			}
			finally
			{
				btnOK.Enabled = true;
				btnCancel.Enabled = true;
			}

		}

		private void chkPrependDesignNameToFileNames_CheckedChanged(object sender, System.EventArgs e)
		{
			// Clearing the prefix box disables prefixing, because an empty prefix is skipped
			// everywhere a name is built.
			if (chkPrependDesignNameToFileNames.Checked)
			{
				txtPrependDesignName.Text = txtNewName.Text;
			}
			else
			{
				txtPrependDesignName.Text = "";
			}
		}

		/// <summary>
		/// Copies one Excel OLE attachment to its renamed path and repoints the descriptor at the
		/// copy. It uses the same name replacement and prefix rules as the documents, and reads the
		/// prefix straight from txtPrependDesignName.
		/// </summary>
		private void replaceOLEReferencedFiles(ref ReferencedOLEFileDescriptor referencedOLEFileDes, string existingDesignName, string newDesignName)
		{
			// Go to next descriptor if its not an Excel document.
			if (referencedOLEFileDes.OLEDocumentType != FileTypeEnum.kExcelFileType)
			{
				// Non-Excel descriptors keep their original links.
				return;
			}

			string sOLEFileName;
			string sNewOLEFileName;
			sOLEFileName = referencedOLEFileDes.FullFileName;
			sNewOLEFileName = sOLEFileName;

			// Test for existence of original ole file.
			if (!(System.IO.File.Exists(sOLEFileName)))
			{
				// A missing source file leaves the link pointing at the old name.
				return;
			}

			// Continue if all required file info is present.
			sNewOLEFileName = sNewOLEFileName.Replace(existingDesignName, newDesignName);

			if (!(string.Compare(txtPrependDesignName.Text, "", false) == 0))
			{
				Int32 iPathLength;
				iPathLength = sNewOLEFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
				sNewOLEFileName = sNewOLEFileName.Substring(0, iPathLength) + txtPrependDesignName.Text + "_" + sNewOLEFileName.Substring(iPathLength, (sNewOLEFileName.Length - (iPathLength)));
			}

			// Passing true overwrites an existing copy at the new name, so rerunning into an
			// existing design refreshes its spreadsheets.
			System.IO.File.Copy(sOLEFileName, sNewOLEFileName, true);
			// Copy the same ole file to new path + name

			referencedOLEFileDes.FileDescriptor.ReplaceReference(sNewOLEFileName);
		}


	}
}
