using Selmevex.Core.Framework.Documents;
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Utility for binding to the player control. This is for binding the UI button states
    /// to the playback mode of the associated player.
    /// </summary>
    public class PlayStateToBoolConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// A singleton based instanced for when you reference the instance directly.
        /// </summary>
        private static PlayStateToBoolConverter s_Instance;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayStateToBoolConverter()
        {
        }

        #region IValueConverter Members

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the bound value is not a PlayState, including null.
            PlayState state = (PlayState)value;

            string paramStr = (string)parameter;

            // The parameter string picks the rule; it must match one of these three exactly, case
            // included.
            if (paramStr == "TrueWhenPlaying")
                return state == PlayState.Playing;

            if (paramStr == "TrueWhenNotPlaying")
                return state != PlayState.Playing;

            if (paramStr == "FalseWhenOthersPlaying")
                return state != PlayState.PlayingOther;

            // Any other parameter, including none, throws rather than returning a default.
            throw new NotImplementedException("Parameter not supported.");
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Not used
            return null;
        }
        #endregion

        /// <inheritdoc/>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Every XAML use shares one instance, which works because the converter keeps no
            // state.
            return s_Instance ?? (s_Instance = new PlayStateToBoolConverter());
        }
    }
}
