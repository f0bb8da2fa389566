/*
 * Shows one icon for an item file, such as a rule, and lets the user replace it with an image
 * file. Setting TargetItemFilename loads the current icon through ButtonIconLoader for the chosen
 * theme and size, or falls back to DefaultImageLoader. Clicking the folder button or
 * double-clicking the picture opens a file dialog. The picked image is then saved as a PNG next to
 * the item file, under the name built by TargetIconFilename. The preview is updated only after
 * that save succeeds, and IconChangeNotify is called after it. IsDarkTheme and IconPictureSize
 * feed both the load and the save name, so they should be set before TargetItemFilename.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.CommonUI.Resources;

using iLogic.CustomButtonDefinition;
using iLogic.My.Resources;


namespace iLogic.Controls;
/// <summary>
/// UserControl to Display a single icon with editing option;
/// </summary>
public partial class SingleIconControl : XtraUserControl
{
    /// <summary>
    /// Background colours for the picture: light grey for a light theme and dark slate for a dark
    /// theme. They are used both for the picture's back colour and for the cell painting below.
    /// </summary>
    static readonly Color LightBackgroundColor = Color.FromArgb(245, 245, 245);
    static readonly Color DarkBackgroundColor = Color.FromArgb(59, 68, 83);

    bool _isDarkTheme;
    int _iconPictureSize;
		
    string _targetItemFilename; // the filename of the item that owns the icon, could be UI or RulePdf etc.

    public SingleIconControl()
    {
        // The folder button's image follows the application theme, not the item-specific
        // IsDarkTheme.
        InitializeComponent();
        // Init Theme-dependent controls
        openFileButton.ImageOptions.SvgImage = ThemeState.IsDarkTheme ? CommonDarkImages.INV_Folder_Active_16x16_Dark : CommonLightImages.INV_Folder_Active_16x16_Light;
        openFileButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
        
        _targetItemFilename = string.Empty;
        // Assigning an empty name through the setter loads no icon, so the picture stays blank
        // until a real filename arrives.
        TargetItemFilename = string.Empty;
    }

    /// <summary>
    /// always set to a default small image for RulePdf and a default large for Rule.
    /// Different from ApprenticeServerSideIcon
    /// </summary>
    public Func<Image> DefaultImageLoader { get; set; }

    /// <summary>
    /// Called after a new icon has been saved and shown; it may be left null.
    /// </summary>
    public Action IconChangeNotify { get; set; }

    /// <summary>
    /// If the item has an own theme, this should be set; otherwise it's Autodesk.iLogic.CommonUI.UI.ThemeState.IsDarkTheme;
    /// </summary>
    public bool IsDarkTheme
    {
        get => _isDarkTheme;
        // Only the picture background changes here. An icon already loaded is not reloaded for the
        // new theme.
        set
        {
            _isDarkTheme = value;
            pictureEdit1.Properties.Appearance.BackColor = _isDarkTheme ? DarkBackgroundColor : LightBackgroundColor;
        }
    }

    public string LabelText
    {
        get => labelControl1.Text;
        set => labelControl1.Text = value;
    }

    /// <summary>
    /// The actual width of the control
    /// </summary>
    public int LabelWidth => labelControl1.Width;

    /// <summary>
    /// The last column width;
    /// </summary>
    public float ExtraColumnWidth
    {
        // Column index 2 is the column between the label (column 1) and the open-file button
        // (column 3).
        get => tableLayoutPanel1.ColumnStyles[2].Width;
        set => tableLayoutPanel1.ColumnStyles[2].Width = value;
    }

    public int LastControlLocationX => openFileButton.Location.X;

    /// <summary>
    /// 16 or 32;
    /// </summary>
    public int IconPictureSize
    {
        get => _iconPictureSize;
        set
        {
            // Values other than 16 or 32 are ignored and leave the previous size in place.
            switch (value)
            {
                case 16:
                case 32:
                    _iconPictureSize = value;
                    pictureEdit1.Width = value;
                    pictureEdit1.Height = value;
                    // Adds 8 pixels of margin on every side, so a 16-pixel picture spans 8 + 16 +
                    // 8 = 32 pixels like a large one. Each assignment of 16 adds another 8 on top
                    // of the current margin.
                    if (value == 16)
                    {
                        // center the pictureEdit
                        var originalMargin = pictureEdit1.Margin;
                        pictureEdit1.Margin = new Padding(
                            originalMargin.Left + 8,
                            originalMargin.Top + 8,
                            originalMargin.Right + 8,
                            originalMargin.Bottom + 8);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Whether the IconPictureSize is 32
    /// </summary>
    public bool IsLargeIcon => IconPictureSize == 32;

    /// <summary>
    /// the filename of the item that owens this icon;
    /// </summary>
    public string TargetItemFilename
    {
        get => _targetItemFilename;
        set
        {
            // Only a non-empty name triggers loading, so clearing the name leaves the previous
            // image shown.
            _targetItemFilename = value;
            if (!string.IsNullOrEmpty(value))
            {
                // load the icon
                InitialSetPictureIcon();
            }
        }
    }

    /// <summary>
    /// If the Apprentice Server is loaded external icon file, return this;
    /// </summary>
    public string TargetIconFilename
    {
        get
        {
            // An empty item name, or a name with no directory part, gives an empty result.
            if (string.IsNullOrEmpty(TargetItemFilename)) return string.Empty;

            var folderName = Path.GetDirectoryName(TargetItemFilename);
            if (string.IsNullOrEmpty(folderName))
            {
                return string.Empty;
            }
            
            string fileSuffix = ButtonIconLoader.GetSuffix(IsDarkTheme, IsLargeIcon);

            // Example: for an item "dir\Rule.vb" the result is "dir\Rule" followed by the
            // theme-and-size suffix and then ".png".
            var ret = Path.Combine(folderName, Path.GetFileNameWithoutExtension(TargetItemFilename)) + fileSuffix + ".png";
            return ret;
        }
    }

    /// <summary>
    /// show the select file dialog;
    /// </summary>
    private void openFileButton_Click(object sender, EventArgs e)
    {
        ShowFileDialog();
    }

    private void pictureEdit1_DoubleClick(object sender, EventArgs e)
    {
        ShowFileDialog();
    }

    private void ShowFileDialog()
    {
        using (var openFileDialog = new OpenFileDialog())
        {
            openFileDialog.Title = Titles.SelectIconFile;
            openFileDialog.Filter = StringsA1.IconFilesFilter;
            openFileDialog.FilterIndex = 1;
            // A cancelled dialog, or a chosen name shorter than four characters, ends the method
            // with nothing changed.
            if (openFileDialog.ShowDialog(this) != DialogResult.OK ||
                openFileDialog.FileName.Length < 4)
            {
                return;
            }

            string sourceFilename = openFileDialog.FileName;
            try
            {
                // The image is loaded at the current IconPictureSize. A null result leaves
                // everything unchanged.
                var image = ButtonIconLoader.GetImageByFullName(sourceFilename, IconPictureSize);
                if (image is not null)
                {
                    try
                    {
                        SaveImage(image, sourceFilename);
                    }
                    catch (Exception ex)
                    {
                        // On a save failure the new image is disposed and the preview keeps the
                        // old icon. The message names the target path that could not be written.
                        image.Dispose();
                        MessageUtil.ShowErrorMessage(string.Format(ExceptionMsgs.CannotSaveIconFile, TargetIconFilename) + Environment.NewLine + ex.Message, StringsA1.Error);
                        return;
                    }

                    pictureEdit1.Image = image;
                    if (IconChangeNotify is not null)
                    {
                        IconChangeNotify();
                    }
                }
            }
            catch
            {
            }
        }
    }
    
    private void InitialSetPictureIcon()
    {
        // The theme and size flags decide which icon variant is loaded, so they must be set before
        // this runs.
        var image = ButtonIconLoader.GetOneSizeImage(TargetItemFilename, IsDarkTheme, IsLargeIcon);
				
        if (image is not null)
        {
            pictureEdit1.Image = image;
        }
        else if (DefaultImageLoader is not null)
        {
            pictureEdit1.Image = DefaultImageLoader();
        }
    }

    /// <summary>
    /// A PNG source is copied byte for byte, so its original file is stored. Any other format is
    /// written from the already loaded image in PNG form. The copy is skipped when source and
    /// target are the same path, ignoring case, because File.Copy cannot copy a file onto itself.
    /// </summary>
    private void SaveImage(Image image, string sourceFilename)
    {
        var target = TargetIconFilename;
        var ext = Path.GetExtension(sourceFilename);
        // if the source is a PNG, just copy it to the rule folder;
        if (ext is not null && ext.ToLower() == ".png")
        {
            if (!string.Equals(sourceFilename, target, StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(sourceFilename, target, true);
            }
        }
        else
        {
            image.Save(target, System.Drawing.Imaging.ImageFormat.Png);
        }
    }

    private void tableLayoutPanel1_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
    {
        // Runs only for the picture column when the item's theme differs from the application
        // theme. The brush then matches the item's own theme; for example, in a dark application
        // with a light item, the cell is filled with the light grey.
        if (e.Column == 0 && IsDarkTheme != ThemeState.IsDarkTheme)
        {
            using SolidBrush brush = new SolidBrush(ThemeState.IsDarkTheme ? LightBackgroundColor : DarkBackgroundColor);
            e.Graphics.FillRectangle(brush, e.CellBounds);
        }
    }
}
