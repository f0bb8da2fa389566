// Stand-in for the CAD host's API: the host's server as the standalone tools receive it from the server loader.
namespace Inventor
{
    public interface InventorServerObject : InventorServer
    {
    }
}
