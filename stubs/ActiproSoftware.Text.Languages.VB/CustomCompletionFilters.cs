// Stand-in for the Actipro syntax editor's .NET/VB language add-on: the host's filters of the completion list (iLogic, the CAD program, system), given by its connector.
namespace ActiproSoftware.Text.Languages.VB.Implementation
{
    public static class CustomCompletionFilters
    {
        public const string iLogicFilterName = "iLogic";
        public const string InventorFilterName = "Inventor";
        public const string SystemFilterName = "System";

        public static ICustomCompletionFiltersConnector FiltersConnector { get; set; }
    }
}
