/*
 * Supplies the WPF pieces of a model browser tree: a root object that exposes the visible entries
 * as a read-only flat list, a connector-line element, an icon with on-demand tooltips, a rename
 * text box, their automation peers, and plain data classes for extended tooltip items.
 * InvBrowserRoot keeps a static map from browser id to root and a per-root map from handle to
 * entry. It pins itself with a GCHandle so it can be handed out as a numeric handle, and it tracks
 * selection, preselection, search state and drag-over insert marks. Changes to the visible count
 * are batched: CountChanged schedules a single dispatcher callback that later raises one
 * collection Reset. InvBrowserLine draws dashed tree lines snapped to device pixels, and every
 * live instance can be redrawn when an ancestor's arrangement changes.
 */
using Autodesk.Inventor.InvRibbonUIResources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using LorsaLio.Uia;
namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// An entry for the DummyBrowserNode
    /// </summary>
    internal class DummyBrowserEntry : InvBrowserEntry
    {


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="root">root of tree</param>
        public DummyBrowserEntry(InvBrowserRoot root) : base(root, false)
        {
        }
    }
    /// <summary>
    /// Type for 2Darray in UIASetSelection
    /// </summary>
    public class TwoDimArray
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">value of 2darray</param>
        public TwoDimArray(int[,] value)
        {
            // Stores the array reference as given; arrays are reference types, so the caller and
            // this object share the same array.
            Value = value;
        }
        /// <summary>
        /// The Value
        /// </summary>
        public int[,] Value { get; set; }
    }
    /// <summary>
    /// Tooltip for InvBrowserIcon
    /// </summary>
    internal class InvBrowserExtendedTooltip
    {
        /// <summary>
        /// Adds extended tooltip items used by InvBrowserIcon
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(InvBrowserExtendedTooltipItem item)
        {
            // Items are kept in insertion order, and duplicates are not rejected.
            _Items.Add(item);
        }

        /// <summary>
        /// The extended tooltip items the could be used to create a custom tooltip
        /// </summary>
        public IReadOnlyList<InvBrowserExtendedTooltipItem> Items
        {
            get
            {
                // AsReadOnly wraps the backing list rather than copying it, so items added later
                // through AddItem show up in a wrapper obtained earlier.
                return _Items.AsReadOnly();
            }
        }
        /// <summary>
        /// Created with the object, so Items is never null and starts out empty.
        /// </summary>
        private List<InvBrowserExtendedTooltipItem> _Items = new List<InvBrowserExtendedTooltipItem>();
    }
    /// <summary>
    /// An item that could be displayed in a tooltip for InvBrowserIcon
    /// </summary>
    internal class InvBrowserExtendedTooltipItem
    {
    }
    /// <summary>
    /// A item that contains text.
    /// </summary>
    internal class InvBrowserExtendedTooltipTextItem : InvBrowserExtendedTooltipItem
    {
        private readonly string _Badge;
        /// <summary>
        /// The initializer is overwritten by the constructor, so Text holds whatever was passed,
        /// including null.
        /// </summary>
        private readonly string _Text = "";
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">text</param>
        /// <param name="badge">badge type - such as Experimental, Deprecated, New, etc. string identifier resource</param>
        public InvBrowserExtendedTooltipTextItem(string text, string badge)
        {
            _Text = text;
            _Badge = badge;
        }

        /// <summary>
        /// text
        /// </summary>
        public string Text
        {
            get
            {
                return _Text;
            }
        }

        /// <summary>
        /// badge type - such as Experimental, Deprecated, New, etc. string identifier resource
        /// </summary>
        public string Badge
        {
            get
            {
                return _Badge;
            }
        }
    }
    /// <summary>
    /// An item that contains an image. Image is displayed directly using its original format. Use this type for best image quality.
    /// </summary>
    internal class InvBrowserExtendedTooltipDirectImageItem : InvBrowserExtendedTooltipItem
    {
        /// <summary>
        /// Kept as a BitmapImage and returned unchanged; this class does no scaling or conversion
        /// of it.
        /// </summary>
        private readonly BitmapImage _Image;
        /// <summary>
        /// Null when the constructor's optional argument is omitted.
        /// </summary>
        private readonly string _BorderBrushName;
       
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="image"> BitmapSource of the image </param>
        /// <param name="borderBrushName"> brush name in resource dictionary for drawing image border </param>
        public InvBrowserExtendedTooltipDirectImageItem(BitmapImage image, string borderBrushName = null)
        {
            _Image = image;
            _BorderBrushName = borderBrushName;
        }

        /// <summary>
        /// Image item
        /// </summary>
        public BitmapImage Image
        {
            get { return _Image;}                
        }

        /// <summary>
        /// border brush name for the image
        /// </summary>
        public string BorderBrushName
        {
            get { return _BorderBrushName; }
        }
    }
    /// <summary>
    /// An item that contains an image. The image is converted to XAML format before displayed. This type of image could be further scaled. Use this type for further scaling operation on the image.
    /// </summary>
    internal class InvBrowserExtendedTooltipXAMLImageItem : InvBrowserExtendedTooltipItem
    {
        private readonly string _BorderBrushName;
        /// <summary>
        /// The initializer is overwritten by the constructor, so XAMLUrl holds whatever was passed,
        /// including null.
        /// </summary>
        private readonly string _XAMLUrl = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xamlUrl"> URI expression for the image </param>
        /// <param name="borderBrushName"> brush name in resource dictionary for drawing image border </param>
        public InvBrowserExtendedTooltipXAMLImageItem(string xamlUrl, string borderBrushName = null)
        {
            _XAMLUrl = xamlUrl;
            _BorderBrushName = borderBrushName;
        }

        /// <summary>
        /// image item
        /// </summary>
        public string XAMLUrl
        {
            get { return _XAMLUrl;}                
        }

        /// <summary>
        /// border brush name for the image
        /// </summary>
        public string BorderBrushName
        {
            get { return _BorderBrushName; }
        }        
    }
    /// <summary>
    /// Icon of a browser node that shows a tooltip
    /// </summary>
    internal class InvBrowserIcon : Image
    {
        /// <summary>
        /// Returns part
        /// </summary>
        public BrowserPartEnum Part { get; set; }
        /// <summary>
        /// Constructor
        /// </summary>
        public InvBrowserIcon()
        {
            // WPF raises ToolTipOpening only when ToolTip is non-null, so an empty placeholder is
            // set here to make _OnToolTipOpening run and fill in the real content lazily.
            ToolTip = string.Empty;
            ToolTipOpening += _OnToolTipOpening;
        }

        /// <summary>
        /// Builds tooltip content on demand from the bound entry and the Part this icon shows. It
        /// returns null when there is no InvBrowserEntry DataContext, no BrowserEvents sink, or an
        /// empty tooltip string. Icon parts get the text wrapped in BrowserNormalIconToolTip, and
        /// any other part gets the raw string. Both the tooltip handler and the automation peer's
        /// help text use it.
        /// </summary>
        internal object FetchToolTipContent()
        {
            InvBrowserEntry entry = DataContext as InvBrowserEntry;
            if (entry == null || BrowserUtil.BrowserEvents == null)
            {
                return null;
            }

            string tooltip =
                BrowserUtil.BrowserEvents.GetNodeToolTip(entry, Part);
            if (string.IsNullOrEmpty(tooltip))
            {
                return null;
            }

            // Only BrowserPartEnum.PART_Icon is wrapped; every other part value yields the plain
            // string.
            return
                Part != BrowserPartEnum.PART_Icon
                ? tooltip
                : new BrowserNormalIconToolTip(tooltip);
        }
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new InvBrowserIconAutomationPeer(this);
        }

        /// <summary>
        /// Runs each time the tooltip is about to open, so the text is fetched fresh from
        /// BrowserEvents rather than cached.
        /// </summary>
        private void _OnToolTipOpening(object sender, System.Windows.Controls.ToolTipEventArgs e)
        {
            object content = FetchToolTipContent();
            if (content == null)
            {
                // Marking the event handled cancels the opening, so a null result shows no tooltip
                // instead of the empty placeholder.
                e.Handled = true;
                return;
            }
            
            ToolTip = content;
        }
    }

    /// <summary>
    /// An automation peer for InvBrowserIcon.
    /// </summary>
    internal class InvBrowserIconAutomationPeer : System.Windows.Automation.Peers.ImageAutomationPeer
    {
        public InvBrowserIconAutomationPeer(InvBrowserIcon owner) : base(owner)
        {
        }

        /// <summary>
        /// Exposes the same text a sighted user would see in the tooltip as the UIA help text.
        /// </summary>
        protected override string GetHelpTextCore()
        {
            if (Owner is InvBrowserIcon icon)
            {
                // For a wrapped icon tooltip this is the string that BrowserNormalIconToolTip's
                // ToString yields; an empty string is returned when there is no content.
                return icon.FetchToolTipContent()?.ToString()
                       ?? string.Empty;
            }

            return base.GetHelpTextCore();
        }
    }
    /// <summary>
    /// Browser control
    /// </summary>
    internal class InvBrowserLine : System.Windows.FrameworkElement
    {
        /// <summary>
        /// Horizontal gap between a level's vertical line and the start of the next indent column,
        /// in device-independent units.
        /// </summary>
        private const double _ToggleOffset = 8d;
        private const double _LineHeight = 20d;
        /// <summary>
        /// Nominal y of the horizontal connector inside a row, before pixel snapping.
        /// </summary>
        private const double _HorizontalLineHeight = 10.5;
        private const double _Indent = 16d;
        /// <summary>
        /// Width of one device pixel in device-independent units after rounding the scale factor.
        /// It is used both as the pen thickness and as the snapping grid.
        /// </summary>
        static readonly double _PixelSize = 0d;
        private readonly Pen _HorPen;
        /// <summary>
        /// Weak references to every constructed line, so AncestorArrangeChanged can redraw them all
        /// without keeping removed elements alive.
        /// </summary>
        static List<System.WeakReference> _Lines;
        static InvBrowserLine()
        {
            _PixelSize = 0;
            _Lines = new List<WeakReference>();
            LastChildArrayProperty = DependencyProperty.Register("LastChildArray", typeof(List<bool>), typeof(InvBrowserLine),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            double dpi = UIUtil.GetScaleFactor();
            // Rounds the scale factor to a whole number of device pixels. For example, a factor of
            // 1.5 gives Math.Round(1.5) = 2, and 2 / 1.5 ≈ 1.333, so the pen covers exactly 2
            // device pixels. A factor of 1.25 gives 1 / 1.25 = 0.8, which is exactly 1 device
            // pixel.
            _PixelSize = Math.Round(dpi, MidpointRounding.AwayFromZero) / dpi;
        }
        public InvBrowserLine()
        {
            var brush = Application.Current.Resources["BRTreeLine"] as Brush;
            // Thickness is one snapped pixel, so a line lands crisply on one device-pixel column
            // or row.
            _HorPen = new Pen(brush, _PixelSize);
            // A 1-on/1-off dash, measured in pen widths, gives a dotted line with a dot every
            // other pixel.
            _HorPen.DashStyle = new DashStyle(new DoubleCollection() { 1,1 }, 0.5);
            _HorPen.DashCap = PenLineCap.Flat;
            // The template pen is frozen; OnRender clones it before adjusting the dash offset or
            // brush.
            _HorPen.Freeze();
            AddLine(this);
        }

        private static void AddLine(InvBrowserLine line)
        {
            _Lines.Add(new WeakReference(line));
        }
        /// <summary>
        /// Drops references whose lines have been collected, then invalidates every still-visible
        /// line. This is needed because each line's pixel snapping depends on its offset relative
        /// to the tabbed browser, which changes when an ancestor is re-arranged. The argument is
        /// not read.
        /// </summary>
        public static void AncestorArrangeChanged(FrameworkElement fe)
        {
            _Lines.RemoveAll((WeakReference refer) =>
            {
                return !refer.IsAlive;
            });
            foreach (var refer in _Lines)
            {
                if (refer.Target is UIElement elt && elt.IsVisible)
                {
                    elt.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// One flag per indent level of the row. In OnRender a false draws a full-height vertical
        /// line at that level; a true draws none, except at the last level, where a line from the
        /// top down to the horizontal connector is drawn.
        /// </summary>
        public List<bool> LastChildArray
        {
            get { return (List<bool>)GetValue(LastChildArrayProperty); }
            set { SetValue(LastChildArrayProperty, value); }
        }

        /// <summary>
        /// LastChildArrayProperty
        /// </summary>
        public static readonly DependencyProperty LastChildArrayProperty;
        

        private void InvBrowserLine_Loaded(object sender, RoutedEventArgs e)
        {
            InvalidateVisual();
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Forces a redraw on every arrange, because the snapped positions computed in OnRender
            // depend on where this element currently sits.
            InvalidateVisual();
            return base.ArrangeOverride(finalSize);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // With a null or empty array there is no level to draw, so nothing is rendered.
            if (LastChildArray == null || LastChildArray.Count == 0)
            {
                return;
            }
            // Identity is used when there is no entry or no owning tabbed browser, which means
            // snapping then assumes the element sits at the origin.
            Matrix matrix = Matrix.Identity;
            var dataContext = DataContext as InvBrowserEntry;
            if (dataContext != null)
            {
                var tabbedBrowser = InvTabbedBrowserControl.FindWithBrowserId(dataContext.BrowserRoot.BrowserId);
                if (tabbedBrowser != null)
                {
                    var transform = TransformToAncestor(tabbedBrowser) as MatrixTransform;
                    matrix = transform.Matrix;
                }
            }

            double nIndent;
            double xOffset;
            double lineOffset;
            var vPen = _HorPen.Clone();
            vPen.Brush = Application.Current.Resources["BRTreeLine"] as Brush;
            // Shifts the dash phase by the row's vertical position modulo two pixels, so the
            // dotted lines of stacked rows continue the same on/off rhythm instead of restarting
            // in each row.
            vPen.DashStyle.Offset = (matrix.OffsetY % (2 * _PixelSize)) / _PixelSize;
            vPen.Freeze();
            xOffset = -_ToggleOffset;
            lineOffset = 0;
            // Steps one indent column per level. Level 0 sits at x = 16 - 8 = 8, level 1 at 24,
            // and so on; after the loop lineOffset holds the last level's x, which the connector
            // below reuses.
            for (int iId = 0; iId < LastChildArray.Count; iId++)
            {
                xOffset = xOffset + _Indent;
                lineOffset = Math.Round((matrix.OffsetX + xOffset) / _PixelSize, MidpointRounding.AwayFromZero);
                // Snaps x to the centre of a device pixel in ancestor coordinates, then converts
                // back to local coordinates. With pixel size 1 and OffsetX 0, level 0 rounds 8 to
                // 8, giving 8.5.
                lineOffset = (lineOffset + 0.5) * _PixelSize - matrix.OffsetX;
                if (!LastChildArray[iId])
                {
                    // The line overshoots the 20-unit row by half a pixel so adjacent rows'
                    // vertical lines meet without a gap.
                    drawingContext.DrawLine(vPen, new Point(lineOffset, 0), new Point(lineOffset, _LineHeight + 0.5 * _PixelSize));
                }
            }
            // Snaps the connector's y to a two-pixel grid, matching the two-pixel dash period. For
            // example, with pixel size 1 and OffsetY 0, round(10.5 / 2) = 5, so nIndent = (5 +
            // 0.5) * 2 = 11, and the half-pixel adjustment below then gives 10.5.
            nIndent = Math.Round((matrix.OffsetY + _HorizontalLineHeight) / _PixelSize / 2.0, MidpointRounding.AwayFromZero);
            nIndent = (nIndent + 0.5) * _PixelSize * 2.0 - matrix.OffsetY;
            // For the last level marked true, only the upper half is drawn, ending at the
            // connector, which forms an elbow instead of a through line.
            if (LastChildArray[LastChildArray.Count - 1])
            {
                drawingContext.DrawLine(vPen, new Point(lineOffset, 0), new Point(lineOffset, nIndent));
            }
            // Moves the horizontal line onto a pixel centre after the vertical half-line has been
            // drawn to the full value.
            nIndent -= 0.5 * _PixelSize;
            var hPen = _HorPen.Clone();
            hPen.Brush = Application.Current.Resources["BRTreeLine"] as Brush;
            // Runs from the last level's vertical line across the remaining 8 units of the indent
            // column, for example from x 8.5 to 16.5 at level 0.
            drawingContext.DrawLine(hPen, new Point(lineOffset, nIndent), new Point(lineOffset + _Indent - _ToggleOffset, nIndent));
        }
    }
    internal class InvBrowserRenameBoxAutomationPeer : System.Windows.Automation.Peers.TextBoxAutomationPeer
    {
        public InvBrowserRenameBoxAutomationPeer(InvBrowserRenameBox owner) : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return "InvBrowserRenameBox";
        }

        /// <summary>
        /// Takes the accessible name from the parent peer, so the edit box reads as the name of the
        /// node being renamed; base behaviour is the fallback when there is no parent peer.
        /// </summary>
        protected override string GetNameCore()
        {
            if (!(Owner is InvBrowserRenameBox))
            {
                return base.GetNameCore();
            }

            if (GetParent() == null)
            {
                return base.GetNameCore();
            }
            return GetParent().GetName();
        }

        protected override string GetAutomationIdCore()
        {
            if (Owner is InvBrowserRenameBox &&
                GetParent() != null)
            {
                // Derives a stable id from the parent's id, so a parent id "Node" gives
                // "Node.TextBox".
                return GetParent().GetAutomationId() + ".TextBox";
            }

            return base.GetAutomationIdCore();
        }
    }
    internal class InvBrowserRenameBox : TextBox
    {
        public InvBrowserRenameBox()
        {
            IsContextMenuOpening = false;
        }
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new InvBrowserRenameBoxAutomationPeer(this);
        }

        public bool IsContextMenuOpening
        {
            get;
            set;
        }

        protected override void OnInitialized(EventArgs e)
        {
            // Once initialised, the box takes keyboard focus and selects all its text, so typing
            // replaces the existing label.
            base.OnInitialized(e);
            Focus();
            SelectAll();
        }

        /// <summary>
        /// The flag is true only while the base handler runs, so code reached during that call can
        /// tell a context-menu opening is in progress.
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            IsContextMenuOpening = true;
            base.OnContextMenuOpening(e);
            IsContextMenuOpening = false;
        }
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Marks mouse-down as handled after the TextBox's own processing, so the press does
            // not continue routing to ancestors such as the containing list item.
            e.Handled = true;
        }
    }
    /// <summary>
    /// Root class of browser tree
    /// </summary>
    [UiaElementSerializationVisibility(UiaElementSerializationVisibility.None)]
    public class InvBrowserRoot : IList, INotifyPropertyChanged, INotifyCollectionChanged, INativeConnection
    {
        /// <summary>
        /// Static registry of all live roots keyed by browser id; CreateBrowser adds and
        /// DestroyBrowser removes.
        /// </summary>
        static Dictionary<ulong, InvBrowserRoot> _Browsers = new Dictionary<ulong, InvBrowserRoot>();
        class MouseHoverControl
        {
            /// <summary>
            /// Milliseconds the pointer must stay on the exact same point before HoverExpires
            /// reports true.
            /// </summary>
            public const int HOVER_TICKS = 1000;

            private int _LastHoverTick;
            private Point _LastHoverPoint;

            /// <summary>
            /// Check if the mouse has been hovered for a period of time
            /// </summary>
            /// <param name="pt">position of the mouse cursor</param>
            /// <returns>true if the mouse is hovered</returns>
            public bool HoverExpires(Point pt)
            {
                if (!_HasHoverStarted() || _LastHoverPoint != pt)
                {
                    _StartToHoverOnPoint(pt);
                    return false;
                }
                else if (_Expired())
                {
                    _Reset();
                    return true;
                }
                return false;
            }

            private void _Reset()
            {
                _LastHoverTick = 0;
            }

            private bool _HasHoverStarted()
            {
                // A tick value of zero stands for no hover in progress.
                return _LastHoverTick != 0;
            }

            private void _StartToHoverOnPoint(Point pt)
            {
                _LastHoverPoint = pt;
                _LastHoverTick = System.Environment.TickCount;
            }

            private bool _Expired()
            {
                // The subtraction of Environment.TickCount values stays correct across wrap-around
                // because int arithmetic is unchecked by default.
                return System.Environment.TickCount - _LastHoverTick >= HOVER_TICKS;
            }

        }
        private string _Text;
        private InvBrowserControl _UI;
        private InvBrowserRoot()
        {
           // The root entry is created with the same true flag as entries from CreateEntry, but it
           // is not registered in _Entries.
           RootEntry = new InvBrowserEntry(this,  true);
            // Pins this object so Handle can expose it as a numeric value; Dispose frees the pin.
            _CreateHandle();
            System.Windows.Data.CollectionView cv =  (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(this);
            if (cv.CanFilter)
            {
                // The default view of this collection hides entries whose IsFiltered is true; null
                // or non-entry items pass, because the null-conditional yields null, which is not
                // equal to true.
                cv.Filter = x =>
                {
                    return (x as InvBrowserEntry)?.IsFiltered != true;
                };
            }

        }
        /// <summary>
        /// Frees the GCHandle before deleting entries, so Handle must not be used once this has
        /// run.
        /// </summary>
        public void Dispose()
        {
            _DestroyHandle();
            DeleteAll();
        }
        public static InvBrowserRoot CreateBrowser(string text, ulong browserId)
        {
            InvBrowserRoot root = new InvBrowserRoot() { Text = text, BrowserId = browserId };
            // Dictionary.Add throws on a browser id that is already registered, so each id can
            // back only one root at a time.
            _Browsers.Add(browserId, root);
            return root;
        }
        /// <summary>
        /// Removes the root from the registry before disposing it. An unknown id is ignored, and
        /// the method returns true in every case.
        /// </summary>
        public static bool DestroyBrowser(ulong browserId)
        {
            InvBrowserRoot browser = null;
            if (_Browsers.TryGetValue(browserId, out browser))
            {
                _Browsers.Remove(browserId);
                if (browser != null)
                {
                    browser.Dispose();
                }
            }
            return true;
        }
        public static InvBrowserRoot Find(ulong browserId)
        {
            InvBrowserRoot entry = null;
            _Browsers.TryGetValue(browserId, out entry);
            return entry;
        }
        [UiaElementSerializationVisibility(UiaElementSerializationVisibility.Getter)]
        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                if (!string.Equals(_Text, value))
                {
                    _Text = value;
                    _NotifyPropertyChanged("Text");
                }
            }
        }
       
        internal InvBrowserControl UI
        {
            get
            {
                // The control is created on first access and bound to this root, so code that only
                // checks _UI can avoid forcing it into existence.
                if (_UI == null)
                {
                    _UI = new InvBrowserControl() { Root = this };
                }
                return _UI;
            }
        }
        /// <summary>
        /// Each new entry is registered under its own Handle so FindEntry and DestroyEntry can look
        /// it up; it is not attached under RootEntry here.
        /// </summary>
        public InvBrowserEntry CreateEntry(string text)
        {
            InvBrowserEntry entry = new InvBrowserEntry(this, true) { Text = text};
            _Entries.Add(entry.Handle, entry);
            return entry;
        }

        /// <summary>
        /// Teardown order matters: the entry is removed from the selection, observers are told
        /// about the deletion, and the control's last-selected reference is dropped, all before the
        /// entry leaves the map and is disposed. An unknown handle does nothing.
        /// </summary>
        public void DestroyEntry(ulong handle)
        {
            InvBrowserEntry entry = null;
            if (_Entries.TryGetValue(handle, out entry))
            {
                DeselectItem(entry);
                BrowserUtil.BrowserEvents.NotifyDeleteNode(entry);
                if (_UI != null && _UI.LastSelectedItem == entry)
                {
                    _UI.ClearLastSelected();
                }
                _Entries.Remove(handle);
                entry.Dispose();
            }
        }
        /// <summary>
        /// Notifies and disposes every registered entry, then empties RootEntry and the map. If a
        /// thaw is already pending, the control is told a frozen period is beginning and a Reset is
        /// raised at once, so bound views don't keep showing disposed entries until the scheduled
        /// thaw.
        /// </summary>
        public void DeleteAll()
        {
            ClearSelections();
            if (_UI != null)
            {
                _UI.ClearLastSelected();
            }            
            foreach (var keyValue in _Entries)
            {
                BrowserUtil.BrowserEvents.NotifyDeleteNode(keyValue.Value);
                keyValue.Value.Dispose();
            }
            RootEntry.Clear();
            _Entries.Clear();

            if (IsFrozen)
            {
                UI.OnBeginFrozen();
                _NotifyCollectionChanged();
            }
        }
        public InvBrowserEntry FindEntry(ulong handle)
        {
            InvBrowserEntry entry = null;
            _Entries.TryGetValue(handle, out entry);
            return entry;
        }

        [UiaElementSerializationVisibility(UiaElementSerializationVisibility.Getter)]
        public int EntryCount
        {
            get
            {
                return _Entries.Count;
            }
        }
        [UiaElementSerializationVisibility(UiaElementSerializationVisibility.Getter)]
        public int Count
        {
            get
            {
                // The list length is the number of visible descendants of RootEntry, not
                // EntryCount, so collapsed or unattached entries are not counted.
                return RootEntry.VisibleDescendantCount;
            }
        }
        /// <summary>
        /// Update the count of visible nodes in the browser
        /// </summary>
        public void CountChanged()
        {
            _LastIndexedNode = null;
            _LastIndexedIndex = 0;

            FreezeUpdate();
        }
        public object this[int index]
        {
            // Out-of-range indexes return null rather than throwing, which the Enumerator relies
            // on to stop.
            get
            {
                if (index < 0 || index >= Count)
                {
                    return null;
                }
                // Caches the last node returned, so sequential access costs one NextFlatNode step.
                // For example, after reading index 4, reading 5 steps forward from the cached
                // node, and reading 4 again returns it directly. Any other jump drops the cache
                // and falls back to GetNodeAtChildFlatIndex.
                if(_LastIndexedNode!=null)
                {

                    if (index == _LastIndexedIndex)
                    {
                        return _LastIndexedNode;
                    }
                    else if(index == _LastIndexedIndex + 1)
                    {
                        // If the next node is null, the check below falls back to the lookup from
                        // the root.
                        _LastIndexedNode = _LastIndexedNode.NextFlatNode;
                    }
                    else
                    {
                        _LastIndexedNode = null;
                        _LastIndexedIndex = 0;
                    }
                }
                if(_LastIndexedNode == null)
                {
                    _LastIndexedNode = RootEntry.GetNodeAtChildFlatIndex(index);
                }

                if (_LastIndexedNode != null)
                {
                    _LastIndexedIndex = index;
                }
                else
                {
                    _LastIndexedIndex = 0;
                }
                return _LastIndexedNode;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// Compares counts and one-way membership. Because only one side is checked, a duplicate in
        /// selectedItems lets [A, A] match [A, B].
        /// </summary>
        bool _AreSameSets(IList selectedItems, InvBrowserEntry[] entries)
        {
            if (selectedItems.Count != entries.Length)
            {
                return false;
            }
            foreach (object item in selectedItems)
            {
                if (!entries.Contains(item as InvBrowserEntry))
                {
                    return false;
                }
            }
            return true;
        }
       
        /// <summary>
        /// Does nothing when the requested set already matches. The UIA selection event is raised
        /// with the new and old sets before the old selection is cleared, while the old flags are
        /// still set. A single entry becomes the last-selected item, an empty array clears it, and
        /// for several entries the last-selected item is left as it was.
        /// </summary>
        internal void SetSelections(InvBrowserEntry[] entries)
        {
            if (_AreSameSets(_SelectedEntries, entries))
            {
                return;
            }
            UI.RaiseEntryUIASelectionEvent(entries, this._SelectedEntries);

            ClearSelections();
            if (entries.Length == 1)
            {
                UI.SetLastSelectedItem(entries[0]);
            }
            else if (entries.Length == 0)
            {
                UI.ClearLastSelected();
            }

            // Copies the array into a new list, so later changes to the caller's array don't touch
            // the selection.
            _SelectedEntries = entries.ToList();
            foreach (InvBrowserEntry selectedEntry in _SelectedEntries)
            {
                selectedEntry.IsSelected = true;
            }
        }
        internal void ClearSelections()
        {
            // Clears each entry's flag before emptying the list, keeping IsSelected and
            // _SelectedEntries consistent.
            foreach(InvBrowserEntry entry in _SelectedEntries)
            {
                entry.IsSelected = false;
            }
            _SelectedEntries.Clear();
        }

        /// <summary>
        /// The IsSelected guard keeps an entry from being added twice to _SelectedEntries; a null
        /// entry is ignored.
        /// </summary>
        internal void SelectItem(InvBrowserEntry entry)
        {
            if(entry!=null && !entry.IsSelected)
            {
                entry.IsSelected = true;
                _SelectedEntries.Add(entry);
            }
        }

        /// <summary>
        /// Mirrors SelectItem; a null or unselected entry is ignored, which lets callers pass a
        /// possibly null drop target.
        /// </summary>
        internal void DeselectItem(InvBrowserEntry entry)
        {
            if(entry!=null && entry.IsSelected)
            {
                entry.IsSelected = false;
                _SelectedEntries.Remove(entry);
            }
        }

        internal InvBrowserEntry GetFirstSelectedItem()
        {
            if(_SelectedEntries.Count>0)
            {
                // Returns the earliest entry still in the list, which is the first one from the
                // last SetSelections call or the first added by SelectItem.
                return _SelectedEntries[0];
            }
            else
            {
                return null;
            }
        }

        internal InvBrowserEntry ItemEditingLabel
        {
            get
            {
                return _ItemEditingLabel;
            }
            set
            {
                if (_ItemEditingLabel != value)
                {
                    _ItemEditingLabel = value;
                    // Raised only on an actual change, so re-assigning the same entry doesn't
                    // re-trigger the rename UI bound to this property.
                    _NotifyPropertyChanged("ItemEditingLabel");
                }
            }
        }

        internal string EditingLabelInitialText
        {
            get
            {
                return _EditingLabelInitialText;
            }
            set
            {
                _EditingLabelInitialText = value;
            }
        }
        [UiaElementSerializationVisibility(UiaElementSerializationVisibility.Getter)]
        public bool IsInSearch
        {
            get
            {
                return SearchState != SearchStatus.NoSearch;
            }
        }
        public SearchStatus SearchState
        {
            get
            {
                return _SearchState;
            }
            set
            {
                if(_SearchState!=value)
                {
                    _SearchState = value;
                    // IsInSearch is derived from SearchState, so both change notifications are
                    // raised together.
                    _NotifyPropertyChanged("SearchState", "IsInSearch");
                }
            }
        }
        /// <summary>
        /// The state is set to Searching before the root entry is told, so anything reacting to the
        /// entries already sees IsInSearch as true.
        /// </summary>
        public void StartSearch()
        {
            SearchState = SearchStatus.Searching;
            if(RootEntry!=null)
            {
                RootEntry.StartSearch();
            }
        }
        public void FinishSearch(bool bCancel)
        {

            // Only moves out of an active search; when no search is running the call does nothing.
            if (IsInSearch)
            {
                SearchState = bCancel ? SearchStatus.Cancelled : SearchStatus.Found;
            }
        }

        public void EndSearch(bool bRebuildTree)
        {
            if (IsInSearch)
            {
                // The last-selected entry is captured before the tree is restored, so it can be
                // scrolled back into view afterwards.
                InvBrowserEntry entry = UI.LastSelectedItem;
                if (RootEntry != null)
                {
                    RootEntry.EndSearch(bRebuildTree);
                }
                SearchState = SearchStatus.NoSearch;
                // Forces layout after leaving search, so the restored rows are arranged before
                // ScrollToTop works on them.
                UI.UpdateLayout();
                if (entry != null)
                {
                    entry.ScrollToTop();
                }
            }
        }
        public void ShowBreadCrumb(bool bShow)
        {
            InvTabbedBrowserControl thisControl = InvTabbedBrowserControl.FindWithBrowserId(BrowserId);
            if (thisControl == null)
            {
                return;
            }
            // Hiding the breadcrumb sets the force-off flag; showing it only clears the flag.
            // Nothing happens if there is no tabbed control for this browser id.
            thisControl.ForcedBreadCrumbOff = !bShow;
        }
        private void _CreateHandle()
        {
            _Handle = GCHandle.Alloc(this);
        }
        private void _DestroyHandle()
        {
            if (_Handle.IsAllocated)
            {
                _Handle.Free();
            }
        }
        public ulong Handle
        {
            get
            {
                // Converts the pinned handle's pointer to a ulong, so outside code can refer to
                // this root by number while the pin is allocated.
                return (ulong)(GCHandle.ToIntPtr(_Handle).ToInt64());
            }
        }
        public nint UserData { get; set; }
        public ulong BrowserId { get; private set; }
        public InvBrowserEntry RootEntry { get; private set; }
        public bool IsFixedSize
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// True from the moment a refresh is scheduled until ThawUpdate runs.
        /// </summary>
        public bool IsFrozen
        {
            get
            {
                return _ThawUpdateOperation != null;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        public bool IsSynchronized
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        public object SyncRoot
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        public int Add(object value)
        {
            throw new NotSupportedException();
        }
        public void Clear()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Membership means the entry is a non-null InvBrowserEntry whose IsInExpandedPath is true,
        /// not that it sits in an internal store.
        /// </summary>
        public bool Contains(object value)
        {
            var entry = value as InvBrowserEntry;
            return entry != null && entry.IsInExpandedPath;
        }
        public int IndexOf(object value)
        {
            var entry = value as InvBrowserEntry;
            // A non-entry value gives -1; otherwise the entry's FlatIndex is returned as is.
            return entry == null? -1 : entry.FlatIndex;
        }
        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }
        public void Remove(object value)
        {
            throw new NotSupportedException();
        }
        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }
        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns an enumerator of the visible browser entries
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }
        /// <summary>
        /// Walks indexes 0, 1, 2, ... through the indexer and stops at the first null. Because the
        /// steps are sequential, each one hits the indexer's NextFlatNode path.
        /// </summary>
        struct Enumerator : IEnumerator
        {
            private InvBrowserRoot _Root;
            private InvBrowserEntry _Current;
            private int _Index;
            public Enumerator(InvBrowserRoot root)
            {
                _Root = root;
                _Current = null;
                _Index = -1;
            }
            public object Current 
            {
                get { return _Current; }
            }

            public bool MoveNext()
            {
                // The index only advances when a node is found, so further calls after the end
                // keep returning false.
                var current = _Root[_Index + 1];
                if (current != null)
                {
                    _Index++;
                    _Current = current as InvBrowserEntry;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public void Reset()
            {
                _Current = null;
                _Index = -1;
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises one PropertyChanged per name, in the order given.
        /// </summary>
        protected void _NotifyPropertyChanged(params string[] props)
        {
            foreach (var prop in props)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
            }
        }

        /// <summary>
        /// Always raises Reset rather than fine-grained changes, so bound views re-read the whole
        /// list through the indexer.
        /// </summary>
        protected void _NotifyCollectionChanged()
        {
            NotifyCollectionChangedEventArgs args =
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            CollectionChanged?.Invoke(this, args);
        }
        /// <summary>
        /// update
        /// </summary>
        /// <returns></returns>
        private void FreezeUpdate()
        {
            if (_ThawUpdateOperation == null)
            {
                _ThawUpdateOperation = UI.Dispatcher.BeginInvoke(
                    DispatcherPriority.ContextIdle,
                    ThawUpdate);
            }
        }
        /// <summary>
        /// Clears the pending marker first, so IsFrozen is false while listeners react. It then
        /// raises Reset, applies the scroll position and tells the control the frozen period has
        /// ended.
        /// </summary>
        private void ThawUpdate()
        {
            if (_ThawUpdateOperation == null)
            {
                return;
            }
            _ThawUpdateOperation = null;
            _NotifyCollectionChanged();
            UI.ScrollToVerticalOffsetNow();
            UI.OnEndFrozen();
        }
        internal void AddPreselection(InvBrowserEntry entry)
        {
            _PreselectionItems.Add(entry);
        }

        internal void RemovePreselection(InvBrowserEntry entry)
        {
            _PreselectionItems.Remove(entry);
        }

        internal bool IsPreselection(InvBrowserEntry entry)
        {
            return _PreselectionItems.Contains(entry);
        }

        /// <summary>
        /// Iterates over a copy, so the loop is unaffected if clearing a flag adds items to or
        /// removes items from _PreselectionItems.
        /// </summary>
        internal void ClearPreselections()
        {
            List<InvBrowserEntry> copy = new List<InvBrowserEntry>();
            foreach (InvBrowserEntry entry in _PreselectionItems)
            {
                copy.Add(entry);
            }
            foreach (InvBrowserEntry entry in copy)
            {
                entry.IsPreselection = false;
            }
        }

        /// <summary>
        /// Looks for the list row under pt, in UI's coordinates, and returns its bound entry, or
        /// null when no row is hit. The filter stops at the first ListBoxItem met while walking
        /// down the visual tree and skips other elements' own hit tests while still visiting their
        /// children. The result callback covers a ListBoxItem reported directly.
        /// </summary>
        public InvBrowserEntry HitTest(Point pt)
        {
            InvBrowserEntry entry = null;
            System.Windows.Media.VisualTreeHelper.HitTest(UI,
                new HitTestFilterCallback(delegate (DependencyObject dp)
                {
                    if (dp is ListBoxItem)
                    {
                        entry = (dp as ListBoxItem).DataContext as InvBrowserEntry;
                        return System.Windows.Media.HitTestFilterBehavior.Stop;
                    }
                    else
                    {
                        return System.Windows.Media.HitTestFilterBehavior.ContinueSkipSelf;
                    }
                }),
                new HitTestResultCallback(delegate (System.Windows.Media.HitTestResult result)
                {
                    ListBoxItem item = result.VisualHit as ListBoxItem;
                    if (item != null)
                    {
                        if (item.DataContext is InvBrowserEntry)
                        {
                            entry = (item.DataContext as InvBrowserEntry);
                            return System.Windows.Media.HitTestResultBehavior.Stop;
                        }
                    }
                    return System.Windows.Media.HitTestResultBehavior.Continue;
                }),
                new PointHitTestParameters(pt));
            return entry;
        }

        /// <summary>
        /// Runs the hover-to-expand check first, then resolves where the drop would land. Dropping
        /// into an entry removes any insert mark and highlights the entry through selection; before
        /// or after drops show an insert mark and remove the highlight.
        /// </summary>
        public void OnDragOver(Point pt, BrowserDropType dropType)
        {
            _DoExpandItemHandling(pt);
            InvBrowserEntry entry = null; ;
            if (_GetInsertMark(pt, ref dropType, out entry))
            {
                if (dropType == BrowserDropType.DROPEFFECT_INTO_AS_FIRST_CHILD)
                {
                    SetInsertMark(null, true);
                    SelectDropTarget(entry, true);
                }
                else
                {
                    bool bAfter = true;
                    if (dropType == BrowserDropType.DROPEFFECT_BEFORE)
                    {
                        // Only BEFORE is shown as a before-mark; any other returned type is drawn
                        // as an after-mark.
                        bAfter = false;
                    }
                    SetInsertMark(entry, bAfter);
                    SelectDropTarget(entry, false);
                }
            }
        }

        /// <summary>
        /// Uses the selection to highlight the drop target. Passing true moves the highlight to
        /// entry, and passing false removes the current one. A null entry leaves everything
        /// unchanged.
        /// </summary>
        private void SelectDropTarget(InvBrowserEntry entry, bool bAllowDrop)
        {
            if (entry == null)
            {
                return;
            }
            if (bAllowDrop)
            {
                if(_DropTargetEntry == entry)
                {
                    return;
                }
                DeselectItem(_DropTargetEntry);
                _DropTargetEntry = entry;
                SelectItem(_DropTargetEntry);
            }
            else
            {
                if(_DropTargetEntry != null)
                {
                    DeselectItem(_DropTargetEntry);
                    _DropTargetEntry = null;
                }
            }
        }
        private void _DoExpandItemHandling(Point pt)
        {
            if (_MouseHoverControl.HoverExpires(pt))
            {
                // Expands the entry under the pointer only after it has hovered on the same point
                // for HOVER_TICKS.
                _ExpandEntryAt(pt);
            }
        }
        private void _ExpandEntryAt(Point pt)
        {
            InvBrowserEntry selectedEntry = HitTest(pt);
            if(selectedEntry == null)
            {
                return;
            }
            // Already expanded or non-expandable entries are left alone.
            if (selectedEntry.IsExpanded || !selectedEntry.IsExpandable)
            {
                return;
            }
            selectedEntry.IsExpanded = true;
        }
        /// <summary>
        /// Returns false only when nothing is under pt. BEFORE and INTO_AS_FIRST_CHILD keep the hit
        /// entry. Other types are rewritten as BEFORE the next sibling, or of the nearest ancestor
        /// that has one. For example, after the last child C of B, where B is followed by D, this
        /// gives before D. With no such sibling anywhere up the chain, the original type and entry
        /// are returned.
        /// </summary>
        private bool _GetInsertMark(Point pt, ref BrowserDropType dropType, out InvBrowserEntry entry)
        {
            entry = null;
            entry = HitTest(pt);
            if (entry == null)
            {
                return false;
            }
            if (dropType == BrowserDropType.DROPEFFECT_BEFORE ||
                dropType == BrowserDropType.DROPEFFECT_INTO_AS_FIRST_CHILD)
            {
                return true;
            }
            InvBrowserEntry nextSibling = entry.NextSibling;
            if(nextSibling!=null)
            {
                dropType = BrowserDropType.DROPEFFECT_BEFORE;
                entry = nextSibling;
                return true;
            }
            else
            {
                InvBrowserEntry parent = entry;
                while ((parent = parent.Parent) != null)
                {
                    nextSibling = parent.NextSibling;
                    if (nextSibling != null)
                    {
                        dropType = BrowserDropType.DROPEFFECT_BEFORE;
                        entry = nextSibling;
                        return true;
                    }
                }
            }
            return true;
        }

        public void SetInsertMark(InvBrowserEntry entry, bool bAfter)
        {
            // Repeating the same mark does no UI work, which matters because drag-over fires
            // continuously.
            if(entry == _InsertMarkEntry && 
                bAfter == _InsertMarkAfterEntry)
            {
                return;
            }
            // The old mark is cleared before the new one is set, so at most one mark shows;
            // passing null simply removes it.
            if(_InsertMarkEntry!=null)
            {
                UI.ClearInsertMark();
            }
            _InsertMarkEntry = entry;
            _InsertMarkAfterEntry = bAfter;
            if(_InsertMarkEntry!=null)
            {
                UI.SetInsertMark(_InsertMarkEntry, _InsertMarkAfterEntry);
            }
        }
        /// <summary>
        /// Called by CAD side to notify that an icon has been batch refreshed.
        /// </summary>
        /// <param name="nIconIndex"></param>
        public static void OnIconRefreshed(ushort nIconIndex, bool bIsStateIcon)
        {
            // Broadcasts to every registered browser, and from there to every entry in its map;
            // RootEntry itself is not in the map.
            foreach (var pair in _Browsers)
            {
                pair.Value._NotifyEntriesOnIconRefresh(nIconIndex, bIsStateIcon);
            }
        }

        private void _NotifyEntriesOnIconRefresh(ushort nIconIndex, bool bIsStateIcon)
        {
            foreach (var pair in _Entries)
            {
                pair.Value.OnIconRefreshed(nIconIndex, bIsStateIcon);
            }
        }
        private string _EditingLabelInitialText;
        private SearchStatus _SearchState;
        private GCHandle _Handle;
        /// <summary>
        /// Entries keyed by their Handle, filled by CreateEntry and emptied by DestroyEntry or
        /// DeleteAll.
        /// </summary>
        private Dictionary<ulong, InvBrowserEntry> _Entries = new Dictionary<ulong, InvBrowserEntry>();
        /// <summary>
        /// Must stay in step with each entry's IsSelected; SelectItem, DeselectItem, SetSelections
        /// and ClearSelections update both sides together.
        /// </summary>
        private List<InvBrowserEntry> _SelectedEntries = new List<InvBrowserEntry>();
        private List<InvBrowserEntry> _PreselectionItems = new List<InvBrowserEntry>();
        private InvBrowserEntry _ItemEditingLabel;
        /// <summary>
        /// Entry currently highlighted as an into-drop target; it is also part of _SelectedEntries
        /// while highlighted.
        /// </summary>
        private InvBrowserEntry _DropTargetEntry;
        private InvBrowserEntry _InsertMarkEntry;
        private MouseHoverControl _MouseHoverControl = new MouseHoverControl();
        /// <summary>
        /// Compared together with _InsertMarkEntry in SetInsertMark to skip redundant UI updates.
        /// </summary>
        private bool _InsertMarkAfterEntry = true;
        /// <summary>
        /// Pending dispatcher refresh; non-null means IsFrozen.
        /// </summary>
        private DispatcherOperation _ThawUpdateOperation;
        private InvBrowserEntry _LastIndexedNode;
        /// <summary>
        /// Index of _LastIndexedNode for the indexer cache; only meaningful while that node is
        /// non-null.
        /// </summary>
        private int _LastIndexedIndex;
    }
}
