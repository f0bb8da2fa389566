// Stand-in for the host's test server: renders of the view and display lists of a document.
using System;

namespace TESTSERVERLib
{
    public interface IUtility
    {
        void SaveImageToFile(string filePrefix, string extension, int width, int height, ref Array imageFiles);

        void GetDisplayList(string documentDisplayName, string documentType, bool formatData, ref string outXmlString);
    }
}
