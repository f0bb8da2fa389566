/*
 * Builds supplemental geometry during PRC import: curves are passed to a shared builder, and datum
 * surfaces get their display from a pre-tessellated part mesh.
 */
using System.Runtime.CompilerServices;
using Selmevex.Core.Component.Cad.Prc;
using Selmevex.Core.Component.Primitives.Documents;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Kernel;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.NativeImplementers;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.FormattingUtility;
using Selmevex.Core.Framework.Utility.Graphics;
using Selmevex.Core.Framework.Utility.Math;
using Selmevex.Core.Framework.Info;
using Native.Selmevex.CadDocument;
using Native.Selmevex.UsrDef;
using Selmevex.Core.Framework.Views;


namespace Selmevex.Core.Component.Cad.Prc {
    public partial class CPrcImport {

        /// <summary>
        /// Forwards all arguments unchanged to BuildCurveCore.
        /// </summary>
        public static unsafe ICadSupplementalGeometry BuildCurve(ICadDagComponent component, void* pRICurve, double scaleFactor,
                                                          Matrix4x4 mirrorTransform, int styleIndex, EInteropFormats formatType) {
            return BuildCurveCore(component, pRICurve, scaleFactor, mirrorTransform, styleIndex, formatType);
        }

        /// <summary>
        /// Creates named Datum geometry from the B-rep and then replaces its visual representation
        /// with the mesh converted to primitives.
        /// </summary>
        public static unsafe ICadSupplementalGeometry BuildDatumSurface(ICadDagComponent parent, void* pRIBrep, IPartMesh partMesh) {
            ICadSupplementalGeometry sg = CreateNamedGeometry(parent, pRIBrep, SupplementalGeometryType.Datum);
            IPrimitives primitives = partMesh.ToPrimitives();
            sg.VisualRepresentation = primitives;

            return sg;
        }

        /// <summary>
        /// Public mutable static, so any assignment affects every later import.
        /// </summary>
        public static float catiaPlaneSizeInPixels = 60.0f;
    }
}
