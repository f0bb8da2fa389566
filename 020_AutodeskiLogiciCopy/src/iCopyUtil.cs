using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Common.Utility;

#pragma warning disable 1591

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Utility methods relating to the iCopy process.
    /// </summary>
    internal static class iCopyUtil
    {
        #region Inventor Utility Methods

        /// <summary>
        /// Obtain the type of Inventor file based on the file name extension.
        /// </summary>
        /// <param name="file">File of interest</param>
        /// <returns></returns>
        public static Inventor.FileTypeEnum GetInventorFileType(FileInfo file)
        {
            string extension = file.Extension.ToUpperInvariant();

            if (extension == ".DWG")
            {
                if (iCopyProcessor.ThisApplication.FileManager.IsInventorDWG(file.FullName))
                {
                    return Inventor.FileTypeEnum.kIDWFileType;
                }

                return Inventor.FileTypeEnum.kUnknownFileType;
            }

            if (extension == ".IDW")
            {
                return Inventor.FileTypeEnum.kIDWFileType;
            }
            else if (extension == ".IPN")
            {
                return Inventor.FileTypeEnum.kIPNFileType;
            }
            else if (extension == ".IAM")
            {
                return Inventor.FileTypeEnum.kIAMFileType;
            }
            else if (extension == ".IPT")
            {
                return Inventor.FileTypeEnum.kIPTFileType;
            }

            return Inventor.FileTypeEnum.kUnknownFileType;
        }

        #endregion

        #region iCopy Processor Utility Methods

        /// <summary>
        /// Generate a new project file based on the given template project file.
        /// </summary>
        /// <param name="projectName">Name of the project to create</param>
        /// <param name="workspacePath">The workspace path for the project</param>
        /// <param name="templateProjectFilePath">The project file to use as the template</param>
        /// 
        public static void CreateNewProject(
            string projectName,
            string workspacePath,
            string templateProjectFilePath)
        {
            // Load the project template.
            XmlDocument projectDoc = new XmlDocument();
            projectDoc.Load(templateProjectFilePath);

            // get the workspace path entry.
            var node = projectDoc.SelectSingleNode("/InventorProject/ProjectPaths/ProjectPath[@pathtype='Workspace']/Path");
            // If the template has no workspace path element, no project file or shortcut is
            // written, and the caller gets no error.
            if (!(node is XmlElement workspaceElement))
            {
                return;
            }
            // Assign the workspace path
            workspaceElement.InnerText = ".";

            // Adjust the library and workgroup paths to be absolute
            MakeProjectPathsAbsolute(projectDoc, "/InventorProject/ProjectPaths/ProjectPath[@pathtype='Library']/Path", templateProjectFilePath);
            MakeProjectPathsAbsolute(projectDoc, "/InventorProject/ProjectPaths/ProjectPath[@pathtype='Workgroup']/Path", templateProjectFilePath);

            // Remove the empty included project nodes
            DeleteEmptyNodes(projectDoc, "/InventorProject/ProjectOptions/IncludedProject");

            // Save the new project file.
            var newProjectfile = GetNewIpjFilePath(workspacePath, projectName);
            projectDoc.Save(newProjectfile);
            CreateShortcut(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Inventor"), Path.GetFileNameWithoutExtension(newProjectfile) + ".lnk"), newProjectfile);
        }

        public static string GetNewIpjFilePath(string workspacePath, string projectName)
        {
            var projFile = projectName + ".ipj";
            return Path.Combine(workspacePath, projFile);
        }

        /// <summary>
        /// Make the paths in the project file absolute.
        /// </summary>
        /// <param name="projectDoc">Inventor project</param>
        /// <param name="xPath">Part of the XPath expression to select the project node</param>
        public static void MakeProjectPathsAbsolute(XmlDocument projectDoc, string xPath, string templateProjectFilePath)
        {
            var templateFolder = Path.GetDirectoryName(templateProjectFilePath);
            foreach (XmlNode node in projectDoc.SelectNodes(xPath))
            {
                var pathText = node.InnerText;
                if (pathText.Length > 0 && pathText[0] == '.')
                {
                    // relative path - make it absolute based on the template project location
                    var absolutePath = Path.GetFullPath(Path.Combine(templateFolder, pathText));
                    node.InnerText = absolutePath;
                }
            }
        }

        /// <summary>
        /// Delete an empty node from the XML document.
        /// </summary>
        /// <param name="projectDoc">XML document</param>
        /// <param name="xPath">Part of the XPath expression to select the node</param>
        private static void DeleteEmptyNodes(XmlDocument projectDoc, string xPath)
        {
            var nodeList = projectDoc.SelectNodes(xPath);
            if (nodeList == null)
            {
                return;
            }

            // Collect empty nodes first to avoid modifying while enumerating
            var emptyNodes = new System.Collections.Generic.List<XmlNode>();
            foreach (XmlNode node in nodeList)
            {
                // Whitespace-only nodes count as empty too.
                if (string.IsNullOrWhiteSpace(node.InnerText))
                {
                    emptyNodes.Add(node);
                }
            }

            foreach (var node in emptyNodes)
            {
                node.ParentNode?.RemoveChild(node);
            }
        }



        /// <summary>
        /// The shortcut file is overwritten if it exists; the Documents\Inventor folder must
        /// already exist.
        /// </summary>
        private static void CreateShortcut(string shortcutFilePath, string target)
        {
            //Windows Script Host Shell Object
            IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(shortcutFilePath);
            shortcut.TargetPath = target;
            shortcut.Save();
        }
        #endregion

        /// <summary>
        /// Set the Part Number property to the document name
        /// </summary>
        /// <param name="doc"></param>
        internal static void SetPartNumberToDocumentName(Inventor.Document doc)
        {
            foreach (Inventor.PropertySet docPropSet in doc.FilePropertySets)
            {
                if (docPropSet.InternalName == "{32853F0F-3444-11D1-9E93-0060B03C1CA6}")
                {
                    foreach (Inventor.Property docProperty in docPropSet)
                    {
                        if (docProperty.Name == "Part Number")
                        {
                            var newNumber = Path.GetFileNameWithoutExtension(doc.FullFileName);
                            if (docProperty.Value.ToString() != newNumber)
                            {
                                docProperty.Value = newNumber;
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether a file is renamed by default. iParts and iAssemblies are not renamed.
        /// </summary>
        /// <param name="inventorFile">File of interest</param>
        /// <param name="app">Inventor application</param>
        internal static bool RenameFileByDefault(FileInfoEx inventorFile, Inventor.Application app)
        {
            bool renameFile = true;

            using (var Ctx = new SetSilentOperation(app))
            {
                var inventorFileType = GetInventorFileType((FileInfo)inventorFile);
                if (inventorFileType == Inventor.FileTypeEnum.kIPTFileType || inventorFileType == Inventor.FileTypeEnum.kIAMFileType)
                {
                    Inventor.Document doc = null;
                    try
                    {
                        doc = app.Documents.Open(inventorFile.FullName, false) as Inventor.Document;
                        // can't rename iParts or iAssemblies
                        if (inventorFileType == Inventor.FileTypeEnum.kIPTFileType)
                        {
                            if (doc is Inventor.PartDocument partDoc &&
                                (partDoc.ComponentDefinition.IsiPartMember || partDoc.ComponentDefinition.IsiPartFactory))
                            {
                                renameFile = false;
                            }
                        }
                        else
                        {
                            if (doc is Inventor.AssemblyDocument assDoc)
                            {
                                if (assDoc.ComponentDefinition.IsiAssemblyMember || assDoc.ComponentDefinition.IsiAssemblyFactory)
                                {
                                    renameFile = false;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The message is built but not used, so open failures are silently
                        // ignored.
                        string msg = string.Format(CultureInfo.CurrentCulture, "Exception encountered in CreateInstructions, for file = {0}\n", inventorFile.FullName);
                    }
                    finally
                    {
                        doc?.ReleaseReference();
                    }
                }
            }
            return renameFile;
        }

        #region Archive/Copy Utility Methods

        /// <summary>
        /// Release reference and close documents in the given Inventor application.
        /// </summary>
        /// <param name="app">Inventor application used for processing</param>
        public static void FullyReleaseDocumentReferences(
            Inventor.Application app)
        {
            // close all the documents.
            app.Documents.CloseAll(false);
        }

        /// <summary>
        /// Fully open the given document which will resolve previously unresolved data (e.g. harness end parts).
        /// </summary>
        /// <param name="fullDocumentName">full name of the document</param>
        /// <returns>opened document object</returns>
        /// <remarks>This method mostly makes sense for silent open. Non-silent open worked ok through the UI.</remarks>
        public static Inventor.Document FullyOpenDocument(
            Inventor.Application app,
            string fullDocumentName,
            bool openVisible)
        {
            Inventor.Document doc = app.Documents.Open(fullDocumentName, openVisible);

            // If we asked for an invisible document but got back a document that is not fully open,
            // enumerate its attribute sets to force the remaining data to be loaded.
            if (!openVisible && doc.Open == false)
            {
                int attSetCount = 0;

                foreach (Inventor.AttributeSet attSet in doc.AttributeSets)
                {
                    attSetCount++;
                }

                if (doc.DocumentType == Inventor.DocumentTypeEnum.kDrawingDocumentObject)
                {
                    Inventor.DrawingDocument drawDoc = doc as Inventor.DrawingDocument;

                    var isInventorDWG = drawDoc.IsInventorDWG;

                    var modifyable = drawDoc.IsModifiable;

                    // Doing this just to open all the sheets.
                    double totalWidth = 0;
                    foreach (Inventor.Sheet sheet in drawDoc.Sheets)
                    {
                        totalWidth += sheet.Width;
                    }
                }
            }

            return doc;
        }
        #endregion
    }
}
