//Project Referances
using Autodesk.UIModel;

namespace Autodesk.Inventor.InvPopupTol
{
    public class ModuleInterface
    {
        public ModuleInterface()
        {
            Initialize();
        }

        public bool Initialize()
        {
            // Constructing the factory is enough, because its constructor registers it, so no
            // reference is kept.
            new InvPopupCommTermFactory();
            return true;
        }
    }
}
