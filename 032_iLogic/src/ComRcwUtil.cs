using System.Runtime.InteropServices;

namespace iLogic;

public static class ComRcwUtil
{
    /// <summary>
    /// Gets a COM pointer and wraps it again, which adds a reference. ReleaseComObject then returns
    /// the count left after undoing that reference.
    /// </summary>
    public static int RcwRefCount(object rcwObj)
    {
        nint ptr = Marshal.GetIUnknownForObject(rcwObj);

        object ccw = Marshal.GetObjectForIUnknown(ptr);
        // Releases the reference taken by GetIUnknownForObject, so only the wrapper's reference
        // remains.
        Marshal.Release(ptr);

        //Now the RefCount should be up by one:
        int refCount = Marshal.ReleaseComObject(ccw);
        return refCount;
    }
}
