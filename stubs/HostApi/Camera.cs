// Stand-in for the CAD host's API: a camera object, with the members that the callers read.
namespace Inventor
{
    public interface Camera
    {
        ViewOrientationTypeEnum ViewOrientationType { get; set; }
        void Apply();
        void SaveAsBitmapWithOptions(string FullFileName, int Width, int Height, NameValueMap Options);
        Point Eye { get; }
        Point Target { get; }
        UnitVector UpVector { get; }
        void GetExtents(out double Width, out double Height);
    }
}
