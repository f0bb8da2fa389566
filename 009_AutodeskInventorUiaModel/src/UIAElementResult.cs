using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Documents;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Validation result of an uia element
    /// </summary>
    public class UIAElementResult : ValidationResult
    {
        /// <summary>
        /// Determine the control is hidden or not displayed at the time when UIA occured.
        /// </summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Property of UIA element
        /// </summary>
        private class UIAElementProperty
        {
            /// <summary>
            /// Name of UIA element property
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Value of UIA element property
            /// </summary>
            public string Value { get; set; }
        }

        /// <summary>
        /// List of properties of the UIA object
        /// </summary>
        private List<UIAElementProperty> _Properties = new List<UIAElementProperty>();

        /// <summary>
        /// Add result value of an UIA object
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <param name="value">Value of result</param>
        public void AddProperty(string name, string value)
        {
            // Properties are kept in insertion order and written as attributes; a duplicate name
            // makes the writer throw.
            UIAElementProperty p = new UIAElementProperty();
            p.Name = name;
            p.Value = value;
            _Properties.Add(p);
        }

        /// <summary>
        /// Name of the content element
        /// </summary>
        public string ContentName { get; set; }

        /// <summary>
        /// List of properties of the content element
        /// </summary>
        private List<UIAElementProperty> _ContentProperties = new List<UIAElementProperty>();

        /// <summary>
        /// Add result value of an UIA object
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <param name="value">Value of result</param>
        public void AddContentProperty(string name, string value)
        {
            // Content properties go on a child element and are written only when ContentName is
            // set.
            UIAElementProperty p = new UIAElementProperty();
            p.Name = name;
            p.Value = value;
            _ContentProperties.Add(p);
        }

        public override void Serialize(XmlWriter writer)
        {
            WriteStartElement(writer);
            WriteAttributes(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Subclasses can rename the element or add attributes while keeping the same layout.
        /// </summary>
        protected virtual void WriteStartElement(XmlWriter writer)
        {
            writer.WriteStartElement("UIAElementResult");
        }

        protected virtual void WriteAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("AutomationId", AutomationId);
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("IsEnabled", IsEnabled.ToString());
            writer.WriteAttributeString("IsVisible", IsVisible.ToString());

            foreach (UIAElementProperty p in _Properties)
            {
                writer.WriteAttributeString(p.Name, p.Value);
            }
            // The content child must come after all attributes, since attributes cannot follow a
            // child element.
            WriteContent(writer);
        }

        private void WriteContent(XmlWriter writer)
        {
            if (!string.IsNullOrEmpty(ContentName))
            {
                writer.WriteStartElement(ContentName);
                foreach (UIAElementProperty p in _ContentProperties)
                {
                    writer.WriteAttributeString(p.Name, p.Value);
                }
                writer.WriteEndElement();
            }
        }
    }
}
