// Stand-in for the CAD host's API: a part feature object, with the members that the callers read.
namespace Inventor
{
    public interface PartFeature
    {
        string Name { get; }
        Asset Appearance { get; set; }
        string ExtendedName { get; }
        ObjectTypeEnum Type { get; }
        HealthStatusEnum HealthStatus { get; }
        bool Adaptive { get; }
        bool Suppressed { get; }
        bool IsOwnedByFeature { get; }
        bool ConsumeInputs { get; }
        bool Shared { get; }
        ComponentDefinition Parent { get; }
        ParametersEnumerator Parameters { get; }
    }
}
