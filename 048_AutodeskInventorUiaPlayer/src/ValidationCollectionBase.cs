/*
 * Turns a collection of attribute records into an XML element and passes it to CaseResult.
 * Subclasses first call AddXmlIncludeAttribute to register an element name for each record type
 * the list may hold, then call SerializeCollection with their own concrete type. The registrations
 * become overrides on the AttributesItems member, so each record is written under its registered
 * name. Serializers are cached in a static dictionary shared by all instances.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    public abstract class ValidationCollectionBase
    {
        /// <summary>
        /// AttributesItems
        /// </summary>
        public ObservableCollection<ItemAttributes> AttributesItems
        {
            get { return _AttributesItems; }
            set { _AttributesItems = value; }
        }

        /// <summary>
        /// AddXmlIncludeAttribute
        /// </summary>
        protected void AddXmlIncludeAttribute(string name, Type type)
        {
            XmlElementAttribute newXmlElement = new XmlElementAttribute(name, type);
            if (!_XmlAttriOverrideList.XmlElements.Contains(newXmlElement))
                _XmlAttriOverrideList.XmlElements.Add(newXmlElement);
        }

        /// <summary>
        /// SerializeCollection
        /// </summary>
        protected void SerializeCollection(Type collectionType)
        {
            // The cache key joins the collection type with every registered name and type, for
            // example "T|Button:B|CheckBox:C". The same type with a different set of registrations
            // therefore gets its own serializer.
            string key = collectionType.AssemblyQualifiedName;
            foreach (XmlElementAttribute element in _XmlAttriOverrideList.XmlElements)
                key += "|" + element.ElementName + ":" + (element.Type == null ? string.Empty : element.Type.AssemblyQualifiedName);

            XmlSerializer serializer;
            // The lock guards the shared static dictionary against concurrent use by instances on
            // different threads.
            lock (_SerializerCache)
            {
                if (!_SerializerCache.TryGetValue(key, out serializer))
                {
                    // The framework does not reuse an XmlSerializer built with overrides, and each
                    // one generates a new serialization assembly, so caching avoids that cost on
                    // every call.
                    XmlAttributeOverrides attrOverrides = new XmlAttributeOverrides();
                    // The override is keyed on ValidationCollectionBase, the type that declares
                    // AttributesItems, so it applies to every subclass.
                    attrOverrides.Add(typeof(ValidationCollectionBase), "AttributesItems", _XmlAttriOverrideList);

                    serializer = new XmlSerializer(collectionType, attrOverrides);
                    _SerializerCache.Add(key, serializer);
                }
            }

            // Mapping the empty prefix to the empty namespace keeps the xsi and xsd namespace
            // declarations off the root element.
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);

            TextWriter tw = new StringWriter();
            serializer.Serialize(tw, this, namespaces);

            string str = tw.ToString();
            if (string.IsNullOrEmpty(str) == false)
            {
                // Parsing the text back yields an XmlElement that can be stored in the result.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(str);
                XmlElement root = xmlDoc.DocumentElement;

                CaseResult.Append(new XmlResult() { Node = root });
            }
            else
            {
                // Reached when serialization produced no text.
                throw new PlayerException("XML is empty!");
            }
        }


        // Store items
        ObservableCollection<ItemAttributes> _AttributesItems = new ObservableCollection<ItemAttributes>();

        // Store XmlInclude with type-based attributes for the items in the List.
        protected XmlAttributes _XmlAttriOverrideList = new XmlAttributes();

        // Serializers built with overrides, reused per collection type and registered elements.
        private static readonly Dictionary<string, XmlSerializer> _SerializerCache = new Dictionary<string, XmlSerializer>();
    }
}
