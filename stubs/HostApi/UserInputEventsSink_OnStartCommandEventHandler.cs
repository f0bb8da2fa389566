// Stand-in for the CAD host's API: the handler of the user input events event OnStartCommand.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnStartCommandEventHandler(CommandIDEnum CommandID);
}
