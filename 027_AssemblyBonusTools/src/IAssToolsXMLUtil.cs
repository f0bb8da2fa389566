/*
 * Wraps a flat XML parameter list: one root element, named by a resource string, whose direct
 * children act as key/value pairs, with the element name as key and its inner text as value.
 * Writing goes ICreateXMLDoc, then IAddElement for each pair, then IGetXMLString. Reading goes
 * ILoadXML, then IGetElementValue or IGetElementValues. Both paths share m_xmlRootNode, but only
 * the writer sets m_xmlDoc and only the reader sets m_xmlRootList. Every public method except the
 * constructor catches its own exceptions and falls back to an empty or null result.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Xml;

namespace AssemblyBonusTools;

public class IAssToolsXMLUtil
{
    /// <summary>
    /// Document built by ICreateXMLDoc; ILoadXML parses into a local document and never sets this
    /// field.
    /// </summary>
    private XmlDocument m_xmlDoc;

    /// <summary>
    /// Children of the loaded root, searched by both getters; stays null until ILoadXML finds the
    /// root element.
    /// </summary>
    private XmlNodeList m_xmlRootList;

    private XmlNode m_xmlRootNode;

    public IAssToolsXMLUtil()
    {
    }

    public void ILoadXML(string strXML)
    {
        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            // On malformed XML, LoadXml throws and the catch leaves the earlier root and list in
            // place; the same happens when the root element is missing.
            xmlDocument.LoadXml(strXML);
            if (xmlDocument != null)
            {
                m_xmlRootNode = xmlDocument.SelectSingleNode(My.Resources.Resources.IDS_XML_PARALIST);
                if (m_xmlRootNode != null)
                {
                    m_xmlRootList = m_xmlRootNode.ChildNodes;
                }
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    public string IGetElementValue(string strKey)
    {
        string text;
        try
        {
            text = "";
            if (m_xmlRootList != null)
            {
                int num = 0;
                int num2 = m_xmlRootList.Count - 1;
                for (int i = num; i <= num2; i = checked(i + 1))
                {
                    XmlNode xmlNode = m_xmlRootList.Item(i);
                    // Only direct children of the root are checked, by exact case-sensitive name,
                    // and the loop stops at the first match, so with two children named Width the
                    // second is ignored.
                    if (xmlNode != null && Operators.CompareString(xmlNode.Name, strKey, false) == 0)
                    {
                        text = xmlNode.InnerText;
                        break;
                    }
                }
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            text = "";
            ProjectData.ClearProjectError();
        }
        return text;
    }

    public ArrayList IGetElementValues(string strKey)
    {
        ArrayList result;
        try
        {
            ArrayList arrayList = new ArrayList();
            if (m_xmlRootList != null)
            {
                int num = 0;
                int num2 = m_xmlRootList.Count - 1;
                for (int i = num; i <= num2; i = checked(i + 1))
                {
                    XmlNode xmlNode = m_xmlRootList.Item(i);
                    // Every matching child is collected in document order; an empty list means no
                    // match or nothing loaded, while null only comes from an exception.
                    if (xmlNode != null && Operators.CompareString(xmlNode.Name, strKey, false) == 0)
                    {
                        string innerText = xmlNode.InnerText;
                        arrayList.Add(innerText);
                    }
                }
            }
            result = arrayList;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            result = null;
            ProjectData.ClearProjectError();
        }
        return result;
    }

    public void ICreateXMLDoc()
    {
        try
        {
            // Each call starts a fresh document and root, so elements added before this call are
            // dropped from the output.
            m_xmlDoc = new XmlDocument();
            if (m_xmlDoc != null)
            {
                XmlProcessingInstruction xmlProcessingInstruction = m_xmlDoc.CreateProcessingInstruction(My.Resources.Resources.IDS_XML, My.Resources.Resources.IDS_XML_PROCESSINSTRUCTION);
                if (xmlProcessingInstruction != null)
                {
                    m_xmlDoc.AppendChild(xmlProcessingInstruction);
                    m_xmlRootNode = m_xmlDoc.CreateNode(XmlNodeType.Element, My.Resources.Resources.IDS_XML_PARALIST, "");
                    if (m_xmlRootNode != null)
                    {
                        m_xmlDoc.AppendChild(m_xmlRootNode);
                    }
                }
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    public void IAddElement(string strKey, string strValue)
    {
        try
        {
            if (m_xmlRootNode != null)
            {
                // Needs ICreateXMLDoc first because elements are made by m_xmlDoc; a key that is
                // not a valid XML name makes CreateElement throw, and that pair is skipped.
                // Duplicate keys become separate children, which IGetElementValues can read back.
                XmlElement xmlElement = m_xmlDoc.CreateElement(strKey);
                if (xmlElement != null)
                {
                    xmlElement.InnerText = strValue;
                    m_xmlRootNode.AppendChild(xmlElement);
                }
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    public string IGetXMLString()
    {
        string result;
        try
        {
            result = "";
            if (m_xmlDoc != null)
            {
                // OuterXml returns the processing instruction and the root with all added children
                // as one string; before any ICreateXMLDoc the result stays empty.
                result = m_xmlDoc.OuterXml;
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            result = "";
            ProjectData.ClearProjectError();
        }
        return result;
    }
}
