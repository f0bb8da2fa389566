// Stand-in for the ribbon control library: what the communication center asks the product.
using System.Windows.Forms;

namespace Autodesk.Internal.InfoCenter
{
    public interface ICommunicationCenterConnector
    {
        ProductProfile GetProductProfile();

        string ProductRootKey { get; }

        DialogResult ShowDialog(IWin32Window owner, Form form, bool showModal, bool persistSizeAndPosition);

        string SubAwareClientInfo { get; }
    }
}
