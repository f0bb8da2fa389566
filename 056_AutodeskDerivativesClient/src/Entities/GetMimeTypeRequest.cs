/*
 * Carries the file type whose MIME type is being requested.
 */
namespace Autodesk.Derivatives.Client.Entities
{
    public class GetMimeTypeRequest
    {
        public string FileType { get; set; }
    }
}
