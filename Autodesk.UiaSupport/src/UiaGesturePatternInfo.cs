namespace Autodesk.UiaSupport
{
    /// <summary>
    /// The program's custom gesture pattern (manipulations of the scene view). A custom pattern's id
    /// is given by the UIA core when it is registered (UiaRegistrar); 0 until then, an id that no
    /// element answers.
    /// </summary>
    public class UiaGesturePatternInfo : UiaInfoPatternBase
    {
        public static int Id { get; internal set; }
    }
}
