namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Bit flags meant to be combined with OR. Example: DTM_FILENAME | DTM_PROJECT = 1 + 32 = 33.
    /// </summary>
    public class DocTabMask
    {
        public const uint DTM_FILENAME = (1 << 0);
        public const uint DTM_DISPLAYNAME = (1 << 1);
        public const uint DTM_FILEPATH = (1 << 2);
        public const uint DTM_FULLPATH = (1 << 3);
        public const uint DTM_LODNAME = (1 << 4);
        public const uint DTM_PROJECT = (1 << 5);
        public const uint DTM_WINDOW_INDEX = (1 << 6);
        public const uint DTM_SHOWASICON = (1 << 7);
        public const uint DTM_MINIMIZED = (1 << 8);
        public const uint DTM_TYPENAME = (1 << 9);
        public const uint DTM_USE_DISPLAYNAME_FOR_TAB = (1 << 10);//use display name to show in tab so it can be consistent to window list pane
        public const uint DTM_HIDE_MS_LABEL = (1 << 11);
    }
}
