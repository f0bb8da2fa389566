// Stand-in for the CAD host's API: the work point definition values that the callers name.
namespace Inventor
{
    public enum WorkPointDefinitionEnum
    {
    }
}
