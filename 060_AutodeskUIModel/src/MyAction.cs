/*
 * Declares an abstract trigger action, a DependencyObject with a parameterless Invoke, and a
 * collection type that holds such actions for event triggers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.UIModel
{
    public abstract class TriggerAction : DependencyObject
    {
        public abstract void Invoke();
    }

    public class ActionCollection : System.Collections.ObjectModel.Collection<TriggerAction> { }

    public class MyAction : TriggerAction
    {
        public override void Invoke()
        {
            throw new NotImplementedException();
        }
    }
}
