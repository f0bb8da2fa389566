// Stand-in for the CAD host's API: the kinds of file linked into a document that the callers name (the stand-in's linked files are plain links).
namespace Inventor
{
    public enum OLEDocumentTypeEnum
    {
        kOLEDocumentEmbeddingObject = 47875,
        kOLEResource3DDocumentType = 47877,
    }
}
