/*
 * A config section giving a server's Host, Scheme and optional Port, which
 * SharedViewsConfiguration loads by its Name.
 */
using System;
using System.Configuration;


namespace SharedViews
{
    public class MockServerConfiguration : ConfigurationSection
    {
        /// <summary>
        /// The section name looked up in SharedViews.config.
        /// </summary>
        public static readonly string Name = "MockServerConfiguration";

        public MockServerConfiguration()
        {
        }

        [ConfigurationProperty("Host", DefaultValue = "", IsRequired = true, IsKey = true)]
        public String Host
        {
            get
            {
                // The default value is "", so a missing attribute reads as an empty string.
                return this["Host"].ToString();
            }
            set
            {
                this["Host"] = value;
            }
        }

        [ConfigurationProperty("Scheme", DefaultValue = "", IsRequired = true, IsKey = true)]
        public String Scheme
        {
            get
            {
                return this["Scheme"].ToString();
            }
            set
            {
                this["Scheme"] = value;
            }
        }

        [ConfigurationProperty("Port", DefaultValue = null, IsRequired = false, IsKey = true)]
        public int? Port
        {
            get
            {
                // Cast to int?, so with the null default an unset Port reads as null.
                return (int?)this["Port"];
            }
            set
            {
                this["Port"] = value;
            }
        }
    }
}
