/*
 * Wraps one theme's XAML resource dictionary, picked as dark or light by the constructor and
 * loaded once there. Its entries are read and written by string key through the indexer. The two
 * visibility flags are always opposite, so bound content can show only in the dark theme or only
 * in the light theme. Current returns whichever instance the theme manager holds.
 */
using System;
using System.Windows;

namespace Autodesk.UIModel
{
    public partial class UIMColorTheme
    {
        public UIMColorTheme(UIModelColorThemeType type)
        {
            Uri resourceLocater;
            // Any type other than DarkTheme gets the light dictionary and light visibilities.
            if (type == UIModelColorThemeType.DarkTheme)
            {
                DarkVisibility = Visibility.Visible;
                LightVisibility = Visibility.Collapsed;
                resourceLocater = new Uri("/AdUIModel;component/Themes/Dark.xaml", UriKind.RelativeOrAbsolute);
            }
            else 
            {
                DarkVisibility = Visibility.Collapsed;
                LightVisibility = Visibility.Visible;
                resourceLocater = new Uri("/AdUIModel;component/Themes/Light.xaml", UriKind.RelativeOrAbsolute);
            }
           // The cast assumes the loaded XAML's root element is a ResourceDictionary.
           _ResourceDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
        }

        public Visibility DarkVisibility {get; set;}
        public Visibility LightVisibility {get; set;}

        public object? this[string key]
        {
            get
            {
                return GetValue(key);
            }
            set 
            {
                SetValue(key, value);
            }
        }

        object? GetValue(string key)
        {
            if(_ResourceDictionary.Contains(key))
            {
                return _ResourceDictionary[key];
            }

            // A key that isn't present yields null instead of an exception.
            return default;
        }


        /// <summary>
        /// Writes change only this loaded dictionary instance, adding the key or replacing its
        /// value.
        /// </summary>
        void SetValue(string key, object? value)
        {
            _ResourceDictionary[key] = value;
        }

        readonly ResourceDictionary _ResourceDictionary;


        /// <summary>
        /// The first read creates the manager singleton, which loads the dark theme.
        /// </summary>
        public static UIMColorTheme? Current
        {
            get
            {
                return UIMThemeManager.Instance.UIMTheme;
            }
        }
    }
}
