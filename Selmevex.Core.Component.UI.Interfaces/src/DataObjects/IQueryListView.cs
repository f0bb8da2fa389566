namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The saved query list as the UI layer holds it; no member is called yet.
    /// </summary>
    public interface IQueryListView
    {
    }
}
