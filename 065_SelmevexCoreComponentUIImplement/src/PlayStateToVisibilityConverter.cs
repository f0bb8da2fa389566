/*
 * Converts a PlayState to Visibility according to one of three parameter strings. As a markup
 * extension it returns one shared instance, created lazily.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class PlayStateToVisibilityConverter : MarkupExtension, IValueConverter
    {
        private static PlayStateToVisibilityConverter playStateToBooleanConverter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = (PlayState)value;
            var type = (string)parameter;

            // Example: IsPlaying gives Visible with "VisibleWhenPlaying", Hidden with
            // "VisibleWhenNotPlaying" and Visible with "HiddenWhenOthersPlaying"; only
            // OtherIsPlaying hides the last one. Any other parameter throws.
            switch (type)
            {
                case "VisibleWhenPlaying":
                    return state == PlayState.IsPlaying ? Visibility.Visible : Visibility.Hidden;
                case "VisibleWhenNotPlaying":
                    return state == PlayState.IsPlaying ? Visibility.Hidden : Visibility.Visible;
                case "HiddenWhenOthersPlaying":
                    return state == PlayState.OtherIsPlaying ? Visibility.Hidden : Visibility.Visible;
                default:
                    throw new NotImplementedException("Parameter not supported.");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return playStateToBooleanConverter ?? (playStateToBooleanConverter = new PlayStateToVisibilityConverter());
        }

    }
}
