/*
 * Holds the file, the point and the catalog row from construction until the host's change
 * processor calls OnExecute with the document. It then adds the file to the assembly as an
 * occurrence moved to the point, and raises RequestExecuted with that occurrence as its argument.
 */
using System;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// Places a catalog part's file in the assembly at the picked point, as the host runs the change; RequestExecuted
    /// gives the new occurrence.
    /// </summary>
    internal class InsertComponentRequest : ChangeRequest
    {
        private readonly Inventor.Application m_application;
        private readonly string m_invFile;
        private readonly Inventor.Point m_insertPos;
        private readonly Autodesk.Electrical.SharedControl.RowInfo m_catalogInfo;

        public event EventHandler<object> RequestExecuted;

        public InsertComponentRequest(Inventor.Application application, string invFile, Inventor.Point insertPos, Autodesk.Electrical.SharedControl.RowInfo catalogInfo)
        {
            m_application = application;
            m_invFile = invFile;
            m_insertPos = insertPos;
            m_catalogInfo = catalogInfo;
        }

        public override void OnExecute(Inventor.Document document, Inventor.NameValueMap context, bool succeeded)
        {
            // When the host reports the change as failed, nothing is added and RequestExecuted is
            // not raised.
            if (!succeeded)
            {
                return;
            }
            // A new matrix is the identity, so the occurrence keeps its orientation and is only
            // moved to the point.
            Inventor.Matrix position = m_application.TransientGeometry.CreateMatrix();
            position.SetTranslation(m_application.TransientGeometry.CreateVector(m_insertPos.X, m_insertPos.Y, m_insertPos.Z), false);
            // The cast requires the document to be an assembly.
            Inventor.ComponentOccurrence occurrence = ((Inventor.AssemblyDocument)document).ComponentDefinition.Occurrences.Add(m_invFile, position);
            RequestExecuted?.Invoke(this, occurrence);
        }
    }
}
