// Stand-in for the ribbon control library: InfoCenter's sign-in button.
namespace Autodesk.Internal.InfoCenter
{
    public class WebServicesLoginButton : Autodesk.Windows.RibbonButton
    {
    }
}
