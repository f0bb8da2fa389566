using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Inventor.IPC;
using Microsoft.Win32;
using Autodesk.LorsaLio;

namespace DallaNo
{

    /// <summary>
    /// Base for the dialogs. Creates a resizeable dialog in which the size and position are saved and restored next time.
    /// Only one bounds is saved per class, so only one instance of the form supports restoring bounds.
    /// </summary>
    public class GBResizableForm : GBForm
    {
        #region DLL Imports

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetMonitorInfo(IntPtr hmonitor,
            [In, Out] MONITORINFOEX info);

        [DllImport("User32.dll", ExactSpelling = true)]
        private static extern IntPtr MonitorFromPoint(POINTSTRUCT pt, MonitorOptions flags);

        #endregion

        #region Normalized Bounds Property

        // due to the risk of recalling bounds from a monitor which is not connected, we need to verify it is inside
        // of monitor boundrary.

        protected virtual Rectangle GBBounds
        {
            // The empty rectangle means "nothing saved" to the base, so a subclass must override
            // these to keep bounds across instances.
            get { return new Rectangle(0, 0, 0, 0); }
            set { }
        }

        protected virtual FormWindowState GBWindowState
        {
            get { return new FormWindowState(); }
            set { }
        }


        /// <summary>
        /// Registry value name; the type's full name keeps each derived form's bounds apart.
        /// </summary>
        protected virtual string RegKey
        {
            get { return GetType().FullName; }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Bounds are saved again on dispose, so forms disposed without a closing event
                // still record their position.
                SaveFormBounds();
            }
            base.Dispose(disposing);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Raise the form closing event
            if (UiaCoreProviderApi.UiaClientsAreListening())
            {
                // The automation event is raised only when the owner is a GlobalBOM with a
                // provider; other owners skip it.
                var form1 = Owner as GlobalBOM;
                if (form1?.Provider != null)
                {
                    var eInfo = ElementInfoHelper.GetAutomationElementInfoFromPoint(Control.MousePosition.X, Control.MousePosition.Y, Handle);
                    ElementInfoHelper.RaiseCustomAutomationEvent(form1.Provider, UiResourcesId.CustomAutomationFormClosedEventId, null, eInfo);
                }
            }

            // Must run before the base closing, while the window still reports its real bounds and
            // state.
            SaveFormBounds();
            base.OnFormClosing(e);
        }

        // Save the current form bounds (size & position & state) to static data for the class 
        private void SaveFormBounds()
        {
            GBWindowState = WindowState;
            if (GBWindowState != FormWindowState.Normal)
            {
                // When maximized or minimized, DesktopBounds gives the current size, not the
                // normal one, so RestoreBounds is stored so the next open gets a usable normal
                // size.
                GBBounds = RestoreBounds;
            }
            else
            {
                GBBounds = DesktopBounds;
            }

            SaveBoundsToRegistry();
        }
        
        private void LoadFormBounds()
        {
            StartPosition = FormStartPosition.Manual;

            // Saved bounds may lie on a monitor that is no longer connected, so they are moved
            // onto a visible area first.
            GBBounds = Utility.EnsureRectVisible(GBBounds);
            DesktopBounds = GBBounds;

            if (GBWindowState != FormWindowState.Minimized)
            {
                // A minimized state is never restored; the form reopens as Normal so it is not
                // shown hidden.
                WindowState = GBWindowState;
            }
            else
            {
                WindowState = FormWindowState.Normal;
            }
        }

        //Get hive path for registry
        protected virtual string GetRegPath()
        {
            // Null turns off registry saving and restoring; subclasses return a subkey under the
            // current user hive.
            return null; 
        }
   
        private string GetRegistryPath()
        {
            string regPath = GetRegPath();
            if (regPath != null)
            {
                // Example: with "Foo\Bar" the path becomes "HKEY_CURRENT_USER\Foo\Bar\Dialog".
                regPath = Registry.CurrentUser.Name + @"\" + regPath + @"\Dialog";
            }
            return regPath;
        }

        #region RECT

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        #endregion


        #region POINTSTRUCT

        private struct POINTSTRUCT
        {
            public int x;
            public int y;

            public POINTSTRUCT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        #endregion

        #region MonitorOptions

        private enum MonitorOptions : uint
        {
            MONITOR_DEFAULTTONULL = 0x00000000,
            MONITOR_DEFAULTTOPRIMARY = 0x00000001,
            MONITOR_DEFAULTTONEAREST = 0x00000002,
        }

        #endregion

        #region MONITORINFOEX

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
        private class MONITORINFOEX
        {
            /// <summary>
            /// The Win32 API needs cbSize set to the size of the marshalled structure before the
            /// call.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof (MONITORINFOEX));
            public RECT rcMonitor = new RECT();
            public RECT rcWork = new RECT();
            public int dwFlags = 0;
            /// <summary>
            /// The device name is a fixed 32-char buffer, matching the native structure.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] public char[] szDevice = new char[32];
        }

        #endregion


        #region Restore/Save Bounds

        /// <summary>
        /// Update the size and position of the form from the value stored in the registry.
        /// </summary>
        protected void RestoreBoundsFromRegistry()
        {
            string regPath = GetRegistryPath();
            if (regPath == null)
                return;

            try
            {
                // A missing value returns null, and the form keeps its designer bounds.
                var boundString = Registry.GetValue(regPath, RegKey, null) as string;
                if (boundString == null)
                    return;

                int[] bounds = new int[4];
                // Needs exactly four integer fields "x,y,width,height"; any malformed entry leaves
                // the bounds untouched.
                var boundsText = boundString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (boundsText.Length != 4)
                    return;

                for (int i = 0; i < 4; i++)
                {
                    if (!Int32.TryParse(boundsText[i], out bounds[i]))
                        return;
                }

                Rectangle r = new Rectangle(bounds[0], bounds[1], bounds[2], bounds[3]);
                // A zero or negative size is rejected so a corrupt value never shrinks the form to
                // nothing.
                if (r.IsEmpty || r.Width <= 0 || r.Height <= 0)
                    return;

                GBBounds = r;
            }
            catch { } // just ignore any exception, use the default bounds of the form.
        }

        /// <summary>
        /// Saves a string containing the bounds to the registry.
        /// </summary>
        protected void SaveBoundsToRegistry()
        {
            // Empty bounds mean nothing was recorded, so no registry value is written.
            if (GBBounds.IsEmpty)
                return;

            try
            {
                string regPath = GetRegistryPath();
                if (regPath == null)
                    return;

                // We save the bounds in this format: "x,y,width,height"
                string vBounds = $"{GBBounds.Left},{GBBounds.Top},{GBBounds.Width},{GBBounds.Height}";
                
                Registry.SetValue(regPath, RegKey, vBounds, RegistryValueKind.String);
            }
            catch { } // just ignore any exception
        }
        #endregion

        //set the actual scale factor we use in width and height
        protected double _xScaleFactor = 1.0;
        protected double _yScaleFactor = 1.0;

        // for font size which does not follow the defaults 8.25 at 100% to set UI font and height/width ratio.
        // it replace :
        // AutoScaleMode = AutoScaleMode.Font; at WndForm InitializeComponent
        // PerformAutoScale();                 at WndFrom InitializeComponent end
        //
        // with :
        // AutoScaleMode = AutoScaleMode.Font; at WndForm InitializeComponent
        // PerformAutoScale();                 at WndFrom InitializeComponent end
        // SetUIScaleFactor(double dXScale, double dYScale);  // update panel height/width

        //set UI font
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible == true)
            {
                // avoid the font size scailing by scaling to 8.0 at 96DPI
                Font before = Font;
                // Scaling is run against a fixed 8pt font, so the designer layout scales by DPI
                // alone, not by the form's font; the original font is put back after.
                Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point);
                AutoScaleMode = AutoScaleMode.Font;
                PerformAutoScale();
                // Auto scaling is switched off again so later font changes do not resize the form
                // a second time.
                AutoScaleMode = AutoScaleMode.None;
                Font = before;
               
                // this section is to restore the form size and location.
                //
                if (GBBounds.IsEmpty)
                {
                    RestoreBoundsFromRegistry();
                }
                if (!GBBounds.IsEmpty)
                {
                    LoadFormBounds();
                }
            }

            base.OnVisibleChanged(e);
        }

        protected void _SetUIScaleFactor(double dXScale, double dYScale)
        {
            _xScaleFactor = dXScale;
            _yScaleFactor = dYScale;
        }

        protected void _AutomaticallyScaleupImages(ImageList target, System.ComponentModel.ComponentResourceManager resources, string resourceName)
        {
            // Example: with a 1.5 scale factor, 16px images are sized at 24x24; the target's size
            // must be set before any image is added.
            target.ImageSize = new Size((int)(16.0f * _xScaleFactor), (int)(16.0f * _yScaleFactor));
            ImageList imageListLowResRef16 = new ImageList();
            // The source list only carries the stored images from resources; the images are copied
            // into target, where they take its scaled size.
            imageListLowResRef16.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject(resourceName));
            foreach (Image img in imageListLowResRef16.Images)
            {
                 target.Images.Add(img);
            }
        }

        protected double UIScaleFactoryX { get { return _xScaleFactor; } }
        protected double UIScaleFactoryY { get { return _yScaleFactor; } }

    }

}
