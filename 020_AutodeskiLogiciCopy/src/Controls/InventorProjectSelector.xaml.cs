/*
 * Shows the Inventor project files reported by the running application in a combo box sorted by
 * file name. On each selection change it raises SelectedProjectChanged and sets the tooltip to the
 * selected file's full path. SelectedProjectFile returns null until LoadProjects has filled the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.iCopy.Controls
{
	/// <summary>
	/// Interaction logic for InventorProjectSelector.xaml
	/// </summary>
	public partial class InventorProjectSelector : UserControl
	{
		public InventorProjectSelector()
		{
			InitializeComponent();
		}

		public FileInfoEx SelectedProjectFile
		{
			get { return this.comboBox1.SelectedItem as FileInfoEx; }
		}

		public void LoadProjects(Inventor.Application application)
		{
			LoadProjects(application, null);
		}

		public void LoadProjects(Inventor.Application application, FileInfoEx initialSelection)
		{
			Inventor.FileLocations fileLocations = application.FileLocations;
			int fileCount;
			string[] projectPaths = { string.Empty };
			// ProjectFiles fills projectPaths through the ref parameter; the one-element array
			// passed in is only its starting value.
			fileLocations.ProjectFiles(out fileCount, ref projectPaths);
			var projectFiles = new List<FileInfoEx>(projectPaths.Length);
			foreach (var projectPath in projectPaths)
			{
				var projectFile = new FileInfoEx(projectPath);
				projectFiles.Add(projectFile);
			}
			projectFiles.Sort(CompareFiles);
			this.comboBox1.DataContext = projectFiles;
			// If no initial selection is given, the file named by FileLocationsFile is selected
			// instead.
			this.comboBox1.SelectedItem = initialSelection ?? new FileInfoEx(fileLocations.FileLocationsFile);
		}

		private static int CompareFiles(FileInfoEx f1, FileInfoEx f2)
		{
			// Only names are compared, so projects with the same name in different folders have no
			// guaranteed order after the sort.
			return string.Compare(f1.Name, f2.Name, StringComparison.OrdinalIgnoreCase);
		}

		public event EventHandler SelectedProjectChanged;

		private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			RaiseSelectedProjectChanged();
			UpdateTooltip();
		}

		private void RaiseSelectedProjectChanged()
		{
			// The delegate is copied to a local so that it cannot become null between the check
			// and the call.
			var changed = SelectedProjectChanged;
			if (changed != null)
				changed(this, EventArgs.Empty);
		}

		private void UpdateTooltip()
		{
			var selectedFile = this.comboBox1.SelectedItem as FileInfoEx;
			this.comboBox1.ToolTip =
			   selectedFile != null ? selectedFile.FullName : null;
		}
	}
}
