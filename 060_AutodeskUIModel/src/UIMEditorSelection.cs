/*
 * A start and end pair describing an editor selection; the constants give the pairs for selecting
 * everything (0, -1) and nothing (-1, -1).
 */
namespace Autodesk.UIModel
{
    public struct UIMEditorSelection
    {
        public const int SELECT_ALL_START = 0;
        public const int SELECT_ALL_END = -1;
        public const int SELECT_NON_START = -1;
        public const int SELECT_NON_END = -1;

        public UIMEditorSelection(int nStart, int nEnd)
        {
            Start = nStart;
            End = nEnd;
        }

        public int Start { get; set; }

        public int End { get; set; }
    }
}
