// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the lines of a snapshot.
namespace ActiproSoftware.Text
{
    using System.Collections.Generic;

    public interface ITextSnapshotLineCollection : IReadOnlyList<ITextSnapshotLine>
    {
    }
}
