// Stand-in for the CAD host's API: a model datum object, with the members that the callers read.
namespace Inventor
{
    public interface ModelDatum
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        HealthStatusEnum HealthStatus { get; }
        ModelDatumTargets ModelDatumTargets { get; }
    }
}
