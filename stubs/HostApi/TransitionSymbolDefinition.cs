// Stand-in for the CAD host's API: a transition symbol definition object, with the members that the callers read.
namespace Inventor
{
    public interface TransitionSymbolDefinition
    {
        string CenterMainIndicationArea { get; }
        string LowerMainIndicationArea { get; }
        string UpperMainIndicationArea { get; }
        Style Style { get; }
        string CenterMainIndicationArea2 { get; }
        string LowerMainIndicationArea2 { get; }
        string UpperMainIndicationArea2 { get; }
        bool CombinedMaximumAndLeastMaterial { get; }
        TransitionSymbolIndicationTypeEnum IndicationType { get; }
        int SeveralTolerancedFeaturesIndication { get; }
    }
}
