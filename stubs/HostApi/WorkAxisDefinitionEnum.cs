// Stand-in for the CAD host's API: the work axis definition values that the callers name.
namespace Inventor
{
    public enum WorkAxisDefinitionEnum
    {
    }
}
