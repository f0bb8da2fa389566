/*
 * Shows four icon editors in a table, one for each pairing of dark or light theme with a 16 or 32
 * pixel icon, and makes them act as one control. The constructor gives each child its theme, size,
 * label and default image loader. It then collects the children in an array so that the
 * TargetItemFilename and IconChangeNotify setters pass each value to all four. When the control
 * becomes visible, EnsureSameWidth widens the narrower children through ExtraColumnWidth so that
 * their labels and last fields line up.
 */
using DevExpress.XtraEditors;
using iLogic.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace iLogic.Controls
{
    public class FourIconControl : XtraUserControl
    {
        /// <summary>
        /// Fixed order: dark small, dark large, light small, light large, matching table rows 0 to
        /// 3. Every broadcast and width loop walks this array.
        /// </summary>
        private readonly SingleIconControl[] _singleIconControls;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private SingleIconControl singleIconDarkSmall;
        private SingleIconControl singleIconDarkLarge;
        private SingleIconControl singleIconLightSmall;
        private SingleIconControl singleIconLightLarge;

        public FourIconControl()
        {
            InitializeComponent();

            singleIconDarkSmall.IsDarkTheme = true;
            singleIconDarkSmall.IconPictureSize = 16;
            singleIconDarkSmall.LabelText = iLogic.My.Resources.StringsA1.IconDarkThemeSmall;
            singleIconDarkSmall.DefaultImageLoader = () => Resources.DarkImages.addRule__Dark_BG_;

            singleIconDarkLarge.IsDarkTheme = true;
            singleIconDarkLarge.IconPictureSize = 32;
            singleIconDarkLarge.LabelText = iLogic.My.Resources.StringsA1.IconDarkThemeLarge;
            singleIconDarkLarge.DefaultImageLoader = () => Resources.DarkImages.addRule_32__Dark_BG_;

            singleIconLightSmall.IsDarkTheme = false;
            singleIconLightSmall.IconPictureSize = 16;
            singleIconLightSmall.LabelText = iLogic.My.Resources.StringsA1.IconLightThemeSmall;
            singleIconLightSmall.DefaultImageLoader = () => Resources.LightImages.addRule__Light_BG_;

            singleIconLightLarge.IsDarkTheme = false;
            singleIconLightLarge.IconPictureSize = 32;
            singleIconLightLarge.LabelText = iLogic.My.Resources.StringsA1.IconLightThemeLarge;
            singleIconLightLarge.DefaultImageLoader = () => Resources.LightImages.addRule_32__Light_BG_;

            // Built after InitializeComponent, so every field here is already created.
            _singleIconControls = [
                singleIconDarkSmall,
                singleIconDarkLarge,
                singleIconLightSmall,
                singleIconLightLarge,
            ];
            // Must run after the array is built, because the setter loops over it.
            TargetItemFilename = string.Empty;
        }

        /// <summary>
        /// The getter reads only the first child, and the setter keeps all four children equal.
        /// </summary>
        public string TargetItemFilename
        {
            get => singleIconDarkSmall.TargetItemFilename;
            set
            {
                foreach (var singleIconControl in _singleIconControls)
                {
                    singleIconControl.TargetItemFilename = value;
                }
            }
        }

        public Action IconChangeNotify
        {
            get => singleIconDarkSmall.IconChangeNotify;
            set
            {
                foreach (var singleIconControl in _singleIconControls)
                {
                    singleIconControl.IconChangeNotify = value;
                }
            }
        }

        
        /// <summary>
        /// Widths are only aligned while the control is shown, so hiding or disposing skips the
        /// work.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible || Disposing)
            {
                return;
            }
            EnsureSameWidth();
        }

        /// <summary>
        /// First pass finds the widest label, keeping the earliest child on ties because of the
        /// strict comparison. Second pass pads the others: label widths 60, 80, 70, 80 give max 80
        /// and add 20, 0, 10 and 0 to ExtraColumnWidth. Third pass then lines up each child's last
        /// control with the widest child's last control.
        /// </summary>
        public void EnsureSameWidth()
        {
            var maxWidth = 0;
            // Stays null when no label is wider than 0, which skips the third pass.
            SingleIconControl? widestCtrl = null;
            foreach (var singleIconControl in _singleIconControls)
            {
                if (singleIconControl.LabelWidth > maxWidth)
                {
                    maxWidth = singleIconControl.LabelWidth;
                    widestCtrl = singleIconControl;
                }
            }
            foreach (var singleIconControl in _singleIconControls)
            {
                if (singleIconControl.LabelWidth >= maxWidth)
                {
                    continue;
                }
                var diff = maxWidth - singleIconControl.LabelWidth;
                singleIconControl.ExtraColumnWidth += diff;
            }
            // Example: widestX 150 and this child at 140 give diff 10, so ExtraColumnWidth 5
            // becomes 15. A child at 160 with ExtraColumnWidth 5 gives -5, which is not positive,
            // so that child is left unchanged.
            if (widestCtrl is not null)
            {
                var widestX = widestCtrl.LastControlLocationX;
                foreach (var singleIconControl in _singleIconControls)
                {
                    var thisLastFieldX = singleIconControl.LastControlLocationX;
                    var diff = widestX - thisLastFieldX;
                    if (diff == 0)
                    {
                        continue;
                    }
                    var diffColWidth = singleIconControl.ExtraColumnWidth + diff;
                    if (diffColWidth > 0)
                    {
                        singleIconControl.ExtraColumnWidth = diffColWidth;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The constructor later overrides the placeholder theme, size, label and loader values set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FourIconControl));
            tableLayoutPanel1 = new TableLayoutPanel();
            singleIconDarkSmall = new SingleIconControl();
            singleIconDarkLarge = new SingleIconControl();
            singleIconLightSmall = new SingleIconControl();
            singleIconLightLarge = new SingleIconControl();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(singleIconDarkSmall, 0, 0);
            tableLayoutPanel1.Controls.Add(singleIconDarkLarge, 0, 1);
            tableLayoutPanel1.Controls.Add(singleIconLightSmall, 0, 2);
            tableLayoutPanel1.Controls.Add(singleIconLightLarge, 0, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // singleIconDarkSmall
            // 
            resources.ApplyResources(singleIconDarkSmall, "singleIconDarkSmall");
            singleIconDarkSmall.DefaultImageLoader = null;
            singleIconDarkSmall.IconPictureSize = 32;
            singleIconDarkSmall.IsDarkTheme = false;
            singleIconDarkSmall.LabelText = "labelControl1";
            singleIconDarkSmall.Name = "singleIconDarkSmall";
            singleIconDarkSmall.TargetItemFilename = "";
            // 
            // singleIconDarkLarge
            // 
            resources.ApplyResources(singleIconDarkLarge, "singleIconDarkLarge");
            singleIconDarkLarge.DefaultImageLoader = null;
            singleIconDarkLarge.IconPictureSize = 32;
            singleIconDarkLarge.IsDarkTheme = false;
            singleIconDarkLarge.LabelText = "labelControl1";
            singleIconDarkLarge.Name = "singleIconDarkLarge";
            singleIconDarkLarge.TargetItemFilename = "";
            // 
            // singleIconLightSmall
            // 
            resources.ApplyResources(singleIconLightSmall, "singleIconLightSmall");
            singleIconLightSmall.DefaultImageLoader = null;
            singleIconLightSmall.IconPictureSize = 32;
            singleIconLightSmall.IsDarkTheme = false;
            singleIconLightSmall.LabelText = "labelControl1";
            singleIconLightSmall.Name = "singleIconLightSmall";
            singleIconLightSmall.TargetItemFilename = "";
            // 
            // singleIconLightLarge
            // 
            resources.ApplyResources(singleIconLightLarge, "singleIconLightLarge");
            singleIconLightLarge.DefaultImageLoader = null;
            singleIconLightLarge.IconPictureSize = 32;
            singleIconLightLarge.IsDarkTheme = false;
            singleIconLightLarge.LabelText = "labelControl1";
            singleIconLightLarge.Name = "singleIconLightLarge";
            singleIconLightLarge.TargetItemFilename = "";
            // 
            // FourIconControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            Controls.Add(tableLayoutPanel1);
            Name = "FourIconControl";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
