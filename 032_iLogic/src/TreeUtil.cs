using DevExpress.Utils;
using System.Windows.Forms;

using Autodesk.iLogic.CommonUI.UI;
using iLogic.CustomButtonDefinition;
using Inventor;

namespace iLogic;

static class TreeUtil
{
    /// <summary>
    /// Returns a string that has been cleaned-up a bit to be used in UI.
    /// </summary>
    public static string NativeObjectName(BrowserNode node, object nativeObject)
	{
        if (nativeObject is null)
            return node.BrowserNodeDefinition.Label;
        if (nativeObject is PartFeature partFeat)
            return partFeat.Name;
        if (nativeObject is Sketch sketch)
            return sketch.Name;
        if (nativeObject is WorkPlane workPlane)
            return workPlane.Name;
        if (nativeObject is WorkAxis workAxis)
            return workAxis.Name;
        if (nativeObject is WorkPoint workPoint)
            return workPoint.Name;
        return node.BrowserNodeDefinition.Label;
    }

    /// <summary>
    /// Returns the index the new image gets, which is the last position in the collection.
    /// </summary>
    public static int AddTreeImage(System.Drawing.Image bitmap, ImageCollection imageCollection)
    {
        imageCollection.Images.Add(bitmap);
        return imageCollection.Images.Count - 1;
    }

    public static int AddTreeImage(System.Drawing.Icon icon, ImageCollection imageCollection)
    {
        imageCollection.Images.Add(icon.ToBitmap());
        return imageCollection.Images.Count - 1;
    }

    public static int AddTreeImage(System.Drawing.Image bitmap, ImageList treeImageList)
    {
        treeImageList.Images.Add(bitmap);
        return treeImageList.Images.Count - 1;
    }

    public static int AddTreeImage(System.Drawing.Icon icon, ImageList treeImageList)
    {
        treeImageList.Images.Add(icon);
        return treeImageList.Images.Count - 1;
    }

    /// <summary>
    /// Adds the tree image from any image file.
    /// Adds support for any file type including
    /// .bmp, .emf, .exif, .gif, .png, and .tiff.
    /// </summary>
    public static int AddTreeImageFromAnyFile(string fileName, ImageCollection imageCollection)
    {
        //Try the official versions first, they might be nicer:
        string[] acceptableExtensions = [ ".bmp", ".png" ];
        // Replaces the extension of fileName with .bmp and then .png, and takes the first of those
        // files that exists and loads.
        for (int i = 0; i < 2; i++)
        {
            string candidatePath = System.IO.Path.ChangeExtension(fileName, acceptableExtensions[i]);
            if (System.IO.File.Exists(candidatePath))
            {
                int iMagezIndex = AddTreeImageFromFile(candidatePath, imageCollection);
                if (iMagezIndex != -1)
                    return iMagezIndex;
            }
        }

        // The file might be icon or cursor:
        System.Drawing.Image strangePic = 
            ButtonIconLoader.GetOneSizeImage(fileName,
                ThemeState.IsDarkTheme, large: false);
        if (strangePic is not null)
        {
            return AddTreeImage(strangePic, imageCollection);
        }
        else
            return -1;
    }

    /// <summary>
    /// Adds the tree image from any image file.
    /// Adds support for any file type including 
    /// .bmp, .emf, .exif, .gif, .png, and .tiff.
    /// </summary>
    private static int AddTreeImageFromFile(string imageFileName, ImageCollection imageCollection)
    {
        System.Drawing.Image inventorStandardSizeBmp;
        try
        {
            inventorStandardSizeBmp = System.Drawing.Image.FromFile(imageFileName);
        }
        catch (Exception)
        {
            return -1;
        }
        // Copying into a new Bitmap lets the file handle be released. Image.FromFile keeps the
        // file locked until it is disposed.
        System.Drawing.Image treeBmp = new System.Drawing.Bitmap(inventorStandardSizeBmp);
        inventorStandardSizeBmp.Dispose();
        return AddTreeImage(treeBmp, imageCollection);
    }

    /// <summary>
    /// Returns true when node1 is a proper ancestor of node2; a node does not contain itself. Walks
    /// up recursively.
    /// </summary>
    public static bool ContainsNode(TreeNode node1, TreeNode node2)
    {
        if (node1 is null || node2 is null)
            return false;
        if (node2.Parent is null)
            return false;
        if (node2.Parent.Equals(node1))
            return true;

        return ContainsNode(node1, node2.Parent);
    }

    /// <summary>
    /// Recursion depth follows tree depth.
    /// </summary>
    public static void ClearNodeTagRecursive(TreeNode node)
    {
        node.Tag = null;
        foreach (TreeNode child in node.Nodes)
        {
            ClearNodeTagRecursive(child);
        }
    }
}
