using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Framework
{
    /// <summary>
    /// Where a 3D annotation's text box and leader sit in the scene.
    /// </summary>
    public class Annotation3dLayoutData
    {
        public int occurrenceId;
        public Vector3d planeNormal;
        public Vector3d upDirection;
        public Vector3d leaderLineEndLocation;
        public Vector2d boxBounds;
        public float lastManualResizeWidth;
        public Vector3d textLocation;
        public bool forceBoxSize;
    }
}
