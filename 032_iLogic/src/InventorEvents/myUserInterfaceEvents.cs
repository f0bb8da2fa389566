/*
 * Keeps the iLogic command bar, panels and ribbon in place when the host resets its user
 * interface, and refreshes add-in state when environments change. The constructor subscribes to
 * four user interface events at once. Detach removes all four and clears the event source, and a
 * second Detach call does nothing. Command bar resets re-add the buttons on the iLogic bar.
 * Environment resets re-attach that bar to the panel bar of the part, sheet metal, assembly,
 * weldment and drawing environments. Ribbon resets defer to the add-in's ribbon customizer.
 */
using System;
using Inventor;
using iLogic;
using Autodesk.iLogic.Core.UiBuilderStorage;
using iLogic.UiBuilderConnect;
using iLogic.Utility;
using Document = Inventor.Document;

namespace iLogic.InventorEvents
{
    internal class myUserInterfaceEvents
    {

        /// <summary>
        /// The add-in that owns the buttons and command bars; every reset handler calls back into
        /// it.
        /// </summary>
        private StandardAddInServer m_iLogicAddin;

        /// <summary>Hears the host's user interface events from the start: resets of command bars, environments and ribbons, environment changes.</summary>
        internal myUserInterfaceEvents(StandardAddInServer addin)
        {
            m_iLogicAddin = addin;
            mobjUserInterfaceEvents = addin.Application.UserInterfaceManager.UserInterfaceEvents;
            mobjUserInterfaceEvents.OnResetCommandBars += mobjUserInterfaceEvents_OnResetCommandBars;
            mobjUserInterfaceEvents.OnResetEnvironments += mobjUserInterfaceEvents_OnResetEnvironments;
            mobjUserInterfaceEvents.OnEnvironmentChange += mobjUserInterfaceEvents_OnEnvironmentChange;
            mobjUserInterfaceEvents.OnResetRibbonInterface += mobjUserInterfaceEvents_OnResetRibbonInterface;
        }

        internal void Detach()
        {
            if (mobjUserInterfaceEvents == null)
                return;
            mobjUserInterfaceEvents.OnResetCommandBars -= mobjUserInterfaceEvents_OnResetCommandBars;
            mobjUserInterfaceEvents.OnResetEnvironments -= mobjUserInterfaceEvents_OnResetEnvironments;
            mobjUserInterfaceEvents.OnEnvironmentChange -= mobjUserInterfaceEvents_OnEnvironmentChange;
            mobjUserInterfaceEvents.OnResetRibbonInterface -= mobjUserInterfaceEvents_OnResetRibbonInterface;
            mobjUserInterfaceEvents = null;
        }

        #region "Event handlers an support functions"

        private UserInterfaceEvents mobjUserInterfaceEvents;
        private void mobjUserInterfaceEvents_OnResetCommandBars(ObjectsEnumerator CommandBars, NameValueMap Context)
        {
            foreach (CommandBar bar in CommandBars)
            {
                // Only the bar with this internal name gets its buttons re-added, and the loop
                // stops at the first match.
                if (bar.InternalName == "iLogicCmdBar")
                {
                    m_iLogicAddin.AddCommandButtons(bar);
                    break;
                }
            }
        }

        private void ResetEnviroment(string internalName)
        {
            // If the environment lookup yields null, nothing is attached.
            Inventor.Environment env = StandardAddInServer.Instance.Application.UserInterfaceManager.Environments[internalName];
            if (env == null) { return; }

            CommandBar bar = m_iLogicAddin.FindCommandBar();
            // The result of FindCommandBar is passed to EnsureCommandBar, and the bar is added to
            // the panel bar only when a bar comes back.
            bar = m_iLogicAddin.EnsureCommandBar(bar);
            if (bar != null)
            {
                ((PanelBarObject)env.PanelBar).CommandBarList.Add(bar);
            }
        }

        private void mobjUserInterfaceEvents_OnResetEnvironments(ObjectsEnumerator Environments, NameValueMap Context)
        {
            foreach (Inventor.Environment env in Environments)
            {
                // Environments not named here are left as the host reset them.
                switch (env.InternalName)
                {
                    case "PMxPartEnvironment":
                    case "MBxSheetMetalEnvironment":
                    case "AMxAssemblyEnvironment":
                    case "AMxWeldmentEnvironment":
                    case "DLxDrawingEnvironment":
                        ResetEnviroment(env.InternalName);
                        break;
                }
            }
        }

        private void mobjUserInterfaceEvents_OnEnvironmentChange(Inventor.Environment Environment, EnvironmentStateEnum EnvironmentState, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            // Work happens only in the before call of a change; the after call returns unhandled.
            if (BeforeOrAfter != EventTimingEnum.kBefore) { return; }

            // Runs on every environment change, so the LWG state and the PlaceComponent command
            // state follow the environment being entered or left.
            m_iLogicAddin.DisableInLWG();

            m_iLogicAddin.UpdateSingleCommandState("PlaceComponent");

            // Resuming the main frame environment switches the non-modal dialogs to a null
            // document.
            if (EnvironmentState == EnvironmentStateEnum.kResumeEnvironmentState
                && Environment.InternalName == "FWxMainFrameEnvironment")
            {
                StandardAddInServer.Instance.NonModalDlgs.SwitchDocument(null);
            }
        }

        private void mobjUserInterfaceEvents_OnResetRibbonInterface(NameValueMap Context)
        {
            StandardAddInServer.Instance.RibbonCustomizer.CustomizeRibbons();
        }
        #endregion

    }
}
