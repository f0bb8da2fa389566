// Saves and reads the user's ribbon customization (RibbonCustomization.xml, names in UISettingConsts): each ribbon's quick access toolbar as item cookies, the tabs' custom panels, the ribbons' appearance.
using System;
using System.Collections.Generic;
using System.Xml;
using Autodesk.Inventor.InvAIRLookResources.PersistCache;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvRibbonPersistMgr
    {
        // The toolbars' states as saved or read last, by ribbon id.
        private readonly Dictionary<string, List<string>> m_qatStates = new Dictionary<string, List<string>>();
        private XmlDocument m_document;

        public static InvRibbonPersistMgr Instance { get; } = new InvRibbonPersistMgr();

        /// <summary>Raised when a tab's custom panel was restored.</summary>
        public static event RibbonPersistEventHandler CustomPanelLoaded;

        internal static void OnCustomPanelLoaded(RibbonControl ribbon, RibbonTab tab, RibbonPanel panel)
        {
            CustomPanelLoaded?.Invoke(Instance, new RibbonPersistEventArgs(ribbon, tab, panel));
        }

        public void CreateXmlDocument(string inventorVersion)
        {
            m_document = new XmlDocument();
            XmlElement root = m_document.CreateElement(UISettingConsts.SETTING_RIBBONUI);
            root.SetAttribute(UISettingConsts.SETTING_INVVERSION, inventorVersion);
            root.SetAttribute(UISettingConsts.SETTING_RIBBONAPPERANCE, ((int)FlowRibbonControl.GetRibbonAppearance()).ToString());
            m_document.AppendChild(root);
        }

        public string SaveXMLDocumentToXmlString()
        {
            return m_document?.OuterXml;
        }

        public void DestroyXmlDocument()
        {
            m_document = null;
        }

        private XmlElement RibbonNode(string ribbonId)
        {
            foreach (XmlElement node in m_document.DocumentElement.GetElementsByTagName(UISettingConsts.SETTING_RIBBONNODE))
            {
                if (node.GetAttribute(UISettingConsts.SETTING_RIBBONID) == ribbonId)
                {
                    return node;
                }
            }
            XmlElement ribbon = m_document.CreateElement(UISettingConsts.SETTING_RIBBONNODE);
            ribbon.SetAttribute(UISettingConsts.SETTING_RIBBONID, ribbonId);
            m_document.DocumentElement.AppendChild(ribbon);
            return ribbon;
        }

        /// <summary>Keeps the toolbar's items as cookies (and writes them into the document being saved).</summary>
        public void SaveQATState(QuickAccessToolBarSource qat, string ribbonId, IPersistentObjectSource source)
        {
            var cookies = new List<string>();
            foreach (RibbonItem item in qat.Items)
            {
                string cookie = source.GetCookieForObject(item);
                if (!string.IsNullOrEmpty(cookie))
                {
                    cookies.Add(cookie);
                }
            }
            m_qatStates[ribbonId] = cookies;
            if (m_document != null)
            {
                XmlElement qatNode = m_document.CreateElement(UISettingConsts.SETTING_QATNODE);
                foreach (string cookie in cookies)
                {
                    XmlElement entry = m_document.CreateElement(UISettingConsts.SETTING_COOKIE);
                    entry.InnerText = cookie;
                    qatNode.AppendChild(entry);
                }
                RibbonNode(ribbonId).AppendChild(qatNode);
            }
        }

        /// <summary>Writes the ribbon's custom panels of the caches into the document being saved.</summary>
        public void SaveRibbonCustomization(RibbonControl ribbon, QuickAccessToolBarSource qat, List<CacheBase> caches)
        {
            if (m_document == null || caches == null)
            {
                return;
            }
            XmlElement panels = m_document.CreateElement(UISettingConsts.SETTING_CUSTOMPANELS);
            foreach (CacheBase cache in caches)
            {
                var custom = cache as CustomPanelCache;
                if (custom == null || custom.RibbonId != ribbon.Id)
                {
                    continue;
                }
                foreach (string tabId in custom.TabIds)
                {
                    XmlElement panel = m_document.CreateElement(UISettingConsts.SETTING_CUSTOMPANEL);
                    panel.SetAttribute(UISettingConsts.SETTING_TABID, tabId);
                    foreach (CustomPanelItem item in custom.GetCustomPanelItems(tabId))
                    {
                        XmlElement entry = m_document.CreateElement(UISettingConsts.SETTING_CUSTOMITEM);
                        if (!item.IsSeparator)
                        {
                            entry.SetAttribute("ID", item.Id);
                            entry.SetAttribute(UISettingConsts.SETTING_CUSTOMPANEL_LARGEBUTTON, item.ShowLargeButton.ToString());
                            entry.SetAttribute(UISettingConsts.SETTING_CUSTOMPANEL_SHOWTEXT, item.ShowText.ToString());
                        }
                        panel.AppendChild(entry);
                    }
                    panels.AppendChild(panel);
                }
            }
            RibbonNode(ribbon.Id).AppendChild(panels);
        }

        /// <summary>The customizations that a saved document holds: each ribbon's toolbar and custom panels.</summary>
        public List<CacheBase> CacheRibbonCustomizationFromXmlString(string xml)
        {
            var caches = new List<CacheBase>();
            var document = new XmlDocument();
            document.LoadXml(xml);
            foreach (XmlElement ribbon in document.GetElementsByTagName(UISettingConsts.SETTING_RIBBONNODE))
            {
                string ribbonId = ribbon.GetAttribute(UISettingConsts.SETTING_RIBBONID);
                foreach (XmlElement qat in ribbon.GetElementsByTagName(UISettingConsts.SETTING_QATNODE))
                {
                    var state = new QATStateCache(ribbonId);
                    foreach (XmlElement cookie in qat.GetElementsByTagName(UISettingConsts.SETTING_COOKIE))
                    {
                        state.Cookies.Add(cookie.InnerText);
                    }
                    caches.Add(state);
                }
                var custom = new CustomPanelCache(ribbonId);
                foreach (XmlElement panel in ribbon.GetElementsByTagName(UISettingConsts.SETTING_CUSTOMPANEL))
                {
                    string tabId = panel.GetAttribute(UISettingConsts.SETTING_TABID);
                    custom.CreateEmptyCache(tabId);
                    foreach (XmlElement item in panel.GetElementsByTagName(UISettingConsts.SETTING_CUSTOMITEM))
                    {
                        if (item.HasAttribute("ID"))
                        {
                            custom.Cache(tabId, item.GetAttribute("ID"), item.GetAttribute(UISettingConsts.SETTING_CUSTOMPANEL_LARGEBUTTON) == bool.TrueString,
                                item.GetAttribute(UISettingConsts.SETTING_CUSTOMPANEL_SHOWTEXT) == bool.TrueString, null);
                        }
                        else
                        {
                            custom.CacheSeparator(tabId);
                        }
                    }
                }
                if (custom.TabIds.GetEnumerator().MoveNext())
                {
                    caches.Add(custom);
                }
            }
            return caches;
        }

        /// <summary>Takes the ribbons' appearance and the toolbars' states from a saved document (none: nothing changes).</summary>
        public void LoadRibbonSettings(XmlDocument document)
        {
            if (document?.DocumentElement == null)
            {
                return;
            }
            int appearance;
            if (int.TryParse(document.DocumentElement.GetAttribute(UISettingConsts.SETTING_RIBBONAPPERANCE), out appearance))
            {
                FlowRibbonControl.SetRibbonAppearance((RibbonAppearance)appearance);
            }
            foreach (CacheBase cache in CacheRibbonCustomizationFromXmlString(document.OuterXml))
            {
                var state = cache as QATStateCache;
                if (state != null)
                {
                    m_qatStates[state.RibbonId] = state.Cookies;
                }
            }
        }

        public void ClearQATStates()
        {
            m_qatStates.Clear();
        }

        public void LoadQATFromCachedStates(QuickAccessToolBarSource qat, string ribbonId, IPersistentObjectSource source)
        {
            List<string> cookies;
            if (m_qatStates.TryGetValue(ribbonId, out cookies))
            {
                var state = new QATStateCache(ribbonId) { Target = qat, PersistentSource = source };
                state.Cookies.AddRange(cookies);
                state.ApplyChanges();
            }
        }

        public void LoadQAT(XmlDocument document, QuickAccessToolBarSource qat, string ribbonId, IPersistentObjectSource source)
        {
            LoadRibbonSettings(document);
            LoadQATFromCachedStates(qat, ribbonId, source);
        }

        // Tab, panel and button states are not part of what is saved: a restored element keeps the place and state the
        // host gives it (the default id).
        public string FindRestoredTabIdAfter(string ribbonId, string tabId, string defaultId) => defaultId;

        public string FindRestoredTabIdBefore(string ribbonId, string tabId, string defaultId) => defaultId;

        public string FindRestoredPanelIdAfter(string ribbonId, string tabId, string panelId, string defaultId) => defaultId;

        public string FindRestoredPanelIdBefore(string ribbonId, string tabId, string panelId, string defaultId) => defaultId;

        public void RestoreTabState(string ribbonId, string tabId)
        {
        }

        public void RestorePanelState(string ribbonId, string tabId, string panelId)
        {
        }

        public void RestoreCommandButtonState(string ribbonId, string tabId, string panelId, string cmdId)
        {
        }
    }
}
