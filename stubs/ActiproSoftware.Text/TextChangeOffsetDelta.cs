// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): how the offsets of a change's later operations relate to its earlier ones.
namespace ActiproSoftware.Text
{
    public enum TextChangeOffsetDelta
    {
        All,
        SequentialOnly,
    }
}
