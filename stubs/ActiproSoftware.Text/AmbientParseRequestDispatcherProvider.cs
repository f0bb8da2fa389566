// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the dispatcher that documents parse through; none: they parse on their own thread.
namespace ActiproSoftware.Text.Parsing.Implementation
{
    public static class AmbientParseRequestDispatcherProvider
    {
        public static IParseRequestDispatcher Dispatcher { get; set; }
    }
}
