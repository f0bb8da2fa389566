/*
 * Pairs a routed event with a list of actions; ContentProperty lets child elements of an
 * EventTrigger in XAML fill Actions, and TriggerCollection groups several triggers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.UIModel
{
    [ContentProperty("Actions")]
    public class EventTrigger : DependencyObject
    {
        private ActionCollection _Action = new ActionCollection();

        public RoutedEvent RoutedEvent { get; set; }
        public ActionCollection Actions => _Action;
    }

    public class TriggerCollection : System.Collections.ObjectModel.Collection<EventTrigger> { }
}
