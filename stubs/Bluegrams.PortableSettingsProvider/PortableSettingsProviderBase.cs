// Stand-in for Bluegrams' portable settings provider (Bluegrams.Application): where the settings file is kept.
namespace Bluegrams.Application
{
    using System;
    using System.Configuration;

    public abstract class PortableSettingsProviderBase : SettingsProvider
    {
        /// <summary>The folder of the settings file (the application's folder unless set).</summary>
        public static string SettingsDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        public override string Name => GetType().Name;

        public override string ApplicationName { get; set; } = "";
    }
}
