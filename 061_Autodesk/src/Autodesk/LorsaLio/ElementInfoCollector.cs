/*
 * Captures a snapshot of UI Automation properties for an element found by screen point, keyboard
 * focus or window handle, plus one parent level, and publishes it as XML. The helper's static
 * constructor creates one shared CUIAutomation client, and every lookup uses it. Each public
 * GetAutomationElementInfoFrom* method resolves an element and passes it to
 * GetFullElementInfoFromCache, which reads the element and its parent through GetElementInfo.
 * RaiseCustomAutomationEvent wraps such a snapshot, with a property id and a value, in an
 * ElementInfoCollector. It then serializes it with SerializeAutomationElementInfo and raises it as
 * a property-changed event on a provider.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.LorsaLio
{
    // This is to collect the UI element info from point or current focus with the UIAutomation
    // Note: Only add the info which are used in this library, and use this only when the performance is not a big concern.
    // This is because GetXXXXBy API provided by UIAutomation is pretty slow, please prefer the proper patterns and UIA events instead of this to retrieve the dynamic info of elements.

    [XmlRoot("UiaInfo")]
    public class ElementInfoCollector
    {
        /// <summary>
        /// Property id carried alongside the snapshot; the second RaiseCustomAutomationEvent
        /// overload fills it from its propId argument.
        /// </summary>
        public int TargetPropertyId { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Serialized as a nested element, together with its one level of Parent.
        /// </summary>
        public AutomationElementInfo AutomationElementInfo { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type, so this
        /// empty one must stay.
        /// </summary>
        public ElementInfoCollector() { }
        public ElementInfoCollector(int propid, string val, AutomationElementInfo info)
        {
            AutomationElementInfo = info;
            TargetPropertyId = propid;
            Value = val;
        }
    }

    /// <summary>
    /// Plain data holder for the properties read by GetElementInfo; every property is public
    /// read/write so XmlSerializer can write it.
    /// </summary>
    public class AutomationElementInfo
    {
        /// <summary>
        /// Filled only by GetFullElementInfoFromCache and only one level deep: the parent
        /// snapshot's own Parent stays null.
        /// </summary>
        public AutomationElementInfo Parent { get; set; }

        // UIA.AutomationIdProperty
        public string AutomationId { get; set; }

        // UIA.ClassNameProperty
        public string ClassName { get; set; }

        // UIA.FrameworkIdProperty
        public String Framework { get; set; }

        // UIA.HasKeyboardFocusProperty
        public bool HasKeyboardFocus { get; set; }

        // UIA.IsEnabledProperty
        public bool IsEnabled { get; set; }

        // UIA.LocalizedControlTypeProperty
        public string LocalizedControlType { get; set; }

        // UIA.ControlTypeProperty
        public int ControlType { get; set; }

        // UIAControlType.UIA.NameProperty
        public string Name { get; set; }

        /// <summary>Ids of the custom automation events that the dialogs raise (UI Automation's event ids).</summary>
        public enum AutomationCustomEvent
        {
            MenuOpenEvent = 20003,
        }
    }

    public static class ElementInfoHelper
    {
        /// <summary>
        /// Shared UI Automation client created once by the static constructor and used by every
        /// lookup below; as a public field, other code can read or replace it.
        /// </summary>
        public static UIAutomationClient.IUIAutomation Automation;

        static ElementInfoHelper()
        {
            if (Automation == null)
            {
                // The coclass activates the same class id; COM activation by a bare class id
                // aborts the runtime where no COM is (mono).
                Automation = new UIAutomationClient.CUIAutomation();
            }

        }

        /// <summary>
        /// Returns the XML text of any XmlSerializer-compatible object. It returns an empty string
        /// for null input, and also when serialization throws, since the exception is swallowed and
        /// xmlstr keeps its initial value.
        /// </summary>
        public static string SerializeAutomationElementInfo(object uiaInfo)
        {
            if (uiaInfo == null)
            {
                return "";
            }

            string xmlstr = "";

            try
            {
                using (StringWriter textWriter = new StringWriter())
                {
                    // No XML declaration and, below, an empty prefix-to-namespace mapping, so the
                    // output starts directly with the root element and carries no xmlns:xsi or
                    // xmlns:xsd attributes.
                    XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;
                    using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(textWriter, settings))
                    {
                        XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                        namespaces.Add(String.Empty, String.Empty);
                        // The serializer is built for the runtime type, so an ElementInfoCollector
                        // gets the root element name UiaInfo from its XmlRoot attribute.
                        XmlSerializer xmlSerializer = new XmlSerializer(uiaInfo.GetType());
                        xmlSerializer.Serialize(xmlWriter, uiaInfo, namespaces);
                        xmlstr = textWriter.ToString();
                    }
                }

            }
            catch (Exception)
            {}

            return xmlstr;
        }

        /// <summary>
        /// Each property is read in its own try block. A failing read, for example on an element
        /// that has gone away, leaves only that field at its default (null, false or 0), and the
        /// rest are still filled.
        /// </summary>
        private static AutomationElementInfo GetElementInfo(UIAutomationClient.IUIAutomationElement element)
        {
            if (element == null)
            {
                return null;
            }

            AutomationElementInfo ainfo = new AutomationElementInfo();

            try
            {
                ainfo.AutomationId = element.CurrentAutomationId;
            }
            catch (Exception)
            {
                // no id
            }

            try
            {
                ainfo.ClassName = element.CurrentClassName;
            }
            catch (Exception)
            { }

            try
            {
                ainfo.Framework = element.CurrentFrameworkId;
            }
            catch (Exception)
            { }

            try
            {
                // UI Automation returns these booleans as integers; any nonzero value means true.
                ainfo.HasKeyboardFocus = element.CurrentHasKeyboardFocus != 0;
            }
            catch (Exception)
            { }

            try
            {
                ainfo.IsEnabled = element.CurrentIsEnabled != 0;
            }
            catch (Exception)
            { }

            try
            {
                ainfo.LocalizedControlType = element.CurrentLocalizedControlType;
            }
            catch (Exception)
            { }

            try
            {
                ainfo.ControlType = element.CurrentControlType;
            }
            catch (Exception)
            {
            }

            try
            {
                ainfo.Name = element.CurrentName;
            }
            catch (Exception)
            { }

            return ainfo;
        }

        /// <summary>
        /// Returns null for a null element; otherwise returns the element's snapshot with Parent
        /// set as chosen below.
        /// </summary>
        private static AutomationElementInfo GetFullElementInfoFromCache(UIAutomationClient.IUIAutomationElement element, IntPtr extraParentHwnd)
        {
            if (element == null)
            {
                return null;
            }

            AutomationElementInfo info = GetElementInfo(element);

            // With no extra handle the parent comes from the control view tree; an element with no
            // parent there leaves Parent null.
            if (extraParentHwnd == IntPtr.Zero)
            {
                UIAutomationClient.IUIAutomationElement parent = ElementInfoHelper.Automation.ControlViewWalker.GetParentElement(element);
                if (parent != null)
                {
                    info.Parent = GetElementInfo(parent);
                }
            }
            else
            {
                // A nonzero handle overrides the tree: the parent snapshot is taken from that
                // window's element instead of the element's real parent.
                UIAutomationClient.IUIAutomationElement parent = ElementInfoHelper.Automation.ElementFromHandle(extraParentHwnd);
                info.Parent = GetElementInfo(parent);
            }

            return info;
        }

        public static AutomationElementInfo GetAutomationElementInfoFromPoint(int x, int y, IntPtr extraParentHwnd)
        {
            // Screen coordinates are passed unchanged in a tagPOINT to ElementFromPoint.
            UIAutomationClient.tagPOINT pt = new UIAutomationClient.tagPOINT();
            pt.x = x;
            pt.y = y;

            UIAutomationClient.IUIAutomationElement elementFromPoint = ElementInfoHelper.Automation.ElementFromPoint(pt);
            return GetFullElementInfoFromCache(elementFromPoint, extraParentHwnd);
        }

        public static AutomationElementInfo GetAutomationElementInfoFromFocus(IntPtr extraParentHwnd)
        {
            UIAutomationClient.IUIAutomationElement focusedEl = ElementInfoHelper.Automation.GetFocusedElement();
            return GetFullElementInfoFromCache(focusedEl, extraParentHwnd);
        }

        public static AutomationElementInfo GetAutomationElementInfoFromHandle(IntPtr hwnd, IntPtr extraParentHwnd)
        {
            UIAutomationClient.IUIAutomationElement focusedEl = ElementInfoHelper.Automation.ElementFromHandle(hwnd);
            return GetFullElementInfoFromCache(focusedEl, extraParentHwnd);
        }

        /// <summary>
        /// Serializes the collector and raises it through provider as a property-changed event with
        /// property id 30045, an empty old value and the XML as the new value. Nothing is sent when
        /// no clients listen, because RaiseAutomationPropertyChangedEvent checks that first.
        /// </summary>
        public static void RaiseCustomAutomationEvent(UiaAccessibleObjectBase provider, ElementInfoCollector info)
        {
            string xmlstr = ElementInfoHelper.SerializeAutomationElementInfo(info);

            provider.RaiseAutomationPropertyChangedEvent(30045, "", xmlstr);
        }

        /// <summary>
        /// Same as the overload above, but first builds the ElementInfoCollector from the property
        /// id, value and snapshot.
        /// </summary>
        public static void RaiseCustomAutomationEvent(UiaAccessibleObjectBase provider, int propId, string value, AutomationElementInfo info)
        {
            ElementInfoCollector collector = new ElementInfoCollector(propId, value, info);

            string xmlstr = ElementInfoHelper.SerializeAutomationElementInfo(collector);

            provider.RaiseAutomationPropertyChangedEvent(30045, "", xmlstr);
        }
    }
}
