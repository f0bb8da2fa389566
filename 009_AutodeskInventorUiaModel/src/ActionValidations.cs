/*
 * These are validation action types, and most carry no data. ElementValidation holds a path of
 * identifiers and marks its source as UIAElement.
 */
using System.ComponentModel;
using System.Windows.Markup;

#nullable enable
namespace Autodesk.Inventor.UiaModel
{
    public class BitmapValidation : ActionValidation { }

    public class XmlValidation : ActionValidation { }

    public class PropertyPanelXmlValidation : ActionValidation { }

    public class BrowserExXmlValidation : ActionValidation { }

    public abstract class PlatformGeneralValidation : ActionValidation
    {
    }

    public class ModulesVersionValidation : PlatformGeneralValidation
    {
    }

    /// <summary>
    /// ContentProperty lets XAML child content fill ElementPath directly, without naming the
    /// property.
    /// </summary>
    [ContentProperty(nameof(ElementPath))]
    public class ElementValidation : ActionValidation
    {
        /// <summary>
        /// The property is get-only, so it is filled in place. Content visibility makes serializers
        /// write the items in the list rather than replace the property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PathIdentifiers ElementPath { get; } = new PathIdentifiers();

        public ElementValidation()
        {
            UISource = AutomationObjectSource.UIAElement;
        }

        /// <summary>
        /// This constructor chains to the parameterless one so that UISource is set. A null
        /// argument leaves the path empty.
        /// </summary>
        public ElementValidation(PathIdentifiers? identifiers) : this()
        {
            if(identifiers != null)
            {
                ElementPath.AddRange(identifiers);
            }
        }
    }
}
