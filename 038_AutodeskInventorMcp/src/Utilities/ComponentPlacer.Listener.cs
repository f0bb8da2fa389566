using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities
{
    internal static partial class ComponentPlacer
    {
        private sealed partial class InteractivePlacementListener
        {
            /// <summary>Starts recording the occurrences placed while the interactive command runs.</summary>
            public void Start() => _assemblyEvents.OnNewOccurrence += OnNewOccurrence;

            /// <summary>Stops recording; safe to call more than once.</summary>
            public void Stop() => _assemblyEvents.OnNewOccurrence -= OnNewOccurrence;
        }
    }
}
