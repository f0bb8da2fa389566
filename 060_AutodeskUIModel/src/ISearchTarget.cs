namespace Autodesk.UIModel
{
    /// <summary>
    /// An item that the panel search qualifies as a whole: its SearchContent is matched and its
    /// children are not searched one by one.
    /// </summary>
    public interface ISearchTarget : ISearchContentProvider
    {
    }
}
