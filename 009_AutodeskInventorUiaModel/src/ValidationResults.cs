/*
 * Holds an ordered list of validation results and serializes each one in turn into the writer's
 * current element, without adding an element of its own.
 */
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
    public class ValidationResults : System.Collections.ObjectModel.Collection<ValidationResult>
    {
        public void Serialize(XmlWriter writer)
        {
            foreach (var result in this)
            {
                result.Serialize(writer);
            }
        }
    }
}
