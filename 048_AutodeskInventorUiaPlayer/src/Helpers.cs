/*
 * Static helpers shared by the players. They copy UI Automation element state and WPF
 * automation-peer data into UIAElementResult, map a UIA element back to a WPF AutomationPeer by
 * walking a recorded path, serialize results and actions to XML, save canvas images, and fetch XML
 * snapshots of the browser, scene, display list and frame layout. Calls into the COM utilities and
 * WPF peers run inside InventorDispatcher.Invoke, and their results come back through captured
 * locals that are read after Invoke returns. Saved file names are derived from
 * PlayContext.Instance.TestCaseFileName.
 */
using Autodesk.Inventor.UiaModel;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TESTSERVERLib;
using Autodesk.UiaSupport;
using System.Windows.Automation.Peers;
using System.Reflection;
using LorsaLio.Uia;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using static Autodesk.Inventor.UiaPlayer.UiaPlayer;

namespace Autodesk.Inventor.UiaPlayer
{
    public static class Helpers
    {
        #region For UIAElement operations
        public static void FillWith(this UIAElementResult result, UIAutomationClient.IUIAutomationElement source)
        {
            result.AutomationId = source.CurrentAutomationId;
            result.Name = source.CurrentName;
            // UIA reports booleans as ints, so any nonzero value means true; IsVisible is the
            // inverse of IsOffscreen.
            result.HasKeyboardFocus = source.CurrentHasKeyboardFocus != 0;
            result.IsEnabled = source.CurrentIsEnabled != 0;
            result.IsVisible = source.CurrentIsOffscreen == 0;

            result.FillAccordingToType(source);
        }
        private static void FillAccordingToType(this UIAElementResult result, UIAutomationClient.IUIAutomationElement source)
        {
            // Only buttons and panes get extra properties; every other control type adds nothing.
            switch (source.CurrentControlType)
            {
                case UIAutomationClient.UIA_ControlTypeIds.UIA_ButtonControlTypeId:
                    {
                        var toolTip = source.CurrentHelpText;
                        if (!string.IsNullOrEmpty(toolTip))
                        {
                            result.AddProperty("ToolTip", toolTip);
                        }
                    }
                    break;
                case UIAutomationClient.UIA_ControlTypeIds.UIA_PaneControlTypeId:
                    {
                        if (source.CurrentFrameworkId != "WPF")
                        {//To get correct parameters for WPF panel, we have to call UIAutomation's API in framework Dispatcher Thread, it's a waste. Instead we use an "offline" mode to get the size in UIA_PaneControlTypeId case
                            var rect = source.CurrentBoundingRectangle;
                            // Size is written as width/height from the bounding rectangle: left
                            // 10, right 110, top 20, bottom 70 gives "100/50".
                            result.AddProperty("Size", string.Format("{0}/{1}", rect.right - rect.left, rect.bottom - rect.top));
                        }

                        var toolTip = source.CurrentHelpText;
                        if (!string.IsNullOrEmpty(toolTip))
                        {
                            result.AddProperty("ToolTip", toolTip);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the same common fields as the UIA overload, but from a WPF AutomationPeer inside
        /// InventorDispatcher.Invoke. It then copies the linked content object's visible properties
        /// as content properties.
        /// </summary>
        public static void FillWith(this UIAElementResult result, AutomationPeer peer)
        {
            InventorDispatcher.Invoke(() =>
            {
                result.AutomationId = peer.GetAutomationId();
                result.Name = peer.GetName();
                result.HasKeyboardFocus = peer.HasKeyboardFocus();
                result.IsEnabled = peer.IsEnabled();
                result.IsVisible = !peer.IsOffscreen();

                //Fill the UIAElementResult with the content object which's linked with the Peer
                object contentObj = null;
                // The content object is the owner's DataContext for element peers, or Item for
                // item peers; any other peer leaves it null, so only the common fields are filled.
                var eleAutoPeer = peer as UIElementAutomationPeer;
                if (eleAutoPeer != null)
                {
                    var fe = eleAutoPeer.Owner as FrameworkElement;
                    if (fe != null)
                    {
                        contentObj = fe.DataContext;
                    }
                }
                else
                {
                    var itemAutoPeer = peer as ItemAutomationPeer;
                    if (itemAutoPeer != null)
                    {
                        contentObj = itemAutoPeer.Item;
                    }
                }
                if (contentObj != null)
                {
                    var contentType = contentObj.GetType();
                    // Visibility is resolved in three levels: the attribute's global default, then
                    // any attribute on the content type, then any attribute on the individual
                    // property.
                    UiaElementSerializationVisibility serializationDefaultVisibility = UiaElementSerializationVisibilityAttribute.Default.Visibility;
                    var contentTypeVisibilityAttr = Attribute.GetCustomAttribute(contentType, typeof(UiaElementSerializationVisibilityAttribute)) as UiaElementSerializationVisibilityAttribute;
                    if (contentTypeVisibilityAttr != null)
                    {//If content object overrides default visibility, record it
                        serializationDefaultVisibility = contentTypeVisibilityAttr.Visibility;
                    }
                    result.ContentName = contentType.Name;

                    // GetProperties with no binding flags returns public properties only.
                    var contentProperties = contentType.GetProperties();
                    if (contentProperties != null && contentProperties.Length > 0)
                    {
                        foreach (var property in contentProperties)
                        {
                            // Each property is read in its own try block, so a getter that throws,
                            // or an indexed property that needs arguments, skips only that
                            // property.
                            try
                            {
                                var serializationVisibility = serializationDefaultVisibility;

                                //Check if the property overrides the serialization visibility
                                var propertyVisibilityAttr = Attribute.GetCustomAttribute(property, typeof(UiaElementSerializationVisibilityAttribute)) as UiaElementSerializationVisibilityAttribute;
                                if (propertyVisibilityAttr != null)
                                {//If property overrides default visibility, record it
                                    serializationVisibility = propertyVisibilityAttr.Visibility;
                                }

                                if (serializationVisibility == UiaElementSerializationVisibility.Visible)
                                {
                                    var value = property.GetValue(contentObj);
                                    if (value != null)
                                    {
                                        var valueString = value.ToString();
                                        // The default object.ToString returns the type's full
                                        // name, so this check drops values that would carry no
                                        // data.
                                        if (!string.IsNullOrEmpty(valueString) && valueString != value.GetType().ToString())
                                        {//Only record the value.ToString()'s result if it's not empty && not equal to the value.GetType()'s result
                                            result.AddContentProperty(property.Name, valueString);
                                        }
                                    }
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Maps a UIA element to the WPF AutomationPeer at the same place, using elementPath, whose
        /// last segment corresponds to source. It climbs parents while they are WPF, decrementing
        /// segIndex at each level, until it reaches the topmost WPF element under a non-WPF parent
        /// or the root. From that element's window handle it takes the HwndSource root visual and
        /// creates its peer. It then walks down the remaining segments by automation id, name or
        /// 1-based sibling number.
        /// </summary>
        public static AutomationPeer ToAutomationPeer(this UIAutomationClient.IUIAutomationElement source, PathIdentifiers elementPath)
        {
            // Example: with a 5-segment path and source two WPF levels below the window-level
            // element, segIndex goes 4, 3, 2, and the descent replays segments 3 and 4.
            int segIndex = elementPath.Count - 1;

            //Search upwards until the HWND element
            UIAutomationClient.IUIAutomationElement hwndLevelUIElement = source;
            while (hwndLevelUIElement != null)
            {
                var parent = UiaContext.GetParent(hwndLevelUIElement);
                if (parent == null || parent.CurrentFrameworkId != "WPF")
                {//If hwndLevelElement is the root element, or its parent is a non-wpf element, we get the hwndLevelElement.
                    break;
                }
                else
                {
                    hwndLevelUIElement = parent;
                    segIndex--;
                }
            }

            // A segIndex below 0 means the climb went past the start of the path, so no mapping is
            // attempted and null is returned.
            if (hwndLevelUIElement != null && segIndex > -1)
            {
                var handle = hwndLevelUIElement.CurrentNativeWindowHandle;
                // An element with no native window handle of its own reports zero here, which also
                // leads to null.
                if (handle != IntPtr.Zero)
                {
                    var source2 = System.Windows.Interop.HwndSource.FromHwnd(handle);
                    if (source2 != null)
                    {
                        UIElement root = source2.RootVisual as UIElement;
                        if (root != null)
                        {
                            AutomationPeer peer = null;

                            InventorDispatcher.Invoke(() =>
                            {
                                peer = UIElementAutomationPeer.CreatePeerForElement(root);

                                // The root peer stands for segment segIndex, so the descent starts
                                // at the next segment.
                                for (int i = segIndex + 1; i < elementPath.Count; i++)
                                {
                                    var path = elementPath[i];
                                    if (peer == null)
                                        break;

                                    var children = peer.GetChildren();
                                    // A peer without children leaves peer in place, and the next
                                    // segment is matched against the same level.
                                    if (children == null)
                                        continue;
                                    int peerIndex = -1;
                                    switch (path.Type)
                                    {
                                        case UiaElementPathIdentifierType.AutomationId:
                                            peerIndex = children.FindIndex((child) => child.GetAutomationId() == path.Value);
                                            break;

                                        case UiaElementPathIdentifierType.Name:
                                            peerIndex = children.FindIndex((child) => child.GetName() == path.Value);
                                            break;

                                        case UiaElementPathIdentifierType.SiblingNumberIndex:
                                            int index;
                                            // Sibling numbers are 1-based, so "3" selects
                                            // children[2]; a non-numeric value leaves peerIndex at
                                            // -1.
                                            if (int.TryParse(path.Value, out index))
                                                peerIndex = index - 1;
                                            break;
                                    }
                                    // An unmatched segment leaves peer at the current level
                                    // instead of failing.
                                    if (peerIndex > -1 && peerIndex < children.Count)
                                    {
                                        peer = children[peerIndex];
                                    }
                                }
                            });

                            // Can be null if CreatePeerForElement returned null.
                            return peer;
                        }
                    }
                }
            }

            return null;
        }
        #endregion For UIAElement operations

        public static void Save(this CaseResult result)
        {
            // The result is written next to the test case with the .uic_xml extension: case1.xml
            // becomes case1.uic_xml.
            var cmdFileName = Path.ChangeExtension(PlayContext.Instance.TestCaseFileName, ".uic_xml");

            XmlTextWriter xmlWriter = new XmlTextWriter(cmdFileName, System.Text.Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.Indentation = 4;

            // The using block disposes the writer even if Serialize throws, so the file is
            // released.
            using (xmlWriter)
            {
                xmlWriter.WriteStartDocument();

                result.Serialize(xmlWriter);

                xmlWriter.WriteEndDocument();

                xmlWriter.Close();
            }
        }

        public static string ToXmlString(this UserActionBase action)
        {
            // A single empty prefix and namespace pair stops XmlSerializer from adding its default
            // xsi and xsd namespace declarations.
            var ns = new XmlSerializerNamespaces(new[] {
            //Add an empty namespace and empty value
            XmlQualifiedName.Empty});
            var xmlSerializer = new XmlSerializer(action.GetType());

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // With no XML declaration, the string can be embedded or compared as a fragment.
            settings.OmitXmlDeclaration = true;
            using (var stringWri = new StringWriter())
            {
                using (var writer = XmlWriter.Create(stringWri, settings))
                {
                    xmlSerializer.Serialize(writer, action, ns);
                }
                // Read after the XmlWriter is disposed, so its buffered output has been flushed
                // into the StringWriter.
                return stringWri.ToString();
            }
        }

        public static Array SaveCanvasImage(string name, string postfix = "")
        {
            string imageFilePrefix = null;
            // A given name is used only if it is non-empty and free of invalid file name
            // characters; it is then placed in the test case's folder.
            if (!string.IsNullOrEmpty(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
            {
                var testcaseDir = Path.GetDirectoryName(PlayContext.Instance.TestCaseFileName);
                imageFilePrefix = Path.Combine(testcaseDir, name);
            }

            if (imageFilePrefix == null)
            {
                // Otherwise the prefix is the test case path without its extension, plus the next
                // image index and the postfix: case1.xml with index 3 and postfix "_b" gives
                // case1_3_b. The postfix is used only in this fallback.
                imageFilePrefix = Path.ChangeExtension(PlayContext.Instance.TestCaseFileName, "").TrimEnd('.');
                imageFilePrefix = imageFilePrefix + "_" + PlayContext.Instance.GetNextImageIndex() + postfix;
            }

            Array strImageFiles = null;
            InventorDispatcher.Invoke(() =>
            {
                IUtility utl = new UtilityClass();
                // The utility is given 2048 by 2048 and fills strImageFiles through the ref
                // argument; that array is returned as it comes back, possibly null.
                utl.SaveImageToFile(imageFilePrefix, ".png", 2048, 2048, ref strImageFiles);
            });
            return strImageFiles;
        }

        public static MouseButton ToWindowsInputMouseButton(this MouseButton mousebutton)
        {
            switch (mousebutton)
            {
                case MouseButton.Right: return MouseButton.Right;
                case MouseButton.Middle: return MouseButton.Middle;
                default: return MouseButton.Left;
            }
        }

        /// <summary>
        /// GetBrowserXml and GetSceneXml differ only in the embedded request resource they pass to
        /// XmlOutToString. Each returns the reply string, or null if the call leaves it unset.
        /// </summary>
        public static string GetBrowserXml()
        {
            string outXmlString = null;
            InventorDispatcher.Invoke(() =>
            {
                ITestManager test = new TestManagerClass();
                string inXmlString = Autodesk.Inventor.UiaPlayer.Properties.Resources.BrowserRequest;
                test.XmlOutToString(inXmlString, ref outXmlString);
            });
            return outXmlString;
        }

        public static string GetSceneXml()
        {
            string outXmlString = null;
            InventorDispatcher.Invoke(() =>
            {
                var test = new TestManagerClass();
                string inXmlString = Autodesk.Inventor.UiaPlayer.Properties.Resources.SceneViewRequest;
                ((ITestManager)test).XmlOutToString(inXmlString, ref outXmlString);
            });
            return outXmlString;
        }

        /// <summary>
        /// Passes the document display name, document type and formatting flag straight to the
        /// utility's GetDisplayList and returns the string it fills.
        /// </summary>
        public static string GetDisplayList(string docDisplayName, string docType, bool formatData)
        {
            string outXmlString = null;
            InventorDispatcher.Invoke(() =>
            {
                var util = new UtilityClass();
                ((IUtility)util).GetDisplayList(docDisplayName, docType, formatData, ref outXmlString);
            });
            return outXmlString;
        }

        public static string GetFrameWndLayout()
        {
            string outXmlString = null;
            InventorDispatcher.Invoke(() =>
            {
                outXmlString = UiaTerm.Instance.GetFrameWndLayout();
            });
            return outXmlString;
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first FrameworkElement whose DataContext
        /// is a UIMItem whose Id equals controlId. Each child is checked before its own
        /// descendants, and an earlier sibling's whole subtree is searched before a later sibling.
        /// </summary>
        public static System.Windows.FrameworkElement FindChildControl(System.Windows.DependencyObject parent, string controlId)
        {
            // A null parent or an empty id returns null at once.
            if (parent == null || controlId.Length == 0)
                return null;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var fe = child as System.Windows.FrameworkElement;
                if (fe != null)
                {
                    var item = fe.DataContext as Autodesk.UIModel.UIMItem;
                    if (item != null && item.Id == controlId)
                        return child as System.Windows.FrameworkElement;
                }
                FrameworkElement foundCtrl = FindChildControl(child, controlId);
                if (foundCtrl != null)
                    return foundCtrl;
            }
            return null;
        }
    }
}
