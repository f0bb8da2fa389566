/*
 * A WPF Grid that hosts one control chosen at run time. Setting UITemplate to a Type triggers the
 * change callback, which creates an instance of that type with its parameterless constructor and
 * makes it the grid's only child.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    class CustomizedItemContainer : Grid
    {
        public Type UITemplate
        {
            get
            {
                return (Type)GetValue(UITemplateProperty);
            }
            set
            {
                SetValue(UITemplateProperty, value);
            }
        }

        public static readonly DependencyProperty UITemplateProperty = DependencyProperty.Register(
            "UITemplate",
            typeof(Type),
            typeof(CustomizedItemContainer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(_UITemplateChanged)));

        private static void _UITemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CustomizedItemContainer)._LoadContainedControl();
        }

        private bool _LoadContainedControl()
        {
            try
            {
                // If creating or casting the instance throws, for example because UITemplate was
                // set to null or to a type that is not a UIElement, the catch is reached before
                // Children.Clear, so the control hosted before stays in place and false is
                // returned.
                UIElement element = (UIElement)System.Activator.CreateInstance(this.UITemplate);
                Children.Clear();
                Children.Add(element);

                return true;
            }
            catch (Exception)
            {
                // do nothing, since unable to load any control.
            }
            return false;
        }
    };
}
