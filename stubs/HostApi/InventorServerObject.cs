// Stand-in for the CAD host's API: the server object that rule code is handed.
namespace Inventor
{
    public interface InventorServerObject : InventorServer
    {
    }
}
