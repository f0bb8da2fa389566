using Inventor;

namespace Autodesk.iLogic.Runtime.InventorEntities
{
    /// <summary>
    /// A user coordinate system found by <see cref="UcsFinder"/>, with the component that holds it
    /// (none for the document itself). Without a UCS it stands for the origin of the document or
    /// of the component.
    /// </summary>
    public class UcsInComponent
    {
        public UcsInComponent(Document document)
        {
        }

        public UcsInComponent(ComponentOccurrence occurrence)
        {
            Occurrence = occurrence;
        }

        public UcsInComponent(ComponentOccurrence occurrence, UserCoordinateSystem ucs)
        {
            Occurrence = occurrence;
            Ucs = ucs;
        }

        private ComponentOccurrence Occurrence { get; }

        private UserCoordinateSystem Ucs { get; }

        /// <summary>
        /// The transformation in the document's space, in database units: the UCS's, followed by
        /// the component's placement. Null for the origin of the document itself.
        /// </summary>
        public Matrix Transformation
        {
            get
            {
                if (Ucs == null)
                    return Occurrence?.Transformation;
                Matrix matrix = Ucs.Transformation;
                if (Occurrence != null)
                    matrix.TransformBy(Occurrence.Transformation);
                return matrix;
            }
        }
    }
}
