// Stand-in for the CAD host's API: the design projects that the application knows: the active one.
namespace Inventor
{
    public partial class DesignProjectManagerObject : DesignProjects
    {
        public DesignProjects DesignProjects => this;
        public int Count => 1;

        public System.Collections.IEnumerator GetEnumerator() => new[] { ActiveDesignProject }.GetEnumerator();
    }
}
