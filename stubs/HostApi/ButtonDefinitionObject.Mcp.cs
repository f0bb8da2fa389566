// Stand-in for the CAD host's API: running a button's command from code (as a click does).
namespace Inventor
{
    public partial class ButtonDefinitionObject
    {
        public void Execute2(bool Synchronous) => Execute(null);
    }
}
