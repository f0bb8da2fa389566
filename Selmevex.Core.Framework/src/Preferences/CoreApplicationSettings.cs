using System.Configuration;

namespace Selmevex.Core.Framework.Preferences
{
    /// <summary>
    /// The base of the framework's preference classes: user-scoped .NET application settings, each
    /// stored and read through the indexer under its property name.
    /// </summary>
    public abstract class CoreApplicationSettings : ApplicationSettingsBase
    {
    }
}
