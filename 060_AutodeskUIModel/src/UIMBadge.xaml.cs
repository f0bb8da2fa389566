/*
 * A small badge shape that marks a FrameworkElement. It is drawn inline as part of the badge's own
 * content, or, when UseCustomAdorners is on at load time, it is moved into a BadgeAdorner on an
 * AdornerLayer found above the badge. Badge_Loaded finds that layer, builds the adorner once
 * around mShape and adds it. IsVisibleChanged and Unloaded then add and remove that same adorner,
 * so its presence in the layer follows the badge's visibility. PlacementTarget chooses the element
 * the adorner attaches to, and changing it after load rebuilds the adorner. AdornerOffset,
 * StrokeColorOverride and ElipseSize push their values straight into the adorner or the shape from
 * their change callbacks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Autodesk.UIModel
{
    /// <summary>    
    /// A badge intended to be added as an external(AdornerLayer) or internal(Visual Tree) child   
    /// of any FrameworkElement to mark it.  
    /// 
    /// Please note that if an external Adorner is applied to items that clip (such as UIMList   
    /// with scrolling enabled), the element gets full-size. If windows have dynamic sizes 
    /// (i.e. HwndHost scenario), any changes must be updated manually.
    /// 
    /// Set UseCustomAdorners = false to prevent usage of external adorners.
    /// </summary>  
    public partial class UIMBadge : UserControl
    {
        /// <summary>
        /// Read only in Badge_Loaded, so it must be true before the badge loads for the shape to
        /// move into an adorner; a change of AdornerOffset sets it to true.
        /// </summary>
        public bool UseCustomAdorners = false;
        /// <summary>
        /// Set only in Badge_Loaded when custom adorners are on; while it is null, the visibility,
        /// unload and placement handlers leave every layer alone.
        /// </summary>
        private AdornerLayer mAdornerLayer;
        /// <summary>
        /// Built on the first load and reused after later loads; only OnPlacementTargetChanged
        /// replaces it.
        /// </summary>
        private BadgeAdorner mAdorner;

        /// <summary>    
        /// Please also see UIMBadge.xaml for styling this badge.  
        /// </summary>  
        public static readonly DependencyProperty ElipseSizeProperty =
            DependencyProperty.RegisterAttached("ElipseSize", typeof(Size), typeof(UIMBadge),
                new FrameworkPropertyMetadata(new Size(12, 12), FrameworkPropertyMetadataOptions.AffectsMeasure, OnElipseSizeChanged));

        /// <summary>
        /// Registered as attached properties, but each change callback casts the owner to UIMBadge
        /// and returns otherwise, so setting them on other elements does nothing to any badge.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.RegisterAttached("PlacementTarget", typeof(FrameworkElement), typeof(UIMBadge),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange, OnPlacementTargetChanged));

        public static readonly DependencyProperty AdornerOffsetProperty =
            DependencyProperty.RegisterAttached("AdornerOffset", typeof(Vector), typeof(UIMBadge),
                new FrameworkPropertyMetadata(new Vector(0.0, 0.0), FrameworkPropertyMetadataOptions.AffectsArrange, OnAdornerOffsetChanged));

        /// <summary>
        /// The default brush is one instance held in the metadata, shared by every badge that never
        /// sets this property.
        /// </summary>
        public static readonly DependencyProperty StrokeColorOverrideProperty =
            DependencyProperty.RegisterAttached("StrokeColorOverride", typeof(SolidColorBrush), typeof(UIMBadge),
                new FrameworkPropertyMetadata(new SolidColorBrush(), FrameworkPropertyMetadataOptions.AffectsArrange, OnStrokeColorOverrideChanged));

        public UIMBadge()
        {
            InitializeComponent();

            this.Loaded += Badge_Loaded;
            this.Unloaded += Badge_Unloaded;
            this.IsVisibleChanged += Badge_IsVisibleChanged;
        }

        /// <summary>
        /// Removes the adorner from the layer but keeps mAdorner and mAdornerLayer, so a later
        /// Loaded reuses both and adds the adorner again.
        /// </summary>
        private void Badge_Unloaded(object sender, RoutedEventArgs e)
        {
            UIMBadge badge = sender as UIMBadge;
            if (badge == null || badge.mAdornerLayer == null || badge.mAdorner == null) return;

            badge.mAdornerLayer.Remove(badge.mAdorner);
        }

        private void Badge_Loaded(object sender, RoutedEventArgs e)
        {
            if (UseCustomAdorners) 
            {
                //SearchUp the visual tree for the closest adorner layer, and set it if it exists.
                AdornerLayer test = AdornerLayer.GetAdornerLayer(this);

                // Each layer found replaces the one kept before, so the layer finally kept is the
                // highest one reached by looking up from the parent of each found layer.
                while (test != null)
                {
                    this.mAdornerLayer = test;

                    if (VisualTreeHelper.GetParent(test) is Visual parentVisual)
                    {
                        test = AdornerLayer.GetAdornerLayer(parentVisual);
                    }
                }
            }

            if (this.mAdornerLayer != null) 
            { 
                
                if (mAdorner == null) 
                {
                    //ensure we have no child, adorner steals it (badge is user control)
                    this.Content = null;

                    var target = GetTarget(this);

                    // The adorner starts with the current AdornerOffset; later offset changes are
                    // copied in by OnAdornerOffsetChanged.
                    this.mAdorner = new BadgeAdorner(target) { Child = mShape, BadgeOffset = this.AdornerOffset};                    
                }

                // Loaded can run again after an Unloaded, and the Parent check keeps the same
                // adorner from being added to the layer twice; a hidden badge waits for
                // IsVisibleChanged to add it.
                if (this.IsVisible && this.mAdorner.Parent != this.mAdornerLayer)
                {
                    this.mAdornerLayer.Add(this.mAdorner);
                }
            }
        }

        private void Badge_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIMBadge badge = sender as UIMBadge;
            if (badge == null || badge.mAdorner == null || badge.mAdornerLayer == null) return;

            // The adorner's visual parent is the layer, not the badge, so the badge's own
            // visibility does not reach it; it is shown and hidden by adding it to the layer and
            // removing it.
            if (badge.IsVisible)
            {
                if (badge.mAdorner.Parent != badge.mAdornerLayer)
                {
                    badge.mAdornerLayer.Add(badge.mAdorner);
                }
            }
            else
            {
                badge.mAdornerLayer.Remove(badge.mAdorner);
            }
        }

        /// <summary>    
        /// This property defines what element the mAdorner attaches to. Can be null   
        /// which means the mAdorner will cover this very badge.  
        /// </summary>  
        [System.ComponentModel.DefaultValue(null)]
        public FrameworkElement PlacementTarget
        {
            get
            {
                return (FrameworkElement)GetValue(PlacementTargetProperty);
            }
            set
            {
                SetValue(PlacementTargetProperty, value);
            }
        }

        private static void OnPlacementTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            UIMBadge badge = obj as UIMBadge;
            // Before the first load there is no adorner yet, and Badge_Loaded reads
            // PlacementTarget itself through GetTarget.
            if (badge == null || badge.mAdorner == null) return;

            var target = GetTarget(badge);

            BadgeAdorner newAdorner = new BadgeAdorner(target);
            // The shape is detached from the old adorner before the new one takes it, because a
            // visual can have only one visual parent; the offset is carried over unchanged.
            badge.mAdorner.Child = null;
            newAdorner.Child = badge.mShape;
            newAdorner.BadgeOffset = badge.mAdorner.BadgeOffset;

            if (badge.mAdornerLayer != null)
            {
                badge.mAdornerLayer.Remove(badge.mAdorner);

                // The old adorner is removed in every case, but the new one is added only while
                // the badge is visible, the same rule Badge_IsVisibleChanged follows.
                if (badge.IsVisible)
                {
                    badge.mAdornerLayer.Add(newAdorner);
                }
            }

            badge.mAdorner = newAdorner;
        }

        private static FrameworkElement GetTarget(UIMBadge badge)
        {
            // With an external target, the badge itself is clamped to at most 1x1 so it takes
            // almost no layout room; without one, the badge keeps at least the shape's size and
            // the adorner covers the badge.
            if (badge.PlacementTarget != null) 
            { 
                //prevent clashes due to layouting (especially scrolling + IsArrangeValid)
                badge.MaxWidth = 1.0;
                badge.MaxHeight = 1.0;
                return badge.PlacementTarget;
            }
                    
            badge.MinWidth = badge.mShape.Width;
            badge.MinHeight = badge.mShape.Height;
            return badge;
        }

        public Vector AdornerOffset
        {
            get
            {
                return (Vector)GetValue(AdornerOffsetProperty);
            }
            set
            {
                SetValue(AdornerOffsetProperty, value);
            }
        }

        private static void OnAdornerOffsetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            UIMBadge badge = obj as UIMBadge;
            if (badge == null) return;

            // Giving an offset opts the badge into external adorners; the callback runs only when
            // the value actually changes, so setting the default (0,0) does not switch them on.
            badge.UseCustomAdorners = true;

            if(badge.mAdorner != null) 
            { 
                badge.mAdorner.BadgeOffset = badge.AdornerOffset;
            }
        }

        public SolidColorBrush StrokeColorOverride
        {
            get
            {
                return (SolidColorBrush)GetValue(StrokeColorOverrideProperty);
            }
            set
            {
                SetValue(StrokeColorOverrideProperty, value);
            }
        }

        private static void OnStrokeColorOverrideChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            UIMBadge badge = obj as UIMBadge;
            if (badge == null) return;

            // The brush goes straight onto the shape's Stroke; nothing is stored in the adorner.
            badge.mShape.Stroke = badge.StrokeColorOverride;
        }

        /// <summary>    
        /// Size of the circle    
        /// </summary>  
        public Size ElipseSize
        {
            get
            {
                return (Size)GetValue(ElipseSizeProperty);
            }
            set
            {
                SetValue(ElipseSizeProperty, value);
            }
        }

        private static void OnElipseSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            UIMBadge badge = obj as UIMBadge;
            if (badge == null || badge.mShape == null) return;

            // Height and Width are copied onto mShape, so the default 12x12 gives a 12 by 12
            // shape; AffectsMeasure also makes the badge measure again.
            Size newSize = badge.ElipseSize;
            badge.mShape.Height = newSize.Height;
            badge.mShape.Width = newSize.Width;
        }
    }
}
