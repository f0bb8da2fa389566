// Stand-in for the host's test server: the host stand-in has no browser pane or scene graph, so a request gets no XML.
namespace TESTSERVERLib
{
    public class TestManagerClass : ITestManager
    {
        public void XmlOutToString(string inXmlString, ref string outXmlString)
        {
        }
    }
}
