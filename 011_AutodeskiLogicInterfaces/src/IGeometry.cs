/*
 * Overloaded factory calls that build points, vectors, 2D points and matrices, either from plain
 * numbers or from a named entity or user coordinate system, directly or within a component
 * argument. A matrix can also come from an origin and two axis directions, or from an x axis, a z
 * axis and a rotation angle; a 2D point list comes from a two-dimensional array.
 */
using System.Collections.Generic;
using Autodesk.iLogic.Types;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Points, vectors and matrices in the units of a document, as rule code makes them.
    /// </summary>
    public interface IGeometry
    {
        DocumentUnitsPoint Point(double x, double y, double z);
        DocumentUnitsPoint Point(string entityName);
        DocumentUnitsPoint Point(ComponentArgument component, string entityName);
        DocumentUnitsVector Vector(double x, double y, double z);
        DocumentUnitsMatrix Matrix();
        DocumentUnitsMatrix Matrix(params double[] cells);
        DocumentUnitsMatrix Matrix(string ucsName);
        DocumentUnitsMatrix Matrix(ComponentArgument component, string ucsName);
        DocumentUnitsMatrix Matrix(DocumentUnitsPoint originPt, DocumentUnitsVector xDirection, DocumentUnitsVector yDirection);
        DocumentUnitsMatrix Matrix(DocumentUnitsPoint originPt, DocumentUnitsVector xDirection, DocumentUnitsVector zDirection, double rotationAngle);
        DocumentUnitsPoint2d Point2d(double x, double y);
        IList<DocumentUnitsPoint2d> Point2dList(double[,] points);
        DocumentUnitsVector2d Vector2d(double x, double y);
    }
}
