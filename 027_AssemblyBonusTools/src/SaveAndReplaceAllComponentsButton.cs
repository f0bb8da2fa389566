using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Inventor;
using AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools
{
    internal class SaveAndReplaceAllComponentsButton : SelectOccurrenceButton
    {
        private string m_strReplacedName;
        private string m_strSelectedName;
        private CommandUtil m_commandUtil;

        #region constructor functions

        public SaveAndReplaceAllComponentsButton(string DisplayName,
                                                string InternalName,
                                                CommandTypesEnum CommandType,
                                                string ClientId,
                                                string Description = "",
                                                string Tooltip = "",
                                                string StandardIconName = null,
                                                string LargeIconName = null,
                                                ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode)
            : base(DisplayName, InternalName, CommandType, ClientId,
                   Description, Tooltip, StandardIconName, LargeIconName, ButtonDisplayType, false)
        {
            StatusBarMessage = Resources.IDS_SELREPLACEALL;

            // variables
            m_strSelectedName = "";
            m_strReplacedName = "";
        }

        #endregion

        protected override bool IsValidSelection(ref ComponentOccurrence componentOccurrence)
        {
            // Associatively imported occurrences and mirrored occurrences from mirror patterns
            // cannot be picked for replacement.
            return (!componentOccurrence.IsAssociativelyImported & !componentOccurrence.IsMirrorPatternMirroredOccurrence);
        }

        protected override void ExecuteCommand()
        {
            // this is the function that is called when the user clicks OK.
            m_strSelectedName = GetOccPathString(m_SelectedOccurrence);


            if (ChangeProcessor == null)
            {
                //Create the AssemblyBonusTools.SaveAndReplace ChangeProcessor, This must only be done once... 
                CreateChangeProcessor();
            }

            // Connect the handlers.
            ConnectProcessorHandler();

            // The selected path is stored before the save and replace runs, so the XML written
            // next records both the selection and the new name.
            m_bErrorInRunRequest = AssemblyToolsUtil.ExecuteSaveAndReplace(ref m_strReplacedName, ref m_strSelectedName, ref m_SelectedOccurrence, ref m_InternalName, ref m_ChangeProcessor);

            // set xml data to save the data of the command in the parameters
            CreateXMLData();
        }

        protected override void RunRequest()
        {
            // This cast assumes the active document is an assembly; a null document only flags an
            // error.
            AssemblyDocument invDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveDocument;
            if (invDoc == null)
            {
                m_bErrorInRunRequest = true;
                return;
            }

            ComponentOccurrence compo = null;

            ComponentOccurrences compOs = invDoc.ComponentDefinition.Occurrences;

            // Check if one occurrence has been selected.
            if (m_SelectedOccurrence != null)
            {
                compo = m_SelectedOccurrence;
            }
            // if don't have any occurence selection , to bind by m_strSelectedName
            else
            {
                // During a replay no live selection exists, so the occurrence is found again from
                // its saved path string.
                compo = BindOccWithPathString(compOs, m_strSelectedName);

            }

            // True replaces every occurrence of the component, which is the only difference from
            // the single-component command.
            bool replaceAll = true;
            m_bErrorInRunRequest = AssemblyToolsUtil.RunSaveAndReplace(ref m_strReplacedName, ref m_strSelectedName, ref replaceAll, ref m_SelectedOccurrence, ref compo);

        }

        protected override void CreateXMLData()
        {
            try
            {
                IAssToolsXMLUtil objXML = new IAssToolsXMLUtil();
                objXML.ICreateXMLDoc();

                // save the data to the xml
                objXML.IAddElement(Resources.IDS_XML_SELECETEDNAME, m_strSelectedName);
                objXML.IAddElement(Resources.IDS_XML_REPLACEEDNAME, m_strReplacedName);
                SaveXMLData(objXML.IGetXMLString());
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }

        protected override void SetDatafromXML()
        {
            try
            {
                IAssToolsXMLUtil objXML = new IAssToolsXMLUtil();
                objXML.ILoadXML(this.GetXMLData());
                m_strSelectedName = objXML.IGetElementValue(Resources.IDS_XML_SELECETEDNAME);
                // Both names must be restored before RunRequest, since a replay binds the
                // occurrence by the selected path.
                m_strReplacedName = objXML.IGetElementValue(Resources.IDS_XML_REPLACEEDNAME);
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }


        /// <summary>
        /// Provides implementation of help for the client.
        /// </summary>
        /// <remarks>
        /// This method is called when the user presses F1 or clicks on the Help button in the 
        /// task pane (flyout) or property window.  This method is not typically called directly by 
        /// the client.
        /// Display the help topic in the application help file.
        /// </remarks>
        protected override void InteractionOnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, ref HandlingCodeEnum handlingCode)
        {
            try
            {
                if (m_commandUtil == null)
                {
                    m_commandUtil = new CommandUtil();
                }

                // Get the parent window handle - Make Visual Basic use this window as the parent of the WinForm 
                System.Windows.Forms.Control WinParent = System.Windows.Forms.Control.FromHandle(new IntPtr(StandardAddInServer.InventorApplication.MainFrameHWND));

                // Display the help file.
                StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_commandUtil.HelpFileName, Resources.IDS_HTML_SAVEANDREPLACEALL);
                // Marking the event as handled stops the host from also showing its own help for
                // this command.
                handlingCode = HandlingCodeEnum.kEventHandled;
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }

        protected override Interaction m_Interaction
        {
            get
            {
                return base.m_Interaction;
            }
            // The setter is synchronized and moves the help handler from the old interaction to
            // the new one, so only one interaction ever raises help into this command.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                Interaction.InteractionOnHelpEventHandler handler = new Interaction.InteractionOnHelpEventHandler(InteractionOnHelp);

                if (base.m_Interaction != null)
                {
                    base.m_Interaction.InteractionOnHelp -= handler;
                }

                base.m_Interaction = value;

                if (base.m_Interaction != null)
                {
                    base.m_Interaction.InteractionOnHelp += handler;
                }
            }
        }
    }
}
