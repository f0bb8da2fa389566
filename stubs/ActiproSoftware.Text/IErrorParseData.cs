// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): parse data with the errors that parsing found.
namespace ActiproSoftware.Text.Parsing
{
    using System.Collections.Generic;

    public interface IErrorParseData : IParseData
    {
        IEnumerable<IParseError> Errors { get; }
    }
}
