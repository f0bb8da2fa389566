// Stand-in for the CAD host's API: one undoable transaction, ended (committed) or aborted (rolled back).
namespace Inventor
{
    public interface Transaction
    {
        string DisplayName { get; }
        int Id { get; }
        void End();
        void Abort();
    }
}
