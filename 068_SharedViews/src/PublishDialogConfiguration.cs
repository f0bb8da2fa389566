/*
 * A config section of four publish dialog flags. Hiding component names and hiding part properties
 * default to true, while hiding annotations and exporting only the active view default to false.
 * SharedViewsConfiguration returns this section from the file, or a new one holding these defaults
 * when the file has none.
 */
using System.Configuration;


namespace SharedViews
{
    public class PublishDialogConfiguration : ConfigurationSection
    {
        /// <summary>
        /// The section name used both to read the section and to add it when it is missing.
        /// </summary>
        public static readonly string Name = "PublishDialogConfiguration";

        public PublishDialogConfiguration()
        {
        }

        [ConfigurationProperty("IsHideComponentNames", DefaultValue = true, IsRequired = true, IsKey = true)]
        public bool IsHideComponentNames
        {
            get
            {
                // An unboxing cast, so the stored value must be a bool or the getter throws.
                return (bool)this["IsHideComponentNames"];
            }
            set
            {
                this["IsHideComponentNames"] = value;
            }
        }

        [ConfigurationProperty("IsHidePartProperties", DefaultValue = true, IsRequired = true, IsKey = true)]
        public bool IsHidePartProperties
        {
            get
            {
                return (bool)this["IsHidePartProperties"];
            }
            set
            {
                this["IsHidePartProperties"] = value;
            }
        }

        [ConfigurationProperty("IsHideAnnotations", DefaultValue = false, IsRequired = false, IsKey = true)]
        public bool IsHideAnnotations
        {
            get
            {
                return (bool)this["IsHideAnnotations"];
            }
            set
            {
                this["IsHideAnnotations"] = value;
            }
        }

        [ConfigurationProperty("IsExportActiveViewOnly", DefaultValue = false, IsRequired = false, IsKey = true)]
        public bool IsExportActiveViewOnly
        {
            get
            {
                return (bool)this["IsExportActiveViewOnly"];
            }
            set
            {
                this["IsExportActiveViewOnly"] = value;
            }
        }
    }
}
