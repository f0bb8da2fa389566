// Stand-in for the CAD host's API: what happens to an environment when it changes.
namespace Inventor
{
    public enum EnvironmentStateEnum
    {
        kActivateEnvironmentState,
        kTerminateEnvironmentState,
        kResumeEnvironmentState,
    }
}
