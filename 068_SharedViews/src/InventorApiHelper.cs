/*
 * Thin static accessors for the host application's active document, edit document, environment and
 * modes, all read through the add-in server's single instance; CollaborationVerifier builds its
 * checks from them.
 */
using System;
using Inventor;

namespace SharedViews
{
    internal static class InventorApiHelper
    {
        public static Application GetInventorApplication()
        {
            return SharedViewsAddInServer.Instance.InventorApplication;
        }

        public static bool IsEditingInPlace()
        {
            // True when a document is open but a different one is being edited, such as a part
            // edited in place inside an assembly.
            return GetActiveDocument() is not null && GetActiveDocument() != GetActiveEditDocument();
        }

        public static bool IsIn3dPrintMode()
        {
            return GetInventorApplication().IsIn3dPrintMode;
        }

        public static bool IsMyHome()
        {
            // Having no active view is treated as the home screen.
            return GetInventorApplication().ActiveView is null;
        }

        public static bool IsDrawingDocument()
        {
            return (GetActiveDocumentType() == DocumentTypeEnum.kDrawingDocumentObject);
        }

        public static string GetActiveEnvironmentInternalName()
        {
            return GetInventorApplication().ActiveEnvironment.InternalName;
        }

        public static DocumentTypeEnum GetActiveDocumentType()
        {
            return GetInventorApplication().ActiveDocumentType;
        }

        public static _Document GetActiveDocument()
        {
            return GetInventorApplication().ActiveDocument;
        }

        public static String GetActiveDocumentFullFileName()
        {
            // Depends on an active document; with none open, GetActiveDocument has nothing to read
            // the name from.
            return GetActiveDocument().FullFileName;
        }

        public static _Document GetActiveEditDocument()
        {
            return GetInventorApplication().ActiveEditDocument;
        }
    }
}
