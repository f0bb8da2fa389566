/*
 * Turns a bound file name into a bitmap loaded from the InvTutorial folder under the current
 * theme's image path. A null value, or one whose text is empty, gives null, and converting back
 * always throws.
 */
using System;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookContent;
using System.Windows.Data;
using System.Windows;

namespace Autodesk.Inventor.InvAIRLookContent.InvTutorial
{
    //Converter for showing tutorial image, add tutorial folder as image path
    public class InvTutorialImageCoverter : IValueConverter
    {
        public InvTutorialImageCoverter() { }
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                System.Windows.Media.Imaging.BitmapImage item = new System.Windows.Media.Imaging.BitmapImage();
                item.BeginInit();
                // The subfolder and file name are appended directly, so for a theme path P and a
                // value "a.png" the URI is P followed by "InvTutorial/a.png".
                string imagePath = InvThemeManager.Instance.GetThemeImagePath(false) + "InvTutorial/" + value.ToString();
                item.UriSource = new Uri(imagePath, UriKind.Absolute);
                // OnLoad reads the whole image into memory during EndInit rather than reading the
                // file later.
                item.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                item.EndInit();
                return item;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
