// Stand-in for the CAD host's API: the work plane definition values that the callers name.
namespace Inventor
{
    public enum WorkPlaneDefinitionEnum
    {
    }
}
