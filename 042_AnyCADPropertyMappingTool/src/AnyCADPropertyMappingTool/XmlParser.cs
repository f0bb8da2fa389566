/*
 * Reads and writes the property mapping XML. Load fills a PropertyItem list from the property
 * nodes under the properties-map root, together with each node's source names. Save reopens the
 * same file, replaces every property node under that root with nodes built from the list, and
 * writes the file back. Both return false on any exception instead of throwing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml;

namespace AnyCADPropertyMappingTool
{
    public class XmlParser
    {
        public static bool Load(string fileName, ObservableCollection<PropertyItem> propertyList)
        {
            try
            {
                // A collection created here is local to this call, so a caller that passes null
                // never receives the loaded items.
                if (propertyList == null)
                {
                    propertyList = new ObservableCollection<PropertyItem>();
                }

                // The list is cleared before the file is read, so a failed load leaves it empty or
                // holding only the items read before the error.
                propertyList.Clear();

                XmlDocument xd = new XmlDocument();
                // With no resolver set, external entities and DTDs that the file references are
                // not fetched.
                xd.XmlResolver = null;
                xd.Load(fileName);

                foreach (XmlNode node in xd.SelectSingleNode(Properties.Resources.PropertiesMapNode).
                    SelectNodes(Properties.Resources.PropertyNode))
                {
                    PropertyItem propertyItem = new PropertyItem();
                    XmlElement element = (XmlElement)node;
                    propertyItem.InventorProperty = element.GetAttribute(Properties.Resources.PropertyNodeName).ToString();

                    try
                    {
                        // A key with no matching application resource is skipped entirely. Because
                        // Save rewrites all property nodes from the list, such entries are not
                        // written on the next save.
                        propertyItem.InventorPropertyString = Application.Current.FindResource(propertyItem.InventorProperty).ToString();
                    }
                    catch (ResourceReferenceKeyNotFoundException)
                    {
                        continue;
                    }

                    foreach(XmlNode node1 in node.SelectNodes(Properties.Resources.SourceNode))
                    {
                        XmlElement element1 = (XmlElement)node1;
                        // GetAttribute returns an empty string when the attribute is missing, and
                        // AddAnyCADProperty drops blank and duplicate names.
                        propertyItem.AddAnyCADProperty(element1.GetAttribute(Properties.Resources.SourceNodeName).ToString());
                    }

                    propertyList.Add(propertyItem);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool Save(string fileName, ObservableCollection<PropertyItem> propertyList)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                // Loading the existing file first keeps everything under the root except the
                // property nodes. A missing root leaves root null, which ends in the catch and
                // returns false.
                xd.Load(fileName);
                XmlNode root = xd.SelectSingleNode(Properties.Resources.PropertiesMapNode);
                // SelectNodes is evaluated lazily, so the nodes are copied to a list before
                // removing them.
                foreach (XmlNode node in root.SelectNodes(Properties.Resources.PropertyNode).Cast<XmlNode>().ToList())
                {
                    root.RemoveChild(node);
                }

                foreach (PropertyItem property in propertyList)
                {
                    XmlElement element = xd.CreateElement(Properties.Resources.PropertyNode);
                    XmlAttribute attribute = xd.CreateAttribute(Properties.Resources.PropertyNodeName);
                    attribute.InnerText = property.InventorProperty;
                    element.SetAttributeNode(attribute);

                    foreach(string data in property.AnyCADProperty)
                    {
                        XmlElement newElement = xd.CreateElement(Properties.Resources.SourceNode);
                        XmlAttribute newAttribute = xd.CreateAttribute(Properties.Resources.SourceNodeName);
                        newAttribute.InnerText = data;
                        newElement.SetAttributeNode(newAttribute);
                        element.AppendChild(newElement);
                    }
                    root.AppendChild(element);
                }
                xd.Save(fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
