namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The find panel as the UI layer holds it; no member is called yet.
    /// </summary>
    public interface IFindView
    {
    }
}
