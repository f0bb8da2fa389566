// Stand-in for DevExpress WinForms (DevExpress.Utils): a control's look and feel; a registered skin gives its colours.
namespace DevExpress.LookAndFeel
{
    using System;
    using DevExpress.Skins;

    public class UserLookAndFeel : ISkinProvider
    {
        private bool m_useDefaultLookAndFeel = true;
        private LookAndFeelStyle m_style = LookAndFeelStyle.Skin;
        private string m_skinName = "";

        public bool UseDefaultLookAndFeel
        {
            get => m_useDefaultLookAndFeel;
            set { m_useDefaultLookAndFeel = value; OnStyleChanged(); }
        }

        public LookAndFeelStyle Style
        {
            get => m_style;
            set { m_style = value; OnStyleChanged(); }
        }

        /// <summary>Drawn as the system draws; skins are reduced to colours here, so it changes nothing.</summary>
        public bool UseWindowsXPTheme { get; set; }

        public string SkinName
        {
            get => m_skinName;
            set { m_skinName = value ?? ""; OnStyleChanged(); }
        }

        /// <summary>The skin that paints the control: none while the default look is used or the skin is unknown.</summary>
        public Skin ActiveSkin => !m_useDefaultLookAndFeel && m_style == LookAndFeelStyle.Skin ? SkinManager.Default.GetSkin(m_skinName) : null;

        public event EventHandler StyleChanged;

        /// <summary>The look and feel that controls use while they use the default.</summary>
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public void SetFlatStyle() => Style = LookAndFeelStyle.Flat;

        public void SetStyle(LookAndFeelStyle style, bool useWindowsXPTheme, bool useDefaultLookAndFeel)
        {
            UseWindowsXPTheme = useWindowsXPTheme;
            m_useDefaultLookAndFeel = useDefaultLookAndFeel;
            Style = style;
        }

        private void OnStyleChanged() => StyleChanged?.Invoke(this, EventArgs.Empty);
    }
}
