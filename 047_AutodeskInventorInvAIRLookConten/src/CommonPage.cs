// The page that holds the host's ribbons: 007's page is built on it.
namespace Autodesk.Inventor.InvAIRLookContent
{
    public abstract class CommonPage : System.Windows.Controls.Page
    {
    }
}
