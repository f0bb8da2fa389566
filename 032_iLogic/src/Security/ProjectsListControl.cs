/*
 * Adds an "add all" action to a security list grid that appends every design project the running
 * Inventor server knows about. When the button is clicked, the handler clears the base class's
 * deleted-item stack and shows a wait cursor while the projects are added. The add step reads the
 * grid's bound list, records the paths already present, and appends each remaining project path
 * with a hash file path derived for the security-group scope. Empty paths, the default project and
 * paths already listed are skipped.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Security;
using Autodesk.iLogic.Common.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace iLogic.Security
{
   public class ProjectsListControl : SecurityItemListControl
   {
      private System.ComponentModel.IContainer components;

      public ProjectsListControl()
      {
         InitializeComponent();

         // The extra button comes from the base control and is configured here only after
         // InitializeComponent has run.
         extraButton.Text = SecurityResources.AddAll;
         extraButton.Visible = true;
         extraButton.Click += AddAllClick;                  
         toolTip1.SetToolTip(extraButton, SecurityResources.AddAllProjects);
      }

      private void AddAllClick(object sender, EventArgs e)
      {
         ClearDeletedItemStack();
         using (new WaitCursor())
         {
            AddAllProjects();
         }
      }
      
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
      private void AddAllProjects()
      {
         // The cast sits outside the try, so a data source of any other type throws here rather
         // than being traced.
         var sourceList = (SortableBindingList<AcceptedItem>)dataGridView1.DataSource;

         // Comparison ignores case, so "C:\P\a.ipj" and "c:\p\A.ipj" count as one path.
         var existingPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
         foreach (var item in sourceList)
         {
            existingPaths.Add(item.Path);
         }

         var designProjMgr = iLogicCentral.Instance.InventorServerObject.DesignProjectManager;
         dataGridView1.SuspendLayout();
         try
         {
            foreach (Inventor.DesignProject thisProj in designProjMgr.DesignProjects)
            {
               var projPath = thisProj.FullFileName;
               if (string.IsNullOrEmpty(projPath) || InventorProject.ProjectIsDefault(thisProj) || existingPaths.Contains(projPath))
                  continue;

               // Recording the new path also stops a project that appears twice in DesignProjects
               // from being added twice.
               existingPaths.Add(projPath);
               var refFilePath = AcceptedRules.GetHashFilePath(AcceptedScope.SecurityGroup, projPath);
               sourceList.Add(new AcceptedItem { Path = projPath, ReferenceFilePath = refFilePath });
            }
         }
         catch(Exception ex)
         {
            Trace.WriteLine(string.Format("Exception: {0}", ex.Message));
         }
         // Runs after the catch, so layout resumes whether or not an exception was caught.
         dataGridView1.ResumeLayout();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         components = new System.ComponentModel.Container();
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      }
   }
}
