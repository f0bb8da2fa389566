/*
 * Exposes AxHost's protected GetPictureFromIPicture through a public static method, which converts
 * an OLE picture into a System.Drawing Image and returns null on any exception.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    public class ConvertImage : AxHost
    {
        public ConvertImage() : base("59EE46BA-677D-4d20-BF10-8D8067CB8B33")
        {
        }

        [CLSCompliant(false)]
        public static Image IPictureToImage(stdole.IPictureDisp Image)
        {
            try
            {
                return GetPictureFromIPicture(Image);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
