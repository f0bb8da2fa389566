// Stand-in for the CAD host's API: the handler of the user input events event OnStopCommand.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnStopCommandEventHandler(CommandIDEnum CommandID);
}
