using System.Linq;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.Cad.Prc
{
    /// <summary>
    /// Structure used when extracting geometry and color from the PRC file. 
    /// </summary>
    public class FaceExportData
    {
        /// <summary>
        /// Holds the color for one face extracted from the PRC file, together with where that face
        /// belongs.
        /// </summary>
        public Color4f trueColor;   // color for this face
        /// <summary>
        /// This index is relative to the current occurrence, not to the whole file.
        /// </summary>
        public int newFaceIndex;    // index of the face in the current occurrence
        public int facePid;         // PID/face ID of this face
        public int partId;          // Part Id of the part this face is stemming from.
    };
}
