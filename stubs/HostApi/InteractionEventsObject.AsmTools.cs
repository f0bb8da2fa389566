// Stand-in for the CAD host's API: an interaction's name.
namespace Inventor
{
    public partial class InteractionEventsObject
    {
        public string Name { get; set; } = "";
    }
}
