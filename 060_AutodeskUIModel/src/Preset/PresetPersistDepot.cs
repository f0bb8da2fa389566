/*
 * Three IPersistDepot stores that hold string properties and named child depots: an in-memory
 * tree, a wrapper over an XmlDocument element, and a wrapper over a LINQ to XML XElement. Preset
 * items write through CreateChild and SetProperty and read back through GetChild and GetProperty,
 * where a missing property or child gives null. The in-memory tree also hands out its child list
 * and property dictionary directly. Only the XElement store can report itself as not persistable,
 * and its children inherit that flag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Autodesk.UIModel.Preset
{
    public class ValidationPersistDepot : IPersistDepot
    {
        private string _depotName;
        private List<ValidationPersistDepot> _children = new List<ValidationPersistDepot>();
        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        public ValidationPersistDepot(string depotName)
        {
            _depotName = depotName;
        }

        public string GetDepotName()
        {
            return _depotName;
        }

        public IPersistDepot CreateChild(string depotName)
        {
            ValidationPersistDepot child = new ValidationPersistDepot(depotName);
            _children.Add(child);
            return child;
        }

        public IPersistDepot GetChild(string depotName)
        {
            // Returns the first child with that name, or null. CreateChild does not check for
            // duplicates, so a later child with the same name is never found here.
            return _children.Find(x => x._depotName == depotName);
        }

        public List<ValidationPersistDepot> GetChildren()
        {
            return _children;
        }

        public void SetProperty(string propName, string propValue)
        {
            // Dictionary.Add throws ArgumentException when the property is already set, whereas
            // both XML stores overwrite it.
            _properties.Add(propName, propValue);
        }

        public string GetProperty(string propName)
        {
            if (_properties.ContainsKey(propName))
            {
                return _properties[propName];
            }

            return null;
        }

        public Dictionary<string, string> GetProperties()
        {
            return _properties;
        }

        public bool GetPersistable()
        {
            return true;
        }
    }

    internal class XmlNodePersistDepot : IPersistDepot
    {
        private XmlElement _XmlElement;

        public XmlNodePersistDepot(XmlElement node)
        {
            _XmlElement = node;
        }

        public IPersistDepot CreateChild(string depotName)
        {
            // The element is created by the owning document so that it can be appended to this
            // element.
            XmlElement childElement = _XmlElement.OwnerDocument.CreateElement(depotName);
            _XmlElement.AppendChild(childElement);
            return new XmlNodePersistDepot(childElement);
        }

        public IPersistDepot GetChild(string depotName)
        {
            if (_XmlElement == null)
            {
                return null;
            }
            // The indexer returns the first child element with that name, or null.
            XmlElement ele = _XmlElement[depotName];
            if (ele == null)
            {
                return null;
            }
            return new XmlNodePersistDepot(ele);
        }

        public void SetProperty(string propName, string propValue)
        {
            _XmlElement.SetAttribute(propName, propValue);
        }

        public string GetProperty(string propName)
        {
            if (_XmlElement.HasAttribute(propName))
            {
                return _XmlElement.GetAttribute(propName);
            }
            return null;
        }

        public bool GetPersistable()
        {
            return true;
        }

        public XmlNodeList GetChildren()
        {
            // Returns every child node, including non-element nodes such as text or comments.
            return _XmlElement.ChildNodes;
        }
    }

    internal class XNodePersistDepot : IPersistDepot
    {
        private readonly XElement _XElement;
        /// <summary>
        /// Passed on to every child that is created or fetched, so a whole subtree shares one
        /// persistable setting.
        /// </summary>
        private readonly bool _Persistable = true;

        public XNodePersistDepot(XElement node, bool persistable = true)
        {
            _XElement = node;
            _Persistable = persistable;
        }

        public IPersistDepot CreateChild(string depotName)
        {
            XElement childElement = new XElement(depotName);
            _XElement.Add(childElement);
            return new XNodePersistDepot(childElement, _Persistable);
        }

        public IPersistDepot GetChild(string depotName)
        {
            // Element returns the first matching child element, or null.
            XElement ele = _XElement.Element(depotName);
            if (ele == null)
            {
                return null;
            }
            return new XNodePersistDepot(ele, _Persistable);
        }

        public void SetProperty(string propName, string propValue)
        {
            // An existing attribute is updated in place, because adding a second attribute with
            // the same name to an XElement throws.
            XAttribute attr = _XElement.Attribute(propName);
            if (attr != null)
            {
                attr.Value = propValue;
            }
            else
            {
                _XElement.Add(new XAttribute(propName, propValue));
            }
        }

        public string GetProperty(string propName)
        {
            XAttribute attr = _XElement.Attribute(propName);
            if (attr != null)
            {
                return attr.Value;
            }

            return null;
        }

        public bool GetPersistable()
        {
            return _Persistable;
        }
    }
}
