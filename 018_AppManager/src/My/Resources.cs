using System.Drawing;
using System.Resources;

namespace AppManager.My.Resources
{
    /// <summary>
    /// The resources of the assembly: the localised strings of Resources.resx, keyed "language_Name",
    /// and the blank placeholder icons.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("AppManager.My.Resources.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap Missing16 { get { return new Bitmap(16, 16); } }

        internal static Bitmap Missing64 { get { return new Bitmap(64, 64); } }
    }
}
