// Thumbnails of open documents, from the host's document previews.
using System;
using System.Linq;

namespace Autodesk.Inventor.InvAIRLookContent.Doc
{
    public static class DocumentItemService
    {
        /// <summary>A preview bitmap of the document of that handle; the same handle is its allocation id, to release it with.</summary>
        public static bool OnGetDocThumbnailPreview(ulong hItem, int cx, int cy, out ulong hPix, out ulong hAllocID)
        {
            hPix = 0;
            hAllocID = 0;
            var docs = DocWindowsManager.Instance.DocTabInterface.Docs.Where(doc => doc.hItem == hItem).ToList();
            if (docs.Count == 0 || CommonPage.RibbonMessageHandler == null)
            {
                return false;
            }
            IntPtr preview = CommonPage.RibbonMessageHandler.GetDocPreview(cx, cy, docs[0].FullPath);
            hPix = (ulong)preview.ToInt64();
            hAllocID = hPix;
            return preview != IntPtr.Zero;
        }

        public static void OnReleaseThumbnailPreview(ulong hPix, ulong hAllocID)
        {
            CommonPage.RibbonMessageHandler?.ReleaseFilePreview(new IntPtr((long)hAllocID));
        }
    }
}
