/*
 * Carries an error message, optionally tied to the AutomationId and Name of the failing action,
 * and writes all three as attributes of one ErrorResult element.
 */
using System.Xml;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Error reported while validating an action
    /// </summary>
    public class ErrorResult : ValidationResult
    {
        /// <summary>
        /// The default text means the parameterless constructor still yields a non-empty Error
        /// attribute.
        /// </summary>
        public string Error { get; set; } = "Error!";

        public ErrorResult()
        {
        }

        public ErrorResult(string error)
        {
            Error = error;
        }

        public ErrorResult(UserActionBase action, string error)
        {
            AutomationId = action.AutomationId;
            Name = action.Name;
            Error = error;
        }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("ErrorResult");
            writer.WriteAttributeString("AutomationId", AutomationId);
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Error", Error);
            writer.WriteEndElement();
        }
    }
}
