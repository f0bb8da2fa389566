namespace Autodesk.iLogic.iCopy.Controls
{
    /// <summary>
    /// One of the Design Copy window's file lists: the folder tree of a file selector, which it is.
    /// </summary>
    public class FileSelectionTreeView : FileSelector
    {
        public FileSelector FileSelector => this;
    }
}
