using Inv = Autodesk.Inventor;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Values are distinct bits, so several match kinds can be combined in one result.
    /// </summary>
    internal enum InvBrowserSearchResultType
    {
        NodeName = 1,
        IProperty = 2,
        ExceptionName = 4
    }
}
