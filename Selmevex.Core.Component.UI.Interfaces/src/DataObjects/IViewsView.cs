using System.Windows.Threading;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The named views list as its view-model's owner holds it: the thread the list runs on.
    /// </summary>
    public interface IViewsView
    {
        Dispatcher Dispatcher { get; }
    }
}
