using System.IO;
using System.Reflection;
using System.Windows;

namespace Autodesk.Inventor.McpFramework;

/// <summary>
/// Lazily loads and caches the localized string dictionary; the culture and the dictionary are each
/// resolved once per process and then reused.
/// </summary>
public static class AssistantResourceManager
{
    private const string _ResourceAssembly = "AutodeskAssistantRes";
    private const string _DictionaryName = "Strings";
    private const string _FallbackCulture = "en-US";

    private static readonly object _cultureLock = new();
    private static readonly object _dictionaryLock = new();
    private static string _culture;
    private static bool _cultureResolved;
    private static ResourceDictionary _dictionary;

    /// <summary>
    /// Gets the string resources for the current language.
    /// The dictionary is loaded from the satellite assembly:
    /// 'AutodeskAssistantRes/{culture}/Strings.xaml'.
    /// If the Inventor UI culture cannot be resolved or the file is not found,
    /// the dictionary falls back to the 'en-US' resources.
    /// </summary>
    public static ResourceDictionary Strings
    {
        get
        {
            // Unlocked fast path; once the dictionary is set it is never replaced, so later reads
            // skip the lock.
            if (_dictionary != null)
            {
                return _dictionary;
            }

            lock (_dictionaryLock)
            {
                // Second check under the lock so that threads racing on first access load the
                // dictionary only once.
                if (_dictionary != null)
                {
                    return _dictionary;
                }

                _dictionary = _LoadDictionary();
                return _dictionary;
            }
        }
    }

    /// <summary>
    /// Loads the localized dictionary for the current culture,
    /// falling back to the default culture when needed.
    /// </summary>
    private static ResourceDictionary _LoadDictionary()
    {
        // The resource assembly must be in the process before the pack URI is built, or
        // LoadComponent cannot resolve it.
        _EnsureAssemblyLoaded();

        string culture = _ResolveCulture();
        try
        {
            // A culture with no Strings.xaml throws here and drops to the fallback; a failure in
            // the fallback load itself is not caught and reaches the caller.
            return _LoadFromAssembly(culture);
        }
        catch (Exception ex)
        {
            LoggerService.Trace(nameof(AssistantResourceManager),
                $"Failed to load '{_DictionaryName}.xaml' for culture '{culture}', falling back to '{_FallbackCulture}'. {ex.Message}");
        }

        return _LoadFromAssembly(_FallbackCulture);
    }

    /// <summary>
    /// Loads the resource dictionary pack URI for the specified culture
    /// from the satellite assembly.
    /// </summary>
    private static ResourceDictionary _LoadFromAssembly(string culture)
    {
        // The pack URI names the assembly and the culture folder, so "de-DE" gives
        // "/AutodeskAssistantRes;component/de-DE/Strings.xaml".
        return Application.LoadComponent(
            new Uri($"/{_ResourceAssembly};component/{culture}/{_DictionaryName}.xaml", UriKind.RelativeOrAbsolute))
            as ResourceDictionary;
    }

    /// <summary>
    /// Ensures the satellite assembly is loaded into the process so that
    /// WPF can resolve the pack URIs. Inventor custom assemblies do not
    /// automatically resolve satellite assemblies, hence we load them explicitly.
    /// </summary>
    private static void _EnsureAssemblyLoaded()
    {
        try
        {
            // Load by name first; if that fails, the catch retries from the folder beside this
            // assembly.
            Assembly.Load(_ResourceAssembly);
        }
        catch
        {
            // Fallback: load the satellite assembly next to the current framework assembly.
            try
            {
                string directory = Path.GetDirectoryName(typeof(AssistantResourceManager).Assembly.Location);
                Assembly.LoadFrom(Path.Combine(directory, $"{_ResourceAssembly}.dll"));
            }
            catch (Exception ex)
            {
                // A failure here is only logged; the dictionary load that follows then fails on
                // its own.
                LoggerService.Trace(nameof(AssistantResourceManager),
                    $"Failed to pre-load '{_ResourceAssembly}.dll'. {ex.Message}");
            }
        }
    }

    /// <summary>
    /// Resolves the UI culture from Inventor on the first access.
    /// Falls back to 'en-US' when the locale cannot be resolved.
    /// </summary>
    private static string _ResolveCulture()
    {
        if (_cultureResolved)
        {
            return _culture;
        }

        lock (_cultureLock)
        {
            if (_cultureResolved)
            {
                return _culture;
            }

            try
            {
                // This getter throws when called off the Inventor main thread, so the first
                // Strings access must happen on that thread or the culture falls back to en-US.
                global::Inventor.Application invApp = InventorContext.InventorApplication;
                if (invApp != null)
                {
                    // Converts Inventor's numeric locale into a culture name, for example 1033
                    // becomes "en-US".
                    _culture = new System.Globalization.CultureInfo(invApp.Locale).Name;
                }
            }
            catch (Exception ex)
            {
                LoggerService.Trace(nameof(AssistantResourceManager),
                    $"Failed to resolve Inventor locale, falling back to '{_FallbackCulture}'. {ex.Message}");
            }

            // An empty or unresolved culture becomes en-US, so callers always get a non-empty
            // name.
            if (string.IsNullOrEmpty(_culture))
            {
                _culture = _FallbackCulture;
            }

            // Set only after _culture holds its final value, so the unlocked check never sees a
            // half-resolved culture.
            _cultureResolved = true;
            return _culture;
        }
    }
}
