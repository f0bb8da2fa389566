// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): marks the errors of a document's parse data.
namespace ActiproSoftware.Text.Tagging.Implementation
{
    using System.Collections.Generic;
    using System.Linq;
    using ActiproSoftware.Text.Parsing;

    public class ParseErrorTagger
    {
        public IEnumerable<IParseError> GetErrors(IParseData parseData) =>
            (parseData as IErrorParseData)?.Errors ?? Enumerable.Empty<IParseError>();
    }
}
