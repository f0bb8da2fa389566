// Stand-in for the host's test server: answers an XML request (the request's id names what to dump) with XML.
namespace TESTSERVERLib
{
    public interface ITestManager
    {
        void XmlOutToString(string inXmlString, ref string outXmlString);
    }
}
