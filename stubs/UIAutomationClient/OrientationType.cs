// Stand-in for the UI Automation client: an element's orientation.
namespace UIAutomationClient
{
    public enum OrientationType
    {
        OrientationType_None,
        OrientationType_Horizontal,
        OrientationType_Vertical
    }
}
