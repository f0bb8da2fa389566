// Stand-in for the CAD host's API: the handler told before and after a positional representation is activated.
namespace Inventor
{
    public delegate void RepresentationEventsSink_OnActivatePositionalRepresentationEventHandler(_AssemblyDocument DocumentObject, PositionalRepresentation Representation, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
}
