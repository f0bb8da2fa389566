// Stand-in for the flow-ribbon library: how ribbon items show their texts and images (its value comes from the host as an int).
namespace Autodesk.Ribbon.FlowRibbon
{
    public enum RibbonAppearance
    {
        Normal,
        Compact,
        Large,
        Small,
        TextOff
    }
}
