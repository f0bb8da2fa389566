namespace Autodesk.iLogic.Core
{
    using Autodesk.iLogic.Core.RuleProcessing;
    using global::iLogic.Utility;
    using Inventor;

    /// <summary>
    /// The usage record of a parameter that a form changes (iLogicCentral.CIP): while it listens, the rules that
    /// run are counted; when it stops, the host is handed a waypoint with the count.
    /// </summary>
    public class ParameterChangeCIP
    {
        private readonly iLogicCentral m_central;
        private Parameter m_parameter;
        private int m_rulesRun;

        internal ParameterChangeCIP(iLogicCentral central)
        {
            m_central = central;
        }

        public void Listen(Parameter parameter)
        {
            if (m_parameter == null)
                global::iLogic.RuleEvalContainer.RuleSuccess += OnRuleSuccess;
            m_parameter = parameter;
            m_rulesRun = 0;
        }

        public void StopListening()
        {
            if (m_parameter == null)
                return;
            global::iLogic.RuleEvalContainer.RuleSuccess -= OnRuleSuccess;
            var waypoint = new CIPWaypoint { Type = "WILogicFormParameterChange" };
            waypoint.AddAttribute("RulesRun", m_rulesRun.ToString(System.Globalization.CultureInfo.InvariantCulture));
            m_parameter = null;
            m_central.Application.WriteCIPWaypoint(waypoint.ToXml());
        }

        private void OnRuleSuccess(object sender, RuleSuccessEventArgs e) => m_rulesRun++;
    }
}
