using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Framework
{
    /// <summary>
    /// An overlay text box: its box, border and background styles, the leader's 3D anchor (when it
    /// has one) and end, width and rich text.
    /// </summary>
    public class OverlayTextBoxData
    {
        public int occurrenceId;
        public string textBoxBoxType;
        public string textBoxLeaderLineType;
        public string textBoxBorderWidth;
        public string textBoxBorderColor;
        public string textBoxBackgroundColor;
        public bool hasLeaderLine3dAnchorPoint;
        public Vector3d leaderLine3dAnchorPoint;
        public Vector2d end;
        public float width;
        public string richText;
    }
}
