using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.CommonUI.Resources;

/// <summary>
/// Strongly-typed access to the images used with the dark theme.
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public class CommonDarkImages
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal CommonDarkImages()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager("Autodesk.iLogic.CommonUI.Resources.CommonDarkImages", typeof(CommonDarkImages).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
        get { return resourceCulture; }
        set { resourceCulture = value; }
    }

    public static Bitmap check
    {
        get { return (Bitmap)ResourceManager.GetObject("check", resourceCulture); }
    }

    public static Bitmap delete
    {
        get { return (Bitmap)ResourceManager.GetObject("delete", resourceCulture); }
    }

    public static byte[] Edit_RedoHS
    {
        get { return (byte[])ResourceManager.GetObject("Edit_RedoHS", resourceCulture); }
    }

    public static byte[] Edit_UndoHS
    {
        get { return (byte[])ResourceManager.GetObject("Edit_UndoHS", resourceCulture); }
    }

    public static Bitmap Folder
    {
        get { return (Bitmap)ResourceManager.GetObject("Folder", resourceCulture); }
    }

    public static Bitmap GenericFile
    {
        get { return (Bitmap)ResourceManager.GetObject("GenericFile", resourceCulture); }
    }

    public static Bitmap help
    {
        get { return (Bitmap)ResourceManager.GetObject("help", resourceCulture); }
    }

    public static byte[] Help_SVG
    {
        get { return (byte[])ResourceManager.GetObject("Help_SVG", resourceCulture); }
    }

    public static Bitmap indeterminate
    {
        get { return (Bitmap)ResourceManager.GetObject("indeterminate", resourceCulture); }
    }

    public static Bitmap INV_Edit_Copy_Cmd_16x16
    {
        get { return (Bitmap)ResourceManager.GetObject("INV_Edit_Copy_Cmd_16x16", resourceCulture); }
    }

    public static Bitmap INV_Edit_Paste_Cmd_16x16
    {
        get { return (Bitmap)ResourceManager.GetObject("INV_Edit_Paste_Cmd_16x16", resourceCulture); }
    }

    public static byte[] INV_Folder_Active_16x16_Dark
    {
        get { return (byte[])ResourceManager.GetObject("INV_Folder_Active_16x16 Dark", resourceCulture); }
    }

    public static byte[] mb_error
    {
        get { return (byte[])ResourceManager.GetObject("mb_error", resourceCulture); }
    }

    public static byte[] mb_info
    {
        get { return (byte[])ResourceManager.GetObject("mb_info", resourceCulture); }
    }

    public static byte[] mb_question
    {
        get { return (byte[])ResourceManager.GetObject("mb_question", resourceCulture); }
    }

    public static byte[] mb_warning
    {
        get { return (byte[])ResourceManager.GetObject("mb_warning", resourceCulture); }
    }

    public static Bitmap NGxGlyphApply
    {
        get { return (Bitmap)ResourceManager.GetObject("NGxGlyphApply", resourceCulture); }
    }

    public static Bitmap NGxGlyphCancel
    {
        get { return (Bitmap)ResourceManager.GetObject("NGxGlyphCancel", resourceCulture); }
    }

    public static Bitmap NGxGlyphOk
    {
        get { return (Bitmap)ResourceManager.GetObject("NGxGlyphOk", resourceCulture); }
    }
}
