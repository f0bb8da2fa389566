using System;
using System.Globalization;
using System.Windows;
using System.ComponentModel;
using System.Windows.Markup;

namespace Autodesk.UIModel
{
    // If we directly use the built-in ImageSourceConverter, the image file will be locked by a stream handle, which means the file can't be deleted or replaced.
    // In order to let user replace the image with a new one, we implement an enhanced converter by ourselves.
    internal class UIMImageSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only strings are converted; anything else is passed to the base converter.
            string imgPath = value as string;
            if (imgPath != null)
            {
                Uri logUri = new Uri(imgPath, UriKind.RelativeOrAbsolute);
                // A relative path is resolved against the markup's base URI and returned as a
                // relative Uri holding the local file path. Absolute paths, and paths with no
                // context, come back as parsed.
                if (!logUri.IsAbsoluteUri && context != null)
                {
                    IUriContext uriContext = (IUriContext)context.GetService(typeof(IUriContext));
                    if (uriContext != null)
                    {
                        Uri logFullUri = new Uri(uriContext.BaseUri, logUri);
                        return new Uri(logFullUri.LocalPath, UriKind.Relative);
                    }
                }
                return logUri;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
