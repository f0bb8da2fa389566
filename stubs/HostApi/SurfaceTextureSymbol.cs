// Stand-in for the CAD host's API: a surface texture symbol object, with the members that the callers read.
namespace Inventor
{
    public interface SurfaceTextureSymbol
    {
        string MachiningAllowance { get; }
        string MaximumRoughness { get; }
        string MinimumRoughness { get; }
        string ProductionMethod { get; }
        string SamplingLength { get; }
        string SurfaceWaviness { get; }
        string AdditionalProductionMethod { get; }
        string AdditionalRoughness { get; }
        string AdditionalSamplingLength { get; }
        ObjectTypeEnum Type { get; }
        Style Style { get; }
        bool AllAroundSymbol { get; }
        bool ForceTail { get; }
        LayDirectionTypeEnum LayDirection { get; }
        bool Majority { get; }
        Point2d Position { get; }
        SurfaceTextureTypeEnum SurfaceTextureType { get; }
    }
}
