// Stand-in for the CAD host's API: the kinds of parameter.
namespace Inventor
{
    public enum ParameterTypeEnum
    {
        kModelParameter,
        kUserParameter,
        kReferenceParameter,
        kTableParameter,
        kTableRowParameter,
        kBaseParameter,
        kLevelOfDetailParameter,
    }
}
