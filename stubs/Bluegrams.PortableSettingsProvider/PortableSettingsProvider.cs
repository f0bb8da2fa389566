// Stand-in for Bluegrams' portable settings provider (Bluegrams.Application): keeps the settings of the classes it is applied to in
// SettingsFileName under SettingsDirectory: <settings><Class><setting name="...">value</setting></Class></settings>.
namespace Bluegrams.Application
{
    using System.Collections.Specialized;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class PortableSettingsProvider : PortableSettingsProviderBase
    {
        public static string SettingsFileName { get; set; } = "portable.config";

        private static string FilePath => Path.Combine(SettingsDirectory, SettingsFileName);

        /// <summary>Makes each settings class read and write its settings through this provider.</summary>
        public static void ApplyProvider(params ApplicationSettingsBase[] settingsList)
        {
            var provider = new PortableSettingsProvider();
            foreach (ApplicationSettingsBase settings in settingsList)
            {
                settings.Providers.Clear();
                settings.Providers.Add(provider);
                foreach (SettingsProperty property in settings.Properties)
                {
                    property.Provider = provider;
                }
                settings.Reload();
            }
        }

        public override void Initialize(string name, NameValueCollection config) => base.Initialize(Name, config);

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            XElement section = Load().Element(SectionName(context));
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var value = new SettingsPropertyValue(property);
                XElement stored = section?.Elements("setting").FirstOrDefault(s => (string)s.Attribute("name") == property.Name);
                if (stored != null)
                {
                    value.SerializedValue = stored.Value;
                    value.IsDirty = false;
                }
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            XElement root = Load();
            string name = SectionName(context);
            XElement section = root.Element(name);
            if (section == null)
            {
                section = new XElement(name);
                root.Add(section);
            }
            foreach (SettingsPropertyValue value in collection)
            {
                // A setting that has no value of its own (never set, nothing stored) is not written: its default stands.
                if (value.SerializedValue == null)
                {
                    continue;
                }
                section.Elements("setting").Where(s => (string)s.Attribute("name") == value.Name).Remove();
                section.Add(new XElement("setting", new XAttribute("name", value.Name), value.SerializedValue as string ?? ""));
            }
            Directory.CreateDirectory(SettingsDirectory);
            root.Save(FilePath);
        }

        private static XElement Load() => File.Exists(FilePath) ? XDocument.Load(FilePath).Root : new XElement("settings");

        private static string SectionName(SettingsContext context) => XmlConvert(((System.Type)context["SettingsClassType"])?.FullName ?? (string)context["GroupName"]);

        private static string XmlConvert(string name) => System.Xml.XmlConvert.EncodeLocalName(name);
    }
}
