/*
 * Extends the DevExpress memo editor so its scrollbars appear only when the content overflows the
 * control. EnableScrollbar(bool) picks a no-wrap or a word-wrap measuring routine. It hooks that
 * routine to TextChanged and SizeChanged and runs it once. Each run is queued with BeginInvoke,
 * measures the content with its border, and sets Properties.ScrollBars. ApplyTheme separately sets
 * colours and inner padding from ThemeState.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI;

public class CommonMemoEdit : MemoEdit
{
    /// <summary>
    /// Each call subscribes another pair of handlers, so calling it twice makes every event measure
    /// twice. BeginInvoke needs the window handle, so call this only after the control's handle
    /// exists.
    /// </summary>
    public void EnableScrollbar(bool wordWrap)
    {
        if (wordWrap)
        {
            TextChanged += memoedit_EnableScrollbarWordwrap;
            SizeChanged += memoedit_EnableScrollbarWordwrap;
            EnableScrollbarWordwrap();
        }
        else
        {
            TextChanged += memoedit_EnableScrollbar;
            SizeChanged += memoedit_EnableScrollbar;
            EnableScrollbar();
        }
    }

    private void memoedit_EnableScrollbar(object sender, EventArgs e)
    {
        this.EnableScrollbar();
    }

    private void memoedit_EnableScrollbarWordwrap(object sender, EventArgs e)
    {
        this.EnableScrollbarWordwrap();
    }

    private void EnableScrollbar()
    {
        // The measuring is queued rather than run inline, so it sees the view info after the
        // pending text or size change has been processed.
        BeginInvoke((MethodInvoker)delegate ()
        {
            if (this.GetViewInfo() is MemoEditViewInfo memoEditViewInfo && memoEditViewInfo is IHeightAdaptable heightAdaptable)
            {
                using (Graphics graphics = this.CreateGraphics())
                {
                    using GraphicsCache graphicsCache = new(graphics);
                    // The height comes from the editor's own CalcHeight at the mask box width.
                    // Measuring the string with width 0 gives the unwrapped line width, and 6
                    // pixels are added as slack.
                    int num1 = heightAdaptable.CalcHeight(graphicsCache, memoEditViewInfo.MaskBoxRect.Width);
                    SizeF sizeF = graphics.MeasureString(this.Text, memoEditViewInfo.Appearance.Font, 0, memoEditViewInfo.Appearance.GetStringFormat());
                    int num2 = (int)sizeF.Width + 6;
                    ObjectInfoArgs objInfo = new(graphicsCache, new Rectangle(0, 0, num2, num1), ObjectState.Normal);
                    Rectangle rectangle = memoEditViewInfo.BorderPainter.CalcBoundsByClientRectangle(objInfo);
                    // Example: content bounds of 130x40 in a 100x60 control give Horizontal, and
                    // 90x80 in the same control gives Vertical.
                    this.Properties.ScrollBars = rectangle.Height <= this.Height ? (rectangle.Width <= this.Width ? ScrollBars.None : ScrollBars.Horizontal) : (rectangle.Width <= this.Width ? ScrollBars.Vertical : ScrollBars.Both);
                }
            }
        });
    }

    private void EnableScrollbarWordwrap()
    {
        BeginInvoke((MethodInvoker)delegate ()
        {
            if (this.GetViewInfo() is MemoEditViewInfo memoEditViewInfo && memoEditViewInfo is IHeightAdaptable heightAdaptable)
            {
                GraphicsCache graphicsCache = new(this.CreateGraphics());
                // With word wrap the content is as wide as the client area, so only the height can
                // overflow and only a vertical scrollbar is ever set.
                int height = heightAdaptable.CalcHeight(graphicsCache, memoEditViewInfo.MaskBoxRect.Width);
                ObjectInfoArgs objInfo = new()
                {
                    Bounds = new Rectangle(0, 0, memoEditViewInfo.ClientRect.Width, height)
                };
                Rectangle rectangle = memoEditViewInfo.BorderPainter.CalcBoundsByClientRectangle(objInfo);
                graphicsCache.Dispose();
                this.Properties.ScrollBars = rectangle.Height <= this.Height ? ScrollBars.None : ScrollBars.Vertical;
            }
        });
    }

    public void ApplyTheme()
    {
        BackColor = ThemeState.ControlBackgroundColor;

        // In the dark theme the border takes the background colour, so it blends in.
        Properties.Appearance.BorderColor = ThemeState.IsDarkTheme ? ThemeState.ControlBackgroundColor : ThemeState.EditBackgroundColor;

        Properties.MaskBoxPadding = new Padding(8, 8, 0, 0);
    }
}
