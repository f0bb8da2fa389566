namespace Autodesk.UIModel
{
    /// <summary>
    /// These three flags describe one resize sequence for a property panel.
    /// </summary>
    public interface IAutoResizablePanel
    {
        // The panel is auto-resizing now
        bool IsAutoResizing { get; set; }

        // The panel is handling height-oversize problem now.
        bool IsHandlingOversize { get; set; }

        // The panel should be auto resized after height-oversize
        // problem is handled.
        bool AutoResizeAfterOversize { get; set; }
    }
}
