namespace iLogic.CaptureCurrentState
{
    using System.Collections.Generic;
    using System.Text;
    using Inventor;

    /// <summary>
    /// The rule code that places a component as it is now (managed components: Components.Add with the file, its
    /// position left to the rule, grounded and visible as now). A standard content center part may be added by its
    /// key columns instead.
    /// </summary>
    public class CaptureComponentState : CaptureCurrentStateBase
    {
        private readonly bool m_ruleIsExternal;

        public CaptureComponentState(AssemblyDocument doc, int cursorPosition, bool ruleIsExternal)
            : base(doc, cursorPosition)
        {
            m_ruleIsExternal = ruleIsExternal;
        }

        public bool CaptureStandardCCPartsByKeyColumns { get; set; }

        /// <summary>
        /// The statements for the component; a variable name already used in the editor's text or in
        /// usedVariables (variable name to component name, for the whole capture) gets a number.
        /// </summary>
        public string CaptureCurrentState(ComponentOccurrence compo, string editorText, IDictionary<string, string> usedVariables)
        {
            string variable = CaptureStateUtils.GetVariableName(compo.Name, 40);
            string unique = variable;
            for (int i = 2; (editorText ?? "").Contains("Dim " + unique + " ") || (usedVariables != null && usedVariables.ContainsKey(unique)); i++)
                unique = variable + "_" + i;
            if (usedVariables != null) usedVariables[unique] = compo.Name;
            string file = compo.ReferencedDocumentDescriptor?.FullDocumentName ?? "";
            if (!m_ruleIsExternal && Document.FullFileName.Length > 0)
                file = System.IO.Path.GetFileName(file);
            var text = new StringBuilder();
            text.AppendLine($"Dim {unique} = Components.Add({Quote(compo.Name)}, {Quote(file)}, position := Nothing, grounded := {VbBool(GroundedOf(compo))}, visible := {VbBool(VisibleOf(compo))}, appearance := Nothing)");
            return text.ToString();
        }

        private static string VbBool(bool value) => value ? "True" : "False";

        private static bool GroundedOf(ComponentOccurrence compo) => Read(compo, "Grounded", false);

        private static bool VisibleOf(ComponentOccurrence compo) => Read(compo, "Visible", true);

        private static bool Read(ComponentOccurrence compo, string property, bool otherwise)
        {
            try
            {
                return (bool)CadObjectUtil.GetPropertyValue(compo, property);
            }
            catch (System.MissingMemberException)
            {
                return otherwise;
            }
        }
    }
}
