using System;
using System.Collections.Generic;

using InvAut = Inventor;

using CadObjectUtil = iLogic.CadObjectUtil;
using DocumentUnitsPoint = Autodesk.iLogic.Types.DocumentUnitsPoint;
using ObjectTypeEnum = Inventor.ObjectTypeEnum;
using ComponentArgument = Autodesk.iLogic.Types.ComponentArgument;
using WorkPoint = Inventor.WorkPoint;
using WorkPointProxy = Inventor.WorkPointProxy;
using Vertex = Inventor.Vertex;
using VertexProxy = Inventor.VertexProxy;
using Point = Inventor.Point;
using DocumentUnitsVector = Autodesk.iLogic.Types.DocumentUnitsVector;
using DocumentUnitsMatrix = Autodesk.iLogic.Types.DocumentUnitsMatrix;
using UcsInComponent = Autodesk.iLogic.Runtime.InventorEntities.UcsInComponent;
using UcsFinder = Autodesk.iLogic.Runtime.InventorEntities.UcsFinder;
using Autodesk.iLogic.Runtime.Resources;
using IGeometry = Autodesk.iLogic.Interfaces.IGeometry;
using DocumentUnitsPoint2d = Autodesk.iLogic.Types.DocumentUnitsPoint2d;
using DocumentUnitsVector2d = Autodesk.iLogic.Types.DocumentUnitsVector2d;


namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Creates points, vectors and matrices in the units of m_doc. Every value built here carries
    /// that document's UnitsOfMeasure, so one instance serves only one document.
    /// </summary>
    public class Geometry : IGeometry
    {
        private InvAut.Document m_doc;
        private InvAut.InventorServerObject m_app;

        public Geometry(InvAut.Document doc, InvAut.InventorServerObject app)
        {
            m_doc = doc;
            m_app = app;
        }
        #region Points
        public Types.DocumentUnitsPoint Point(double x, double y, double z)
        {
            return new Types.DocumentUnitsPoint(m_app,m_doc.UnitsOfMeasure,x,y,z);
        }

        /// <summary>
        /// Returns a point in the document's units for the given work point or vertex
        /// </summary>
        /// <param name="entityName">The name of a work point or vertex</param>
        /// <returns>A point with x, y, and z set to the corresponding values of the work point or vertex</returns>
        public DocumentUnitsPoint Point(string entityName)
        {
            // A null component means the entity is looked up in the document itself.
            return Point(null, entityName);
        }

        /// <summary>
        /// Returns a point in the document's units for the given work point or vertex
        /// </summary>
        /// <param name="component">The component containing the entity, or null for the document itself</param>
        /// <param name="entityName">The name of a work point or vertex</param>
        /// <returns>A point with x, y, and z set to the corresponding values of the work point or vertex</returns>
        public DocumentUnitsPoint Point(ComponentArgument component, string entityName)
        {
            Point point = null;
            object entity = AssemblyUtil.FindEntity.Invoke(m_doc, component, entityName, "Geometry.Point");
            // Only work points, vertices and their proxies yield a point. Any other entity type
            // ends in the ArgumentException below.
            ObjectTypeEnum entityType = CadObjectUtil.GetObjectType(entity);

            if (entityType == ObjectTypeEnum.kWorkPointObject)
            {
                point = (entity as WorkPoint).Point;
            }
            else if (entityType == ObjectTypeEnum.kWorkPointProxyObject)
            {
                point = (entity as WorkPointProxy).Point;
            }
            else if (entityType == ObjectTypeEnum.kVertexObject)
            {
                point = (entity as Vertex).Point;
            }
            else if (entityType == ObjectTypeEnum.kVertexProxyObject)
            {
                point = (entity as VertexProxy).Point;
            }
            else
            {
                // The message names the component when one was given, otherwise the document.
                string scopeDisplayName = component != null ? ComponentArgument.GetDisplayName(component) : m_doc.DisplayName;
                throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                                 ExceptionMsgs.WorkPointOrNamedEntityNotFound,
                                                                 "Geometry.Point",
                                                                 entityName,
                                                                 scopeDisplayName));
            }
            // The point is set through InDatabaseUnits, so its value is read as database units
            // rather than document units.
            return new DocumentUnitsPoint(m_app, m_doc.UnitsOfMeasure, 0, 0, 0) { InDatabaseUnits = point };
        }

        public Types.DocumentUnitsVector Vector(double x, double y, double z)
        {
            return new Types.DocumentUnitsVector(m_app, m_doc.UnitsOfMeasure, x, y, z);
        }
        #endregion Points

        #region Matrices
        /// <summary>create a new matrix in the document's units</summary>
        public Types.DocumentUnitsMatrix Matrix()
        {
            return new Types.DocumentUnitsMatrix(m_app, m_doc.UnitsOfMeasure);
        }

        /// <summary>create a new matrix in the document's units using the provided values</summary>
        /// <param name="cells">a 1-D array containing the matrix elements</param>
        public Types.DocumentUnitsMatrix Matrix(params double[] cells)
        {
            return new Types.DocumentUnitsMatrix(m_app, m_doc.UnitsOfMeasure, cells);
        }

        /// <summary>create a matrix from a ucs in the document</summary>
        /// <param name="ucsName">the name of a ucs work feature in the document</param>
        public Types.DocumentUnitsMatrix Matrix(string ucsName)
        {
            return Matrix(null, ucsName);
        }

        public DocumentUnitsMatrix Matrix(ComponentArgument component, string ucsName)
        {
            UcsInComponent ucsInComponent = UcsFinder.GetUcs(m_doc, component, ucsName, "Geometry.Matrix");
            return Matrix(ucsInComponent);
        }

        /// <summary>
        /// Creates a coordinate sytem matrix where the xDirection vector is used for the x axis, and
        /// yDirection is used to find the z axis via the cross product xDirection.yDirection.
        /// The analogous oblique ucs in Inventor's Create UCS dialog box is option 2.
        /// </summary>
        /// <param name="originPt">the point used to define the origin of the new coordinate system</param>
        /// <param name="xDirection">the vector to use as the xAxis of the new coordinate system</param>
        /// <param name="yDirection">this vector is used for the z axis in calculating the cross product</param>
        public Types.DocumentUnitsMatrix Matrix(DocumentUnitsPoint originPt, DocumentUnitsVector xDirection, DocumentUnitsVector yDirection)
        {
            DocumentUnitsVector xAxis = xDirection.Copy();
            DocumentUnitsVector yAxis = yDirection.Copy();
            xAxis.Normalize();
            // zAxis is perpendicular to both input directions. If yDirection is parallel to
            // xDirection, the cross product is zero and no valid axes result.
            DocumentUnitsVector zAxis = xAxis.CrossProduct(yAxis);
            // Recomputing y as z × x makes it exactly perpendicular to x while keeping it in the
            // plane of xDirection and yDirection. The order z × x keeps the system right-handed.
            // Example: x = (1,0,0), yDirection = (1,1,0) gives z = (0,0,1) and y = (0,1,0).
            yAxis = zAxis.CrossProduct(xAxis);
            yAxis.Normalize();
            zAxis.Normalize();
            // Now the vectors along the x,y, and z axes are identified.  Build the matrix
            // and set it's origin.
            Types.DocumentUnitsMatrix newWorkingUcsMatrix = new Types.DocumentUnitsMatrix(m_app, m_doc.UnitsOfMeasure);
            newWorkingUcsMatrix.SetCoordinateSystem(originPt, xAxis, yAxis, zAxis);
            return newWorkingUcsMatrix;
        }

        /// <summary>
        /// Creates a coordinate sytem (object space transformation matrix) from the origin and axis directions.
        /// The analogous ucs in Inventor's Create UCS dialog box is "5 Custom."
        /// </summary>
        /// <param name="originPt">the point used to define the origin of the new coordinate system</param>
        /// <param name="xDirection">the vector to use as the xAxis</param>
        /// <param name="zDirection">the vector to use as the zAxis</param>
        /// <param name="rotationAngle">angle it rotates relative to zDirection see help on custom UCS definitions
        /// NOTE: this often results in a matrix that is not orthogonal.</param>
        public Types.DocumentUnitsMatrix Matrix(DocumentUnitsPoint originPt, DocumentUnitsVector xDirection, DocumentUnitsVector zDirection, double rotationAngle)
        {
            DocumentUnitsVector xAxis = xDirection.Copy();
            DocumentUnitsVector zAxis = zDirection.Copy();
            xAxis.Normalize();
            // y = z × x and then z = x × y make z perpendicular to x. Example: x = (1,0,0),
            // zDirection = (1,0,1) gives y = (0,1,0) and z = (0,0,1).
            DocumentUnitsVector yAxis = zAxis.CrossProduct(xAxis);
            zAxis = xAxis.CrossProduct(yAxis);
            // Now the vectors along the x,y, and z axes are identified.  Build the matrix
            // and set it's origin.
            yAxis.Normalize();
            zAxis.Normalize();
            // The axes are set around the origin first, so that the rotation applied next does not
            // move the final translation.
            DocumentUnitsPoint origin = new Types.DocumentUnitsPoint(m_app, m_doc.UnitsOfMeasure, 0, 0, 0);
            Types.DocumentUnitsMatrix newWorkingUcsMatrix = new Types.DocumentUnitsMatrix(m_app, m_doc.UnitsOfMeasure);
            newWorkingUcsMatrix.SetCoordinateSystem(origin, xAxis, yAxis, zAxis);
            // Now make a rotation matrix that will handle the rotation angle
            Types.DocumentUnitsMatrix rotationMatrix = new Types.DocumentUnitsMatrix(m_app, m_doc.UnitsOfMeasure);
            // The rotation is about the caller's zDirection, not the recomputed zAxis. These
            // differ whenever zDirection is not perpendicular to xDirection.
            rotationMatrix.SetToRotation(rotationAngle, zDirection, origin);

            // Now modify the working matrix to include the rotation.
            newWorkingUcsMatrix.PreMultiplyBy(rotationMatrix);
            // The translation is applied last, after the rotation, so originPt is the final
            // origin.
            DocumentUnitsVector translationOffset = new Types.DocumentUnitsVector(m_app, m_doc.UnitsOfMeasure, originPt.X, originPt.Y, originPt.Z);
            // And we want this to be an absolute translation, so pass in false.
            newWorkingUcsMatrix.SetTranslation(translationOffset, false);

            return newWorkingUcsMatrix;
        }


        /// <summary>returns a DocumentUnitsMatrix for the transformation of the given ucs</summary>
        /// <param name="ucsInComponent">the ucs work feature and its component</param>
        private DocumentUnitsMatrix Matrix(UcsInComponent ucsInComponent)
        {
            Types.DocumentUnitsMatrix rMatrix = new Types.DocumentUnitsMatrix(m_app, m_doc.UnitsOfMeasure);
            // When Transformation is null, the newly created matrix is returned without being set.
            InvAut.Matrix matrix = ucsInComponent.Transformation;
            if (matrix != null)
            {
                rMatrix.InDatabaseUnits = matrix;
            }
            return rMatrix;
        }
        #endregion Matrices

        #region Points for sketches
        public Types.DocumentUnitsPoint2d Point2d(double x, double y)
        {
            return new Types.DocumentUnitsPoint2d(m_app, m_doc.UnitsOfMeasure, x, y);
        }

        public IList<DocumentUnitsPoint2d> Point2dList(double[,] points)
        {
            var coordsList = new List<DocumentUnitsPoint2d>();
            // Null input gives an empty list rather than an exception.
            if (points == null)
                return coordsList;

            // Each row must hold exactly two values, x and y.
            if (points.GetLength(1) != 2)
            {
                throw new System.ArgumentException(ExceptionMsgs.LeastSignificantDimensionMustBeTwo);
            }
            double[] dummy = new double[2];
            // Bounds are read from the array itself, so arrays that are not zero-based are handled
            // too. The buffer is reused, but each point is built before the next row overwrites
            // it.
            for (int k1 = points.GetLowerBound(0); k1 <= points.GetUpperBound(0); k1++)
            {
                int idx = 0;
                for (int k2 = points.GetLowerBound(1); k2 <= points.GetUpperBound(1); k2++)
                {
                    dummy[idx++] = points[k1, k2];
                }
                coordsList.Add(new DocumentUnitsPoint2d(m_app, m_doc.UnitsOfMeasure, dummy[0], dummy[1]));
            }
            return coordsList;
        }

        public DocumentUnitsVector2d Vector2d(double x, double y)
        {
            return new Types.DocumentUnitsVector2d(m_app, m_doc.UnitsOfMeasure,x,y);
        }
        #endregion Points for sketches
    }
}
