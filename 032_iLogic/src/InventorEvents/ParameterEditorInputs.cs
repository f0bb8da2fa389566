/*
 * Answers the Parameters command's input request with a map from parameter names to the rules that
 * use them. The constructor looks up the command definition once and keeps its event source.
 * AddHandlers and RemoveHandlers attach and detach OnCommandInputs, and Detach drops the source,
 * so RemoveHandlers has to run before Detach. On each request, only the before-timing call does
 * any work. It fills Inputs only when the active edit document holds iLogic and its rules use at
 * least one parameter; otherwise Inputs stays null and the event is left unhandled.
 */
using Inventor;
using iLogic.Utility;

namespace iLogic.InventorEvents
{
    // ParameterEditorInputs supplies the Parameters dialog with the names of the parameters
    // that are used by the rules of the active document.

    internal class ParameterEditorInputs : DynamicHandler
    {
        private Application m_app;
        private ControlDefinitionEvents m_peEvents;

        internal ParameterEditorInputs(Application app)
        {
            m_app = app;

            ControlDefinition peCmdDef = m_app.CommandManager.ControlDefinitions["AppParametersCmd"];
            m_peEvents = peCmdDef.ControlDefinitionEvents;
        }

        public void OnCommandInputs(EventTimingEnum BeforeOrAfter, NameValueMap Context, out NameValueMap Inputs, out HandlingCodeEnum HandlingCode)
        {
            Inputs = null;
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            if (BeforeOrAfter != EventTimingEnum.kBefore) return;

            var currentDoc = m_app.ActiveEditDocument;

            if (!DocOfInterest.DocumentHasiLogic(currentDoc)) { return; }

            var paramCounter = new RuleParameterCounter(m_app as InventorServerObject, false, true);
            paramCounter.GetUsedParams(currentDoc);


            if (paramCounter.ParameterCount == 0) { return; }


            Inputs = paramCounter.GetParameterNameRuleMap();

            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        public void AddHandlers()
        {
            m_peEvents.OnCommandInputs += OnCommandInputs;
        }

        public void RemoveHandlers()
        {
            m_peEvents.OnCommandInputs -= OnCommandInputs;
        }

        public void Detach()
        {
            m_peEvents = null;
        }
    }
}
