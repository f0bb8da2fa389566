// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): what runs parse requests (on other threads).
namespace ActiproSoftware.Text.Parsing
{
    using System;

    public interface IParseRequestDispatcher : IDisposable
    {
        IParseData Parse(IParser parser, ITextSnapshot snapshot, string sourceKey);
    }
}
