/*
 * JavaScript call templates with numbered placeholders, each wrapped as a single-quoted argument.
 */
namespace SharedViews
{
    static class CommandJS
    {
        public const string upload = "startUpload('{0}', '{1}', '{2}', '{3}', '{4}')";
        public const string cancelUpload = "window.cancelUpload('{0}')";
    }
}
