using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    /// <summary>
    /// An attach/dependency  property to provide support for native  triggers property.
    /// </summary>
    public static class UIMInteraction
    {
        /// <summary>
        /// Registered under the name "Triggers" to match GetTriggers and SetTriggers, which makes
        /// it usable in XAML as UIMInteraction.Triggers. The default is null; GetTriggers creates
        /// a collection for each element on first read.
        /// </summary>
        public static readonly DependencyProperty EventTriggersProperty =
             DependencyProperty.RegisterAttached("Triggers", typeof(TriggerCollection),
             typeof(UIMInteraction),
             new FrameworkPropertyMetadata(null){PropertyChangedCallback=
             new PropertyChangedCallback(EventTriggersChanged)});

        /// <summary>
        /// The accessors take UIElement, so XAML can attach the property only to UIElements.
        /// </summary>
        public static TriggerCollection GetTriggers(UIElement obj)
        {
            TriggerCollection triggers = obj.GetValue(EventTriggersProperty) as TriggerCollection;
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(EventTriggersProperty, triggers);
            }
            return triggers;
        }

        public static void SetTriggers(UIElement obj, TriggerCollection value)
        {
            obj.SetValue(EventTriggersProperty, value);
        }

        private static void EventTriggersChanged(DependencyObject s, DependencyPropertyChangedEventArgs args)
        {
        }
    }
}
