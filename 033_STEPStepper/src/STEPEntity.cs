/*
 * Holds the STEPEntity base class and the entity classes nested inside it, each of which turns one
 * positional parameter list into typed, read-only fields. Most classes carry a STEPType attribute
 * pairing a keyword with the class, and each tagged class has a constructor taking a List<object>.
 * Constructors read positions by index. An `as` cast turns a value of the wrong type into null,
 * while explicit int, double and STEPEnum casts and Cast<T> over nested lists throw on a mismatch.
 * References to other entities must already be built instances when a constructor runs, or the
 * field ends up null. Extra positions are ignored, and too few throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace STEPStepper
{
    /// <summary>
    /// Root of every class in this file; each concrete kind is nested here and derives from it
    /// directly or through an empty intermediate base, so a STEPEntity reference can hold any of
    /// them.
    /// </summary>
    public class STEPEntity //Any type of STEPEntity
    {
        /// <summary>
        /// Shared, mutable field filled only by subclasses that assign it, mostly from position 0
        /// (for example PRODUCT, VERTEX_POINT, COLOUR_RGB); in every other class it keeps its
        /// default null unless set from outside.
        /// </summary>
        public string name;

        /// <summary>
        /// Untagged holder that keeps its parameter list without reading any position;
        /// ADVANCED_BREP_SHAPE_REPRESENTATION._2,
        /// MECHANICAL_DESIGN_GEOMETRIC_PRESENTATION_REPRESENTATION.geometricContext and
        /// DRAUGHTING_MODEL.anonArgs are typed to it.
        /// </summary>
        public class UndefinedSTEPEntity : STEPEntity
        {
            public readonly List<object> data;

            public UndefinedSTEPEntity(List<object> parameters)
            {
                // Stores the caller's list reference itself, so later changes to that list show
                // through data.
                data = parameters;
            }
        }


        /// <summary>
        /// Groups several entities supplied together as one list; GLOBAL_UNIT_ASSIGNED_CONTEXT,
        /// REPRESENTATION, TESSELLATED_ANNOTATION_OCCURRENCE and
        /// MECHANICAL_DESIGN_AND_DRAUGHTING_RELATIONSHIP keep references typed to it.
        /// </summary>
        [STEPType("", typeof(ComplexSTEPEntity))]
        public class ComplexSTEPEntity : STEPEntity
        {
            public readonly STEPEntity[] entities;

            public ComplexSTEPEntity(List<object> parameters)
            {
                // Position 0 must be a List<object> whose every element is a STEPEntity. A
                // non-list gives null, and Cast then throws ArgumentNullException. Any element of
                // another type throws InvalidCastException when ToArray runs the deferred cast.
                entities = (parameters[0] as List<object>)
                    .Cast<STEPEntity>()
                    .ToArray();
            }

            /// <summary>
            /// Scans members in list order and returns the first that is a T. First throws
            /// InvalidOperationException when none matches. Example: for entities [PLANE, CIRCLE],
            /// T = STEPSurface returns the PLANE, T = STEPCurve returns the CIRCLE, and T = VECTOR
            /// throws.
            /// </summary>
            public T GetEntity<T>() where T : STEPEntity
            {
                return entities.First(x => x is T) as T;
            }
        }

        #region Application Schema

        [STEPType("APPLICATION_PROTOCOL_DEFINITION", typeof(APPLICATION_PROTOCOL_DEFINITION))]
        public class APPLICATION_PROTOCOL_DEFINITION : STEPEntity //( string status, string schemaName, int year, APPLICATION_CONTEXT applicationContext )
        {
            public readonly string _0;
            public readonly string _1;
            public readonly int    year;
            public readonly APPLICATION_CONTEXT applicationContext;

            public APPLICATION_PROTOCOL_DEFINITION(List<object> parameters)
            {
                _0 = parameters[0] as string;
                _1 = parameters[1] as string;
                // Position 2 is unboxed as int, so it must arrive as a boxed int: 5 succeeds,
                // while 5.0 stored as a boxed double throws InvalidCastException.
                year = (int)parameters[2];
                // Stays null unless position 3 is an APPLICATION_CONTEXT instance that already
                // exists when this constructor runs.
                applicationContext = parameters[3] as APPLICATION_CONTEXT;
            }
        }

        [STEPType("APPLICATION_CONTEXT", typeof(APPLICATION_CONTEXT))]
        public class APPLICATION_CONTEXT : STEPEntity
        {
            public readonly string context;

            public APPLICATION_CONTEXT(List<object> parameters)
            {
                // A non-string in position 0 leaves context null rather than throwing.
                context = parameters[0] as string;
            }
        }
        #endregion

        #region Mechanical Design
        /// <summary>
        /// Two STEPType attributes pair both keywords with this one class, so either keyword
        /// corresponds to the same three-field layout.
        /// </summary>
        [STEPType("MECHANICAL_CONTEXT", typeof(MECHANICAL_CONTEXT))]
        [STEPType("PRODUCT_CONTEXT",    typeof(MECHANICAL_CONTEXT))]
        public class MECHANICAL_CONTEXT : STEPEntity
        {
            public readonly APPLICATION_CONTEXT applicationContext;
            public readonly string _2;

            public MECHANICAL_CONTEXT(List<object> parameters)
            {
                // The name comes from position 0. Position 1 must be an APPLICATION_CONTEXT
                // instance or the field becomes null.
                name = parameters[0] as string;
                applicationContext = parameters[1] as APPLICATION_CONTEXT;
                _2 = parameters[2] as string;
            }
        }

        [STEPType("PRODUCT", typeof(PRODUCT))]
        public class PRODUCT : STEPEntity
        {
            public readonly string description;
            public readonly string _2;
            public readonly MECHANICAL_CONTEXT[] mechanicalContexts;

            public PRODUCT(List<object> parameters)
            {
                name = parameters[0] as string;
                description = parameters[1] as string;
                _2 = parameters[2] as string;
                // Every element of the list in position 3 must be a MECHANICAL_CONTEXT. A
                // DESIGN_CONTEXT element throws InvalidCastException because the two classes are
                // unrelated here.
                mechanicalContexts = (parameters[3] as List<object>)
                    .Cast<MECHANICAL_CONTEXT>()
                    .ToArray();
            }
        }

        [STEPType("DESIGN_CONTEXT", typeof(DESIGN_CONTEXT))]
        public class DESIGN_CONTEXT : STEPEntity
        {
            public readonly APPLICATION_CONTEXT applicationContext;
            public readonly string _2;

            /// <summary>
            /// Same three-position layout as MECHANICAL_CONTEXT, but a separate class, so
            /// PRODUCT.mechanicalContexts cannot hold it.
            /// </summary>
            public DESIGN_CONTEXT(List<object> parameters)
            {
                name = parameters[0] as string;
                applicationContext = parameters[1] as APPLICATION_CONTEXT;
                _2 = parameters[2] as string;
            }
        }

        [STEPType("PRODUCT_DEFINITION_FORMATION_WITH_SPECIFIED_SOURCE", typeof(PRODUCT_DEFINITION_FORMATION_WITH_SPECIFIED_SOURCE))]
        public class PRODUCT_DEFINITION_FORMATION_WITH_SPECIFIED_SOURCE : STEPEntity
        {
            public readonly string _1;
            public readonly PRODUCT product;
            public readonly STEPEnum _2;

            public PRODUCT_DEFINITION_FORMATION_WITH_SPECIFIED_SOURCE(List<object> parameters)
            {
                name = parameters[0] as string;
                _1 = parameters[1] as string;
                product = parameters[2] as PRODUCT;
                // Position 3 goes through an explicit STEPEnum cast, so a value of another type
                // throws rather than becoming null as the `as` casts above do.
                _2 = (STEPEnum)parameters[3];
            }
        }

        [STEPType("PRODUCT_DEFINITION", typeof(PRODUCT_DEFINITION))]
        public class PRODUCT_DEFINITION : STEPEntity
        {
            public readonly string _1;
            public readonly PRODUCT_DEFINITION_FORMATION_WITH_SPECIFIED_SOURCE productDefinitionFormationWithSpecifiedSource;
            public readonly DESIGN_CONTEXT designContext;

            public PRODUCT_DEFINITION(List<object> parameters)
            {
                // Each reference below is taken with `as`, so a wrong entity kind in position 2 or
                // 3 yields a null field and no error.
                name = parameters[0] as string;
                _1 = parameters[1] as string;
                productDefinitionFormationWithSpecifiedSource = parameters[2] as PRODUCT_DEFINITION_FORMATION_WITH_SPECIFIED_SOURCE;
                designContext = parameters[3] as DESIGN_CONTEXT;
            }
        }

        [STEPType("PRODUCT_DEFINITION_SHAPE", typeof(PRODUCT_DEFINITION_SHAPE))]
        public class PRODUCT_DEFINITION_SHAPE : STEPEntity
        {
            public readonly string Description;
            public readonly PRODUCT_DEFINITION ProductDefinition;

            public PRODUCT_DEFINITION_SHAPE(List<object> parameters)
            {
                // Reads positions 0 to 2 only. The PRODUCT_DEFINITION in position 2 must already
                // be built, and any other value leaves ProductDefinition null.
                name = parameters[0] as string;
                Description = parameters[1] as string;
                ProductDefinition = parameters[2] as PRODUCT_DEFINITION;
            }
        }

        [STEPType("SHAPE_DEFINITION_REPRESENTATION", typeof(SHAPE_DEFINITION_REPRESENTATION))]
        public class SHAPE_DEFINITION_REPRESENTATION : STEPEntity
        {
            public readonly PRODUCT_DEFINITION_SHAPE productDefinitionShape;
            public readonly ADVANCED_BREP_SHAPE_REPRESENTATION advancedBrepShapeRepresentation;

            /// <summary>
            /// Only the first two positions are read. A representation of another class in position
            /// 1 leaves advancedBrepShapeRepresentation null.
            /// </summary>
            public SHAPE_DEFINITION_REPRESENTATION(List<object> parameters)
            {
                productDefinitionShape = parameters[0] as PRODUCT_DEFINITION_SHAPE;
                advancedBrepShapeRepresentation = parameters[1] as ADVANCED_BREP_SHAPE_REPRESENTATION;
            }
        }
        [STEPType("PRODUCT_CATEGORY",typeof(PRODUCT_CATEGORY))]
        public class PRODUCT_CATEGORY : STEPEntity
        {
            public readonly string category;
            public readonly string _1;

            public PRODUCT_CATEGORY(List<object> parameters)
            {
                // Position 0 goes into category, not the inherited name field, so name stays null
                // for this class.
                category = parameters[0] as string;
                _1 = parameters[1] as string;
            }
        }

        [STEPType("PRODUCT_RELATED_PRODUCT_CATEGORY", typeof(PRODUCT_RELATED_PRODUCT_CATEGORY))]
        public class PRODUCT_RELATED_PRODUCT_CATEGORY : STEPEntity
        {
            public readonly string         _0;
            public readonly string         _1;
            public readonly List<PRODUCT>  products;

            public PRODUCT_RELATED_PRODUCT_CATEGORY(List<object> parameters)
            {
                _0 = parameters[0] as string;
                _1 = parameters[1] as string;
                // The third parameter is read as a sequence and each element is cast to PRODUCT.
                // A value that is not a sequence leaves the field null.
                products = (parameters[2] as IEnumerable<object>)?.Cast<PRODUCT>().ToList();
            }
        }
        [STEPType("PRODUCT_CATEGORY_RELATIONSHIP", typeof(PRODUCT_CATEGORY_RELATIONSHIP))]
        public class PRODUCT_CATEGORY_RELATIONSHIP : STEPEntity
        {
            public readonly string              _0;
            public readonly string              _1;
            public readonly PRODUCT_CATEGORY    productCategory;
            public readonly PRODUCT_RELATED_PRODUCT_CATEGORY productRelatedProductCategory;

            /// <summary>
            /// Position 2 must be a PRODUCT_CATEGORY and position 3 a
            /// PRODUCT_RELATED_PRODUCT_CATEGORY. Neither class derives from the other here, so
            /// swapping them would null both fields.
            /// </summary>
            public PRODUCT_CATEGORY_RELATIONSHIP(List<object> parameters)
            {
                _0 = parameters[0] as string;
                _1 = parameters[1] as string;
                productCategory = parameters[2] as PRODUCT_CATEGORY;
                productRelatedProductCategory = parameters[3] as PRODUCT_RELATED_PRODUCT_CATEGORY;
            }
        }

        #endregion

        #region Geometry
        /// <summary>
        /// Untagged base holding three doubles. CARTESIAN_POINT and DIRECTION build it from a
        /// nested list, and COORDINATES_LIST constructs it directly for each coordinate.
        /// </summary>
        public class STEPVector : STEPEntity
        {
            public readonly double x, y, z;
            public STEPVector(List<object> parameters)
            {
                // Each coordinate is unboxed as double, so at least three boxed doubles are
                // needed. [1.0, 2.0, 3.0] works, a boxed int 1 throws InvalidCastException, and a
                // two-element list throws ArgumentOutOfRangeException at index 2. Extra elements
                // are ignored.
                x = (double)parameters[0];
                y = (double)parameters[1];
                z = (double)parameters[2];
            }
        }

        [STEPType("CARTESIAN_POINT", typeof(CARTESIAN_POINT))]
        public class CARTESIAN_POINT : STEPVector
        {
            public readonly string _0;

            /// <summary>
            /// The base constructor runs before this body, so the coordinates are read from the
            /// nested list in position 1 before _0 is set. If position 1 is not a list, the base
            /// receives null and indexing it throws NullReferenceException.
            /// </summary>
            public CARTESIAN_POINT(List<object> parameters) : base(parameters[1] as List<object>) 
            {
                _0 = parameters[0] as string;
            }
        }

        [STEPType("DIRECTION", typeof(DIRECTION))]
        public class DIRECTION : STEPVector
        {
            public readonly string _0;

            /// <summary>
            /// Same layout as CARTESIAN_POINT. The three components are stored as given, with no
            /// normalisation to unit length.
            /// </summary>
            public DIRECTION(List<object> parameters) : base(parameters[1] as List<object>)
            {
                _0 = parameters[0] as string;
            }
        }

        [STEPType("VECTOR", typeof(VECTOR))]
        public class VECTOR : STEPEntity
        {
            public readonly string _0;
            public readonly DIRECTION direction;
            public readonly Double length;
            public VECTOR(List<object> parameters)
            {
                _0 = parameters[0] as string;
                direction = parameters[1] as DIRECTION;
                // Length must arrive as a boxed double. The direction in position 1 only falls to
                // null on a mismatch, so a VECTOR can exist without one.
                length = (double)parameters[2];
            }
        }

        [STEPType("AXIS2_PLACEMENT_3D", typeof(AXIS2_PLACEMENT_3D))]
        public class AXIS2_PLACEMENT_3D : STEPEntity
        {
            public readonly string          _0;
            public readonly CARTESIAN_POINT center;
            public readonly DIRECTION       xAxis;
            public readonly DIRECTION       yAxis;

            /// <summary>
            /// Positions 2 and 3 are both read as DIRECTION, and each falls to null independently
            /// when its value is anything else. Code using xAxis or yAxis should allow for null.
            /// </summary>
            public AXIS2_PLACEMENT_3D(List<object> parameters)
            {
                _0 = parameters[0] as string;
                center = parameters[1] as CARTESIAN_POINT;
                xAxis = parameters[2] as DIRECTION;
                yAxis = parameters[3] as DIRECTION;
            }
        }

        #endregion

        #region Topology
        [STEPType("VERTEX_POINT", typeof(VERTEX_POINT))]
        public class VERTEX_POINT : STEPEntity
        {
            public readonly CARTESIAN_POINT point;

            public VERTEX_POINT(List<object> parameters)
            {
                name = parameters[0] as string;
                // The vertex refers to an existing CARTESIAN_POINT instance; several vertices may
                // share the same one, since nothing here copies it.
                point = parameters[1] as CARTESIAN_POINT;
            }
        }
        #endregion

        #region Curves

        /// <summary>
        /// Empty base shared by LINE, CIRCLE, B_SPLINE_CURVE_WITH_KNOTS and ELLIPSE, so that
        /// EDGE_CURVE.curve can refer to any of them.
        /// </summary>
        public class STEPCurve : STEPEntity
        {
        }

        [STEPType("LINE", typeof(LINE))]
        public class LINE : STEPCurve
        {
            public readonly string          _0;
            public readonly CARTESIAN_POINT origin;
            public readonly VECTOR          extent;

            /// <summary>
            /// Keeps origin and an extent VECTOR, which itself carries a DIRECTION and a length.
            /// Nothing here combines them into end points.
            /// </summary>
            public LINE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                origin = parameters[1] as CARTESIAN_POINT;
                extent = parameters[2] as VECTOR;
            }
        }

        [STEPType("CIRCLE", typeof(CIRCLE))]
        public class CIRCLE : STEPCurve
        {
            public readonly string            _0;
            public readonly AXIS2_PLACEMENT_3D orientation;
            public readonly Double            radius;

            public CIRCLE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                orientation = parameters[1] as AXIS2_PLACEMENT_3D;
                // The radius is unboxed from position 2 and stored as given, with no sign check.
                radius = (double)parameters[2];
            }
        }

        [STEPType("B_SPLINE_CURVE_WITH_KNOTS", typeof(B_SPLINE_CURVE_WITH_KNOTS))]
        public class B_SPLINE_CURVE_WITH_KNOTS : STEPCurve
        {
            public readonly string                  _0;
            public readonly int                     order;
            public readonly List<CARTESIAN_POINT>   controlPoints;
            public readonly STEPEnum                _3;
            public readonly STEPEnum                _4;
            public readonly STEPEnum                _5;
            public readonly List<int>               _6;
            public readonly List<double>           _7;
            public readonly STEPEnum                _8;

            /// <summary>
            /// Expects nine positions, 0 to 8. Only _0 tolerates a wrong type; every explicit cast
            /// and list conversion below throws on a mismatch.
            /// </summary>
            public B_SPLINE_CURVE_WITH_KNOTS(List<object> parameters)
            {
                _0 = parameters[0] as string;
                order = (int)parameters[1];
                // Control points keep the order of position 2. Example: [P1, P2, P3] gives
                // controlPoints[2] == P3, and a DIRECTION among them throws InvalidCastException.
                controlPoints = (parameters[2] as List<object>)
                                    .Cast<CARTESIAN_POINT>()
                                    .ToList();

                _3 = (STEPEnum)parameters[3];
                _4 = (STEPEnum)parameters[4];
                _5 = (STEPEnum)parameters[5];
                // Elements of _6 are unboxed as int and those of _7 as double. Cast does no
                // numeric conversion, so [1, 2] read into _7 throws, as does [1.0] read into _6.
                _6 = (parameters[6] as List<object>)
                                .Cast<int>()
                                .ToList();

                _7 = (parameters[7] as List<object>)
                                .Cast<double>()
                                .ToList();

                _8 = (STEPEnum)parameters[8];
            }
        }

        [STEPType("ELLIPSE", typeof(ELLIPSE))]
        public class ELLIPSE : STEPCurve
        {
            public readonly string            _0;
            public readonly AXIS2_PLACEMENT_3D orientation;
            public readonly Double            radius1;
            public readonly Double            radius2;

            public ELLIPSE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                orientation = parameters[1] as AXIS2_PLACEMENT_3D;
                // radius1 and radius2 come from positions 2 and 3 in that order, with no check on
                // which is larger.
                radius1 = (double)parameters[2];
                radius2 = (double)parameters[3];
            }
        }
        #endregion

        #region Connectivity
        [STEPType("EDGE_CURVE", typeof(EDGE_CURVE))]
        public class EDGE_CURVE : STEPEntity
        {
            public readonly string         _0;
            public readonly VERTEX_POINT   start;
            public readonly VERTEX_POINT   end;
            public readonly STEPCurve      curve;
            public readonly STEPEnum       _4;

            public EDGE_CURVE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // start and end may refer to the same VERTEX_POINT instance, since nothing
                // compares them.
                start = parameters[1] as VERTEX_POINT;
                end = parameters[2] as VERTEX_POINT;
                // Accepts any STEPCurve subclass. A surface or any other entity in position 3
                // gives null.
                curve = parameters[3] as STEPCurve;
                _4 = (STEPEnum)parameters[4];
            }
        }

        [STEPType("ORIENTED_EDGE", typeof(ORIENTED_EDGE))]
        public class ORIENTED_EDGE : STEPEntity
        {
            public readonly string      _0;
            public readonly object      _1;
            public readonly object      _2;
            public readonly EDGE_CURVE  edgeCurve;
            public readonly STEPEnum    orientation;

            public ORIENTED_EDGE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // Positions 1 and 2 are stored as plain objects without any cast, so they keep
                // whatever type the caller put there.
                _1 = parameters[1];
                _2 = parameters[2];
                edgeCurve = parameters[3] as EDGE_CURVE;
                orientation = (STEPEnum)parameters[4];
            }
        }

        [STEPType("EDGE_LOOP", typeof(EDGE_LOOP))]
        public class EDGE_LOOP : STEPEntity
        {
            public readonly string              _0;
            public readonly List<ORIENTED_EDGE> orientedEdges;

            public EDGE_LOOP(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // Every element of position 1 must be an ORIENTED_EDGE. ToList keeps their order
                // as given.
                orientedEdges = (parameters[1] as List<object>)
                    .Cast<ORIENTED_EDGE>()
                    .ToList();
            }
        }

        /// <summary>
        /// Both keywords map to the same class, and no field records which one applied, so an outer
        /// bound cannot be told apart from another bound by type.
        /// </summary>
        [STEPType("FACE_BOUND", typeof(FACE_BOUND))]
        [STEPType("FACE_OUTER_BOUND", typeof(FACE_BOUND))]
        public class FACE_BOUND : STEPEntity
        {
            public readonly string        _0;
            public readonly EDGE_LOOP     edgeLoop;
            public readonly STEPEnum      _2;

            public FACE_BOUND(List<object> parameters)
            {
                _0 = parameters[0] as string;
                edgeLoop = parameters[1] as EDGE_LOOP;
                // Position 2 uses an explicit STEPEnum cast, so a mismatch throws instead of
                // becoming null.
                _2 = (STEPEnum)parameters[2];
            }
        }
        #endregion

        #region Surface Geometry
        /// <summary>
        /// Empty base for PLANE, CYLINDRICAL_SURFACE, CONICAL_SURFACE, SPHERICAL_SURFACE and
        /// B_SPLINE_SURFACE_WITH_KNOTS, so ADVANCED_FACE.surface can hold any of them.
        /// </summary>
        public class STEPSurface : STEPEntity
        {
        }

        [STEPType("PLANE", typeof(PLANE))]
        public class PLANE : STEPSurface
        {
            public readonly string            _0;
            public readonly AXIS2_PLACEMENT_3D orientation;

            public PLANE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // The plane is described only by its placement; no normal or offset is computed
                // here.
                orientation = parameters[1] as AXIS2_PLACEMENT_3D;
            }
        }

        [STEPType("CYLINDRICAL_SURFACE", typeof(CYLINDRICAL_SURFACE))]
        public class CYLINDRICAL_SURFACE : STEPSurface
        {
            public readonly string            _0;
            public readonly AXIS2_PLACEMENT_3D _1;
            public readonly Double            radius;

            public CYLINDRICAL_SURFACE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                _1 = parameters[1] as AXIS2_PLACEMENT_3D;
                // The radius must be a boxed double in position 2.
                radius = (double)parameters[2];
            }
        }

        [STEPType("CONICAL_SURFACE", typeof(CONICAL_SURFACE))]
        public class CONICAL_SURFACE : STEPSurface
        {
            public readonly string            _0;
            public readonly AXIS2_PLACEMENT_3D _1;
            public readonly Double            _2;
            public readonly Double            _3;

            public CONICAL_SURFACE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                _1 = parameters[1] as AXIS2_PLACEMENT_3D;
                // Positions 2 and 3 are both unboxed as double and kept under their positional
                // names.
                _2 = (double)parameters[2];
                _3 = (double)parameters[3];
            }
        }

        [STEPType("SPHERICAL_SURFACE", typeof(SPHERICAL_SURFACE))]
        public class SPHERICAL_SURFACE : STEPSurface
        {
            public readonly string            _0;
            public readonly AXIS2_PLACEMENT_3D _1;
            public readonly Double            _2;

            public SPHERICAL_SURFACE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                _1 = parameters[1] as AXIS2_PLACEMENT_3D;
                // Position 2 is unboxed as double, so a boxed int there throws
                // InvalidCastException.
                _2 = (double)parameters[2];
            }
        }

        [STEPType("B_SPLINE_SURFACE_WITH_KNOTS", typeof(B_SPLINE_SURFACE_WITH_KNOTS))]
        public class B_SPLINE_SURFACE_WITH_KNOTS : STEPSurface
        {
            public readonly string                      _0;
            public readonly int                         _1u;
            public readonly int                         _2v;
            public readonly CARTESIAN_POINT[][]    controlPoints;
            public readonly STEPEnum                    _4;
            public readonly STEPEnum                    _5u;
            public readonly STEPEnum                    _6v;
            public readonly STEPEnum                    _7;
            public readonly int[]                       _8u;
            public readonly int[]                       _9v;
            public readonly double[]                   _10u;
            public readonly double[]                   _11v;
            public readonly STEPEnum                   _12;

            /// <summary>
            /// Expects thirteen positions, 0 to 12. Fields with u and v suffixes come in pairs read
            /// from adjacent positions.
            /// </summary>
            public B_SPLINE_SURFACE_WITH_KNOTS(List<object> parameters)
            {
                _0 = parameters[0] as string;
                _1u = (int)parameters[1];
                _2v = (int)parameters[2];
                // Position 3 is a list of rows, each itself a list of CARTESIAN_POINT, and each
                // row becomes its own array. controlPoints is therefore jagged, and row lengths
                // are not checked against each other or against _1u and _2v. Example: [[P1, P2,
                // P3], [P4, P5, P6]] gives controlPoints[1][2] == P6.
                controlPoints = (parameters[3] as List<object>)
                                    .Cast<List<object>>()
                                    .Select(x => x.Cast<CARTESIAN_POINT>().ToArray())
                                    .ToArray();
                _4 = (STEPEnum)parameters[4];
                _5u = (STEPEnum)parameters[5];
                _6v = (STEPEnum)parameters[6];
                _7 = (STEPEnum)parameters[7];
                // The two int arrays need boxed ints and the two double arrays below need boxed
                // doubles. A mixed list throws InvalidCastException during ToArray.
                _8u = (parameters[8] as List<object>)
                                .Cast<int>()
                                .ToArray();

                _9v = (parameters[9] as List<object>)
                                .Cast<int>()
                                .ToArray();

                _10u = (parameters[10] as List<object>)
                                .Cast<double>()
                                .ToArray();

                _11v = (parameters[11] as List<object>)
                                .Cast<double>()
                                .ToArray();

                _12 = (STEPEnum)parameters[12];
            }
        }
        #endregion

        #region Representation
        [STEPType("ADVANCED_FACE", typeof(ADVANCED_FACE))]
        public class ADVANCED_FACE : STEPEntity
        {
            public readonly string        _0;
            public readonly FACE_BOUND[]  faceBounds;
            public readonly STEPSurface   surface;
            public readonly STEPEnum      _3;

            public ADVANCED_FACE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // faceBounds keeps the order of position 1, and every element must be a
                // FACE_BOUND.
                faceBounds = (parameters[1] as List<object>)
                    .Cast<FACE_BOUND>()
                    .ToArray();

                // Any STEPSurface subclass is accepted. A curve or other entity gives null.
                surface = parameters[2] as STEPSurface;
                _3 = (STEPEnum)parameters[3];
            }
        }

        [STEPType("CLOSED_SHELL", typeof(CLOSED_SHELL))]
        public class CLOSED_SHELL : STEPEntity
        {
            public readonly string        _0;
            public readonly ADVANCED_FACE[] advancedFaces;

            public CLOSED_SHELL(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // Every element of position 1 must be an ADVANCED_FACE; any other entity in the
                // list throws InvalidCastException.
                advancedFaces = (parameters[1] as List<object>)
                    .Cast<ADVANCED_FACE>()
                    .ToArray();
            }
        }

        [STEPType("MANIFOLD_SOLID_BREP", typeof(MANIFOLD_SOLID_BREP))]
        public class MANIFOLD_SOLID_BREP : STEPEntity
        {
            public readonly string        _0;
            public readonly CLOSED_SHELL closedShell;

            public MANIFOLD_SOLID_BREP(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // The shell must be a CLOSED_SHELL instance, or closedShell becomes null.
                closedShell = parameters[1] as CLOSED_SHELL;
            }
        }

        [STEPType("ADVANCED_BREP_SHAPE_REPRESENTATION", typeof(ADVANCED_BREP_SHAPE_REPRESENTATION))]
        public class ADVANCED_BREP_SHAPE_REPRESENTATION : STEPEntity
        {
            public readonly string           _0;
            public readonly MANIFOLD_SOLID_BREP[] manifoldSolidBreps;
            public readonly UndefinedSTEPEntity _2;

            public ADVANCED_BREP_SHAPE_REPRESENTATION(List<object> parameters)
            {
                _0 = parameters[0] as string;
                manifoldSolidBreps = (parameters[1] as List<object>)
                    .Cast<MANIFOLD_SOLID_BREP>()
                    .ToArray();
                // Kept only when position 2 is an UndefinedSTEPEntity. A typed entity such as a
                // GEOMETRIC_REPRESENTATION_CONTEXT yields null here.
                _2 = parameters[2]  as UndefinedSTEPEntity;                    
            }
        }

        #endregion

        #region Colour Presentation

        /// <summary>
        /// Abstract base for COLOUR, COLOUR_RGB and DRAUGHTING_PRE_DEFINED_COLOUR, so colour fields
        /// typed STEPColour accept any of the three.
        /// </summary>
        public abstract class STEPColour : STEPEntity
        {
            protected STEPColour() : base() { }
        };

        [STEPType("COLOUR", typeof(COLOUR))]
        public class COLOUR : STEPColour
        {
            /// <summary>
            /// Accepts and discards its parameters, so a COLOUR instance carries no colour data of
            /// its own.
            /// </summary>
            public COLOUR(List<object> parameters) { }
        }

        [STEPType("COLOUR_RGB", typeof(COLOUR_RGB))]
        public class COLOUR_RGB : STEPColour
        {
            public readonly double r;
            public readonly double g;
            public readonly double b;

            public COLOUR_RGB(List<object> parameters)
            {
                // r, g and b are stored as given with no range enforced, so 0.5 and 255.0 are both
                // accepted unchanged.
                name = parameters[0] as string;
                r = (double)parameters[1];
                g = (double)parameters[2];
                b = (double)parameters[3];
            }
        }

        [STEPType("DRAUGHTING_PRE_DEFINED_COLOUR", typeof(DRAUGHTING_PRE_DEFINED_COLOUR))]
        public class DRAUGHTING_PRE_DEFINED_COLOUR : STEPColour
        {
            public readonly string colorName;

            public DRAUGHTING_PRE_DEFINED_COLOUR(List<object> parameters)
            {
                // The string goes into colorName, leaving the inherited name field null.
                colorName = parameters[0] as string;
            }
        }
        #endregion

        #region Styling           
        [STEPType("PRE_DEFINED_POINT_MARKER_SYMBOL", typeof(PRE_DEFINED_POINT_MARKER_SYMBOL))]
        public class PRE_DEFINED_POINT_MARKER_SYMBOL : STEPEntity
        {
            public readonly string    symbol;

            public PRE_DEFINED_POINT_MARKER_SYMBOL(List<object> parameters)
            {
                symbol = parameters[0] as string;
            }
        }

        [STEPType("POSITIVE_LENGTH_MEASURE", typeof(POSITIVE_LENGTH_MEASURE))]
        public class POSITIVE_LENGTH_MEASURE : STEPEntity
        {
            public readonly double value;

            public POSITIVE_LENGTH_MEASURE(List<object> parameters)
            {
                // Wraps a single double from position 0, stored as given.
                value =(double)parameters[0];
            }
        }

        [STEPType("DRAUGHTING_PRE_DEFINED_CURVE_FONT", typeof(DRAUGHTING_PRE_DEFINED_CURVE_FONT))]
        public class DRAUGHTING_PRE_DEFINED_CURVE_FONT : STEPEntity
        {
            public readonly string    font;

            public DRAUGHTING_PRE_DEFINED_CURVE_FONT(List<object> parameters)
            {
                font = parameters[0] as string ;
            }
        }

        [STEPType("FILL_AREA_STYLE_COLOUR", typeof(FILL_AREA_STYLE_COLOUR))]
        public class FILL_AREA_STYLE_COLOUR : STEPEntity
        {
            public readonly string       _0;
            public readonly STEPColour   colour;

            public FILL_AREA_STYLE_COLOUR(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // Accepts any STEPColour subclass. A non-colour entity gives null.
                colour = parameters[1] as STEPColour;
            }
        }

        [STEPType("SURFACE_STYLE_TRANSPARENT", typeof(SURFACE_STYLE_TRANSPARENT))]
        public class SURFACE_STYLE_TRANSPARENT : STEPEntity
        {
            public readonly double transparent;

            public SURFACE_STYLE_TRANSPARENT(List<object> parameters)
            {
                // Position 0 must be a boxed double, or InvalidCastException is thrown.
                transparent = (double)parameters[0];
            }
        }
        /// <summary>
        /// Empty base for SURFACE_STYLE_FILL_AREA, SURFACE_STYLE_RENDERING_WITH_PROPERTIES,
        /// SURFACE_STYLE_PARAMETER_LINE and SURFACE_STYLE_BOUNDARY, which SURFACE_SIDE_STYLE
        /// collects.
        /// </summary>
        public class STEPSurfaceStyle : STEPEntity
        {
        };

        [STEPType("SURFACE_STYLE_FILL_AREA", typeof(SURFACE_STYLE_FILL_AREA))]
        public class SURFACE_STYLE_FILL_AREA : STEPSurfaceStyle
        {
            public readonly FILL_AREA_STYLE fillAreaStyle;

            public SURFACE_STYLE_FILL_AREA(List<object> parameters)
            {
                // FILL_AREA_STYLE is declared further down; nested types resolve regardless of
                // order, so only the instance must exist before this constructor runs.
                fillAreaStyle = parameters[0] as FILL_AREA_STYLE;
            }
        }

        [STEPType("SURFACE_STYLE_RENDERING_WITH_PROPERTIES", typeof(SURFACE_STYLE_RENDERING_WITH_PROPERTIES))]
        public class SURFACE_STYLE_RENDERING_WITH_PROPERTIES : STEPSurfaceStyle
        {
            public readonly STEPEnum                     shading;
            public readonly STEPColour                   colour;
            public readonly SURFACE_STYLE_TRANSPARENT[]  surfaceStyleTransparents;

            public SURFACE_STYLE_RENDERING_WITH_PROPERTIES(List<object> parameters)
            {
                shading = (STEPEnum)parameters[0];
                colour = parameters[1] as STEPColour;
                // Every element of position 2 must be a SURFACE_STYLE_TRANSPARENT. An empty list
                // gives an empty array.
                surfaceStyleTransparents = (parameters[2] as List<object>)
                    .Cast<SURFACE_STYLE_TRANSPARENT>()
                    .ToArray();
            }
        }

        [STEPType("SURFACE_STYLE_PARAMETER_LINE", typeof(SURFACE_STYLE_PARAMETER_LINE))]
        public class SURFACE_STYLE_PARAMETER_LINE : STEPSurfaceStyle
        {
            public readonly CURVE_STYLE curveStyle;

            public SURFACE_STYLE_PARAMETER_LINE(List<object> parameters)
            {
                // Both this class and SURFACE_STYLE_BOUNDARY wrap a single CURVE_STYLE from
                // position 0 and differ only in type.
                curveStyle = parameters[0] as CURVE_STYLE;
            }
        }

        [STEPType("SURFACE_STYLE_BOUNDARY", typeof(SURFACE_STYLE_BOUNDARY))]
        public class SURFACE_STYLE_BOUNDARY : STEPSurfaceStyle
        {
            public readonly CURVE_STYLE curveStyle;

            public SURFACE_STYLE_BOUNDARY(List<object> parameters)
            {
                curveStyle = parameters[0] as CURVE_STYLE;
            }
        }

        [STEPType("SURFACE_SIDE_STYLE", typeof(SURFACE_SIDE_STYLE))]
        public class SURFACE_SIDE_STYLE : STEPEntity
        {
            public readonly string _0;
            public readonly STEPSurfaceStyle[] surfaceStyles;

            public SURFACE_SIDE_STYLE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // Each element must derive from STEPSurfaceStyle, so a CURVE_STYLE placed directly
                // in the list throws InvalidCastException.
                surfaceStyles = (parameters[1] as List<object>)
                    .Cast<STEPSurfaceStyle>()
                    .ToArray();
            }
        }
        #endregion

        #region Presentation Styling
        /// <summary>
        /// Base for POINT_STYLE, CURVE_STYLE, FILL_AREA_STYLE, SURFACE_STYLE_USAGE and NULL_STYLE,
        /// the kinds PRESENTATION_STYLE_ASSIGNMENT gathers.
        /// </summary>
        public class STEPStyle : STEPEntity
        {
            public STEPStyle():base() {}
        }

        [STEPType("POINT_STYLE", typeof(POINT_STYLE))]
        public class POINT_STYLE : STEPStyle
        {
            public readonly string                           _0;
            public readonly PRE_DEFINED_POINT_MARKER_SYMBOL  symbol;
            public readonly POSITIVE_LENGTH_MEASURE          lengthMeasure;
            public readonly STEPColour                       colour;

            public POINT_STYLE(List<object> parameters)
            {
                // Four positions: a string, a marker symbol, a size measure and any STEPColour.
                // Each reference falls to null on a mismatch.
                _0 = parameters[0] as string;
                symbol = parameters[1] as PRE_DEFINED_POINT_MARKER_SYMBOL;
                lengthMeasure = parameters[2] as POSITIVE_LENGTH_MEASURE;
                colour = parameters[3] as STEPColour;
            }
        }

        [STEPType("CURVE_STYLE", typeof(CURVE_STYLE))]
        public class CURVE_STYLE : STEPStyle
        {
            public readonly string                    _0;
            public readonly DRAUGHTING_PRE_DEFINED_CURVE_FONT curveFont;
            public readonly POSITIVE_LENGTH_MEASURE   lengthMeasure;
            public readonly STEPColour                colour;

            public CURVE_STYLE(List<object> parameters)
            {
                // Same four-position shape as POINT_STYLE, with a curve font in place of the
                // marker symbol.
                _0 = parameters[0] as string;
                curveFont = parameters[1] as DRAUGHTING_PRE_DEFINED_CURVE_FONT;
                lengthMeasure = parameters[2] as POSITIVE_LENGTH_MEASURE;
                colour = parameters[3] as STEPColour;
            }
        }

        [STEPType("FILL_AREA_STYLE", typeof(FILL_AREA_STYLE))]
        public class FILL_AREA_STYLE : STEPStyle
        {
            public readonly string        _0;
            public readonly FILL_AREA_STYLE_COLOUR[] styleColours;

            public FILL_AREA_STYLE(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // Every element of position 1 must be a FILL_AREA_STYLE_COLOUR.
                styleColours = (parameters[1] as List<object>)
                    .Cast<FILL_AREA_STYLE_COLOUR>()
                    .ToArray();
            }
        }

        [STEPType("SURFACE_STYLE_USAGE", typeof(SURFACE_STYLE_USAGE))]
        public class SURFACE_STYLE_USAGE : STEPStyle
        {
            public readonly STEPEnum side;
            public readonly SURFACE_SIDE_STYLE surfaceSideStyle;

            public SURFACE_STYLE_USAGE(List<object> parameters)
            {
                // The side comes through an explicit STEPEnum cast and throws on a mismatch. The
                // style reference only nulls.
                side = (STEPEnum)parameters[0];
                surfaceSideStyle = parameters[1] as SURFACE_SIDE_STYLE;
            }
        }

        [STEPType("NULL_STYLE", typeof(NULL_STYLE))]
        public class NULL_STYLE : STEPStyle
        {
            public readonly STEPEnum _null;

            public NULL_STYLE(List<object> parameters)
            {
                // The single value must cast to STEPEnum, or the constructor throws.
                _null = (STEPEnum)parameters[0];
            }
        }
        #endregion

        #region Item / Assignment Style
        [STEPType("PRESENTATION_STYLE_ASSIGNMENT", typeof(PRESENTATION_STYLE_ASSIGNMENT))]
        public class PRESENTATION_STYLE_ASSIGNMENT : STEPEntity
        {
            public readonly STEPStyle[] styles;

            public PRESENTATION_STYLE_ASSIGNMENT(List<object> parameters)
            {
                // Each element must derive from STEPStyle, so a SURFACE_SIDE_STYLE, which does
                // not, throws InvalidCastException.
                styles = (parameters[0] as List<object>)
                    .Cast<STEPStyle>()
                    .ToArray();
            }
        }

        [STEPType("STYLED_ITEM", typeof(STYLED_ITEM))]
        public class STYLED_ITEM : STEPEntity
        {
            public readonly string                       _0;
            public readonly PRESENTATION_STYLE_ASSIGNMENT[] presentationStyleAssignments;
            public readonly ADVANCED_FACE                styleTarget;

            public STYLED_ITEM(List<object> parameters)
            {
                // star is the offset to the style list: 0 when no leading string is present, 1
                // when position 0 holds one.
                int star = 0;
                // Example: ["label", [A], face] sets star to 1 and reads the list from position 1
                // and the target from 2, while [[A], face] keeps star at 0 and reads the target
                // from position 1. A null position 0 is not a string, so star stays 0.
                if (parameters[0] is string)
                {
                    _0 = parameters[0] as string;
                    star = 1;
                }

                presentationStyleAssignments = (parameters[star] as List<object>)
                    .Cast<PRESENTATION_STYLE_ASSIGNMENT>()
                    .ToArray();

                // Only an ADVANCED_FACE is kept as the target; styling any other entity leaves
                // styleTarget null.
                styleTarget = parameters[star + 1] as ADVANCED_FACE;
            }
        }

        [STEPType("INVISIBILITY", typeof(INVISIBILITY))]
        public class INVISIBILITY : STEPEntity
        {
            public readonly STYLED_ITEM[] styledItems;

            public INVISIBILITY(List<object> parameters)
            {
                // Every element of position 0 must be a STYLED_ITEM, or InvalidCastException is
                // thrown.
                styledItems = (parameters[0] as List<object>)
                    .Cast<STYLED_ITEM>()
                    .ToArray();
            }
        }

        [STEPType("MECHANICAL_DESIGN_GEOMETRIC_PRESENTATION_REPRESENTATION", typeof(MECHANICAL_DESIGN_GEOMETRIC_PRESENTATION_REPRESENTATION))]
        public class MECHANICAL_DESIGN_GEOMETRIC_PRESENTATION_REPRESENTATION : STEPEntity
        {
            public readonly string              _0;
            public readonly STYLED_ITEM[]       styledItems;
            public readonly UndefinedSTEPEntity geometricContext;

            public MECHANICAL_DESIGN_GEOMETRIC_PRESENTATION_REPRESENTATION(List<object> parameters)
            {
                _0 = parameters[0] as string;
                // Every element of position 1 must be a STYLED_ITEM. geometricContext below is
                // kept only when position 2 is an UndefinedSTEPEntity.
                styledItems = (parameters[1] as List<object>)
                    .Cast<STYLED_ITEM>()
                    .ToArray();
                geometricContext = parameters[2] as UndefinedSTEPEntity;
            }
        }
        #endregion

        #region Camera

        [STEPType("PLANAR_BOX", typeof(PLANAR_BOX))]
        public class PLANAR_BOX : STEPEntity
        {
            public readonly double width;
            public readonly double height;
            public readonly AXIS2_PLACEMENT_3D orientation;

            public PLANAR_BOX(List<object> parameters)
            {
                name = parameters[0] as string;
                // Width and height are unboxed as double from positions 1 and 2; position 3 nulls
                // on a mismatch.
                width = (double)parameters[1];
                height = (double)parameters[2];
                orientation = parameters[3] as AXIS2_PLACEMENT_3D;
            }
        }

        [STEPType("VIEW_VOLUME", typeof(VIEW_VOLUME))]
        public class VIEW_VOLUME : STEPEntity
        {
            public readonly STEPEnum projection;
            public readonly CARTESIAN_POINT _1;
            public readonly double _2;
            public readonly double _3;
            public readonly STEPEnum _4;
            public readonly double _5;
            public readonly STEPEnum _6;
            public readonly STEPEnum _7;
            public readonly PLANAR_BOX planarBox;

            /// <summary>
            /// Expects nine positions with a fixed type each: 0, 4, 6 and 7 as STEPEnum; 2, 3 and 5
            /// as double; 1 as CARTESIAN_POINT; and 8 as PLANAR_BOX. Every explicit cast throws on
            /// a mismatch.
            /// </summary>
            public VIEW_VOLUME(List<object> parameters)
            {
                projection = (STEPEnum)parameters[0];
                
                _1 = parameters[1] as CARTESIAN_POINT;
                _2 = (double)parameters[2];
                _3 = (double)parameters[3];
                _4 = (STEPEnum)parameters[4];
                _5 = (double)parameters[5];
                _6 = (STEPEnum)parameters[6];
                _7 = (STEPEnum)parameters[7];

                planarBox = parameters[8] as PLANAR_BOX;
            }
        }

        /// <summary>
        /// Base for CAMERA_MODEL_D3, MAPPED_ITEM, DRAUGHTING_CALLOUT and ANNOTATION_PLANE, the
        /// kinds DRAUGHTING_MODEL.draughtingItems accepts.
        /// </summary>
        public class STEPDraughtingItem : STEPEntity
        {
            public STEPDraughtingItem() : base() { }
        }

        [STEPType("CAMERA_MODEL_D3", typeof(CAMERA_MODEL_D3))]
        public class CAMERA_MODEL_D3 : STEPDraughtingItem
        {
            public readonly AXIS2_PLACEMENT_3D orientation;
            public readonly VIEW_VOLUME viewVolume;

            public CAMERA_MODEL_D3(List<object> parameters)
            {
                name = parameters[0] as string;
                // The placement and view volume must already be built, or each becomes null.
                orientation = parameters[1] as AXIS2_PLACEMENT_3D;
                viewVolume = parameters[2] as VIEW_VOLUME;
            }
        }
        #endregion

        #region Variational / Parametric Representation
        [STEPType("REPRESENTATION_MAP", typeof(REPRESENTATION_MAP))]
        public class REPRESENTATION_MAP : STEPEntity
        {
            /// <summary>
            /// Discards its parameters, so MAPPED_ITEM.representationMap carries no mapped data.
            /// </summary>
            public REPRESENTATION_MAP(List<object> parameters)
            {
            }
        }

        [STEPType("MAPPED_ITEM", typeof(MAPPED_ITEM))]
        public class MAPPED_ITEM : STEPDraughtingItem
        {
            public readonly REPRESENTATION_MAP representationMap;
            public readonly AXIS2_PLACEMENT_3D placement;

            public MAPPED_ITEM(List<object> parameters)
            {
                name = parameters[0] as string;
                // A REPRESENTATION_MAP from position 1 and a placement from position 2, each null
                // on a mismatch.
                representationMap = parameters[1] as REPRESENTATION_MAP;
                placement = parameters[2] as AXIS2_PLACEMENT_3D;
            }
        }
        #endregion

        #region Tessellation

        [STEPType("COORDINATES_LIST", typeof(COORDINATES_LIST))]
        public class COORDINATES_LIST : STEPEntity
        {
            public readonly int count;
            public readonly STEPVector[] coordinates;

            public COORDINATES_LIST(List<object> parameters)
            {
                name = parameters[0] as string;
                // count is unboxed from position 1 and stored as given; the length of coordinates
                // follows the entries of position 2.
                count = (int)parameters[1];
                coordinates = new STEPVector[count];
                // Each inner list becomes a plain STEPVector needing three boxed doubles. Example:
                // [[0.0, 0.0, 1.0], [1.0, 0.0, 0.0]] gives two vectors. A non-list entry passes
                // null to STEPVector and throws NullReferenceException.
                coordinates = (parameters[2] as List<object>)
                    .Select(doubleList => new STEPVector(doubleList as List<object>))
                    .ToArray();
            }
        }

        public class STEPTessellatedSet : STEPEntity
        {
            /// <summary>
            /// Not readonly, because subclass constructors assign it after the base constructor
            /// runs.
            /// </summary>
            public COORDINATES_LIST coordinatesList;
            public STEPTessellatedSet() : base() { }
        }

        [STEPType("TESSELLATED_CURVE_SET", typeof(TESSELLATED_CURVE_SET))]
        public class TESSELLATED_CURVE_SET : STEPTessellatedSet
        {
            public readonly int[][] curveIndices;

            public TESSELLATED_CURVE_SET(List<object> parameters)
            {
                name = parameters[0] as string;
                coordinatesList = parameters[1] as COORDINATES_LIST;
                // Position 2 is a list of index lists of boxed ints, each turned into its own
                // array. Example: [[1, 2, 3], [3, 4]] gives curveIndices[1] == {3, 4}.
                curveIndices = (parameters[2] as List<object>)
                    .Cast<List<object>>()
                    .Select(indexList => indexList.Cast<int>().ToArray())
                    .ToArray();
            }
        }

        [STEPType("COMPLEX_TRIANGULATED_SURFACE_SET", typeof(COMPLEX_TRIANGULATED_SURFACE_SET))]
        public class COMPLEX_TRIANGULATED_SURFACE_SET : STEPTessellatedSet
        {
            public readonly int        vertexCount;
            public readonly double[][] _3;
            public readonly object[]   _4;
            public readonly object[]   _5;
            public readonly int[][] triangleIndices;

            /// <summary>
            /// Expects seven positions. The vertex count is stored as given and not compared with
            /// coordinatesList.
            /// </summary>
            public COMPLEX_TRIANGULATED_SURFACE_SET(List<object> parameters)
            {
                name = parameters[0] as string;
                coordinatesList = parameters[1] as COORDINATES_LIST;
                vertexCount = (int)parameters[2];
                // _3 is a list of lists of boxed doubles, kept as a jagged array.
                _3 = (parameters[3] as List<object>)
                    .Cast<List<object>>()
                    .Select(indexList => indexList.Cast<double>().ToArray())
                    .ToArray();
                // _4 and _5 copy their list elements into arrays without converting them. This is
                // the List<object> instance ToArray, so a non-list here throws
                // NullReferenceException.
                _4 = (parameters[4] as List<object>).ToArray();
                _5 = (parameters[5] as List<object>).ToArray();
                // Each inner list of boxed ints becomes one index array, with no check that an
                // index lies within the coordinate list.
                triangleIndices = (parameters[6] as List<object>)
                    .Cast<List<object>>()
                    .Select(indexList => indexList.Cast<int>().ToArray())
                    .ToArray();
            }
        }
        #endregion

        #region Undefined Schema

        [STEPType("GEOMETRIC_REPRESENTATION_ITEM", typeof(GEOMETRIC_REPRESENTATION_ITEM))]
        public class GEOMETRIC_REPRESENTATION_ITEM : STEPEntity
        {
            /// <summary>
            /// Discards its parameters, so instances carry only their type.
            /// </summary>
            public GEOMETRIC_REPRESENTATION_ITEM(List<object> parameters)
            {
            }
        }

        [STEPType("REPOSITIONED_TESSELLATED_ITEM", typeof(REPOSITIONED_TESSELLATED_ITEM))]
        public class REPOSITIONED_TESSELLATED_ITEM : STEPEntity
        {
            public readonly AXIS2_PLACEMENT_3D placement;

            public REPOSITIONED_TESSELLATED_ITEM(List<object> parameters)
            {
                // Reads a single placement from position 0; other positions are ignored.
                placement = parameters[0] as AXIS2_PLACEMENT_3D;
            }
        }

        [STEPType("REPRESENTATION_ITEM", typeof(REPRESENTATION_ITEM))]
        public class REPRESENTATION_ITEM : STEPEntity
        {
            public REPRESENTATION_ITEM(List<object> parameters)
            {
                // Only position 0 is read, into the inherited name field.
                name = parameters[0] as string;
            }
        }

        [STEPType("TESSELLATED_GEOMETRIC_SET", typeof(TESSELLATED_GEOMETRIC_SET))]
        public class TESSELLATED_GEOMETRIC_SET : STEPEntity
        {
            public readonly STEPTessellatedSet[] tessellatedSets;

            public TESSELLATED_GEOMETRIC_SET(List<object> parameters)
            {
                // Elements must derive from STEPTessellatedSet, such as TESSELLATED_CURVE_SET or
                // COMPLEX_TRIANGULATED_SURFACE_SET; anything else throws InvalidCastException.
                tessellatedSets = (parameters[0] as List<object>)
                    .Cast<STEPTessellatedSet>()
                    .ToArray();
            }
        }

        [STEPType("TESSELLATED_ITEM", typeof(TESSELLATED_ITEM))]
        public class TESSELLATED_ITEM : STEPEntity
        {
            /// <summary>
            /// Discards its parameters.
            /// </summary>
            public TESSELLATED_ITEM(List<object> parameters)
            {

            }
        }

        [STEPType("TESSELLATED_ANNOTATION_OCCURRENCE", typeof(TESSELLATED_ANNOTATION_OCCURRENCE))]
        public class TESSELLATED_ANNOTATION_OCCURRENCE : STEPEntity
        {
            public readonly PRESENTATION_STYLE_ASSIGNMENT[] presentationStyleAssignments;
            public readonly ComplexSTEPEntity geometricRepresentationArgs;

            public TESSELLATED_ANNOTATION_OCCURRENCE(List<object> parameters)
            {
                // An empty parameter list is accepted and gives a blank name, an empty style array
                // and a null geometric reference. Callers can then loop over the styles without a
                // null check.
                if (parameters.Count == 0)
                {
                    name = "";
                    presentationStyleAssignments = new PRESENTATION_STYLE_ASSIGNMENT[0];
                    geometricRepresentationArgs = null;
                }
                else
                {
                    // Otherwise at least three positions are required: one or two throw
                    // ArgumentOutOfRangeException at the first missing index.
                    name = parameters[0] as string;
                    presentationStyleAssignments = (parameters[1] as List<object>)
                        .Cast<PRESENTATION_STYLE_ASSIGNMENT>()
                        .ToArray();
                    geometricRepresentationArgs = parameters[2] as ComplexSTEPEntity;
                }
            }
        }

        [STEPType("DRAUGHTING_CALLOUT", typeof(DRAUGHTING_CALLOUT))]
        public class DRAUGHTING_CALLOUT : STEPDraughtingItem
        {
            public readonly TESSELLATED_ANNOTATION_OCCURRENCE[] tessellatedAnnotationOccurrences;

            public DRAUGHTING_CALLOUT(List<object> parameters)
            {
                name = parameters[0] as string;
                // Every element of position 1 must be a TESSELLATED_ANNOTATION_OCCURRENCE.
                tessellatedAnnotationOccurrences = (parameters[1] as List<object>)
                    .Cast<TESSELLATED_ANNOTATION_OCCURRENCE>()
                    .ToArray();
            }
        }

        [STEPType("ANNOTATION_PLANE", typeof(ANNOTATION_PLANE))]
        public class ANNOTATION_PLANE : STEPDraughtingItem
        {
            public readonly PRESENTATION_STYLE_ASSIGNMENT[] presentationStyleAssignments;
            public readonly PLANE plane;
            public readonly DRAUGHTING_CALLOUT[] draughtingCallouts;

            public ANNOTATION_PLANE(List<object> parameters)
            {
                name = parameters[0] as string;
                // Reads four positions: the name, a style list, a PLANE that nulls on a mismatch,
                // and a list whose elements must all be DRAUGHTING_CALLOUT.
                presentationStyleAssignments = (parameters[1] as List<object>)
                    .Cast<PRESENTATION_STYLE_ASSIGNMENT>()
                    .ToArray();
                plane = parameters[2] as PLANE;
                draughtingCallouts = (parameters[3] as List<object>)
                    .Cast<DRAUGHTING_CALLOUT>()
                    .ToArray();
            }
        }

        [STEPType("DRAUGHTING_MODEL", typeof(DRAUGHTING_MODEL))]
        public class DRAUGHTING_MODEL : STEPEntity
        {
            public readonly STEPDraughtingItem[] draughtingItems;
            public readonly UndefinedSTEPEntity anonArgs;

            public DRAUGHTING_MODEL(List<object> parameters)
            {
                // With an empty list every field, including name, stays null, unlike
                // TESSELLATED_ANNOTATION_OCCURRENCE, which fills an empty array. A non-empty list
                // needs at least three positions.
                if (parameters.Count > 0)
                {
                    name = parameters[0] as string;
                    draughtingItems = (parameters[1] as List<object>)
                        .Cast<STEPDraughtingItem>()
                        .ToArray();
                    anonArgs = parameters[2] as UndefinedSTEPEntity;
                }
            }
        }

        [STEPType("CHARACTERIZED_OBJECT", typeof(CHARACTERIZED_OBJECT))]
        public class CHARACTERIZED_OBJECT : STEPEntity
        {
            public readonly object _0;
            public readonly object _1;

            public CHARACTERIZED_OBJECT(List<object> parameters)
            {
                // Both positions are kept as plain objects with no cast, so any value, including
                // null, is accepted.
                _0 = parameters[0];
                _1 = parameters[1];
            }
        }

        [STEPType("CHARACTERIZED_REPRESENTATION", typeof(CHARACTERIZED_REPRESENTATION))]
        public class CHARACTERIZED_REPRESENTATION : STEPEntity
        {
            /// <summary>
            /// Discards its parameters.
            /// </summary>
            public CHARACTERIZED_REPRESENTATION(List<object> parameters)
            {
            }
        }

        [STEPType("GEOMETRIC_REPRESENTATION_CONTEXT", typeof(GEOMETRIC_REPRESENTATION_CONTEXT))]
        public class GEOMETRIC_REPRESENTATION_CONTEXT : STEPEntity
        {
            public readonly int _0;

            public GEOMETRIC_REPRESENTATION_CONTEXT(List<object> parameters)
            {
                // Position 0 must be a boxed int: 3 works, while 3.0 throws InvalidCastException.
                _0 = (int)parameters[0];
            }
        }

        [STEPType("UNCERTAINTY_MEASURE_WITH_UNIT", typeof(UNCERTAINTY_MEASURE_WITH_UNIT))]
        public class UNCERTAINTY_MEASURE_WITH_UNIT : STEPEntity
        {
            /// <summary>
            /// Discards its parameters, so measures listed in GLOBAL_UNCERTAINTY_ASSIGNED_CONTEXT
            /// carry no values.
            /// </summary>
            public UNCERTAINTY_MEASURE_WITH_UNIT(List<object> parameters)
            {
            }
        }

        [STEPType("GLOBAL_UNCERTAINTY_ASSIGNED_CONTEXT", typeof(GLOBAL_UNCERTAINTY_ASSIGNED_CONTEXT))]
        public class GLOBAL_UNCERTAINTY_ASSIGNED_CONTEXT : STEPEntity
        {
            public readonly UNCERTAINTY_MEASURE_WITH_UNIT[] uncertaintyMeasures;

            public GLOBAL_UNCERTAINTY_ASSIGNED_CONTEXT(List<object> parameters)
            {
                // Every element of position 0 must be an UNCERTAINTY_MEASURE_WITH_UNIT.
                uncertaintyMeasures = (parameters[0] as List<object>)
                    .Cast<UNCERTAINTY_MEASURE_WITH_UNIT>()
                    .ToArray();
            }
        }

        [STEPType("GLOBAL_UNIT_ASSIGNED_CONTEXT", typeof(GLOBAL_UNIT_ASSIGNED_CONTEXT))]
        public class GLOBAL_UNIT_ASSIGNED_CONTEXT : STEPEntity
        {
            public readonly ComplexSTEPEntity[] unitInfo;

            public GLOBAL_UNIT_ASSIGNED_CONTEXT(List<object> parameters)
            {
                // Every element must be a ComplexSTEPEntity; a single plain entity in the list
                // throws InvalidCastException.
                unitInfo = (parameters[0] as List<object>)
                    .Cast<ComplexSTEPEntity>()
                    .ToArray();
            }
        }

        [STEPType("REPRESENTATION_CONTEXT", typeof(REPRESENTATION_CONTEXT))]
        public class REPRESENTATION_CONTEXT : STEPEntity
        {
            public readonly string _0;
            public readonly string _1;

            public REPRESENTATION_CONTEXT(List<object> parameters)
            {
                // Two strings from positions 0 and 1; name is left null.
                _0 = parameters[0] as string;
                _1 = parameters[1] as string;
            }
        }

        [STEPType("REPRESENTATION", typeof(REPRESENTATION))]
        public class REPRESENTATION : STEPEntity
        {
            public readonly STEPEntity[] children;
            public readonly ComplexSTEPEntity globalContextArgs;

            public REPRESENTATION(List<object> parameters)
            {
                name = parameters[0] as string;
                // Children may be any STEPEntity, so only non-entity elements throw.
                // globalContextArgs is kept only when position 2 is a ComplexSTEPEntity.
                children = (parameters[1] as List<object>)
                    .Cast<STEPEntity>()
                    .ToArray();
                globalContextArgs = parameters[2] as ComplexSTEPEntity;
            }
        }

        [STEPType("MECHANICAL_DESIGN_AND_DRAUGHTING_RELATIONSHIP", typeof(MECHANICAL_DESIGN_AND_DRAUGHTING_RELATIONSHIP))]
        public class MECHANICAL_DESIGN_AND_DRAUGHTING_RELATIONSHIP : STEPEntity
        {
            public readonly string              _1;
            public readonly ComplexSTEPEntity       characterizedObjectArgs;
            public readonly DRAUGHTING_MODEL    draughtingModel;

            public MECHANICAL_DESIGN_AND_DRAUGHTING_RELATIONSHIP(List<object> parameters)
            {
                // Four positions: two strings, a ComplexSTEPEntity and a DRAUGHTING_MODEL, with
                // each reference null on a mismatch.
                name = parameters[0] as string;
                _1 = parameters[1] as string;
                characterizedObjectArgs = parameters[2] as ComplexSTEPEntity;
                draughtingModel = parameters[3] as DRAUGHTING_MODEL;
            }
        }
        #endregion
    }
}
