/*
 * Thumbnail lookup by URN; width and height are nullable, so either may be left unset.
 */
namespace Autodesk.Derivatives.Client.Entities
{
    public class GetThumbnailRequest
    {
        public string Urn { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
    }
}
