using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    /// <summary>
    /// The config for panel layout
    /// The golden ratio, is a ratio between two numbers, which is also equal to the ratio of their sum 
    /// to the larger of the two quantities; in formation, two quantities are in golden ratio if 
    /// their ratio is the same as the ratio of their sum to the larger of the two quantities.
    /// </summary>
    public class UIMBreadCrumbPanel : Panel
    {
        #region Calculated by panel

        /// <summary>
        /// Golden ratio, about 1.618; the active crumb is given this much more room than the
        /// others.
        /// </summary>
        private static readonly Double _GoldenRatio = (1.0 + Math.Sqrt(5)) / 2;

        /// <summary>
        /// The guessed minimum width for each item
        /// </summary>
        private const Double _MinimumWidth = 64.0;

        /// <summary>
        /// Floor for the active crumb, 64 x 1.618 ≈ 103.6 pixels.
        /// </summary>
        private static readonly Double _SelectedMinimumWidth = _MinimumWidth * _GoldenRatio;

        /// <summary>
        /// item length > minumum
        ///     item.size = item length x ratioNormal
        ///     selected.size = selected length x ratioNormal x _GoldenRatio
        /// item.size > minimum
        ///     item.size = minimum
        ///     selected.size = selected length x ratioSelected
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // The size for this panel
            Size panelDesiredSize = new Size();

            // The "UIMBreadCrumbItem" collection
            UIElementCollection children = InternalChildren;

            // The selected item index
            Int32 selectedIndex = -1;

            // The requirements for children, in unlimited space
            List<Size> reqirments = new List<Size>();

            // Children are measured with unlimited width so each reports its full natural width as
            // the baseline for scaling.
            Size childConstraint = constraint;
            childConstraint.Width = Double.PositiveInfinity;

            for (Int32 i = 0, l = children.Count; i < l; i++)
            {
                UIElement child = children[i];
                if (null == child) { continue; }

                // We do not re-measure childs, so they can desire any size they want
                child.Measure(childConstraint);
                Size childDesiredSize = child.DesiredSize;

                // Record the requirement
                reqirments.Add(childDesiredSize);

                // Analyze the selected node
                FrameworkElement childViewModel = child as FrameworkElement;

                if (null != childViewModel)
                {
                    UIMBreadCrumbItem isActive = childViewModel.DataContext as UIMBreadCrumbItem;
                    if (null != isActive && isActive.IsActive)
                    {
                        selectedIndex = i;
                    }
                }

                // Accumulate the children constraint
                panelDesiredSize.Width += childDesiredSize.Width;
                panelDesiredSize.Height = Math.Max(panelDesiredSize.Height, childDesiredSize.Height);
            }

            // We have unlimited space, so now we return the desired size we have measured.
            if (panelDesiredSize.Width < constraint.Width) { return panelDesiredSize; }

            // Boolean flags for not wide enough node
            var tooNarrowFlags = new List<Boolean>(new Boolean[children.Count]);

            // Now we have to determine the constraint
            Double restWidth = constraint.Width;
            Double normalSizeTotalWidth = panelDesiredSize.Width;

            Double ratioNormal = 0.0, ratioSelected = 0.0;

            // Wipe the panel size
            panelDesiredSize = new Size();

            Boolean hasNarrow = false;

            // Each pass pins crumbs that would fall below their floor at that floor and takes them
            // out of the pool, which raises the ratio for the rest, so the loop repeats until a
            // pass pins nothing new.
            do
            {
                hasNarrow = false;

                // Calculate the new ratios
                if (-1 != selectedIndex)
                {
                    // This formula:
                    // width = (b - i0) x normalRatio + i0 x selectedRatio
                    // width = b x normalRatio - i0 x normalRatio + i0 x (normalRatio x goldenRatio)
                    // width = b x normalRatio + i0 x normalRatio x (goldenRatio - 1)
                    ratioNormal = restWidth / (normalSizeTotalWidth + (reqirments[selectedIndex].Width * (_GoldenRatio - 1.0)));
                    // Example: with 500 of room, natural widths totalling 800 and an active crumb
                    // of 200, ratioNormal = 500 / (800 + 200 x 0.618) ≈ 0.54 and ratioSelected ≈
                    // 0.88.
                    ratioSelected = ratioNormal * _GoldenRatio;

                    // The active crumb is never stretched past its natural width; once it would
                    // be, it keeps full size and the others share what is left.
                    if (ratioSelected > 1.0)
                    {
                        ratioNormal = (restWidth - reqirments[selectedIndex].Width) / (normalSizeTotalWidth - reqirments[selectedIndex].Width);
                        ratioSelected = 1.0;
                    }
                }
                else
                {
                    ratioNormal = restWidth / normalSizeTotalWidth;
                }

                for (Int32 i = 0, l = children.Count; i < l; i++)
                {
                    UIElement child = children[i];
                    // Crumbs already pinned on an earlier pass keep their floor size and are left
                    // out of the new ratios.
                    if (null == child || tooNarrowFlags[i]) { continue; }
                    Size requiresment = reqirments[i];

                    // It is not wide enough, change the constraint (set whole panel to narrow)
                    if (i == selectedIndex)
                    {
                        if (requiresment.Width * ratioSelected < _SelectedMinimumWidth)
                        {
                            tooNarrowFlags[i] = true;
                            requiresment.Width = _SelectedMinimumWidth;

                            // Once the active crumb is pinned, the following passes and the final
                            // measure treat every remaining crumb with the normal ratio.
                            selectedIndex = -1;
                        }
                    }
                    else if (requiresment.Width * ratioNormal < _MinimumWidth)
                    {
                        tooNarrowFlags[i] = true;
                        requiresment.Width = _MinimumWidth;
                    }

                    // For no-after node, so remove it from calculation
                    if (tooNarrowFlags[i])
                    {
                        hasNarrow = true;

                        // The pinned crumb is measured at its floor width, and its actual desired
                        // size is then taken off the remaining room.
                        child.Measure(requiresment);
                        requiresment = child.DesiredSize;

                        panelDesiredSize.Width += requiresment.Width;
                        panelDesiredSize.Height = Math.Max(panelDesiredSize.Height, requiresment.Height);

                        restWidth -= requiresment.Width;
                        // The natural width is removed from the pool, not the pinned width,
                        // because the ratios scale natural widths.
                        normalSizeTotalWidth -= reqirments[i].Width;
                    }
                }
            }
            while (hasNarrow);

            // The crumbs that were not pinned are measured at their natural width times the final
            // ratio.
            for (Int32 i = 0, l = children.Count; i < l; i++)
            {
                UIElement child = children[i];
                if (null == child || tooNarrowFlags[i]) { continue; }
                Size childDesiredSize = reqirments[i];

                childDesiredSize.Width *= (i != selectedIndex) ? ratioNormal : ratioSelected;
                child.Measure(childDesiredSize);

                // Accumulate the children constraint
                childDesiredSize = child.DesiredSize;
                panelDesiredSize.Width += childDesiredSize.Width;
                panelDesiredSize.Height = Math.Max(panelDesiredSize.Height, childDesiredSize.Height);
            }

            return panelDesiredSize;
        }

        /// <summary>
        /// Arrange children with spcace.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            UIElementCollection children = InternalChildren;
            Rect runRect = new Rect(arrangeSize);
            Double offset = 0.0;

            for (Int32 i = 0, l = children.Count; i < l; i++)
            {
                UIElement child = children[i];
                if (null == child) { continue; }

                // Each child starts where the previous one ended, so the crumbs sit side by side
                // from the left.
                runRect.X += offset;
                offset = child.DesiredSize.Width;
                runRect.Width = offset;

                // The child is given at least the panel height, so it is never arranged shorter
                // than the panel.
                runRect.Height = Math.Max(arrangeSize.Height, child.DesiredSize.Height);

                child.Arrange(runRect);
            }

            return arrangeSize;
        }

        #endregion
    }
}
