using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Base class for all validation operation results
    /// </summary>
    public abstract class ValidationResult : AutomationObject
    {
        /// <summary>
        /// Serialize the eleemt to an XML writer
        /// </summary>
        /// <param name="writer"></param>
        public abstract void Serialize(XmlWriter writer);

        /// <summary>
        /// Create an element enclosing sub-elements or text.
        /// </summary>
        /// <param name="writer">XML writer to be used</param>
        /// <param name="name">Name of the result element</param>
        /// <param name="innerWriter">inner results writer</param>
        protected void _WriteEnclosedElement(XmlWriter writer, string name, Action<XmlWriter> innerWriter)
        {
            // innerWriter may be null, which writes an empty element; it must leave the writer at
            // the same nesting depth.
            writer.WriteStartElement(name);
            if (innerWriter != null) innerWriter(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Results have no parent automation object.
        /// </summary>
        protected ValidationResult() : base(null)
        {
        }
    }
}
