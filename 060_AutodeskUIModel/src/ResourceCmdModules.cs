using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.UIModel
{
    public static class ResourceCmdModules
    {
        /// <summary>
        /// Load vector image
        /// </summary>
        public static UIElement LoadVectorImage(string uri)
        {
            // Returns null for a null or empty uri, or when the root element of the loaded XAML is
            // not a Viewbox. A cast failure is caught inside LoadObject.
            UIElement image = null;
            if (!string.IsNullOrEmpty(uri))
            {
                Viewbox newImage = LoadObject<Viewbox>(uri);
                if (newImage != null)
                {
                    image = newImage;
                }
            }
            return image;
        }
        /// <summary>
        /// Loads an object from the specified URI.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object to be loaded.
        /// </typeparam>
        /// <param name="uri">
        /// A <see cref="System.Uri" /> that points to a XAML document to be loaded.
        /// </param>
        /// <returns>
        /// The object. You need to cast the returned object to the appropriate type.
        /// Returns the default value if the object could not be loaded.
        /// </returns>
        public static T LoadObject<T>(string uri)
        {
            // Runs outside the try, so a null string throws to the caller instead of returning
            // default.
            return LoadObject<T>(new Uri(uri, UriKind.RelativeOrAbsolute));
        }
        /// <summary>
        /// Loads an object from the specified URI.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object to be loaded.
        /// </typeparam>
        /// <param name="uri">
        /// A <see cref="System.Uri" /> that points to a XAML document to be loaded.
        /// </param>
        /// <returns>
        /// The object. You need to cast the returned object to the appropriate type.
        /// Returns the default value if the object could not be loaded.
        /// </returns>
        public static T LoadObject<T>(Uri uri)
        {
            T result = default;

            // Every exception is swallowed. default(T), which is null for reference types, is the
            // only failure signal.
            try
            {
                // Relative URIs load as application components. Absolute "file" URIs are parsed
                // from disk. For "pack" URIs only the path part is passed on as a relative
                // component URI. Any other scheme returns default.
                if (!uri.IsAbsoluteUri)
                {
                    result = (T)Application.LoadComponent(uri);
                }
                else
                {
                    // The file must exist
                    if (uri.Scheme == "file")
                    {
                        using (FileStream fs = File.OpenRead(uri.LocalPath))
                        {
                            // Disposing the stream after Load is fine, because XamlReader.Load
                            // reads the whole stream synchronously.
                            result = (T)XamlReader.Load(fs);
                        }
                    }
                    else if (uri.Scheme == "pack")
                    {
                        // https://learn.microsoft.com/en-us/dotnet/desktop/wpf/app-development/pack-uris-in-wpf?view=netdesktop-6.0
                        result = (T)Application.LoadComponent(new Uri(uri.LocalPath, UriKind.Relative));
                    }
                }
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (Exception)
            {
            }

            // The default value indicates an exception occurred
            return result;
        }
    }
}
