// Stand-in for IPJPROJECTTREELib: the IpjFileList type that the wrapper passes through; no member of it is called.
namespace IPJPROJECTTREELib
{
    public interface IpjFileList
    {
    }
}
