/*
 * Holds settings sent by the Uia server as XML. SetItemsViaXML reads a UiaSettings root whose
 * UiaSetting children each become a UiaSetting with an id, category, name, default, current value
 * and a list of named options. Results build up in the single UiaSettings.Instance.Items
 * collection. Any parsing error is swallowed, and the items added before the error are kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace Autodesk.Inventor.UiaModel
{
    public class UiaSettingOption
    {
        public UiaSettingOption(string name, int value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public int Value { get; private set; }
    }

    public class UiaSetting
    {
        public UiaSetting(string id, string category, string name, int nDefault)
        {
            Id = id;
            Category = category;
            Name = name;
            Default = nDefault;
            Value = nDefault;
        }

        /// <summary>
        /// Setting id, unique.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Setting category.
        /// </summary>
        public string Category { get; private set; }

        /// <summary>
        /// Setting name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Setting default value.
        /// </summary>
        public int Default { get; private set; }

        /// <summary>
        /// Setting value.
        /// </summary>
        public int Value { get; set; } // From Uia server.

        /// <summary>
        /// A new setting starts as default because the constructor copies nDefault into Value;
        /// ToSetting then overwrites Value with the server's figure.
        /// </summary>
        public bool IsDefault()
        {
            return Default == Value;
        }

        /// <summary>
        /// Setting's range option.
        /// </summary>
        private ObservableCollection<UiaSettingOption> _Options = new ObservableCollection<UiaSettingOption>(); // From Uia server.

        public ICollection<UiaSettingOption> Options
        {
            get
            {
                return _Options;
            }
        }
    }

    /// <summary>
    /// To check XmlElement is valid case element or not, because Dynamic XmlElement
    /// </summary>
    static class UiaSettingUtil
    {
        /// <summary>
        /// Returns null for an element not named UiaSetting. A missing Default or Value attribute
        /// reads as the empty string, and Int32.Parse then throws, which SetItemsViaXML catches.
        /// </summary>
        public static UiaSetting ToSetting(this XmlElement xml)
        {
            if (xml.Name != "UiaSetting")
                return null;

            UiaSetting setting = new UiaSetting(
                xml.GetAttribute("Id"),
                xml.GetAttribute("Category"),
                xml.GetAttribute("Name"),
                Int32.Parse(xml.GetAttribute("Default")));
            setting.Value = Int32.Parse(xml.GetAttribute("Value"));

            // Starts at the first Option child and walks every later sibling element whatever its
            // name, so each one is read as an option; a comment or text node ends the walk.
            var child = xml["Option"];
            while (child != null)
            {
                UiaSettingOption option = new UiaSettingOption(child.GetAttribute("Name"), Int32.Parse(child.GetAttribute("Value")));
                setting.Options.Add(option);

                child = child.NextSibling as XmlElement;
            }

            return setting;
        }
    }

    public class UiaSettings
    {
        /// <summary>
        /// Created on first access to Instance and reused after that.
        /// </summary>
        private static UiaSettings _Instance;
        public static UiaSettings Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new UiaSettings();
                return _Instance;
            }
        }

        private UiaSettings()
        {

        }

        /// <summary>
        /// Never cleared here: each call to SetItemsViaXML appends, so calling it twice leaves both
        /// sets of settings in Items.
        /// </summary>
        private ObservableCollection<UiaSetting> _Items = new ObservableCollection<UiaSetting>();
        public ICollection<UiaSetting> Items
        {
            get
            {
                return _Items;
            }
        }

        /// <summary>
        /// Set xml string from Uia server.
        /// </summary>
        /// <param name="settings"></param>
        public void SetItemsViaXML(string settings)
        {
            // Bad XML, a wrong root name or non-integer attributes all end up here with nothing
            // reported.
            try
            {
                _SetItemsViaXML(settings);
            }
            catch
            {
            }
        }

        private void _SetItemsViaXML(string settings)
        {
            var xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.LoadXml(settings);

            var root = xmlDoc.DocumentElement;

            // Any other root name throws, which the public wrapper catches, so nothing is added.
            if (root.Name != "UiaSettings")
                throw new Exception("Bad XML format!");

            // Walks from the first UiaSetting child onward. Sibling elements with other names make
            // ToSetting return null and are skipped, while a non-element node ends the loop.
            var child = root["UiaSetting"];
            while (child != null)
            {
                UiaSetting setting = child.ToSetting();
                if (setting != null)
                    _Items.Add(setting);

                child = child.NextSibling as XmlElement;
            }
        }
    }
}
