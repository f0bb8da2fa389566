/*
 * Lays out child elements in one horizontal row. Each pass picks a standard or a custom mode from
 * the arrangement set on the panel's DataContext. Standard mode measures every visible child
 * except the first at unbounded width. It then either gives the first child the remaining width
 * and right-aligns the rest, or packs all children left to right. Custom mode pairs visible
 * children with the DataContext's CustomWidths entries and gives each a desired, fixed or equal
 * share of the leftover width. Both modes put one theme-defined margin between neighbours and give
 * each child at least the row height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace Autodesk.UIModel
{
    internal class RowComposerPanel : Panel
    {
        /// <summary>
        /// Pairs a child with its width rule; UiElement stays null for a virtual entry, which
        /// reserves space in the row without holding an element.
        /// </summary>
        internal struct ChildInfo
        {
            public UIElement UiElement;
            public CustomWidthInfo WidthInfo;

        }
        /// <summary>
        /// True only when DataContext is a UIMRowComposer set to Custom; any other or missing
        /// DataContext selects standard layout.
        /// </summary>
        private bool IsCustomArrangement()
        {
            UIMRowComposer context = this.DataContext as UIMRowComposer;
            return context != null && context.Arrangement == UIMRowComposer.RowArrangement.Custom;
        }


        protected override Size MeasureOverride(Size availableSize)
        {
            if (IsCustomArrangement())
            {
                return MeasureOverrideCustom(availableSize);
            }
            return MeasureOverrideStandard(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (IsCustomArrangement())
            {
                return ArrangeOverrideCustom(finalSize);
            }
            return ArrangeOverrideStandard(finalSize);
        }

        /// <summary>
        /// Arrangement defaults to StretchFirstVisible, but a DataContext that is not a
        /// UIMRowComposer yields false here, so such a row packs left to right without stretching.
        /// </summary>
        bool StretchFirstVisible()
        {
            UIMRowComposer context = this.DataContext as UIMRowComposer;
            return context != null && context.Arrangement == UIMRowComposer.RowArrangement.StretchFirstVisible;
        }

        /// <summary>
        /// Skips null entries and children that are Hidden or Collapsed, so such children neither
        /// take width nor get a margin.
        /// </summary>
        IList<UIElement> GetVisibleChildren()
        {
            List<UIElement> ret = new List<UIElement>();
            foreach (UIElement child in this.InternalChildren)
            {
                if (child != null)
                {
                    if (child.Visibility == Visibility.Visible)
                    {
                        ret.Add(child);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The returned width is the sum of desired widths plus one margin per child after the
        /// first.
        /// </summary>
        private Size MeasureOverrideStandard(Size availableSize)
        {
            Size ret = new Size();
            IList<UIElement> visibleChildren = GetVisibleChildren();
            if (visibleChildren.Count == 0)
            {
                return ret;
            }

            Size measureSize = availableSize;
            // Width is left unbounded so each child reports its natural width, while the height
            // limit is kept.
            measureSize.Width = double.PositiveInfinity;

            // Force measure, otherwise in virtualizing mode
            // for xml menus all children would have
            // Width == 0, so Visibility of the last would get
            // Visible
            for (int ii = 1, nn = visibleChildren.Count; ii < nn; ii++)
            {
                UIElement elt = visibleChildren[ii];
                elt.Measure(measureSize);
                ret.Width += elt.DesiredSize.Width + _MarginInside;
                ret.Height = Math.Max(ret.Height, elt.DesiredSize.Height);
            }

            // With stretching on, the first child is measured last, against what the others leave.
            // Example: available width 300, margin 4, others desiring 50 and 30 total 88 so far,
            // so the first is offered 212. Without stretching it is also measured at unbounded
            // width.
            if (StretchFirstVisible())
            {
                measureSize.Width = Math.Max(0.0, availableSize.Width - ret.Width);
            }
            UIElement firstElement = visibleChildren[0];
            firstElement.Measure(measureSize);
            ret.Width += firstElement.DesiredSize.Width;
            ret.Height = Math.Max(ret.Height, firstElement.DesiredSize.Height);
            return ret;
        }

        /// <summary>
        /// Returns finalSize unchanged; child heights never shrink below the row height but may
        /// exceed it.
        /// </summary>
        private Size ArrangeOverrideStandard(Size finalSize)
        {
            IList<UIElement> visibleChildren = GetVisibleChildren();
            if (visibleChildren.Count == 0)
            {
                return finalSize;
            }
            Rect elementRect = new Rect(finalSize);
            if (StretchFirstVisible())
            {
                // Starting one margin past the right edge lets the loop subtract width plus margin
                // for each child, so the last child ends exactly at finalSize.Width.
                elementRect.X = elementRect.Width + _MarginInside;
                // Walks from the last child back to index 1. Example: width 300, margin 4,
                // children 1 and 2 desiring 50 and 30: child 2 lands at 270..300, child 1 at
                // 216..266.
                for (int ii = visibleChildren.Count - 1; ii > 0; ii--)
                {
                    UIElement elt = visibleChildren[ii];
                    double w = elt.DesiredSize.Width;
                    elementRect.X -= w + _MarginInside;
                    elementRect.Width = w;
                    elementRect.Height = Math.Max(finalSize.Height, elt.DesiredSize.Height);
                    elt.Arrange(elementRect);
                }
                UIElement firstElement = visibleChildren[0];
                // The first child fills from 0 up to one margin before the leftmost placed child,
                // 212 in the example above, clamped to 0 when the others overflow the row.
                elementRect.Width = Math.Max(0.0, elementRect.X - _MarginInside);
                elementRect.Height = Math.Max(finalSize.Height, firstElement.DesiredSize.Height);
                elementRect.X = 0.0;
                firstElement.Arrange(elementRect);
            }
            else
            {
                // Non-stretch mode places each child at its desired width from the left, so the
                // row can end short of or past finalSize.Width.
                foreach (UIElement child in visibleChildren)
                {
                    double w = child.DesiredSize.Width;
                    elementRect.Width = w;
                    elementRect.Height = Math.Max(finalSize.Height, child.DesiredSize.Height);
                    child.Arrange(elementRect);
                    elementRect.X += w + _MarginInside;
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Walks CustomWidths in order, consuming one child index per non-virtual entry. A virtual
        /// entry adds a placeholder without consuming a child. A hidden child still consumes its
        /// entry, which is then dropped. Non-virtual entries beyond the child count are ignored.
        /// Example: entries "-", "(20)", "*" with children A and B give A with "-", a 20-wide
        /// placeholder, then B with "*".
        /// </summary>
        IList<ChildInfo> GetCustomVisibleChildren()
        {
            List<ChildInfo> ret = new  List<ChildInfo>();
            UIMRowComposer context = this.DataContext as UIMRowComposer;
            var children = this.InternalChildren;
            int childrenCount = children.Count;
            int i = 0;
            foreach (CustomWidthInfo info in context.CustomWidths)
            {
                if (info.IsVirtual)
                {
                    // virtual, just add the entry
                    ret.Add(new ChildInfo() { WidthInfo=info});
                }
                else if (i < childrenCount)
                {
                    var child = children[i];
                    if (child != null && child.Visibility == Visibility.Visible)
                    {
                        ret.Add(new ChildInfo() { UiElement = child, WidthInfo=info});
                    }

                    ++i;
                }
            }

            // add non-defined ones
            for (; i < childrenCount; ++i)
            {
                var child = children[i];
                if (child != null && child.Visibility == Visibility.Visible)
                {
                    // Children without an entry get a default CustomWidthInfo, whose Type is
                    // OriginalWidth, so they keep their desired width.
                    ret.Add(new ChildInfo() { UiElement = child, WidthInfo = new CustomWidthInfo() });
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the sum of entry widths plus one margin between each pair of entries; virtual
        /// entries count toward both.
        /// </summary>
        private Size MeasureOverrideCustom(Size availableSize)
        {
            Size ret = new Size();
            IList<ChildInfo> visibleChildren = GetCustomVisibleChildren();
            if (visibleChildren.Count == 0)
            {
                return ret;
            }

            Size measureSize = availableSize;
            measureSize.Width = double.PositiveInfinity;

            // Force measure, otherwise in virtualizing mode
            // for xml menus all children would have
            // Width == 0, so Visibility of the last would get
            // Visible
            foreach (ChildInfo info in visibleChildren)
            {
                UIElement elt = info.UiElement;
                // Virtual placeholders have no element to measure and add only a CustomWidth
                // value; they do not affect the height.
                if (elt !=null) elt.Measure(measureSize);
                double cw = 0.0;
                switch (info.WidthInfo.Type)
                {
                    case CustomWidthInfo.WidthType.OriginalWidth:
                    // At measure time a Stretch child asks only for its desired width; its share
                    // of leftover space is decided in ArrangeOverrideCustom.
                    case CustomWidthInfo.WidthType.Stretch:
                        if (elt != null) cw = elt.DesiredSize.Width;
                        break;
                    case CustomWidthInfo.WidthType.CustomWidth:
                        cw = info.WidthInfo.CustomWidth;
                        break;
                }
                ret.Width += cw;
                if (elt != null) ret.Height = Math.Max(ret.Height, elt.DesiredSize.Height);
            }
            ret.Width += (visibleChildren.Count - 1) * _MarginInside;
            return ret;
        }
        private Size ArrangeOverrideCustom(Size finalSize)
        {
            IList<ChildInfo> visibleChildren = GetCustomVisibleChildren();
            if (visibleChildren.Count == 0)
            {
                return finalSize;
            }
            Rect elementRect = new Rect(finalSize);

            // first determin the stretch size
            int stretchChildrenCount = 0;

            // width = total width of row
            double width = finalSize.Width - (visibleChildren.Count - 1) * _MarginInside;
            // Subtracts fixed and desired widths from the width left after margins, counting
            // Stretch entries as it goes.
            foreach (ChildInfo info in visibleChildren)
            {
                switch (info.WidthInfo.Type)
                {
                    case CustomWidthInfo.WidthType.OriginalWidth:
                        if (info.UiElement != null) width -= info.UiElement.DesiredSize.Width;
                        break;
                    case CustomWidthInfo.WidthType.Stretch:
                        stretchChildrenCount++;
                        break;
                    case CustomWidthInfo.WidthType.CustomWidth:
                        width -= info.WidthInfo.CustomWidth;
                        break;
                }
            }
            // The leftover splits evenly among Stretch entries and becomes 0 when it is used up or
            // nothing stretches. Example: width 400, margin 4, entries 100, "*", "*": 400 - 8 -
            // 100 = 292, so each stretched child gets 146.
            double stretchWidth = (stretchChildrenCount == 0 || width <= 0) ? 0.0 : width / stretchChildrenCount;

            // arrange
            elementRect.X = 0;
            foreach (ChildInfo info in visibleChildren)
            {
                double w = 0;
                switch (info.WidthInfo.Type)
                {
                    case CustomWidthInfo.WidthType.OriginalWidth:
                        if (info.UiElement != null) w = info.UiElement.DesiredSize.Width;
                        break;
                    case CustomWidthInfo.WidthType.Stretch:
                        w = stretchWidth;
                        break;
                    case CustomWidthInfo.WidthType.CustomWidth:
                        w = info.WidthInfo.CustomWidth;
                        break;
                }
                elementRect.Width = w;
                if (info.UiElement != null)
                {
                    elementRect.Height = Math.Max(finalSize.Height, info.UiElement.DesiredSize.Height);
                    info.UiElement.Arrange(elementRect);
                }
                else
                {
                    // A placeholder is not arranged, but its width and margin still advance X,
                    // leaving a gap in the row.
                    elementRect.Height = finalSize.Height;
                }
                elementRect.X += w + _MarginInside;
            }

            return finalSize;
        }

        // Cached dimension used in the layout calculations
        private const String MARGININSIDE_KEY = "RowComposer.MarginInside";
        /// <summary>
        /// Read once when the type initializes and shared by every panel; the unboxing cast means
        /// the theme resource must hold a double.
        /// </summary>
        private static readonly double _MarginInside = (double)Module.ThemeResource[MARGININSIDE_KEY];

    }
}
