// Stand-in for DevExpress WinForms (DevExpress.Utils): the registered skins by name.
namespace DevExpress.Skins
{
    using System.Collections.Generic;

    public class SkinManager
    {
        private readonly Dictionary<string, Skin> m_skins = new Dictionary<string, Skin>();

        public static SkinManager Default { get; } = new SkinManager();

        public void RegisterSkin(Skin skin) => m_skins[skin.Name] = skin;

        public Skin GetSkin(string name) => name != null && m_skins.TryGetValue(name, out Skin skin) ? skin : null;
    }
}
