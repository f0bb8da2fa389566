using System;
using System.IO;
using System.Windows.Forms;
using Inventor;

namespace Drawing_Resource_Transfer_Wizard
{
    /// <summary>
    /// The wizard's read-only session with the host's apprentice server: its version, which files are the host's
    /// drawings, whether a target drawing can take the resources, thumbnails and help.
    /// </summary>
    public class ApprenticeUtil
    {
        /// <summary>
        /// Outcome of CheckDrawing for one target drawing; every value but eOK refuses the drawing.
        /// </summary>
        public enum CheckResult
        {
            eOK,
            eOpenFailed,
            eNotDrawingDocument,
            eNotModifiable,
            eUnsupportedVersion,
            eNotInventorDWG,
        }

        private const int SummaryThumbnailPropId = 17;
        private const string SummaryPropSetId = "{F29F85E0-4FF9-1068-AB91-08002B27B3D9}";

        private ApprenticeServerComponent Appr;

        public bool InitApprentice()
        {
            try
            {
                Appr = new ApprenticeServerComponent();
                return true;
            }
            catch (Exception)
            {
                Appr = null;
                return false;
            }
        }

        public int GetAppreticeVersionMajor()
        {
            return Appr.SoftwareVersion.Major;
        }

        public int GetAppreticeVersionMinor()
        {
            return Appr.SoftwareVersion.Minor;
        }

        /// <summary>
        /// An .idw, or a .dwg that the apprentice reads as one of the host's drawings.
        /// </summary>
        public bool IsInventorFile(ref string FileName)
        {
            string ext = Path.GetExtension(FileName).ToLowerInvariant();
            return ext == ".idw" || (ext == ".dwg" && Appr.FileManager.IsInventorDWG(FileName));
        }

        /// <summary>
        /// Checks, in order, that the file is the host's drawing, opens, is a drawing, was not saved by a newer
        /// version and is not read-only. The document is closed again in every case.
        /// </summary>
        public CheckResult CheckDrawing(ref string FileName)
        {
            if (string.Equals(Path.GetExtension(FileName), ".dwg", StringComparison.OrdinalIgnoreCase) && !Appr.FileManager.IsInventorDWG(FileName))
            {
                return CheckResult.eNotInventorDWG;
            }
            ApprenticeServerDocument doc;
            try
            {
                doc = Appr.Open(FileName);
            }
            catch (Exception)
            {
                return CheckResult.eOpenFailed;
            }
            if (doc == null)
            {
                return CheckResult.eOpenFailed;
            }
            try
            {
                if (doc.DocumentType != DocumentTypeEnum.kDrawingDocumentObject)
                {
                    return CheckResult.eNotDrawingDocument;
                }
                if (doc.SoftwareVersionCreated.Major > Appr.SoftwareVersion.Major)
                {
                    return CheckResult.eUnsupportedVersion;
                }
                if ((System.IO.File.GetAttributes(FileName) & FileAttributes.ReadOnly) != 0)
                {
                    return CheckResult.eNotModifiable;
                }
                return CheckResult.eOK;
            }
            finally
            {
                doc.Close();
            }
        }

        /// <summary>
        /// The thumbnail stored in the document's summary properties; false when it has none.
        /// </summary>
        public bool GetThumbnail(string FileName, ref stdole.IPictureDisp Pic)
        {
            try
            {
                ApprenticeServerDocument doc = Appr.Open(FileName);
                try
                {
                    Pic = (stdole.IPictureDisp)doc.PropertySets[SummaryPropSetId].get_ItemByPropId(SummaryThumbnailPropId).Value;
                    return Pic != null;
                }
                finally
                {
                    doc.Close();
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void DisplayHelpTopic(ref string HelpFile, ref string Topic)
        {
            Help.ShowHelp(null, HelpFile, HelpNavigator.Topic, Topic);
        }

        public void Close()
        {
            Appr?.Close();
        }
    }
}
