/*
 * Wraps a toolbar tray source in a tray control and keeps the host informed of the size the
 * toolbar needs. The manager calls DoUpdateUI on idle. When the source reports a change, the tray
 * is measured at its natural width and the result is passed to the toolbar terminal.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.Windows;

using Autodesk.Inventor.Util;


namespace Autodesk.Inventor.InvAIRLookContent
{
    class InvToolbar
    {
        public const string STATUS_TOOLBAR_NAME = "StatusToolbar";

        #region constructors

        InvToolbarTraySource mToolbarSource;
        ToolBarTrayControl mToolbarTrayControl;
        /// <summary>
        /// Protected, so instances are made through subclasses.
        /// </summary>
        protected InvToolbar(String name, bool bIsInvCmd)
        {
            Name = name;
            mToolbarSource = new InvToolbarTraySource(bIsInvCmd);
            mToolbarTrayControl = new ToolBarTrayControl() { Source = mToolbarSource };
        }

        #endregion

        #region virtuals

        public virtual void Setup() { }
        #endregion

        #region callbacks

        public void DoUpdateUI(UpdateUIHelper helper)
        {
            if (mToolbarSource == null)
                return;

            if (mToolbarSource.DoUpdateUI(helper) == false)
                return;

            _UpdateToolbarSize();
        }

        /// <summary>
        /// Measures the unconstrained size: the width is set to NaN (auto), layout is forced,
        /// DesiredSize is read and the old width is restored, so only the reported size changes.
        /// Any exception during this is dropped and no size is reported.
        /// </summary>
        void _UpdateToolbarSize()
        {
            try
            {
                double w = mToolbarTrayControl.Width;
                mToolbarTrayControl.Width = Double.NaN;
                mToolbarTrayControl.UpdateLayout();
                Size s = mToolbarTrayControl.DesiredSize;
                mToolbarTrayControl.Width = w;
                ContentUtil.ToolbarTerm.SetToolbarExpectedSize(this, s);
            }
            catch { }
        }

        #endregion

        #region miscelaneous stuffs

        public String Name { get; private set; }
        public String ToolbarSourceKey
        {
            get
            {
                return mToolbarSource.ToolbarSourceKey;
            }
            set
            {
                mToolbarSource.ToolbarSourceKey = value;
            }
        }

        public ToolBarTrayControl UI { get { return mToolbarTrayControl; } }

        public void SetBackgroundColor(Color color)
        {
            mToolbarSource.SetBackgroundColor(color);
        }

        /// <summary>
        /// With no toolbars the size is 0 by 24; otherwise it is the first toolbar's current width
        /// and height, and any others are ignored.
        /// </summary>
        public Size ExpectedSize
        {
            get
            {
                //Default size when the tray has no toolbar
                Size size = new Size(0.0, 24.0);

                if (mToolbarSource.Items.Count > 0)
                {
                    size.Width = mToolbarSource.Items[0].CurrentWidth;
                    size.Height = mToolbarSource.Items[0].Height;
                }

                return size;
            }
        }

        public double Width
        {
            get { return mToolbarTrayControl.Width; }
            set { mToolbarTrayControl.Width = value; }
        }
        #endregion
    }
}
