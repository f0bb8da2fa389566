// Stand-in for the CAD host's API: a welds component definition object, with the members that the callers read.
namespace Inventor
{
    public interface WeldsComponentDefinition
    {
    }
}
