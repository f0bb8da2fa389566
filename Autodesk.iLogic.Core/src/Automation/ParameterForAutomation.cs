namespace Autodesk.iLogic.Core.Automation
{
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// A document's parameter as the automation API hands it out (011's iLogicParameter); its value in its own
    /// units. A parameter of the host has no list of values here.
    /// </summary>
    public class ParameterForAutomation : iLogicParameter
    {
        public ParameterForAutomation(Parameter parameter, Document doc)
        {
            Parameter = parameter;
            Document = doc;
        }

        public Parameter Parameter { get; }
        public Document Document { get; }

        public string Name
        {
            get => Parameter.Name;
            set => throw new System.NotSupportedException("The host does not rename a parameter.");
        }

        public bool IsBoolean => Parameter.Value is bool;
        public object Value => ParamUtil.ValueInOwnUnits(Parameter, Document);
        public string Comment { get => Parameter.Comment; set => Parameter.Comment = value; }
        public string[] MultiValues { get; set; } = new string[0];
        public bool IsKey { get => Parameter.IsKey; set => Parameter.IsKey = value; }
    }
}
