/*
 * Forwards preview requests to the ribbon message handler from ContentUtil, carrying the handle as
 * an unsigned 64-bit value. With no handler, GetFilePreview returns 0, which the image factory
 * treats as no preview, and ReleaseFilePreview does nothing.
 */
using Autodesk.Inventor.InvAIRLookContent;
using System;

namespace Autodesk.Inventor.UIModel.PropertyPanel.PunchCmd
{
    /// <summary>
    /// Handles preview file window.
    /// </summary>
    class FilePreviewTerm
    {
        private static IRibbonMessages RibbonMessageHandler
        {
            get { return ContentUtil.RibbonMessageHandler; }
        }

        public static UInt64 GetFilePreview(int cx, int cy, string filePath)
        {
            if (RibbonMessageHandler != null)
                return (ulong)RibbonMessageHandler.GetFilePreview(cx, cy, filePath).ToInt64();

            return 0;
        }

        public static void ReleaseFilePreview(UInt64 hPreview)
        {
            if (RibbonMessageHandler != null)
                RibbonMessageHandler.ReleaseFilePreview(new IntPtr((long)hPreview));
        }
    }
}
