using Autodesk.Electrical.SharedControl;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// Event Arguments of the Command.
    /// </summary>
    internal class InsertCompEventArgs : EventArgs
    {
        /// <summary>
        /// Holds whatever the insert request reported; it is read-only after construction.
        /// </summary>
        private object m_result;
        public object Result
        {
            get
            {
                return m_result;
            }
        }

        public InsertCompEventArgs(object result)
        {
            m_result = result;
        }
    }

    /// <summary>
    /// Insert Component
    /// </summary>
    internal class InsertComponentCmd : Command
    {
        /// <summary>
        /// Raised with null args when harness validation fails, and with InsertCompEventArgs after
        /// an insert request completes.
        /// </summary>
        public event EventHandler<InsertCompEventArgs>? CommandExecuted;

        /// <summary>
        /// Set only after the preview starts successfully, so a click before then inserts nothing.
        /// </summary>
        private bool m_executeCmd;
        private string m_invFile;
        private Inventor.Point m_insertPos;
        private RowInfo m_catalogInfo;
        private bool m_validateHarnessData;
        /// <summary>
        /// Name of the attribute set that a part must carry to pass harness validation.
        /// </summary>
        private const string HARNESS_ATTRIBUTESET_NAME = "com.autodesk.inventor.HarnessProperties";
        /// <summary>
        /// Nodes added to the preview client graphics; they are deleted and the list cleared in
        /// TerminatePreviewGraphics.
        /// </summary>
        private List<Inventor.GraphicsNode> m_previewClientGraphicsNodes = new List<Inventor.GraphicsNode>();

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="application"></param>
        /// <param name="internalName"></param>
        /// <param name="interactionEvents"></param>
        /// <param name="validateHarnessData"></param>
        public InsertComponentCmd(Inventor.Application application, string internalName, Inventor.InteractionEvents interactionEvents = null, bool validateHarnessData = false) : base(application, internalName, interactionEvents)
        {
            // When false, ValidateHarnessData accepts every file without opening it.
            m_validateHarnessData = validateHarnessData;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void OnExecute(Inventor.NameValueMap context)
        {
            //Show the Host in modeless
            if (StandardAddInServer.IsAceDriverInstalled())
            {
                // The browser host is created once and reused. This command only shows it, and the
                // host calls Execute with the chosen file.
                if (CatalogBrowserHost.Instance == null)
                {
                    CatalogBrowserHost.Create(m_application, this);
                }
                CatalogBrowserHost.Instance.ShowHost(true);
            }
            else
            {
                CatalogBrowserHost.ShowDBDriverMissingDialog();
            }
        }

        /// <summary>
        /// Button help
        /// </summary>
        public override void OnHelp(Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            // Help for the command button, marked handled so that the host does not show its
            // default help.
            m_application.HelpManager.DisplayHelpContext("ADMCableHarn_20_0.chm", 5555);
            handlingCode = Inventor.HandlingCodeEnum.kEventHandled;
        }

        /// <summary>
        /// Starts placing a catalog component with a preview that follows the mouse.
        /// </summary>
        public void Execute(string invFile, RowInfo catalogInfo)
        {
            //Check if file name valid
            if (string.IsNullOrEmpty(invFile))
            {
                return;
            }

            //Check if the user have assembly environment active
            var activeEnv = m_application.UserInterfaceManager.ActiveEnvironment;
            // Placing components is allowed only in the assembly, cable assembly and weldment
            // environments named here.
            if (activeEnv.InternalName != "AMxAssemblyEnvironment" && activeEnv.InternalName != "HSL:Cable:AssemblyEnvironment" && activeEnv.InternalName != "AMxWeldmentEnvironment")
            {
                MessageBox.Show(Autodesk.Electrical.AceInvAddIn.Resources.StringResource.ErrAssemblyEnv);
                return;
            }

            // Validation opens the file and closes it again before the preview opens it a second
            // time.
            if (!ValidateHarnessData(invFile))
            {
                // Null args tell listeners that nothing will be inserted.
                TaskDialogHost.Popup(IntPtr.Zero, string.Empty, TaskDialogHost.TaskDialogType.MissingCableProperties);
                CommandExecuted?.Invoke(this, null);
                return;
            }
            //Stop the command, if the command is already running
            if (m_commandIsRunning)
            {
                // A placement already in progress is dropped, and its preview cleared, before a
                // new one starts.
                StopCommand();
            }

            //To set command is running and add custom events to support preview feature
            StartCommand();

            //Show the preview graphics
            if (!InitializePreviewGraphics(invFile))
            {
                // Stopping removes the interaction and any preview nodes that were added before
                // the failure.
                StopCommand();
                return;
            }

            // Set last, so a click is acted on only after the preview exists.
            m_executeCmd = true;
            m_catalogInfo = catalogInfo;
        }
        /// <summary>
        /// Starts command and attaches custom event to support preview feature
        /// </summary>
        public override void StartCommand()
        {
            // The base start creates a new Interaction, so the parent is set again and events are
            // subscribed after it.
            base.StartCommand();

            m_interaction.SetParentCmd(this);

            //We need mouse events, when we are below while executing command.
            SubscribeToEvent(Interaction.InteractionTypeEnum.kMouse);
            // Needs m_interactionEvents, which the base start fills in.
            EnableInteraction();
        }

        /// <summary>
        /// Stops the interaction before the change request runs. m_invFile, m_insertPos and
        /// m_catalogInfo remain set for the request.
        /// </summary>
        public override void ExecuteCommand()
        {
            //Finish command
            StopCommand();

            // The request is built after StopCommand; StopCommand does not change these fields.
            InsertComponentRequest request = new(m_application,
                                                 m_invFile,
                                                 m_insertPos,
                                                 m_catalogInfo);

            // Register for the RequestExecuted event.
            request.RequestExecuted += OnRequestExecuted;

            // Execute change request
            ExecuteChangeRequest(request, "Autodesk:CustomCommand:InsertCompChgDef",
                                m_application.ActiveDocument);
        }

        /// <summary>
        /// Interaction is disabled and the preview deleted before the base stop sets m_interaction
        /// and m_interactionEvents to null, which both steps need.
        /// </summary>
        public override void StopCommand()
        {

            // Uses m_mouseEvents, so a stop before any mouse subscription throws here, before the
            // try in the base stop.
            DisableInteraction();

            // Deletes the nodes, then the preview client graphics themselves.
            TerminatePreviewGraphics();

            // Unsubscribes events and ends the interaction.
            base.StopCommand();
        }

        public override void EnableInteraction()
        {
            //Call parent method
            base.EnableInteraction();

            //Set interaction
            m_interactionEvents.SetCursor(Inventor.CursorTypeEnum.kCursorBuiltInCrosshair, null, null);
            // The crosshair and this text ask the user to pick the position of the component.
            m_interactionEvents.StatusBarText = Autodesk.Electrical.AceInvAddIn.Resources.StringResource.SelectComponentPosition;
        }

        public override void DisableInteraction()
        {
            //Call parent method
            base.DisableInteraction();
            // Move events are turned off so that the preview stops following the cursor.
            m_mouseEvents.MouseMoveEnabled = false;
            
            //Set interaction to end of command mode
            m_interactionEvents.SetCursor(Inventor.CursorTypeEnum.kCursorTypeDefault, null, null);
        }

        //Preview functions
        #region Preview_Functions

        #region Inventor.MouseEvents
        /// <summary>
        /// Triggered after a mouse button is pressed by the user and then mouse is moved.
        /// </summary>
        public override void OnMouseMove(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
            //Update the preview with new position
            UpdatePreviewGraphics(modelPosition);
        }

        /// <summary>
        /// Triggered when the user releases a mouse button.
        /// </summary>
        public override void OnMouseClick(Inventor.MouseButtonEnum button, Inventor.ShiftStateEnum shiftKeys, Inventor.Point modelPosition,
            Inventor.Point2d viewPosition, Inventor.View view)
        {
            //Disable mouse events
            m_mouseEvents.MouseMoveEnabled = false;

            //Execute the command
            if (m_executeCmd)
            {
                //We have new position now lets finish the input and insert the component.
                m_insertPos = modelPosition;
                // ExecuteCommand stops the command before the request runs; the flag is cleared
                // afterwards, so later clicks insert nothing.
                ExecuteCommand();
                m_executeCmd = false;
            }
        }
        #endregion

        #region Inventor.InteractionEvents

        /// <summary>
        /// Handles a Help request when the user clicks the Help button.
        /// This event should only be handled by commands where the user interface consists of more than the standard Inventor modal dialog box;
        /// e.g. "Move/Copy Components", which uses a Modeless dialog box, and 
        /// the Constraints and Project Geometry infrastructure tools, which use a Command Bar. 
        /// Note that this event must investigate the current context to determine what the request for help refers to.
        /// </summary>
        public override void OnHelp(Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
        {
            //This form uses the Inventor modal dialog box. Therefore, the regular API help is sufficient.
            m_application.HelpManager.DisplayHelpTopic("ADMAPI_12_0.chm", "");
            // Marked handled so that the host does not show its own help as well.
            handlingCode = Inventor.HandlingCodeEnum.kEventHandled;
        }

        #endregion

        /// <summary>
        /// Handles completion of a <see cref="InsertComponentRequest"/>.
        /// </summary>
        private void OnRequestExecuted(object sender, object result)
        {
            // Check if the sender is as expected
            if (sender is InsertComponentRequest)
            {
                // Unregister the event.
                ((InsertComponentRequest)sender).RequestExecuted -= OnRequestExecuted;
            }

            // Raise an event for UI consumption if has subscribers
            CommandExecuted?.Invoke(this, new InsertCompEventArgs(result));
        }

        /// <summary>
        /// Show preview of model
        /// </summary>
        private bool InitializePreviewGraphics(string invFile)
        {
            //Store file
            m_invFile = invFile;
            // Checked after the store, so an empty name still replaces m_invFile.
            if (string.IsNullOrEmpty(invFile))
            {
                return false;
            }
            //We know that the construction of block will be done on mouse move
            //Thus display new geometry only at mouse move
            try
            {
                //Open file for preview
                Inventor._Document codeDoc = m_application.Documents.Open(invFile, false);
                // Opened invisibly only to read its bodies; released after the preview is built.
                if (codeDoc == null)
                {
                    return false;
                }
                // Only parts and assemblies are previewed; for any other type the reference is
                // released and false is returned.
                if (codeDoc.DocumentType != Inventor.DocumentTypeEnum.kPartDocumentObject && codeDoc.DocumentType != Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    codeDoc.ReleaseReference();
                    return false;
                }

                //Check if part or assembly
                if (codeDoc.DocumentType == Inventor.DocumentTypeEnum.kPartDocumentObject)
                {
                    // Returns false before the release when there is no definition, so the
                    // reference stays held.
                    Inventor.PartComponentDefinition partDef = (codeDoc as Inventor.PartDocument).ComponentDefinition;
                    if (partDef == null)
                    {
                        return false;
                    }
                    //Get the surface bodies of the part
                    if (partDef.SurfaceBodies.Count > 0)
                    {
                        // A part with no bodies gives true with nothing to show.
                        GeneratePreview(partDef.SurfaceBodies);
                        m_application.ActiveView.Update();
                    }
                }
                else if (codeDoc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    Inventor.AssemblyComponentDefinition asmDef = (codeDoc as Inventor.AssemblyDocument).ComponentDefinition;
                    if (asmDef == null)
                    {
                        return false;
                    }
                    //Enumerate all components of assembly
                    if (asmDef.Occurrences.Count > 0)
                    {
                        // Bodies come from each top-level occurrence of the assembly.
                        foreach (Inventor.ComponentOccurrence occ in asmDef.Occurrences)
                        {
                            if (occ != null && occ.SurfaceBodies.Count > 0)
                            {
                                GeneratePreview(occ.SurfaceBodies);
                            }
                        }
                        m_application.ActiveView.Update();
                    }
                }
                //Now close the preview file
                codeDoc.ReleaseReference();

                // Mouse moves are turned on only after the preview nodes exist, so the first move
                // can place them.
                m_mouseEvents.MouseMoveEnabled = true;
            }
            catch (COMException)
            {
                // A COM failure during open or preview gives false, and Execute then stops the
                // command.
                return false;
            }

            return true;
        }

        //Generate preview
        private void GeneratePreview(Inventor.SurfaceBodies surfaceBodies)
        {
            // count is not read after the loop.
            int count = 0;
            Inventor.TransientBRep transientBRep = m_application.TransientBRep;
            Inventor.SurfaceBody copySurfaceBody = null;
            Inventor.GraphicsNode node = null;

            //Set graphics node to preview client node
            foreach (Inventor.SurfaceBody surfaceBody in surfaceBodies)
            {
                // One preview node for each body, so each copy has its own transform.
                node = m_interactionEvents.InteractionGraphics.PreviewClientGraphics.AddNode(1);
                // A transient copy keeps the preview independent of the document, which is
                // released afterwards.
                copySurfaceBody = transientBRep.Copy(surfaceBody);
                node.AddSurfaceGraphics(copySurfaceBody);
                node.IsTransparentInPlaceEdit = true;
                // Kept so that moves can translate the node and the stop can delete it.
                m_previewClientGraphicsNodes.Add(node);
                count++;
            }
        }

        //Update preview graphics
        private void UpdatePreviewGraphics(Inventor.Point position)
        {
            //Check if there is something to preview
            if (m_previewClientGraphicsNodes == null || m_previewClientGraphicsNodes.Count == 0)
            {
                // With nothing previewed, moves neither build a matrix nor refresh the view.
                return;
            }
            //Create the translation matrix
            Inventor.Matrix matrix = m_application.TransientGeometry.CreateMatrix();
            // The model position becomes a pure translation, so the preview origin follows the
            // cursor, for example cursor (10, 5, 0) puts the part origin at (10, 5, 0).
            Inventor.Vector vector = m_application.TransientGeometry.CreateVector(position.X, position.Y, position.Z);
            if (vector != null && matrix != null)
            {
                // false sets the translation but leaves rotation as identity.
                matrix.SetTranslation(vector, false);
                //Set the transformation to graphics node
                foreach (Inventor.GraphicsNode node in m_previewClientGraphicsNodes)
                {
                    //Set translation
                    node.Transformation = matrix;
                }
            }
            // The view is redrawn so that the moved preview shows at once.
            m_application.ActiveView.Update();
        }
        //Destroy the preview graphics
        private void TerminatePreviewGraphics()
        {
            // Nodes are deleted one by one and the list emptied, so a second stop finds nothing to
            // delete.
            if (m_previewClientGraphicsNodes != null && m_previewClientGraphicsNodes.Count > 0)
            {
                //Delete PreviewClientGraphics nodes.
                foreach (Inventor.GraphicsNode node in m_previewClientGraphicsNodes)
                {
                    node.Delete();
                }
                m_previewClientGraphicsNodes.Clear();
            }
            // Needs m_interactionEvents, which is still set here because StopCommand calls this
            // before the base stop.
            if (m_interactionEvents.InteractionGraphics.PreviewClientGraphics != null)
            {
                m_interactionEvents.InteractionGraphics.PreviewClientGraphics.Delete();
            }
            m_application.ActiveView.Update();
        }
        #endregion

        /// <summary>
        /// True when validation is off. Otherwise true only for a part whose definition has the
        /// harness attribute set; assemblies always give false.
        /// </summary>
        private bool ValidateHarnessData(string invFile)
        {
            if (!m_validateHarnessData)
            {
                return true;
            }
            bool containValidHarnessData = false;
            // Opened invisibly and closed below, whether it passes or not.
            var codeDoc = m_application.Documents.Open(invFile, false);
            var partDoc = codeDoc as Inventor.PartDocument;
            if (partDoc != null)
            {
                foreach (Inventor.AttributeSet attrSet in partDoc.ComponentDefinition.AttributeSets)
                {
                    if (attrSet.Name == HARNESS_ATTRIBUTESET_NAME)
                    {
                        containValidHarnessData = true;
                        break;
                    }
                }
            }
            // Closes even when the document is not a part.
            codeDoc.Close(true);
            return containValidHarnessData;
        }
    }
}
