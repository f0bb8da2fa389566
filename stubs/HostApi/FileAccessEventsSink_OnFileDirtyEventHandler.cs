// Stand-in for the CAD host's API: the handler of the file access events event OnFileDirty.
namespace Inventor
{
    public delegate void FileAccessEventsSink_OnFileDirtyEventHandler(string RelativeFileName, string LibraryName, ref byte[] CustomLogicalName, string FullFileName, _Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
