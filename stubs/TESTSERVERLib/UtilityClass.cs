// Stand-in for the host's test server: the host stand-in has no view to render and no display list, so no file is written
// and no XML is given.
using System;

namespace TESTSERVERLib
{
    public class UtilityClass : IUtility
    {
        public void SaveImageToFile(string filePrefix, string extension, int width, int height, ref Array imageFiles)
        {
        }

        public void GetDisplayList(string documentDisplayName, string documentType, bool formatData, ref string outXmlString)
        {
        }
    }
}
