// Stand-in for the CAD host's API: the handler of the select events event OnStopPreSelect.
namespace Inventor
{
    public delegate void SelectEventsSink_OnStopPreSelectEventHandler(Point ModelPosition, Point2d ViewPosition, View View);
}
