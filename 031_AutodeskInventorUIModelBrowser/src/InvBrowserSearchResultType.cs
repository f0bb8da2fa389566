using Inv = Autodesk.Inventor;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Values are distinct bits, so several match kinds can be combined in one result.
    /// </summary>
    internal enum InvBrowserSearchResultType
    {
        // No match: the host sends it to say that nothing was found, with no highlight ranges.
        Nothing = 0,
        NodeName = 1,
        IProperty = 2,
        ExceptionName = 4
    }
}
