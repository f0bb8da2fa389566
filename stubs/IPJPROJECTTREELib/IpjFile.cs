// Stand-in for IPJPROJECTTREELib: the IpjFile type that the wrapper passes through; no member of it is called.
namespace IPJPROJECTTREELib
{
    public interface IpjFile
    {
    }
}
