/*
 * Keeps a single process-wide manager that caches one UIMColorTheme per theme type and tracks the
 * current type. When the type changes, the manager swaps the first merged resource dictionary of
 * the application and of the command panel. The helper maps an integer setting onto it, with 0 for
 * dark and 1 for light. SetCurrentTheme first picks or builds the cached theme object, then sets
 * CurrentThemeType. That setter reloads the resource file and raises change notification.
 */
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows;
using System;


namespace Autodesk.UIModel
{
    public static class UIModelColorThemeHelper
    {
        public static void SetUIModelColorTheme(int theme)
        {
            // Values other than 0 and 1 are ignored and leave the current theme unchanged.
            switch (theme)
            {
                case 0:
                    UIMThemeManager.Instance.SetCurrentTheme(UIModelColorThemeType.DarkTheme);
                    break;
                case 1:
                    UIMThemeManager.Instance.SetCurrentTheme(UIModelColorThemeType.LightTheme);
                    break;
            }
        }
    }

    public class UIMThemeManager : INotifyPropertyChanged
    {
        public static UIMThemeManager? m_Instance;

        Dictionary<UIModelColorThemeType, UIMColorTheme> m_UIMThemes = new();

        UIMColorTheme? m_UIMTheme;

        public static UIMThemeManager Instance 
        {
            get
            { 
                // The instance is created on the first read, and its constructor immediately
                // selects the dark theme.
                if(m_Instance == null)
                {
                    m_Instance = new UIMThemeManager();
                    
                }
                return m_Instance;
            }
        }



        UIMThemeManager()
        {
            // The backing type starts as LightTheme, so this switch to DarkTheme always runs the
            // setter, which swaps resources and notifies.
            SetCurrentTheme(UIModelColorThemeType.DarkTheme);
        }


        public void SetCurrentTheme(UIModelColorThemeType type)
        {
            // The theme object is assigned before the type, so PropertyChanged for UIMTheme fires
            // ahead of CurrentThemeType.
            this.UIMTheme = this[type];

            if (CurrentThemeType != type)
                CurrentThemeType = type;
            
        }

        public UIMColorTheme this[UIModelColorThemeType type]
        {
            get 
            {
                UIMColorTheme? theme;
                // Themes are built on first request for a type and then reused, so each type's
                // dictionary is loaded once.
                if(m_UIMThemes.TryGetValue(type, out theme) == false || theme == null)
                {
                    theme = new UIMColorTheme(type);
                    m_UIMThemes.Add(type, theme);
                }
                return theme;
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler? handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }


        public UIMColorTheme? UIMTheme
        {
            get { return m_UIMTheme; }
            private set 
            { 
                // This is a reference comparison, so setting the same cached theme again raises
                // nothing.
                if (value != m_UIMTheme)
                {
                    m_UIMTheme = value;
                    NotifyPropertyChanged(nameof(UIMTheme));
                }
            }
        }

        private void _UpdateThemeResource(UIModelColorThemeType type)
        {
            // Any exception is caught and ignored, and CurrentThemeType has already been changed
            // by the time this runs.
            try
            {
                var themeUri = UIMThemeManager.GetThemeFileUri(type);
                // The application's dictionary is changed through App.ExecuteTask, while the
                // command panel, if one exists, is updated directly. Both assume the theme
                // dictionary sits at index 0.
                App.ExecuteTask(app => {
                    app.Resources.MergedDictionaries[0].Source = themeUri;
                });

                var cmdPanel = CmdPanel.PeekCmdPanel();
                if(cmdPanel != null)
                {
                    cmdPanel.Resources.MergedDictionaries[0].Source = themeUri;
                }
            }
            catch (Exception)
            {
            }
        }


        private UIModelColorThemeType _CurrentThemeType = UIModelColorThemeType.LightTheme;

        public UIModelColorThemeType CurrentThemeType
        {
            get
            {
                return _CurrentThemeType;
            }
            private set
            {
                if (value != _CurrentThemeType)
                {
                    _CurrentThemeType = value;
                    // The resource swap is started before PropertyChanged is raised for the type.
                    _UpdateThemeResource(_CurrentThemeType);
                    NotifyPropertyChanged(CurrentThemeTypePropertyName);
                }
            }
        }

        public static Uri GetThemeFileUri(UIModelColorThemeType type)
        {
            return new Uri(_GetThemeFileUriString(type), UriKind.RelativeOrAbsolute);
        }

        public Uri CurrentThemeFileUri =>  GetThemeFileUri(_CurrentThemeType);

        static private String _GetThemeFileUriString(UIModelColorThemeType themeType)
        {
            // Looks the path up in Module.ThemeMapResource, and the null-forgiving operator
            // asserts that the entry is a string.
            return (Module.ThemeMapResource[themeType] as string)!;
        }

        public UIModelColorThemeType LightThemeType 
        {
            get { return UIModelColorThemeType.LightTheme; }
        }

        public static String GetThemeImagePath(UIModelColorThemeType type)
        {
            // Dark icons come from their own assembly, and every other type uses the light icon
            // path.
            if (type == UIModelColorThemeType.DarkTheme)
                return "pack://application:,,,/InvAIRLookImagesDark;component/Resources/Dark/Icons/";
            return "pack://application:,,,/InvAIRLookImages;component/Resources/Light/Icons/";
        }
        public String GetThemeImagePath()
        {
            // Same as the static overload, but for the current theme type.
            return UIMThemeManager.GetThemeImagePath(CurrentThemeType);
        }

        public const String CurrentThemeTypePropertyName = "CurrentThemeType";

 
    }


}
