using System;
using System.Windows;

namespace SharedViews
{
    /// <summary>
    /// Wraps a Type in a dependency property, so it can be set or bound from XAML.
    /// </summary>
    sealed class TypeReference : DependencyObject
    {
        public Type Type
        {
            get { return (Type)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Type.  This enables animation, styling, binding, etc...
        private static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(Type), typeof(TypeReference));
    }
}
