/*
 * Turns live Inventor COM objects into plain info records for reporting. GetObjectInfo tests an
 * object against a list of Inventor types and hands it to the matching Create*Info builder. For
 * types not on the list, it reads Type and DisplayName or Name through late-bound IDispatch calls.
 * Most builders make the record from the type and name, then copy each further property inside its
 * own try, so a property the object refuses leaves only that field at its default. Occurrence and
 * parameter builders call other builders, and parameters recurse through GetObjectInfo for their
 * driver and dependents. Helpers also cover files, projects, color strings and IDispatch property
 * puts.
 */
using System.Reflection;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Inventor;
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Utility class for extracting detailed information from Inventor objects
/// </summary>
public static class ObjectInfoUtil
{
    #region COM Interop
    /// <summary>
    /// Standard OLE Automation flag telling IDispatch::Invoke to perform a property read;
    /// GetObjectProperty passes it when fetching Type, DisplayName or Name by late binding.
    /// </summary>
    private const int DISPATCH_PROPERTYGET = 0x0002;
    /// <summary>
    /// Automation flag for a by-value property assignment, used by PutObjectProperty; it is paired
    /// with the named-argument id below because a put carries its value as a named argument.
    /// </summary>
    private const int DISPATCH_PROPERTYPUT = 0x0004;
    /// <summary>
    /// Reserved dispatch id that Automation requires as the name of the single argument in a
    /// property put; PutObjectProperty pins an array holding it and points
    /// DISPPARAMS.rgdispidNamedArgs at that array.
    /// </summary>
    private const int DISPID_PROPERTYPUT = -3;

    /// <summary>
    /// Native VariantClear from the OLE Automation runtime, used to release whatever the marshalled
    /// VARIANT holds, such as the BSTR made for a string name. With PreserveSig false a failing
    /// HRESULT is raised as an exception instead of returned, which is why the method is declared
    /// void.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "VariantClear", PreserveSig = false)]
    private static extern void VariantClear(IntPtr pvarg);
    #endregion

    #region Creator Functions

    /// <summary>
    /// Main method to create the appropriate ObjectInfo from any Inventor object
    /// </summary>
    public static ObjectInfo? GetObjectInfo(object obj)
    {
        // A null input yields null rather than an empty ObjectInfo, so callers can tell "no
        // object" apart from an object whose properties could not be read.
        if (obj == null) return null;

        // Arms are tested top to bottom and the first type test that passes wins. A COM object is
        // matched by interface and can satisfy more than one arm, so moving an arm can change
        // which builder runs. WorkSurface is reported through its underlying surface body, plain
        // and 3D sketch entities get a bare record with an empty name, and any type not listed
        // drops to the late-bound basic record.
        return obj switch
        {
            ComponentDefinition compDef => CreateDocumentInfo(compDef),
            ComponentOccurrence occurrence => CreateOccurrenceInfo(occurrence),
            WorkPlane workPlane => CreateWorkPlaneInfo(workPlane),
            WorkAxis workAxis => CreateWorkAxisInfo(workAxis),
            WorkPoint workPoint => CreateWorkPointInfo(workPoint),
            UserCoordinateSystem ucs => CreateUserCoordinateSystemInfo(ucs),
            PartFeature partFeature => CreatePartFeatureInfo(partFeature),
            SurfaceBody surfaceBody => CreateSurfaceBodyInfo(surfaceBody),
            WorkSurface workSurface => CreateSurfaceBodyInfo(workSurface._SurfaceBody),
            Face face => CreateFaceInfo(face),
            Edge edge => CreateEdgeInfo(edge),
            Vertex vertex => CreateVertexInfo(vertex),
            AssemblyConstraint constraint => CreateConstraintInfo(constraint),
            AssemblyJoint joint => CreateConstraintInfo(joint),
            OccurrencePattern pattern => CreateOccurrencePatternInfo(pattern),
            iMateDefinition iMate => CreateiMateInfo(iMate),
            DrawingView drawingView => CreateDrawingViewInfo(drawingView),
            Sheet sheet => CreateSheetInfo(sheet),
            TextBox textBox => CreateTextBoxInfo(textBox),
            DrawingNote drawingNote => CreateDrawingNoteInfo(drawingNote),
            Balloon balloon => CreateBalloonInfo(balloon),
            Centerline centerline => CreateCenterlineInfo(centerline),
            Centermark centermark => CreateCentermarkInfo(centermark),
            PartsList partsList => CreatePartsListInfo(partsList),
            HoleTable holeTable => CreateHoleTableInfo(holeTable),
            RevisionTable revisionTable => CreateRevisionTableInfo(revisionTable),
            CustomTable customTable => CreateCustomTableInfo(customTable),
            RevisionCloud revisionCloud => CreateRevisionCloudInfo(revisionCloud),
            DrawingDimension drawingDimension => CreateDrawingDimensionInfo(drawingDimension),
            FeatureControlFrame featureControlFrame => CreateFeatureControlFrameInfo(featureControlFrame),
            SurfaceTextureSymbol surfaceTextureSymbol => CreateSurfaceTextureSymbolInfo(surfaceTextureSymbol),
            EdgeSymbol edgeSymbol => CreateEdgeSymbolInfo(edgeSymbol),
            TransitionSymbol transitionSymbol => CreateTransitionSymbolInfo(transitionSymbol),
            DrawingWeldingSymbol drawingWeldingSymbol => CreateDrawingWeldingSymbolInfo(drawingWeldingSymbol),
            HoleTag holeTag => CreateHoleTagInfo(holeTag),
            OriginIndicator originIndicator => CreateOriginIndicatorInfo(originIndicator),
            SketchedSymbol sketchedSymbol => CreateSketchedSymbolInfo(sketchedSymbol),
            SketchedSymbolDefinition sketchedSymbolDefinition => CreateSketchedSymbolDefinitionInfo(sketchedSymbolDefinition),
            AutoCADBlock autoCADBlock => CreateAutoCADBlockInfo(autoCADBlock),
            AutoCADBlockDefinition autoCADBlockDefinition => CreateAutoCADBlockDefinitionInfo(autoCADBlockDefinition),
            TitleBlock titleBlock => CreateTitleBlockInfo(titleBlock),
            TitleBlockDefinition titleBlockDefinition => CreateTitleBlockDefinitionInfo(titleBlockDefinition),
            Border border => CreateBorderInfo(border),
            BorderDefinition borderDefinition => CreateBorderDefinitionInfo(borderDefinition),
            ClientBrowserNodeDefinition clientBrowserNodeDefinition => CreateClientBrowserNodeDefinitionInfo(clientBrowserNodeDefinition),
            DrawingCurveSegment drawingCurveSegment => CreateDrawingCurveSegmentInfo(drawingCurveSegment),
            DrawingSketch drawingSketch => CreateDrawingSketchInfo(drawingSketch),
            Parameter parameter => CreateParameterInfo(parameter),
            Sketch sketch => CreateSketchInfo(sketch),
            SketchEntity sketchEntity => new SketchEntityInfo(sketchEntity.Type, "") { },
            SketchEntity3D sketchEntity3D => new SketchEntity3DInfo(sketchEntity3D.Type, "") { },
            SketchBlock sketchBlock => CreateSketchBlockInfo(sketchBlock),
            SketchBlockDefinition sketchBlockDefinition => CreateSketchBlockDefinitionInfo(sketchBlockDefinition),
            DimensionConstraint dimension => CreateDimensionConstraintInfo(dimension),
            MeshFace meshFace => CreateMeshFaceInfo(meshFace),
            MeshEdge meshEdge => CreateMeshEdgeInfo(meshEdge),
            MeshVertex meshVertex => CreateMeshVertexInfo(meshVertex),
            MeshFeature meshFeature => CreateMeshFeatureInfo(meshFeature),
            ModelAnnotation modelAnnotation => CreateModelAnnotationInfo(modelAnnotation),
            ModelDatum modelDatum => CreateModelDatumInfo(modelDatum),
            ModelState modelState => CreateModelStateInfo(modelState),
            PositionalRepresentation positionalRepresentation => CreatePositionalRepresentationInfo(positionalRepresentation),
            DesignViewRepresentation designViewRepresentation => CreateDesignViewRepresentationInfo(designViewRepresentation),
            Asset materialAsset => CreateMaterialInfo(materialAsset),
            _ => CreateBasicObjectInfo(obj)
        };
    }

    /// <summary>
    /// Creates basic ObjectInfo from any object
    /// </summary>
    private static ObjectInfo CreateBasicObjectInfo(object selItem)
    {
        // Type and name come from late-bound IDispatch reads, so this works for a COM object even
        // when no typed builder exists; the name prefers DisplayName and falls back to Name.
        var (objType, name) = GetObjectTypeAndName(selItem);
        // The tuple's name slot is nullable, so an absent name is stored as an empty string and
        // the record is never given a null name.
        return new ObjectInfo(objType, name ?? string.Empty);
    }

    /// <summary>
    /// Creates PartFeatureInfo from a PartFeature object
    /// </summary>
    private static PartFeatureInfo CreatePartFeatureInfo(PartFeature partFeature)
    {
        // Type and Name are read outside any guard, so a failure there reaches the caller. Each
        // field after this is read in its own try, so one property the feature refuses leaves only
        // that field at its default and the rest are still filled.
        var info = new PartFeatureInfo(partFeature.Type, partFeature.Name ?? string.Empty);

        try { info.HealthStatus = partFeature.HealthStatus; } catch { }
        try { info.Adaptive = partFeature.Adaptive; } catch { }
        try { info.Suppressed = partFeature.Suppressed; } catch { }
        try { info.Shared = partFeature.Shared; } catch { }
        try { info.IsOwnedByFeature = partFeature.IsOwnedByFeature; } catch { }
        try { info.ConsumeInputs = partFeature.ConsumeInputs; } catch { }
        try { info.ExtendedName = partFeature.ExtendedName; } catch { }
        // Only the appearance's display name is kept; a feature with no appearance leaves the
        // field null.
        try { info.Appearance = partFeature.Appearance?.DisplayName ?? null; } catch { }

        // True when the feature lives under a FlatPattern rather than the folded model; a failure
        // to read Parent leaves the flag at its default.
        try { info.IsFlatPatternFeature = partFeature.Parent is FlatPattern; } catch { }

        return info;
    }

    /// <summary>
    /// Creates WorkPlaneInfo from a WorkPlane object
    /// </summary>
    public static WorkPlaneInfo CreateWorkPlaneInfo(WorkPlane workPlane)
    {
        // The object type is fixed to the work-plane constant instead of read from the object, so
        // records from this builder carry that type whatever the COM object reports.
        var info = new WorkPlaneInfo(ObjectTypeEnum.kWorkPlaneObject, workPlane.Name ?? string.Empty);

        // Basic properties
        try { info.DefinitionType = workPlane.DefinitionType.ToString(); } catch { }
        try { info.Visible = workPlane.Visible; } catch { }
        try { info.Adaptive = workPlane.Adaptive; } catch { }
        try { info.Grounded = workPlane.Grounded; } catch { }
        try { info.Construction = workPlane.Construction; } catch { }
        try { info.Consumed = workPlane.Consumed; } catch { }
        try { info.ConsumeInputs = workPlane.ConsumeInputs; } catch { }
        try { info.Exported = workPlane.Exported; } catch { }
        try { info.HasReferenceComponent = workPlane.HasReferenceComponent; } catch { }
        try { info.HealthStatus = workPlane.HealthStatus; } catch { }
        try { info.IsCoordinateSystemElement = workPlane.IsCoordinateSystemElement; } catch { }
        try { info.IsOwnedByFeature = workPlane.IsOwnedByFeature; } catch { }
        try { info.IsParentSketch = workPlane.IsParentSketch; } catch { }
        try { info.IsPatternElement = workPlane.IsPatternElement; } catch { }
        try { info.Shared = workPlane.Shared; } catch { }

        // Feature ownership
        try
        {
            // The owner is summarised with the late-bound basic record (type plus name) rather
            // than dispatched through GetObjectInfo, so the owning feature's own properties are
            // not expanded here.
            if (workPlane.OwnedBy != null)
            {
                info.OwnedByFeature = CreateBasicObjectInfo(workPlane.OwnedBy);
            }
        }
        catch { }

        // Plane geometry
        var plane = workPlane.Plane;
        // Plane geometry is read without a try, unlike the flags above. When a plane is present,
        // its root point and normal are each written as comma-joined coordinates.
        if (plane != null)
        {
            // Coordinates are interpolated in X,Y,Z order with no spaces, so a root point at (0,
            // 0, 2.5) becomes "0,0,2.5"; a null root point leaves PlaneOrigin unset.
            var origin = plane.RootPoint;
            if (origin != null)
                info.PlaneOrigin = $"{origin.X},{origin.Y},{origin.Z}";

            // The normal is written the same way, for example a plane facing +Z gives "0,0,1"; it
            // is a direction, not a second point.
            var normal = plane.Normal;
            if (normal != null)
                info.PlaneNormal = $"{normal.X},{normal.Y},{normal.Z}";
        }

        return info;
    }

    /// <summary>
    /// Creates WorkAxisInfo from a WorkAxis object
    /// </summary>
    public static WorkAxisInfo CreateWorkAxisInfo(WorkAxis workAxis)
    {
        // Same shape as the work-plane builder: fixed work-axis type, guarded flags, owner as a
        // basic record, then the axis line's geometry.
        var info = new WorkAxisInfo(ObjectTypeEnum.kWorkAxisObject, workAxis.Name ?? string.Empty);

        // Basic properties
        try { info.DefinitionType = workAxis.DefinitionType.ToString(); } catch { }
        try { info.Visible = workAxis.Visible; } catch { }
        try { info.Adaptive = workAxis.Adaptive; } catch { }
        try { info.Grounded = workAxis.Grounded; } catch { }
        try { info.Construction = workAxis.Construction; } catch { }
        try { info.Consumed = workAxis.Consumed; } catch { }
        try { info.ConsumeInputs = workAxis.ConsumeInputs; } catch { }
        try { info.Exported = workAxis.Exported; } catch { }
        try { info.HasReferenceComponent = workAxis.HasReferenceComponent; } catch { }
        try { info.HealthStatus = workAxis.HealthStatus; } catch { }
        try { info.IsCoordinateSystemElement = workAxis.IsCoordinateSystemElement; } catch { }
        try { info.IsOwnedByFeature = workAxis.IsOwnedByFeature; } catch { }
        try { info.IsParentSketch = workAxis.IsParentSketch; } catch { }
        try { info.IsPatternElement = workAxis.IsPatternElement; } catch { }
        try { info.Shared = workAxis.Shared; } catch { }

        // Feature ownership
        try
        {
            if (workAxis.OwnedBy != null)
            {
                // Owner is reduced to type and name through the late-bound path, so there is no
                // recursion into the owning feature.
                info.OwnedByFeature = CreateBasicObjectInfo(workAxis.OwnedBy);
            }
        }
        catch { }

        // Axis geometry
        var axis = workAxis.Line;
        // The axis is described by a root point and a direction vector taken from its Line, each
        // stored as an X,Y,Z string; an axis along Y through the origin yields "0,0,0" and
        // "0,1,0".
        if (axis != null)
        {
            var origin = axis.RootPoint;
            if (origin != null)
                info.AxisOrigin = $"{origin.X},{origin.Y},{origin.Z}";

            var direction = axis.Direction;
            if (direction != null)
                info.AxisDirection = $"{direction.X},{direction.Y},{direction.Z}";
        }

        return info;
    }

    /// <summary>
    /// Creates WorkPointInfo from a WorkPoint object
    /// </summary>
    public static WorkPointInfo CreateWorkPointInfo(WorkPoint workPoint)
    {
        // Same pattern as work planes and axes, ending with the single point's coordinates instead
        // of a plane or line.
        var info = new WorkPointInfo(ObjectTypeEnum.kWorkPointObject, workPoint.Name ?? string.Empty);

        // Basic properties
        try { info.DefinitionType = workPoint.DefinitionType.ToString(); } catch { }
        try { info.Visible = workPoint.Visible; } catch { }
        try { info.Adaptive = workPoint.Adaptive; } catch { }
        try { info.Grounded = workPoint.Grounded; } catch { }
        try { info.Construction = workPoint.Construction; } catch { }
        try { info.Consumed = workPoint.Consumed; } catch { }
        try { info.ConsumeInputs = workPoint.ConsumeInputs; } catch { }
        try { info.Exported = workPoint.Exported; } catch { }
        try { info.HasReferenceComponent = workPoint.HasReferenceComponent; } catch { }
        try { info.HealthStatus = workPoint.HealthStatus; } catch { }
        try { info.IsCoordinateSystemElement = workPoint.IsCoordinateSystemElement; } catch { }
        try { info.IsOwnedByFeature = workPoint.IsOwnedByFeature; } catch { }
        try { info.IsParentSketch = workPoint.IsParentSketch; } catch { }
        try { info.IsPatternElement = workPoint.IsPatternElement; } catch { }
        try { info.Shared = workPoint.Shared; } catch { }

        // Feature ownership
        try
        {
            if (workPoint.OwnedBy != null)
            {
                info.OwnedByFeature = CreateBasicObjectInfo(workPoint.OwnedBy);
            }
        }
        catch { }

        // Point geometry
        var point = workPoint.Point;
        if (point != null)
        {
            // Stored as one comma-joined string, for example a point at (1, 2, 3) becomes "1,2,3";
            // a null point leaves the field unset.
            info.Point = $"{point.X},{point.Y},{point.Z}";
        }

        return info;
    }

    /// <summary>
    /// Creates UserCoordinateSystemInfo from a UserCoordinateSystem object
    /// </summary>
    public static UserCoordinateSystemInfo CreateUserCoordinateSystemInfo(UserCoordinateSystem ucs)
    {
        // Type is fixed to the user-coordinate-system constant; the origin and the six placement
        // values below are each read under their own guards.
        var info = new UserCoordinateSystemInfo(ObjectTypeEnum.kUserCoordinateSystemObject, ucs.Name ?? string.Empty);

        try { info.Visible = ucs.Visible; } catch { }
        try { info.HealthStatus = ucs.HealthStatus; } catch { }
        try { info.IsOwnedByFeature = ucs.IsOwnedByFeature; } catch { }

        // Feature ownership
        try
        {
            if (ucs.OwnedBy != null)
            {
                // Owner is summarised with the late-bound basic record, as for the work features.
                info.OwnedByFeature = CreateBasicObjectInfo(ucs.OwnedBy);
            }
        }
        catch { }

        // Two nested guards: the outer one covers reading Origin itself, the inner one covers
        // reading its point, so either failure just leaves Origin unset.
        try
        {
            var origin = ucs.Origin;
            if (origin != null)
            {
                try
                {
                    // Coordinates from the origin's Point are preferred; when that point is null,
                    // the origin object's own string form is stored instead.
                    var originPoint = origin.Point;
                    if (originPoint != null)
                    {
                        info.Origin = $"{originPoint.X},{originPoint.Y},{originPoint.Z}";
                    }
                    else
                    {
                        info.Origin = origin.ToString() ?? string.Empty;
                    }
                }
                catch { }
            }
        }
        catch { }

        // Each angle and offset is an object whose Value is stringified as it comes back, with no
        // unit conversion or formatting, unlike CreateParameterInfo which formats through the
        // document's units. A null Value gives an empty string, and a null object leaves the field
        // unset.
        try
        {
            var xAngle = ucs.XAngle;
            if (xAngle != null)
            {
                info.XAngle = xAngle.Value?.ToString() ?? string.Empty;
            }
        }
        catch { }

        try
        {
            var yAngle = ucs.YAngle;
            if (yAngle != null)
            {
                info.YAngle = yAngle.Value?.ToString() ?? string.Empty;
            }
        }
        catch { }

        try
        {
            var zAngle = ucs.ZAngle;
            if (zAngle != null)
            {
                info.ZAngle = zAngle.Value?.ToString() ?? string.Empty;
            }
        }
        catch { }

        // Offsets follow the same rule as the angles: raw Value text, an empty string for a null
        // Value, and the field untouched when the offset object itself is null or throws.
        try
        {
            var xOffset = ucs.XOffset;
            if (xOffset != null)
            {
                info.XOffset = xOffset.Value?.ToString() ?? string.Empty;
            }
        }
        catch { }

        try
        {
            var yOffset = ucs.YOffset;
            if (yOffset != null)
            {
                info.YOffset = yOffset.Value?.ToString() ?? string.Empty;
            }
        }
        catch { }

        try
        {
            var zOffset = ucs.ZOffset;
            if (zOffset != null)
            {
                info.ZOffset = zOffset.Value?.ToString() ?? string.Empty;
            }
        }
        catch { }

        return info;
    }

    /// <summary>
    /// Builds a ConstraintInfo from an assembly constraint; the two constrained occurrences are
    /// recorded as slash-joined path strings from CreateOccurrencePathIdentifier rather than as
    /// full occurrence records.
    /// </summary>
    public static ConstraintInfo CreateConstraintInfo(AssemblyConstraint constraint)
    {
        var info = new ConstraintInfo(constraint.Type, constraint.Name ?? string.Empty);

        try { info.HealthStatus = constraint.HealthStatus; } catch { }
        try { info.Suppressed = constraint.Suppressed; } catch { }
        try { info.Visible = constraint.Visible; } catch { }

        try
        {
            // A constraint with no first occurrence, or whose read throws, leaves that side null;
            // the second side is handled independently below.
            if (constraint.OccurrenceOne != null)
            {
                info.OccurrenceOne = CreateOccurrencePathIdentifier(constraint.OccurrenceOne);
            }
        }
        catch { }

        try
        {
            if (constraint.OccurrenceTwo != null)
            {
                info.OccurrenceTwo = CreateOccurrencePathIdentifier(constraint.OccurrenceTwo);
            }
        }
        catch { }

        return info;
    }

    /// <summary>
    /// Overload for assembly joints that fills the same ConstraintInfo shape, so GetObjectInfo
    /// reports joints and constraints alike; the joint's own type constant still tells them apart.
    /// </summary>
    public static ConstraintInfo CreateConstraintInfo(AssemblyJoint joint)
    {
        var info = new ConstraintInfo(joint.Type, joint.Name ?? string.Empty);

        try { info.HealthStatus = joint.HealthStatus; } catch { }
        try { info.Suppressed = joint.Suppressed; } catch { }
        try { info.Visible = joint.Visible; } catch { }

        try
        {
            if (joint.OccurrenceOne != null)
            {
                info.OccurrenceOne = CreateOccurrencePathIdentifier(joint.OccurrenceOne);
            }
        }
        catch { }

        try
        {
            if (joint.OccurrenceTwo != null)
            {
                info.OccurrenceTwo = CreateOccurrencePathIdentifier(joint.OccurrenceTwo);
            }
        }
        catch { }

        return info;
    }

    /// <summary>
    /// Records a pattern of occurrences; only its state flags are copied, not its elements.
    /// </summary>
    public static OccurrencePatternInfo CreateOccurrencePatternInfo(OccurrencePattern pattern)
    {
        var info = new OccurrencePatternInfo(pattern.Type, pattern.Name ?? string.Empty);

        try { info.HealthStatus = pattern.HealthStatus; } catch { }
        // The pattern's Suppressed flag is stored under the record's SuppressionState field.
        try { info.SuppressionState = pattern.Suppressed; } catch { }
        try { info.Visible = pattern.Visible; } catch { }
        try { info.IsPatternElement = pattern.IsPatternElement; } catch { }

        return info;
    }

    /// <summary>
    /// Captures an iMate definition's identity and state flags; SequenceIndex is copied as
    /// reported.
    /// </summary>
    public static iMateInfo CreateiMateInfo(iMateDefinition iMate)
    {
        var info = new iMateInfo(iMate.Type, iMate.Name ?? string.Empty);

        try { info.Identifier = iMate.Identifier; } catch { }
        try { info.Suppressed = iMate.Suppressed; } catch { }
        try { info.Exported = iMate.Exported; } catch { }
        try { info.SequenceIndex = iMate.SequenceIndex; } catch { }

        return info;
    }

    /// <summary>
    /// Creates DocumentInfo from a ComponentDefinition object
    /// </summary>
    public static DocumentInfo CreateDocumentInfo(ComponentDefinition compDef)
    {
        // Delegates to the Application/Document overload. The Document is obtained with an
        // as-cast, so a definition whose Document is not a Document yields null, which that
        // overload returns as null; the Application cast, by contrast, throws if it fails.
        return CreateDocumentInfo((Application)compDef.Application, compDef.Document as Document);
    }

    /// <summary>
    /// Creates FileInfo from a file path
    /// </summary>
    public static FileInfo CreateFileInfo(string filePath)
    {
        // Starts from an empty record; which fields get filled depends on whether the path exists
        // and whether reading it throws.
        var info = new FileInfo();

        try
        {
            // Existence is checked first, so a missing file gives a record with Exists false and
            // only FullPath set, rather than FileInfo values for a path that is not there.
            if (System.IO.File.Exists(filePath))
            {
                var fileInfo = new System.IO.FileInfo(filePath);

                info.FileName = fileInfo.Name;
                info.FullPath = fileInfo.FullName;
                info.Directory = fileInfo.DirectoryName;
                info.Extension = fileInfo.Extension;
                info.SizeBytes = fileInfo.Length;
                info.CreatedDate = fileInfo.CreationTime;
                info.ModifiedDate = fileInfo.LastWriteTime;
                info.AccessedDate = fileInfo.LastAccessTime;
                info.Exists = fileInfo.Exists;
                info.IsReadOnly = fileInfo.IsReadOnly;
                // Lower-cased extension including the dot, so "Bracket.IPT" gives ".ipt", while
                // Extension keeps the original case.
                info.FileType = fileInfo.Extension.ToLower();

                // Add additional file metadata
                info.AdditionalProperties["Attributes"] = fileInfo.Attributes.ToString();
                // Sizes are rounded to two decimals; a 1,536,000-byte file gives SizeKB 1500 and
                // SizeMB 1.46 (1,536,000 / 1,048,576 ≈ 1.4648).
                info.AdditionalProperties["SizeKB"] = Math.Round(fileInfo.Length / 1024.0, 2);
                info.AdditionalProperties["SizeMB"] = Math.Round(fileInfo.Length / (1024.0 * 1024.0), 2);
            }
            else
            {
                info.Exists = false;
                info.FullPath = filePath;
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as an access error, is logged and its message stored under
            // "Error"; fields set before the failure stay in the returned record.
            LoggerService.Get("ObjectInfoUtility").LogError(ex, "Exception while getting file information: {FilePath}", filePath);
            info.AdditionalProperties["Error"] = ex.Message;
        }

        return info;
    }

    /// <summary>
    /// Creates ProjectInfo from Inventor Application and DesignProject objects
    /// </summary>
    public static ProjectInfo CreateProjectInfo(Application invApp, DesignProject project)
    {
        // A null project yields null instead of an empty record.
        if (project == null) return null;

        // Type, Name and FullFileName are read directly in the initializer; the fields after this
        // are mostly guarded one by one.
        var info = new ProjectInfo(project.Type, project.Name)
        {
            FullFileName = project.FullFileName
        };

        // File system information
        if (System.IO.File.Exists(project.FullFileName))
        {
            // LastSaved and IsReadOnly come from the project file on disk and stay unset when that
            // file is absent.
            var fileInfo = new System.IO.FileInfo(project.FullFileName);
            info.LastSaved = fileInfo.LastWriteTime;
            info.IsReadOnly = fileInfo.IsReadOnly;
        }

        // Check if it's the active project
        try
        {
            // Active when this project object is the manager's active project, compared with == on
            // the COM interface references; a failure leaves IsActive at its default.
            info.IsActive = project == invApp.DesignProjectManager.ActiveDesignProject;
        }
        catch { /* Property may not be available */ }

        // Project paths and locations
        try { info.WorkspacePath = project.WorkspacePath; } catch { }

        // Library paths
        try
        {
            // The list is created only when LibraryPaths is non-null, so a null collection leaves
            // Libraries at the record's initial value while an empty one gives an empty list; each
            // entry is cast to string as it is enumerated.
            if (project.LibraryPaths != null)
            {
                info.Libraries = new List<string>();
                foreach (string libPath in project.LibraryPaths)
                {
                    info.Libraries.Add(libPath);
                }
            }
        }
        catch { }

        // Content Center files
        try
        {
            if (project.ContentCenterPath != null)
            {
                info.ContentCenterFiles = new List<string>();
                // Content Center paths might be a different type, handle appropriately
                if (project.ContentCenterPath is System.Collections.IEnumerable ccPaths)
                {
                    foreach (string ccPath in ccPaths)
                    {
                        info.ContentCenterFiles.Add(ccPath);
                    }
                }
                else
                {
                    // Single string path
                    info.ContentCenterFiles.Add(project.ContentCenterPath.ToString());
                }
            }
        }
        catch { }

        // Template path
        try { info.TemplatesPath = project.TemplatesPath; } catch { }

        // Included project reference
        try { info.IncludedProject = project.IncludedProject; } catch { }

        // Workgroup paths (vault locations)
        try
        {
            // Same rule as LibraryPaths: a list is made only for a non-null collection, and a
            // failing element cast abandons the rest of the loop but keeps the entries already
            // added.
            if (project.WorkgroupPaths != null)
            {
                info.WorkgroupPaths = new List<string>();
                foreach (string wgPath in project.WorkgroupPaths)
                {
                    info.WorkgroupPaths.Add(wgPath);
                }
            }
        }
        catch { }

        // Materials and appearances library access
        try { info.StylesLibraryAccess = project.StylesLibraryAccess.ToString(); } catch { }

        // Creation and modification info
        try { info.CreationTime = project.CreationTime; } catch { }
        // Design-data and presets paths are paired with their overridden flags, each read in a
        // separate guard so one can succeed without the other.
        try { info.DesignDataPath = project.DesignDataPath; } catch { }
        try { info.DesignDataPathOverridden = project.DesignDataPathOverridden; } catch { }

        // Settings and preferences
        try { info.PresetsPath = project.PresetsPath; } catch { }
        try { info.PresetsPathOverridden = project.PresetsPathOverridden; } catch { }

        // Recent/frequently used paths
        try
        {
            // Same list rule as the other path collections.
            if (project.FrequentlyUsedPaths != null)
            {
                info.FrequentlyUsedPaths = new List<string>();
                foreach (string path in project.FrequentlyUsedPaths)
                {
                    info.FrequentlyUsedPaths.Add(path);
                }
            }
        }
        catch { }

        // Path override flags
        try { info.ContentCenterPathOverridden = project.ContentCenterPathOverridden; } catch { }
        try { info.TemplatesPathOverridden = project.TemplatesPathOverridden; } catch { }

        // Current library selections
        try { info.ActiveAppearanceLibrary = project.ActiveAppearanceLibrary?.Name; } catch { }
        try { info.ActiveMaterialLibrary = project.ActiveMaterialLibrary?.Name; } catch { }

        // Available libraries
        try
        {
            // Library objects are reduced to their names, and null entries are skipped, so the
            // list holds names of real libraries only.
            if (project.AppearanceLibraries != null)
            {
                info.AppearanceLibraries = new List<string>();
                foreach (ProjectAssetLibrary lib in project.AppearanceLibraries)
                {
                    if (lib != null) info.AppearanceLibraries.Add(lib.Name);
                }
            }
        }
        catch { }

        try
        {
            // Material libraries are collected the same way as appearance libraries: names only,
            // nulls skipped.
            if (project.MaterialLibraries != null)
            {
                info.MaterialLibraries = new List<string>();
                foreach (ProjectAssetLibrary lib in project.MaterialLibraries)
                {
                    if (lib != null) info.MaterialLibraries.Add(lib.Name);
                }
            }
        }
        catch { }

        // Project type
        try { info.ProjectType = project.ProjectType.ToString(); } catch { }

        // File management settings
        try { info.UsingUniqueFileNames = project.UsingUniqueFileNames; } catch { }
        try { info.OldVersionsToKeep = project.OldVersionsToKeep; } catch { }

        // Owner/creator information
        try { info.Owner = project.Owner; } catch { }

        // Release ID
        try { info.ReleaseId = project.ReleaseId; } catch { }

        // Vault integration properties
        try { info.VaultName = project.VaultName; } catch { }
        // Vault fields are read one by one, so a project with no Vault link still returns the
        // values read above; an unreadable field just stays at its default.
        try { info.VaultServer = project.VaultServer; } catch { }
        try { info.VaultPublishPath = project.VaultPublishPath; } catch { }
        try { info.VaultVirtualPath = project.VaultVirtualPath; } catch { }

        return info;
    }

    /// <summary>
    /// Builds the full record for an open document. It reads identity, disk timestamps, state, type
    /// flags and units. Then it adds part- or assembly-specific model-state and iPart/iAssembly
    /// data, and finally the paths of referenced documents.
    /// </summary>
    public static DocumentInfo? CreateDocumentInfo(Application invApp, Document? doc)
    {
        if (doc == null) return null;

        // DisplayName serves as the record name and as both DocumentName and DisplayName;
        // FullFileName is kept separately for identity.
        var info = new DocumentInfo(doc.Type, doc.DisplayName)
        {
            DocumentName = doc.DisplayName,
            FullFileName = doc.FullFileName,
            DisplayName = doc.DisplayName,
            DocumentType = doc.DocumentType
        };

        // File system information
        if (System.IO.File.Exists(doc.FullFileName))
        {
            // Disk values are set only when the file exists, so an unsaved document has no
            // LastSaved or IsReadOnly.
            var fileInfo = new System.IO.FileInfo(doc.FullFileName);
            info.LastSaved = fileInfo.LastWriteTime;
            info.IsReadOnly = fileInfo.IsReadOnly;
        }

        // Basic state information
        try { info.IsDirty = doc.Dirty; } catch { }
        // True only when this Document is the application's active document by == on the COM
        // interface references.
        try { info.IsActive = (doc == invApp.ActiveDocument); } catch { }
        // Both helpers map identifier strings to enums; an unrecognised or empty value maps to
        // Unknown or NotInterested.
        try { info.DocumentSubType = GetInventorDocSubType(doc); } catch { }
        try { info.DocumentInterestType = GetDocumentInterest(doc); } catch { }

        // Document type flags
        info.Properties["IsAssembly"] = doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject;
        // Type flags are written as separate booleans in the Properties bag, so consumers can test
        // one key without knowing the DocumentTypeEnum values.
        info.Properties["IsPart"] = doc.DocumentType == DocumentTypeEnum.kPartDocumentObject;
        info.Properties["IsDrawing"] = doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject;
        info.Properties["IsPresentation"] = doc.DocumentType == DocumentTypeEnum.kPresentationDocumentObject;
        info.Properties["IsVisible"] = DocumentUtil.IsVisible(doc);
        // IsOpen is true here because this overload is given open Document objects;
        // CreateDocumentInfoFromFile writes false for the same key.
        info.Properties["IsOpen"] = true;
        // Usage status
        try { info.IsUpToDate = !doc.RequiresUpdate; } catch { }

        // Units of measure (commonly needed)
        try { info.LengthUnits = doc.UnitsOfMeasure.LengthUnits.ToString(); } catch { }
        // Units are read through UnitsOfMeasure and stored by enum name.
        try { info.MassUnits = doc.UnitsOfMeasure.MassUnits.ToString(); } catch { }

        // ModelStateFactory properties for part and assembly documents
        // ModelStateFactory membership (isModelStateFactoryMember) - defaults
        info.Properties["IsModelStateFactory"] = false;
        // Defaults are set before the type branches so these keys exist for drawings and
        // presentations too; the branches overwrite them where relevant.
        info.Properties["IsiAssemblyFactory"] = false;

        if (doc is AssemblyDocument asmDoc)
        {
            // In the assembly branch, flags are read directly from the definition. Model-state
            // names are added only for a model-state factory, and iAssembly data only for a member
            // or a factory.
            info.Properties["IsModelStateMember"] = asmDoc.ComponentDefinition.IsModelStateMember;
            info.Properties["IsiAssemblyFactory"] = false;
            info.Properties["IsiAssemblyMember"] = false;

            if (asmDoc.ComponentDefinition.IsModelStateFactory)
            {
                // Active model-state name plus the full list of state names, the list coming from
                // DocumentToolsUtil.
                info.ActiveModelState = asmDoc.ComponentDefinition.ModelStates.ActiveModelState.Name;
                info.Properties["AllModelStates"] = DocumentToolsUtil.GetAllModelStateNames(doc);
            }

            if (asmDoc.ComponentDefinition.IsiAssemblyMember)
            {
                // For assemblies, the factory document is reached through the factory's Parent and
                // then its Document. The part branch below does the same.
                var factoryDoc = asmDoc.ComponentDefinition.iAssemblyMember.ParentFactory.Parent.Document as Document;
                // The member's row name and the factory's path identify which table row produced
                // this document; the member list is read from the factory document rather than
                // from this one.
                info.Properties["IsiAssemblyMember"] = true;
                info.Properties["iAssemblyMemberName"] = asmDoc.ComponentDefinition.iAssemblyMember.Row.MemberName;
                info.Properties["iAssemblyFactoryFullPath"] = factoryDoc.FullFileName;
                info.Properties["AllFactoryMembers"] = DocumentToolsUtil.GetAlliComponentMembers(factoryDoc);
            }

            if (asmDoc.ComponentDefinition.IsiAssemblyFactory)
            {
                // For a factory, the default row's member name is reported as the active member,
                // and the member list is read from this document itself.
                info.ActiveFactoryMember = asmDoc.ComponentDefinition.iAssemblyFactory.DefaultRow.MemberName;
                info.Properties["IsiAssemblyFactory"] = true;
                info.Properties["AllFactoryMembers"] = DocumentToolsUtil.GetAlliComponentMembers(doc);
            }

        }
        else if (doc is PartDocument partDoc)
        {
            // The part branch mirrors the assembly one, adds IsContentMember, and handles iPart
            // instead of iAssembly.
            info.Properties["IsModelStateMember"] = partDoc.ComponentDefinition.IsModelStateMember;
            info.Properties["IsContentMember"] = partDoc.ComponentDefinition.IsContentMember;
            info.Properties["IsiPartFactory"] = false;
            info.Properties["IsiPartMember"] = false;

            if (partDoc.ComponentDefinition.IsModelStateFactory)
            {
                info.ActiveModelState = partDoc.ComponentDefinition.ModelStates.ActiveModelState.Name;
                info.Properties["AllModelStates"] = DocumentToolsUtil.GetAllModelStateNames(doc);
            }

            // Factory is checked before member; if both flags were true, the member branch runs
            // last and its AllFactoryMembers, read from the parent factory, is the one kept.
            if (partDoc.ComponentDefinition.IsiPartFactory)
            {
                info.ActiveFactoryMember = partDoc.ComponentDefinition.iPartFactory.DefaultRow.MemberName;
                info.Properties["IsiPartFactory"] = true;
                info.Properties["AllFactoryMembers"] = DocumentToolsUtil.GetAlliComponentMembers(doc);
            }

            if (partDoc.ComponentDefinition.IsiPartMember)
            {
                // The factory's Parent is its component definition; the factory document is its Document.
                var factoryDoc = ((ComponentDefinition)partDoc.ComponentDefinition.iPartMember.ParentFactory.Parent).Document as Document;
                // iPart members report iPartMember.Name, while iAssembly members above report
                // Row.MemberName.
                info.Properties["IsiPartMember"] = true;
                info.Properties["iPartMemberName"] = partDoc.ComponentDefinition.iPartMember.Name;
                info.Properties["iPartFactoryFullPath"] = factoryDoc.FullFileName;
                info.Properties["AllFactoryMembers"] = DocumentToolsUtil.GetAlliComponentMembers(factoryDoc);
            }
        }

        // Set referenced documents (only paths for performance)
        try
        {
            // Only full paths of direct references are kept. The array is built before assignment,
            // so a failure during enumeration leaves ReferencedDocuments unset rather than partly
            // filled.
            info.ReferencedDocuments = [.. doc.ReferencedDocuments.Cast<Document>().Select(d => d.FullFileName)];
        }
        catch { }

        return info;
    }

    /// <summary>
    /// Appends a record for each recognised reference component of a part to the caller's list and
    /// returns whether the part had a ReferenceComponents object at all; entries already in the
    /// list are kept.
    /// </summary>
    public static bool GetReferencedComponents(PartComponentDefinition partDef, List<ReferencedComponentInfo> components)
    {
        // False means nothing was looked at; true does not imply that any component was added.
        if (partDef == null || partDef.ReferenceComponents == null) return false;

        // Helper over one collection: anything that is not enumerable, including null, is skipped,
        // and items that CreateReferencedComponentInfo does not recognise come back null and are
        // dropped.
        var addComponentsToList = (object? collection) =>
        {
            if (collection is System.Collections.IEnumerable enumerable)
            {
                foreach (var item in enumerable)
                {
                    var comp = CreateReferencedComponentInfo(item);
                    if (comp != null)
                    {
                        components.Add(comp);
                    }
                }
            }
        };

        // Collections are appended in this fixed order (derived parts, derived assemblies,
        // imported, iFeature, then shrinkwrap), so the list is grouped by kind. A throw from any
        // of these reads is not caught here and reaches the caller.
        addComponentsToList(partDef.ReferenceComponents.DerivedPartComponents);
        addComponentsToList(partDef.ReferenceComponents.DerivedAssemblyComponents);
        addComponentsToList(partDef.ReferenceComponents.ImportedComponents);
        addComponentsToList(partDef.ReferenceComponents.iFeatureComponents);
        addComponentsToList(partDef.ReferenceComponents.ShrinkwrapComponents);

        return true;
    }

    /// <summary>
    /// Creates ReferencedComponentInfo from an Inventor referenced component object.
    /// </summary>
    public static ReferencedComponentInfo? CreateReferencedComponentInfo(object component)
    {
        // Null input gives null, the same result as an unrecognised type.
        if (component == null) return null;

        // Each arm copies the same five fields; BreakLinkToFile is the inverse of LinkedToFile, so
        // a component still linked to its file reports false. Arms match in order, so an object
        // passing several type tests gets the earliest arm.
        return component switch
        {
            DerivedAliasComponent refComp => new ReferencedComponentInfo(refComp.Type, refComp.Name ?? string.Empty)
            {
                ReferencedFilePath = refComp.ReferencedFile?.FullFileName,
                SuppressLinkToFile = false, // Property not available on DerivedAliasComponent
                BreakLinkToFile = !refComp.LinkedToFile,
                IsEmbedded = refComp.IsEmbedded,
                HealthStatus = refComp.HealthStatus
            },
            DerivedAssemblyComponent refComp => new ReferencedComponentInfo(refComp.Type, refComp.Name ?? string.Empty)
            {
                ReferencedFilePath = refComp.ReferencedFile?.FullFileName,
                SuppressLinkToFile = refComp.SuppressLinkToFile,
                BreakLinkToFile = !refComp.LinkedToFile,
                IsEmbedded = refComp.IsEmbedded,
                HealthStatus = refComp.HealthStatus
            },
            DerivedPartComponent refComp => new ReferencedComponentInfo(refComp.Type, refComp.Name ?? string.Empty)
            {
                ReferencedFilePath = refComp.ReferencedFile?.FullFileName,
                SuppressLinkToFile = refComp.SuppressLinkToFile,
                BreakLinkToFile = !refComp.LinkedToFile,
                IsEmbedded = refComp.IsEmbedded,
                HealthStatus = refComp.HealthStatus
            },
            ImportedComponent refComp => new ReferencedComponentInfo(refComp.Type, refComp.Name ?? string.Empty)
            {
                ReferencedFilePath = refComp.ReferencedFile?.FullFileName,
                SuppressLinkToFile = refComp.SuppressLinkToFile,
                BreakLinkToFile = !refComp.LinkedToFile,
                IsEmbedded = refComp.IsEmbedded,
                HealthStatus = refComp.HealthStatus
            },
            iFeatureComponent refComp => new ReferencedComponentInfo(refComp.Type, refComp.Name ?? string.Empty)
            {
                ReferencedFilePath = refComp.ReferencedFile?.FullFileName,
                SuppressLinkToFile = false, // Property not available on iFeatureComponent
                BreakLinkToFile = !refComp.LinkedToFile,
                IsEmbedded = refComp.IsEmbedded,
                HealthStatus = refComp.HealthStatus
            },
            ShrinkwrapComponent refComp => new ReferencedComponentInfo(refComp.Type, refComp.Name ?? string.Empty)
            {
                ReferencedFilePath = refComp.ReferencedFile?.FullFileName,
                SuppressLinkToFile = refComp.SuppressLinkToFile,
                BreakLinkToFile = !refComp.LinkedToFile,
                IsEmbedded = refComp.IsEmbedded,
                HealthStatus = refComp.HealthStatus
            },
            _ => null
        };
    }

    /// <summary>
    /// Creates a basic DocumentInfo from just a file path (for non-open documents)
    /// </summary>
    public static DocumentInfo CreateDocumentInfoFromFile(string filePath)
    {
        // Describes a file that is not open in Inventor, using only the file system and the path;
        // nothing is read from Inventor.
        if (System.IO.File.Exists(filePath))
        {
            var fileInfo = new System.IO.FileInfo(filePath);
            // For "Bracket.ipt" the record name and DisplayName are "Bracket.ipt", DocumentName is
            // "Bracket", and DocumentType comes from DocumentUtil based on the path.
            var info = new DocumentInfo(ObjectTypeEnum.kFileNameObject, fileInfo.Name)
            {
                DocumentName = System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name),
                FullFileName = filePath,
                DisplayName = fileInfo.Name,
                IsActive = false, // File is not open, so can't be active
                IsReadOnly = fileInfo.IsReadOnly,
                IsUpToDate = true, // File exists, so assume it's up to date
                LastSaved = fileInfo.LastWriteTime,
                Properties =
                {
                    ["IsOpen"] = false,
                    ["FileExists"] = true
                },
                DocumentType = DocumentUtil.GetDocumentTypeFromFilePath(filePath)
            };
            return info;
        }
        else
        {
            // A missing file gives a record with an empty name, FileExists false and an "Error"
            // entry instead of null, so both branches hand the caller an object.
            return new DocumentInfo(ObjectTypeEnum.kFileNameObject, "")
            {
                Properties =
                {
                    ["FileExists"] = false,
                    ["Error"] = "File not found"
                }
            };
        }
    }

    /// <summary>
    /// Determines the sub-type of a document (e.g., Standard Part, Sheet Metal Part, etc.)
    /// </summary>
    public static DocumentSubTypeEnum GetInventorDocSubType(Document? doc)
    {
        // A null document or empty SubType short-circuits to Unknown.
        if (doc == null || string.IsNullOrEmpty(doc.SubType))
            return DocumentSubTypeEnum.Unknown;

        // SubType is upper-cased with the invariant culture, so a lower-case hex GUID still
        // matches the literals. The braces must be present, and any other string maps to Unknown.
        return doc.SubType.ToUpperInvariant() switch
        {
            "{4D29B490-49B2-11D0-93C3-7E0706000000}" => DocumentSubTypeEnum.StandardPart,
            "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}" => DocumentSubTypeEnum.SheetMetalPart,
            "{E60F81E1-49B3-11D0-93C3-7E0706000000}" => DocumentSubTypeEnum.StandardAssembly,
            "{28EC8354-9024-440F-A8A2-0E0E55D635B0}" => DocumentSubTypeEnum.WeldmentAssembly,
            "{BBF9FDF1-52DC-11D0-8C04-0800090BE8EC}" => DocumentSubTypeEnum.Drawing,
            "{62FBB030-24C7-11D3-B78D-0060B0F159EF}" => DocumentSubTypeEnum.DesignElement,
            "{76283A80-50DD-11D3-A7E3-00C04F79D7BC}" => DocumentSubTypeEnum.Presentation,
            _ => DocumentSubTypeEnum.Unknown
        };
    }

    /// <summary>
    /// Creates ModelStateInfo from a ModelState object
    /// </summary>
    public static ModelStateInfo? CreateModelStateInfo(ModelState? ms, string? activeModelStateName = null)
    {
        if (ms == null) return null;

        // Inactive unless a name comparison below proves otherwise; any exception during the
        // lookup keeps it false.
        var isActive = false;
        try
        {
            // Prefer an explicitly provided active name if available for performance
            if (string.IsNullOrWhiteSpace(activeModelStateName))
            {
                // Try to compute active by comparing against the parent's active model state for efficiency
                if (ms.Parent is PartComponentDefinition partDef)
                {
                    // With no name supplied, the active state's name is fetched from the owning
                    // part or assembly definition; other parents leave the name empty and IsActive
                    // false. Passing the name in saves this lookup per state when listing many.
                    activeModelStateName = partDef.ModelStates?.ActiveModelState?.Name;
                }
                else if (ms.Parent is AssemblyComponentDefinition asmDef)
                {
                    activeModelStateName = asmDef.ModelStates?.ActiveModelState?.Name;
                }
            }
            if (!string.IsNullOrEmpty(activeModelStateName))
            {
                // Ordinal, case-sensitive match: a state named "primary" is not active when the
                // active one is "Primary".
                isActive = string.Equals(ms.Name, activeModelStateName, StringComparison.Ordinal);
            }
        }
        catch { }

        bool generateOnSave = false;
        // Only the always-generate status counts as true; any other status, or a failed read,
        // leaves false.
        try { generateOnSave = ms.GenerateOnSaveStatus == ModelStateMemberGenerationStatusEnum.kAlwaysGenerateOnSaveModelStateMemberGenerationStatus; } catch { }

        string? modelStateType = null;
        try { modelStateType = ms.ModelStateType.ToString(); } catch { }

        string? delegateName = null;
        // The delegate state's name fills BomReferenceParentName and is null when there is no
        // delegate.
        try { delegateName = ms.DelegateModelState?.Name; } catch { }

        // Name is read again outside the guards; the type is fixed to the model-state constant.
        return new ModelStateInfo(ObjectTypeEnum.kModelStateObject, ms.Name)
        {
            IsActive = isActive,
            ModelStateType = modelStateType,
            GenerateOnSave = generateOnSave,
            BomReferenceParentName = delegateName
        };
    }

    /// <summary>
    /// Creates PositionalRepresentationInfo from a PositionalRepresentation object
    /// </summary>
    public static PositionalRepresentationInfo? CreatePositionalRepresentationInfo(PositionalRepresentation? rep, string? activeRepName = null)
    {
        if (rep == null) return null;

        var isActive = false;
        try
        {
            // An explicit active name from the caller is used as is; only when it is null or
            // whitespace is the parent RepresentationsManager asked.
            var name = activeRepName;
            if (string.IsNullOrWhiteSpace(name))
            {
                // Parent is as-cast, so a parent of another type leaves the name empty and the
                // representation reported inactive.
                var repsMgr = rep.Parent as RepresentationsManager;
                if (repsMgr?.ActivePositionalRepresentation != null)
                {
                    name = repsMgr.ActivePositionalRepresentation.Name;
                }
            }
            if (!string.IsNullOrEmpty(name))
            {
                // Ordinal, case-sensitive comparison, as for model states.
                isActive = string.Equals(rep.Name, name, StringComparison.Ordinal);
            }
        }
        catch { }

        // Type is fixed to the positional-representation constant; the name is read directly.
        return new PositionalRepresentationInfo(ObjectTypeEnum.kPositionalRepObject, rep.Name)
        {
            IsActive = isActive,
        };
    }

    /// <summary>
    /// Creates DesignViewRepresentationInfo from a DesignViewRepresentation object
    /// </summary>
    public static DesignViewRepresentationInfo? CreateDesignViewRepresentationInfo(DesignViewRepresentation? rep, string? activeRepName = null)
    {
        // Same logic as the positional builder, checked against the manager's active design view.
        if (rep == null) return null;

        var isActive = false;
        try
        {
            var name = activeRepName;
            if (string.IsNullOrWhiteSpace(name))
            {
                var repsMgr = rep.Parent as RepresentationsManager;
                if (repsMgr?.ActiveDesignViewRepresentation != null)
                {
                    name = repsMgr.ActiveDesignViewRepresentation.Name;
                }
            }
            if (!string.IsNullOrEmpty(name))
            {
                isActive = string.Equals(rep.Name, name, StringComparison.Ordinal);
            }
        }
        catch { }

        return new DesignViewRepresentationInfo(ObjectTypeEnum.kDesignViewRepObject, rep.Name)
        {
            IsActive = isActive,
        };
    }

    /// <summary>
    /// Maps a document's registered interests to one enum value.
    /// </summary>
    public static DocumentInterestEnum GetDocumentInterest(Document? doc)
    {
        // A null document or one with no interests is NotInterested without any lookups.
        if (doc == null || doc.DocumentInterests.Count <= 0)
        {
            return DocumentInterestEnum.NotInterested;
        }

        // Checks run in this order and the first hit returns, so a document carrying several of
        // these interests is reported by the earliest one listed.
        if (doc.DocumentInterests.HasInterest("{24E39891-3782-448f-8C33-0D8D137148AC}")) return DocumentInterestEnum.MoldDesignDoc;
        if (doc.DocumentInterests.HasInterest("{AC211AE0-A7A5-4589-916D-81C529DA6D17}")) return DocumentInterestEnum.FrameGeneratorDoc;
        if (doc.DocumentInterests.HasInterest("{4D39D5F1-0985-4783-AA5A-FC16C288418C}")) return DocumentInterestEnum.TubeAndPipeDoc;
        if (doc.DocumentInterests.HasInterest("{C6107C9D-C53F-4323-8768-F65F857F9F5A}")) return DocumentInterestEnum.CableAndHarnessDoc;
        if (doc.DocumentInterests.HasInterest("{B3D04494-EDD2-4fdc-9EC2-30BAF8D6B77B}")) return DocumentInterestEnum.StressAnalysisDoc;
        if (doc.DocumentInterests.HasInterest("{6E14DFA9-F418-4111-9F89-BA957482E98F}")) return DocumentInterestEnum.PublisherDoc;

        // Interests that are present but match none of the listed ids also give NotInterested.
        return DocumentInterestEnum.NotInterested;
    }

    /// <summary>
    /// Builds a full occurrence record; when a SelectSet is passed, IsSelected says whether this
    /// occurrence is in it. The whole build sits in one try, so an unguarded read that throws sends
    /// control to a reduced fallback record.
    /// </summary>
    public static OccurrenceInfo CreateOccurrenceInfo(ComponentOccurrence occurrence, SelectSet? selectSet = null)
    {
        try
        {
            // Computed once and used to skip assembly-only reads (sub-occurrences, Flexible,
            // positional data) for part occurrences.
            var isAssembly = occurrence.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject;

            var isSelected = false;
            // Linear scan of the selection that stops at the first match; items other than
            // ComponentOccurrence are ignored, and equality is == on the COM interface references.
            if (selectSet != null)
            {
                foreach (var item in selectSet)
                {
                    if (item is ComponentOccurrence selOcc && selOcc == occurrence)
                    {
                        isSelected = true;
                        break;
                    }
                }
            }

            // Get BOM structure information
            string? bomStructure = null;
            // BOM structure is stored by its enum name, or left null when unreadable.
            try { bomStructure = occurrence.BOMStructure.ToString(); } catch { }

            bool? isUpToDate = null;
            // True when the definition's document is a Document that needs no update; false when
            // it needs one or is not a Document; null only when the read throws.
            try { isUpToDate = occurrence.Definition.Document is Document doc && doc.RequiresUpdate == false; } catch { }

            // Get basic properties
            bool? isTransparent = null;
            try { isTransparent = occurrence.Transparent; } catch { }

            bool? isExcluded = null;
            try { isExcluded = occurrence.Excluded; } catch { }

            // Get additional properties
            int? subOccurrenceCount = null;
            bool? hasSubOccurrences = null;
            // Sub-occurrence fields stay null for parts, so null means "not applicable", while 0
            // and false mean an assembly with no children.
            if (isAssembly)
            {
                try
                {
                    subOccurrenceCount = occurrence.SubOccurrences.Count;
                    hasSubOccurrences = subOccurrenceCount > 0;
                }
                catch { }
            }

            // Create document info from the definition
            var documentInfo = occurrence?.Definition is ComponentDefinition definition
                ? CreateDocumentInfo(definition)
                : null;

            // Build occurrence path for proper identification
            var occurrencePath = CreateOccurrencePathIdentifier(occurrence);

            // DocumentInfo comes from CreateDocumentInfo on the definition, so each occurrence
            // record embeds a full document record, including its referenced-document paths.
            var occurrenceInfo = new OccurrenceInfo(occurrence.Type, occurrence.Name ?? string.Empty)
            {
                IsUpToDate = isUpToDate,
                IsTransparent = isTransparent,
                IsSelected = isSelected,
                IsExcluded = isExcluded,
                BOMStructure = bomStructure,
                IsAssembly = isAssembly,
                HasSubOccurrences = hasSubOccurrences,
                SubOccurrenceCount = subOccurrenceCount,
                OccurrencePath = occurrencePath,
                DocumentInfo = documentInfo
            };

            // Set occurrence-specific properties
            try { occurrenceInfo.ActiveLODRep = occurrence.ActiveLevelOfDetailRepresentation; } catch { }
            // State flags are copied one per guard; a flag the occurrence cannot report stays at
            // the record's default.
            try { occurrenceInfo.IsPatternElement = occurrence.IsPatternElement; } catch { }
            try { occurrenceInfo.IsGrounded = occurrence.Grounded; } catch { }
            try { occurrenceInfo.IsSuppressed = occurrence.Suppressed; } catch { }
            try { occurrenceInfo.IsAdaptive = occurrence.Adaptive; } catch { }
            try { occurrenceInfo.IsReference = occurrence.Reference; } catch { }
            try { occurrenceInfo.IsVisible = occurrence.Visible; } catch { }
            try { occurrenceInfo.IsEnabled = occurrence.Enabled; } catch { }
            // Flexible is read only for assembly occurrences.
            try { if (isAssembly) occurrenceInfo.IsFlexible = occurrence.Flexible; } catch { }

            // Model state and representation properties
            try { occurrenceInfo.ActiveModelState = occurrence.ActiveModelState; } catch { }
            // Positional representation and state are read only for assemblies, while model state
            // and design view are read for parts and assemblies alike.
            try { if (isAssembly) occurrenceInfo.ActivePositionalRepresentation = occurrence.ActivePositionalRepresentation; } catch { }
            try { if (isAssembly) occurrenceInfo.ActivePositionalState = occurrence.ActivePositionalState; } catch { }
            try { occurrenceInfo.ActiveDesignViewRepresentation = occurrence.ActiveDesignViewRepresentation; } catch { }

            // Additional properties
            try { occurrenceInfo.DefinitionDocumentType = occurrence.DefinitionDocumentType; } catch { }
            try { occurrenceInfo.IsAssociativelyImported = occurrence.IsAssociativelyImported; } catch { }
            try { occurrenceInfo.IsiAssemblyMember = occurrence.IsiAssemblyMember; } catch { }
            try { occurrenceInfo.IsiPartMember = occurrence.IsiPartMember; } catch { }
            try { occurrenceInfo.IsSubstituteOccurrence = occurrence.IsSubstituteOccurrence; } catch { }
            // Virtual and welds components are detected by the definition's type, not by a flag.
            try { occurrenceInfo.IsVirtualComponent = occurrence.Definition is VirtualComponentDefinition; } catch { }
            try { occurrenceInfo.IsWeldsComponent = occurrence.Definition is WeldsComponentDefinition; } catch { }

            // Reference file information
            try { occurrenceInfo.ReferencedFilePath = occurrence.ReferencedDocumentDescriptor?.ReferencedFileDescriptor?.FullFileName; } catch { }
            // With no referenced file descriptor, the status falls back to kUnknownReferenceStatus
            // rather than staying at its default.
            try { occurrenceInfo.ReferenceStatus = occurrence.ReferencedFileDescriptor?.ReferenceStatus ?? ReferenceStatusEnum.kUnknownReferenceStatus; } catch { }

            // Appearance information
            try { occurrenceInfo.Appearance = occurrence?.Appearance?.DisplayName; } catch { }

            return occurrenceInfo;
        }
        catch (Exception ex)
        {
            // The log names the occurrence when its Name can be read and "Unknown" otherwise.
            LoggerService.Get("ObjectInfoUtility").LogError(ex, "Exception while creating OccurrenceInfo for: {OccurrenceName}", occurrence?.Name ?? "Unknown");
            var fallbackName = "Unknown";
            // These are the fallback defaults if even type and name cannot be read. With a null
            // occurrence, the record ends up typed kObjectInfoObject, named "Unknown", with a null
            // path.
            var fallbackType = ObjectTypeEnum.kObjectInfoObject;

            try { fallbackName = occurrence?.Name ?? "Unknown"; } catch { }
            try { fallbackType = occurrence.Type; } catch { }

            var fallbackInfo = new OccurrenceInfo(fallbackType, fallbackName);

            // Try to get basic properties at minimum
            try { fallbackInfo.OccurrencePath = CreateOccurrencePathIdentifier(occurrence); } catch { }
            // Only visibility, suppression, enabled and grounded state are attempted, each in its
            // own guard, so the fallback carries whatever the occurrence still answers.
            try { fallbackInfo.IsVisible = occurrence.Visible; } catch { }
            try { fallbackInfo.IsSuppressed = occurrence.Suppressed; } catch { }
            try { fallbackInfo.IsEnabled = occurrence.Enabled; } catch { }
            try { fallbackInfo.IsGrounded = occurrence.Grounded; } catch { }

            return fallbackInfo;
        }
    }

    /// <summary>
    /// Identifies an occurrence by the names along its OccurrencePath joined with "/", for example
    /// "Frame:1/Bolt:2"; names are joined in the order the enumeration yields them.
    /// </summary>
    public static string? CreateOccurrencePathIdentifier(ComponentOccurrence occ)
    {
        try
        {
            var path = new List<string>();
            foreach (ComponentOccurrence o in occ.OccurrencePath)
            {
                path.Add(o.Name);
            }

            // An empty path gives the occurrence's own name instead of an empty string.
            return path.Count > 0 ? string.Join("/", path) : occ.Name;
        }
        catch
        {
            // If walking the path throws, the plain name is tried; if that also fails, the result
            // is null.
            try
            {
                return occ.Name;
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Creates ParameterInfo from a Parameter object
    /// </summary>
    public static ParameterInfo? CreateParameterInfo(Parameter param)
    {
        // Null in, null out.
        if (param == null) return null;

        // Robust retrieval of units and formatted value to tolerate exceptions
        string formattedValue;
        string units = string.Empty;
        // Units and model value are each read in their own guard, so a parameter refusing one
        // still yields the other.
        try { units = param.Units; } catch { units = string.Empty; }

        double? modelValue = null;
        try { modelValue = param.ModelValue; } catch { modelValue = null; }

        ObjectInfo? drivenBy = null;
        try
        {
            // The driver is described through GetObjectInfo, which may itself recurse, for example
            // when the driver is another parameter.
            if (param.DrivenBy != null)
            {
                drivenBy = GetObjectInfo(param.DrivenBy);
            }
        }
        catch { }

        // The default value text is the raw Value's ToString, null when Value is null.
        formattedValue = param.Value?.ToString();
        try
        {
            // When the parameter's Parent is a Document, the value is formatted through its
            // UnitsOfMeasure with the parameter's own units. The cast to double throws for a Value
            // that is not a double; that, or a parent that is not a Document, keeps the raw text.
            formattedValue = param.Parent is Document doc
                ? doc.UnitsOfMeasure.GetStringFromValue((double)param.Value, units)
                : formattedValue;
        }
        catch { }

        List<ObjectInfo>? dependents = null;
        try
        {
            // Dependents are described through GetObjectInfo; a dependent that is itself a
            // parameter expands its own driver and dependents in turn, so the result nests as deep
            // as the dependency chain.
            var inventorDependents = param.Dependents;
            if (inventorDependents != null)
            {
                dependents = [];

                foreach (var dependent in inventorDependents)
                {
                    var objInfo = GetObjectInfo(dependent);
                    if (objInfo != null)
                        dependents.Add(objInfo);
                }

                // Sorted by name with case ignored, so "d10", "D0" and "d1" come out as "D0",
                // "d1", "d10". A failure mid-loop keeps the entries added so far, unsorted.
                if (dependents.Count > 1)
                    dependents.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            }
        }
        catch { }

        string? derivedFrom = null;
        try
        {
            // For a derived parameter, DerivedFrom is the full name of the document behind its
            // DerivedParameterTable; other parameters leave it null.
            if (param is DerivedParameter derived)
            {
                if (derived.Parent is DerivedParameterTable table)
                {
                    derivedFrom = table.ReferencedDocumentDescriptor.FullDocumentName;
                }
            }
        }
        catch { }

        string? tolerance = null;
        try { tolerance = param.ToleranceInfo; } catch { }
        // The remaining fields are read directly in the initializer, so a throw from one of them
        // reaches the caller instead of leaving a default.
        var info = new ParameterInfo(param.Type, param.Name)
        {
            Value = formattedValue,
            Units = units,
            Expression = param.Expression,
            ParameterType = param.ParameterType,
            Comment = param.Comment,
            HealthStatus = param.HealthStatus,
            InUse = param.InUse,
            ToleranceInfo = tolerance,
            Precision = param.Precision,
            ExposedAsProperty = param.ExposedAsProperty,
            ModelValue = modelValue,
            ModelValueType = param.ModelValueType,
            DrivenBy = drivenBy,
            Dependents = dependents,
            IsKey = param.IsKey,
            DerivedFrom = derivedFrom
        };

        return info;
    }

    /// <summary>
    /// Creates SurfaceBodyInfo from a SurfaceBody object
    /// </summary>
    public static SurfaceBodyInfo CreateSurfaceBodyInfo(SurfaceBody surfaceBody)
    {
        var info = new SurfaceBodyInfo(surfaceBody.Type, surfaceBody.Name ?? string.Empty);

        // Surface bodies record solidity, visibility and appearance name, each guarded separately.
        try { info.IsSolid = surfaceBody.IsSolid; } catch { }
        try { info.Visible = surfaceBody.Visible; } catch { }
        try { info.Appearance = surfaceBody.Appearance?.DisplayName ?? null; } catch { }

        return info;
    }

    /// <summary>
    /// Creates FaceInfo from a Face object
    /// </summary>
    public static FaceInfo CreateFaceInfo(Face face)
    {
        // Faces have no Name, so InternalName serves as the record name; edge, vertex and
        // edge-loop counts are topology counts read separately.
        var info = new FaceInfo(face.Type, face.InternalName);

        try { info.InternalName = face.InternalName; } catch { }
        try { info.SurfaceType = face.SurfaceType; } catch { }
        try { info.AppearanceSourceType = face.AppearanceSourceType; } catch { }
        try { info.Appearance = face.Appearance?.DisplayName ?? null; } catch { }
        try { info.EdgeCount = face.Edges.Count; } catch { }
        try { info.VertexCount = face.Vertices.Count; } catch { }
        try { info.EdgeLoopCount = face.EdgeLoops.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates EdgeInfo from an Edge object
    /// </summary>
    public static EdgeInfo CreateEdgeInfo(Edge edge)
    {
        // Edges get an empty name; only curve type, adjacent face count and tolerance are
        // recorded.
        var info = new EdgeInfo(edge.Type, string.Empty);

        try { info.CurveType = edge.CurveType; } catch { }
        try { info.FaceCount = edge.Faces.Count; } catch { }
        try { info.Tolerance = edge.Tolerance; } catch { }

        return info;
    }

    /// <summary>
    /// Creates VertexInfo from a Vertex object
    /// </summary>
    public static VertexInfo CreateVertexInfo(Vertex vertex)
    {
        var info = new VertexInfo(vertex.Type, string.Empty);

        // A null Point gives 0 for each coordinate, so a vertex at the origin and one with no
        // point look alike; Point is fetched once per axis.
        try { info.X = vertex.Point?.X ?? 0; } catch { }
        try { info.Y = vertex.Point?.Y ?? 0; } catch { }
        try { info.Z = vertex.Point?.Z ?? 0; } catch { }
        try { info.Tolerance = vertex.Tolerance; } catch { }
        try { info.EdgeCount = vertex.Edges.Count; } catch { }
        try { info.FaceCount = vertex.Faces.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates MaterialInfo from an Asset object
    /// </summary>
    public static MaterialInfo? CreateMaterialInfo(Asset? asset)
    {
        if (asset == null) return null;

        // AssetType is read in the initializer without a guard; the fields after it are guarded
        // one by one.
        var info = new MaterialInfo(asset.Type, asset.Name ?? string.Empty)
        {
            AssetType = asset.AssetType
        };

        // Each asset field has its own guard, so an asset that refuses one still reports the rest.
        try
        {
            info.DisplayName = asset.DisplayName;
        }
        catch { }

        try
        {
            info.AppearanceLocalType = asset.LocalType;
        }
        catch { }

        try
        {
            info.HasTexture = asset.HasTexture;
        }
        catch { }

        try
        {
            info.IsReadOnly = asset.IsReadOnly;
        }
        catch { }

        try
        {
            info.CategoryName = asset.CategoryName;
        }
        catch { } // CategoryName might not be available

        try
        {
            info.Description = asset.Description;
        }
        catch { }

        try
        {
            info.IsUsed = asset.IsUsed;
        }
        catch { }

        // Try to get ClassName (OwnedBy) from asset library
        try
        {
            // For assets accessed through GetAssetFromSelection, the parent library
            // might not be directly accessible. As a fallback, we can try different approaches

            // Try direct parent access first (for assets opened through GetAssetFromLibrary)
            if (asset.Parent is AssetLibrary assetLibrary)
            {
                // The library's display name becomes OwnedBy when the asset's parent is an
                // AssetLibrary.
                info.OwnedBy = assetLibrary.DisplayName;
            }
            else
            {
                // Fallback: For assets accessed through selection, they're typically embedded
                info.OwnedBy = "Document";
            }
        }
        catch { }

        // Attempt to populate KeyWords from physmat_Keywords when available
        try
        {
            // The value is looked up by this key and as-cast, so a value that is not a
            // StringAssetValue leaves KeyWords unset, and a failing lookup is swallowed.
            var kwVal = asset["physmat_Keywords"] as StringAssetValue;
            if (kwVal != null)
                info.KeyWords = kwVal.Value;
        }
        catch { }

        // Try to derive MajorColor from the Color property if available
        try
        {
            // The first ColorAssetValue whose display name is "color", case ignored, supplies
            // MajorColor in RGB(r, g, b) form; later color values are not examined.
            foreach (AssetValue assetValue in asset)
            {
                if (assetValue is ColorAssetValue av && string.Equals(av.DisplayName, "color", StringComparison.OrdinalIgnoreCase))
                {
                    info.MajorColor = ColorToString(av.Value);
                    break;
                }
            }
        }
        catch { }

        return info;
    }
    /// <summary>
    /// Creates DrawingViewInfo from a DrawingView object
    /// </summary>
    public static DrawingViewInfo CreateDrawingViewInfo(DrawingView drawingView)
    {
        // Only view type and referenced model path are captured; a view with no file descriptor
        // leaves the path unset.
        var info = new DrawingViewInfo(drawingView.Type, drawingView.Name ?? string.Empty);

        try { info.ViewType = drawingView.ViewType.ToString(); } catch { }
        try { info.ReferencedFilePath = drawingView.ReferencedDocumentDescriptor.ReferencedFileDescriptor?.FullFileName; } catch { }

        return info;
    }

    /// <summary>
    /// Creates SheetInfo from a Sheet object
    /// </summary>
    public static SheetInfo CreateSheetInfo(Sheet sheet)
    {
        // Counts use ?. so a null collection gives a null count, while an unreadable one leaves
        // the count unset through the catch; a count of 0 means the collection exists and is
        // empty.
        var info = new SheetInfo(sheet.Type, sheet.Name ?? string.Empty);

        try { info.Orientation = sheet.Orientation; } catch { }
        try { info.Size = sheet.Size; } catch { }
        try { info.Status = sheet.Status; } catch { }
        try { info.SketchCount = sheet.Sketches?.Count; } catch { }
        try { info.DrawingViewCount = sheet.DrawingViews?.Count; } catch { }
        try { info.TitleBlockName = sheet.TitleBlock?.Name; } catch { }
        try { info.BorderName = sheet.Border?.Name; } catch { }
        try { info.HoleTableCount = sheet.HoleTables?.Count; } catch { }
        try { info.RevisionTableCount = sheet.RevisionTables?.Count; } catch { }
        try { info.CustomTableCount = sheet.CustomTables?.Count; } catch { }
        try { info.PartsListCount = sheet.PartsLists?.Count; } catch { }
        try { info.CenterlineCount = sheet.Centerlines?.Count; } catch { }
        try { info.CentermarkCount = sheet.Centermarks?.Count; } catch { }
        try { info.BalloonCount = sheet.Balloons?.Count; } catch { }
        try { info.FeatureControlFrameCount = sheet.FeatureControlFrames?.Count; } catch { }
        try { info.SurfaceTextureSymbolCount = sheet.SurfaceTextureSymbols?.Count; } catch { }
        // Without ?., a null SketchedSymbols throws into the catch and leaves the count unset;
        // ClientViews below is read the same way.
        try { info.SketchedSymbolCount = sheet.SketchedSymbols.Count; } catch { }
        try { info.AutoCADBlockCount = sheet.AutoCADBlocks?.Count; } catch { }
        try { info.TextPropertySource = sheet.TextPropertySource; } catch { }
        try { info.WeldingSymbolCount = sheet.WeldingSymbols?.Count; } catch { }
        try { info.ClientViewCount = sheet.ClientViews.Count; } catch { }
        try { info.DrawingDimensionCount = sheet.DrawingDimensions?.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates TextBoxInfo from a TextBox object
    /// </summary>
    public static TextBoxInfo CreateTextBoxInfo(TextBox textBox)
    {
        // A text box has no name, so its text is used as the record name as well as the Text
        // field.
        var info = new TextBoxInfo(textBox.Type, textBox.Text ?? string.Empty);

        try { info.Text = textBox.Text ?? string.Empty; } catch { }
        try { info.FormattedText = textBox.FormattedText; } catch { }
        try { info.ContainingSketchBlockName = textBox.ContainingSketchBlock?.Name; } catch { }
        try { info.StyleName = textBox.Style?.Name; } catch { }

        return info;
    }

    /// <summary>
    /// Creates DrawingNoteInfo from a DrawingNote object
    /// </summary>
    public static DrawingNoteInfo CreateDrawingNoteInfo(DrawingNote drawingNote)
    {
        // Notes are named by their text too.
        var info = new DrawingNoteInfo(drawingNote.Type, drawingNote.Text ?? string.Empty);

        try { info.Text = drawingNote.Text ?? string.Empty; } catch { }
        try { info.FormattedText = drawingNote.FormattedText; } catch { }
        // Color is stored as "RGB(r, g, b)" text, null when the note has no color.
        try { info.Color = ColorToString(drawingNote.Color); } catch { }
        try { info.HorizontalJustification = drawingNote.HorizontalJustification; } catch { }
        try { info.LineSpacing = drawingNote.LineSpacing; } catch { }
        try { info.LineSpacingType = drawingNote.LineSpacingType; } catch { }
        // Sheet position is stored as X,Y only, for example (12.5, 4) becomes "12.5,4".
        try { info.Position = drawingNote.Position is not null ? $"{drawingNote.Position.X},{drawingNote.Position.Y}" : null; } catch { }
        try { info.StackedTextPosition = drawingNote.StackedTextPosition; } catch { }
        try { info.VerticalJustification = drawingNote.VerticalJustification; } catch { }
        try { info.WidthScale = drawingNote.WidthScale; } catch { }

        return info;
    }

    /// <summary>
    /// Creates BalloonInfo from a Balloon object
    /// </summary>
    public static BalloonInfo CreateBalloonInfo(Balloon balloon)
    {
        // Balloons have no name, so the record name is empty.
        var info = new BalloonInfo(balloon.Type, "");

        // Get balloon type and associated view
        try
        {
            // GetBalloonType returns two out values; only the type is kept, and the associated
            // view is discarded.
            balloon.GetBalloonType(out BalloonTypeEnum balloonType, out object associatedView);
            info.BalloonType = balloonType;
        }
        catch { }

        try { info.PlacementDirection = balloon.PlacementDirection; } catch { }
        try { info.StyleName = balloon.Style?.Name; } catch { }

        return info;
    }

    /// <summary>
    /// Creates CenterlineInfo from a Centerline object
    /// </summary>
    public static CenterlineInfo CreateCenterlineInfo(Centerline centerline)
    {
        // Centerlines are unnamed; type, geometry type, style name and visibility are recorded.
        var info = new CenterlineInfo(centerline.Type, "");

        try { info.CenterlineType = centerline.CenterlineType; } catch { }
        try { info.GeometryType = centerline.GeometryType; } catch { }
        try { info.StyleName = centerline.Style?.Name; } catch { }
        try { info.Visible = centerline.Visible; } catch { }

        return info;
    }

    /// <summary>
    /// Creates CentermarkInfo from a Centermark object
    /// </summary>
    public static CentermarkInfo CreateCentermarkInfo(Centermark centermark)
    {
        var info = new CentermarkInfo(centermark.Type, "");

        try { info.CentermarkType = centermark.CentermarkType; } catch { }
        try { info.StyleName = centermark.Style?.Name; } catch { }
        try { info.Visible = centermark.Visible; } catch { }
        // Number of centerlines attached to the centermark.
        try { info.CenterlineCount = centermark.Centerlines.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates PartsListInfo from a PartsList object
    /// </summary>
    public static PartsListInfo CreatePartsListInfo(PartsList partsList)
    {
        // Tables are named by their Title, with an empty string when there is none.
        var info = new PartsListInfo(partsList.Type, partsList.Title ?? string.Empty);

        try { info.Title = partsList.Title ?? string.Empty; } catch { }
        try { info.Level = partsList.Level; } catch { }
        try { info.NumberingScheme = partsList.NumberingScheme; } catch { }
        try { info.ShowTitle = partsList.ShowTitle; } catch { }
        try { info.MaximumRows = partsList.MaximumRows; } catch { }
        try { info.NumberOfSections = partsList.NumberOfSections; } catch { }
        try { info.HideZeroQuantityRows = partsList.HideZeroQuantityRows; } catch { }
        try { info.WrapAutomatically = partsList.WrapAutomatically; } catch { }
        try { info.TableDirection = partsList.TableDirection; } catch { }
        // Row and column counts are written to both the generic and the parts-list-specific
        // fields, so consumers reading either see the same numbers.
        try { info.RowCount = partsList.PartsListRows?.Count; } catch { }
        try { info.ColumnCount = partsList.PartsListColumns?.Count; } catch { }
        try { info.PartsListRowCount = partsList.PartsListRows?.Count; } catch { }
        try { info.PartsListColumnCount = partsList.PartsListColumns?.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates HoleTableInfo from a HoleTable object
    /// </summary>
    public static HoleTableInfo CreateHoleTableInfo(HoleTable holeTable)
    {
        var info = new HoleTableInfo(holeTable.Type, holeTable.Title ?? string.Empty);

        try { info.Title = holeTable.Title ?? string.Empty; } catch { }
        try { info.HoleTableType = holeTable.HoleTableType; } catch { }
        try { info.ShowTitle = holeTable.ShowTitle; } catch { }
        try { info.ArrangeByPosition = holeTable.ArrangeByPosition; } catch { }
        try { info.GroupHoleTypes = holeTable.GroupHoleTypes; } catch { }
        try { info.SequentialNumbering = holeTable.SequentialNumbering; } catch { }
        try { info.IncludeHoleFeatures = holeTable.IncludeHoleFeatures; } catch { }
        try { info.IncludeDrilledHoleFeatures = holeTable.IncludeDrilledHoleFeatures; } catch { }
        try { info.IncludeThreadedHoleFeatures = holeTable.IncludeThreadedHoleFeatures; } catch { }
        try { info.IncludeCounterBoreHoleFeatures = holeTable.IncludeCounterBoreHoleFeatures; } catch { }
        try { info.IncludeCounterSinkHoleFeatures = holeTable.IncludeCounterSinkHoleFeatures; } catch { }
        try { info.IncludeCircularCuts = holeTable.IncludeCircularCuts; } catch { }
        try { info.IncludeCentermarks = holeTable.IncludeCentermarks; } catch { }
        // The same row and column counts fill both the generic and the hole-table-specific fields.
        try { info.RowCount = holeTable.HoleTableRows?.Count; } catch { }
        try { info.ColumnCount = holeTable.HoleTableColumns?.Count; } catch { }
        try { info.HoleTableRowCount = holeTable.HoleTableRows?.Count; } catch { }
        try { info.HoleTableColumnCount = holeTable.HoleTableColumns?.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates RevisionTableInfo from a RevisionTable object
    /// </summary>
    public static RevisionTableInfo CreateRevisionTableInfo(RevisionTable revisionTable)
    {
        var info = new RevisionTableInfo(revisionTable.Type, revisionTable.Title ?? string.Empty);

        try { info.Title = revisionTable.Title ?? string.Empty; } catch { }
        try { info.ShowTitle = revisionTable.ShowTitle; } catch { }
        try { info.MaximumRows = revisionTable.MaximumRows; } catch { }
        try { info.NumberOfSections = revisionTable.NumberOfSections; } catch { }
        try { info.IsSheetScope = revisionTable.IsSheetScope; } catch { }
        try { info.WrapAutomatically = revisionTable.WrapAutomatically; } catch { }
        try { info.RowCount = revisionTable.RevisionTableRows?.Count; } catch { }
        try { info.ColumnCount = revisionTable.RevisionTableColumns?.Count; } catch { }
        try { info.RevisionTableRowCount = revisionTable.RevisionTableRows?.Count; } catch { }
        try { info.RevisionTableColumnCount = revisionTable.RevisionTableColumns?.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates CustomTableInfo from a CustomTable object
    /// </summary>
    public static CustomTableInfo CreateCustomTableInfo(CustomTable customTable)
    {
        // Custom tables take their counts from Rows and Columns; TableSource is copied as
        // reported.
        var info = new CustomTableInfo(customTable.Type, customTable.Title ?? string.Empty);

        try { info.Title = customTable.Title ?? string.Empty; } catch { }
        try { info.ShowTitle = customTable.ShowTitle; } catch { }
        try { info.MaximumRows = customTable.MaximumRows; } catch { }
        try { info.NumberOfSections = customTable.NumberOfSections; } catch { }
        try { info.TableSource = customTable.TableSource; } catch { }
        try { info.WrapAutomatically = customTable.WrapAutomatically; } catch { }
        try { info.RowCount = customTable.Rows?.Count; } catch { }
        try { info.ColumnCount = customTable.Columns?.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates RevisionCloudInfo from a RevisionCloud object
    /// </summary>
    public static RevisionCloudInfo CreateRevisionCloudInfo(RevisionCloud revisionCloud)
    {
        var info = new RevisionCloudInfo(revisionCloud.Type, revisionCloud.Name ?? string.Empty);

        try { info.Sketch = revisionCloud.Sketch?.Name; } catch { }
        // Position is stored as X,Y text.
        try { info.Position = revisionCloud.Position is not null ? $"{revisionCloud.Position.X},{revisionCloud.Position.Y}" : null; } catch { }
        // Arc radius limits and the inverted flag come from the cloud's Definition, not from the
        // cloud itself.
        try { info.Inverted = revisionCloud.Definition.Inverted; } catch { }
        try { info.MinimumArcRadius = revisionCloud.Definition.MinimumArcRadius; } catch { }
        try { info.MaximumArcRadius = revisionCloud.Definition.MaximumArcRadius; } catch { }

        return info;
    }

    /// <summary>
    /// Creates DrawingDimensionInfo from a DrawingDimension object
    /// </summary>
    public static DrawingDimensionInfo CreateDrawingDimensionInfo(DrawingDimension drawingDimension)
    {
        // The record is named by the dimension's displayed text, empty when Text is null.
        var info = new DrawingDimensionInfo(drawingDimension.Type, drawingDimension.Text?.Text ?? string.Empty);

        try { info.HideValue = drawingDimension.HideValue; } catch { }
        try { info.ModelValue = drawingDimension.ModelValue; } catch { }
        try { info.OverrideModelValue = drawingDimension.OverrideModelValue; } catch { }
        try { info.IsInspectionDimension = drawingDimension.IsInspectionDimension; } catch { }
        try { info.ModelValueOverridden = drawingDimension.ModelValueOverridden; } catch { }
        try { info.Precision = drawingDimension.Precision; } catch { }
        try { info.TolerancePrecision = drawingDimension.TolerancePrecision; } catch { }

        return info;
    }

    /// <summary>
    /// Creates FeatureControlFrameInfo from a FeatureControlFrame object
    /// </summary>
    public static FeatureControlFrameInfo CreateFeatureControlFrameInfo(FeatureControlFrame featureControlFrame)
    {
        // Feature control frames are unnamed; the row count is the number of frame rows.
        var info = new FeatureControlFrameInfo(featureControlFrame.Type, "");

        try { info.ProfileType = featureControlFrame.ProfileType; } catch { }
        try { info.DatumIdentifier = featureControlFrame.DatumIdentifier; } catch { }
        try { info.Notes = featureControlFrame.Notes; } catch { }
        try { info.TopNotes = featureControlFrame.TopNotes; } catch { }
        try { info.FeatureControlFrameRowCount = featureControlFrame.FeatureControlFrameRows?.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates SurfaceTextureSymbolInfo from a SurfaceTextureSymbol object
    /// </summary>
    public static SurfaceTextureSymbolInfo CreateSurfaceTextureSymbolInfo(SurfaceTextureSymbol surfaceTextureSymbol)
    {
        // Unnamed; style name plus the symbol's text and flag fields, each in its own guard.
        var info = new SurfaceTextureSymbolInfo(surfaceTextureSymbol.Type, "");

        try { info.StyleName = surfaceTextureSymbol.Style?.Name; } catch { }
        try { info.AdditionalProductionMethod = surfaceTextureSymbol.AdditionalProductionMethod; } catch { }
        try { info.AdditionalRoughness = surfaceTextureSymbol.AdditionalRoughness; } catch { }
        try { info.AdditionalSamplingLength = surfaceTextureSymbol.AdditionalSamplingLength; } catch { }
        try { info.AllAroundSymbol = surfaceTextureSymbol.AllAroundSymbol; } catch { }
        try { info.ForceTail = surfaceTextureSymbol.ForceTail; } catch { }
        try { info.LayDirection = surfaceTextureSymbol.LayDirection; } catch { }
        try { info.MachiningAllowance = surfaceTextureSymbol.MachiningAllowance; } catch { }
        try { info.Majority = surfaceTextureSymbol.Majority; } catch { }
        try { info.MinimumRoughness = surfaceTextureSymbol.MinimumRoughness; } catch { }
        try { info.MaximumRoughness = surfaceTextureSymbol.MaximumRoughness; } catch { }
        try { info.Position = surfaceTextureSymbol.Position is not null ? $"{surfaceTextureSymbol.Position.X},{surfaceTextureSymbol.Position.Y}" : null; } catch { }
        try { info.ProductionMethod = surfaceTextureSymbol.ProductionMethod; } catch { }
        try { info.SamplingLength = surfaceTextureSymbol.SamplingLength; } catch { }
        try { info.SurfaceTextureType = surfaceTextureSymbol.SurfaceTextureType; } catch { }
        try { info.SurfaceWaviness = surfaceTextureSymbol.SurfaceWaviness; } catch { }

        return info;
    }

    /// <summary>
    /// Creates EdgeSymbolInfo from a EdgeSymbol object
    /// </summary>
    public static EdgeSymbolInfo CreateEdgeSymbolInfo(EdgeSymbol edgeSymbol)
    {
        // Unnamed; most fields come from the symbol's Definition through ?., so a symbol without a
        // definition leaves them null.
        var info = new EdgeSymbolInfo(edgeSymbol.Type, "");
        try { info.Position = edgeSymbol.Position is not null ? $"{edgeSymbol.Position.X},{edgeSymbol.Position.Y}" : null; } catch { }
        try { info.IndicationType = edgeSymbol.Definition?.IndicationType; } catch { }
        try { info.RangeOfValues = edgeSymbol.Definition?.RangeOfValues; } catch { }
        try { info.ReferenceToISO = edgeSymbol.Definition?.ReferenceToISO; } catch { }
        try { info.SidesDefined = edgeSymbol.Definition?.SidesDefined; } catch { }
        try { info.Edges = edgeSymbol.Definition?.Edges; } catch { }
        try { info.StatesOfAllEdgesAroundProfile = edgeSymbol.Definition?.StatesOfAllEdgesAroundProfile; } catch { }
        try { info.StyleName = edgeSymbol.Definition?.Style?.Name; } catch { }
        try { info.Edges = edgeSymbol.Definition?.Edges; } catch { }
        try { info.UndefinedValueLower = edgeSymbol.Definition?.UndefinedValueLower; } catch { }
        try { info.HorizontalValue = edgeSymbol.Definition?.HorizontalValue; } catch { }
        try { info.UndefinedValue = edgeSymbol.Definition?.UndefinedValue; } catch { }
        try { info.VerticalValue = edgeSymbol.Definition?.VerticalValue; } catch { }
        return info;
    }

    /// <summary>
    /// Creates TransitionSymbolInfo from a TransitionSymbol object
    /// </summary>
    public static TransitionSymbolInfo CreateTransitionSymbolInfo(TransitionSymbol transitionSymbol)
    {
        // Same approach as edge symbols: position comes from the symbol, everything else from its
        // Definition.
        var info = new TransitionSymbolInfo(transitionSymbol.Type, "");
        try { info.Position = transitionSymbol.Position is not null ? $"{transitionSymbol.Position.X},{transitionSymbol.Position.Y}" : null; } catch { }
        try { info.CenterMainIndicationArea = transitionSymbol.Definition?.CenterMainIndicationArea; } catch { }
        try { info.CenterMainIndicationArea2 = transitionSymbol.Definition?.CenterMainIndicationArea2; } catch { }
        try { info.CombinedMaximumAndLeastMaterial = transitionSymbol.Definition?.CombinedMaximumAndLeastMaterial; } catch { }
        try { info.LowerMainIndicationArea = transitionSymbol.Definition?.LowerMainIndicationArea; } catch { }
        try { info.LowerMainIndicationArea2 = transitionSymbol.Definition?.LowerMainIndicationArea2; } catch { }
        try { info.UpperMainIndicationArea = transitionSymbol.Definition?.UpperMainIndicationArea; } catch { }
        try { info.UpperMainIndicationArea2 = transitionSymbol.Definition?.UpperMainIndicationArea2; } catch { }
        try { info.IndicationType = transitionSymbol.Definition?.IndicationType; } catch { }
        try { info.SeveralTolerancedFeaturesIndication = transitionSymbol.Definition?.SeveralTolerancedFeaturesIndication; } catch { }
        try { info.StyleName = transitionSymbol.Definition?.Style?.Name; } catch { }

        return info;
    }

    /// <summary>
    /// Creates DrawingWeldingSymbolInfo from a DrawingWeldingSymbol object
    /// </summary>
    public static DrawingWeldingSymbolInfo CreateDrawingWeldingSymbolInfo(DrawingWeldingSymbol drawingWeldingSymbol)
    {
        // Unnamed; position and style are read first, then one nested record per welding
        // definition.
        var info = new DrawingWeldingSymbolInfo(drawingWeldingSymbol.Type, "");

        try { info.Position = drawingWeldingSymbol.Position is not null ? $"{drawingWeldingSymbol.Position.X},{drawingWeldingSymbol.Position.Y}" : null; } catch { }
        try { info.StyleName = drawingWeldingSymbol.Style?.Name; } catch { }

        // Handle collection of definitions
        if (drawingWeldingSymbol.Definitions != null)
        {
            // The list is made only when Definitions is non-null. The loop itself is unguarded, so
            // a failing enumeration reaches the caller, while a failing field read only leaves
            // that field at its default.
            info.Definitions = [];
            foreach (DrawingWeldingSymbolDefinition definition in drawingWeldingSymbol.Definitions)
            {
                // One WeldingSymbolDefinitionInfo per definition, appended in enumeration order.
                var defInfo = new DrawingWeldingSymbolInfo.WeldingSymbolDefinitionInfo();

                try { defInfo.TailNote = definition.TailNote; } catch { }
                try { defInfo.ClosedNoteTail = definition.ClosedNoteTail; } catch { }
                try { defInfo.AllAroundSymbol = definition.AllAroundSymbol; } catch { }
                try { defInfo.FieldWeldingSymbol = definition.FieldWeldingSymbol; } catch { }
                try { defInfo.IdentificationLinePlacement = definition.IdentificationLinePlacement; } catch { }
                try { defInfo.StaggerType = definition.StaggerType; } catch { }
                try { defInfo.SwapArrowAndSymbols = definition.SwapArrowAndSymbols; } catch { }
                try { defInfo.UseSpacer = definition.UseSpacer; } catch { }

                info.Definitions.Add(defInfo);
            }
        }

        return info;
    }

    /// <summary>
    /// Creates HoleTagInfo from a HoleTag object
    /// </summary>
    public static HoleTagInfo CreateHoleTagInfo(HoleTag holeTag)
    {
        // Hole tags are named by their text.
        var info = new HoleTagInfo(holeTag.Type, holeTag.Text ?? string.Empty);

        try { info.Text = holeTag.Text ?? string.Empty; } catch { }
        try { info.FormattedText = holeTag.FormattedText; } catch { }
        try { info.Visible = holeTag.Visible; } catch { }
        try { info.ShowLeader = holeTag.ShowLeader; } catch { }

        return info;
    }

    /// <summary>
    /// Creates OriginIndicatorInfo from an OriginIndicator object
    /// </summary>
    public static OriginIndicatorInfo CreateOriginIndicatorInfo(OriginIndicator originIndicator)
    {
        // Unnamed; RelativeX and RelativeY are copied as reported.
        var info = new OriginIndicatorInfo(originIndicator.Type, "");

        try { info.Attached = originIndicator.Attached; } catch { }
        try { info.InUse = originIndicator.InUse; } catch { }
        try { info.Visible = originIndicator.Visible; } catch { }
        try { info.RelativeX = originIndicator.RelativeX; } catch { }
        try { info.RelativeY = originIndicator.RelativeY; } catch { }

        return info;
    }

    /// <summary>
    /// Creates SketchedSymbolInfo from a SketchedSymbol object
    /// </summary>
    public static SketchedSymbolInfo CreateSketchedSymbolInfo(SketchedSymbol sketchedSymbol)
    {
        var info = new SketchedSymbolInfo(sketchedSymbol.Type, sketchedSymbol.Name ?? string.Empty);

        try { info.Static = sketchedSymbol.Static; } catch { }
        try { info.LeaderVisible = sketchedSymbol.LeaderVisible; } catch { }

        return info;
    }

    /// <summary>
    /// Creates SketchedSymbolDefinitionInfo from a SketchedSymbolDefinition object
    /// </summary>
    public static SketchedSymbolDefinitionInfo CreateSketchedSymbolDefinitionInfo(SketchedSymbolDefinition sketchedSymbolDefinition)
    {
        // Definitions start from a fallback type and an empty name, and both reads are guarded, so
        // this builder returns a record even when the object answers nothing.
        var objType = ObjectTypeEnum.kObjectInfoObject;
        var name = string.Empty;

        try { objType = sketchedSymbolDefinition.Type; } catch { }
        try { name = sketchedSymbolDefinition.Name ?? string.Empty; } catch { }

        var info = new SketchedSymbolDefinitionInfo(objType, name);

        return info;
    }

    /// <summary>
    /// Creates AutoCADBlockInfo from an AutoCADBlock object
    /// </summary>
    public static AutoCADBlockInfo CreateAutoCADBlockInfo(AutoCADBlock autoCADBlock)
    {
        var info = new AutoCADBlockInfo(autoCADBlock.Type, autoCADBlock.Name ?? string.Empty);

        try { info.Static = autoCADBlock.Static; } catch { }
        // Layer is stored by name, null when there is no layer.
        try { info.Layer = autoCADBlock.Layer?.Name; } catch { }

        return info;
    }

    /// <summary>
    /// Creates AutoCADBlockDefinitionInfo from an AutoCADBlockDefinition object
    /// </summary>
    public static AutoCADBlockDefinitionInfo CreateAutoCADBlockDefinitionInfo(AutoCADBlockDefinition autoCADBlockDefinition)
    {
        var objType = ObjectTypeEnum.kObjectInfoObject;
        var name = string.Empty;

        try { objType = autoCADBlockDefinition.Type; } catch { }
        try { name = autoCADBlockDefinition.Name ?? string.Empty; } catch { }

        var info = new AutoCADBlockDefinitionInfo(objType, name);

        return info;
    }

    /// <summary>
    /// Creates TitleBlockInfo from a TitleBlock object
    /// </summary>
    public static TitleBlockInfo CreateTitleBlockInfo(TitleBlock titleBlock)
    {
        // Only the title block's location is added beyond type and name.
        var info = new TitleBlockInfo(titleBlock.Type, titleBlock.Name ?? string.Empty);

        try { info.Location = titleBlock.Location; } catch { }

        return info;
    }

    /// <summary>
    /// Creates TitleBlockDefinitionInfo from a TitleBlockDefinition object
    /// </summary>
    public static TitleBlockDefinitionInfo CreateTitleBlockDefinitionInfo(TitleBlockDefinition titleBlockDefinition)
    {
        // Same guarded type-and-name pattern as the sketched symbol definition; border and border
        // definition below repeat it.
        var objType = ObjectTypeEnum.kObjectInfoObject;
        var name = string.Empty;

        try { objType = titleBlockDefinition.Type; } catch { }
        try { name = titleBlockDefinition.Name ?? string.Empty; } catch { }

        var info = new TitleBlockDefinitionInfo(objType, name);

        return info;
    }

    /// <summary>
    /// Creates BorderInfo from a Border object
    /// </summary>
    public static BorderInfo CreateBorderInfo(Border border)
    {
        var objType = ObjectTypeEnum.kObjectInfoObject;
        var name = string.Empty;

        try { objType = border.Type; } catch { }
        try { name = border.Name ?? string.Empty; } catch { }

        var info = new BorderInfo(objType, name);

        return info;
    }

    /// <summary>
    /// Creates BorderDefinitionInfo from a BorderDefinition object
    /// </summary>
    public static BorderDefinitionInfo CreateBorderDefinitionInfo(BorderDefinition borderDefinition)
    {
        var objType = ObjectTypeEnum.kObjectInfoObject;
        var name = string.Empty;

        try { objType = borderDefinition.Type; } catch { }
        try { name = borderDefinition.Name ?? string.Empty; } catch { }

        var info = new BorderDefinitionInfo(objType, name);

        return info;
    }

    /// <summary>
    /// Creates ClientBrowserNodeDefinitionInfo from a ClientBrowserNodeDefinition object
    /// </summary>
    public static ClientBrowserNodeDefinitionInfo CreateClientBrowserNodeDefinitionInfo(ClientBrowserNodeDefinition clientBrowserNodeDefinition)
    {
        // The fallback type here is the browser-node-definition constant rather than the generic
        // object-info one; the label serves as the name.
        var objType = ObjectTypeEnum.kClientBrowserNodeDefinitionObject;
        var label = string.Empty;

        try { objType = clientBrowserNodeDefinition.Type; } catch { }
        try { label = clientBrowserNodeDefinition.Label ?? string.Empty; } catch { }

        var info = new ClientBrowserNodeDefinitionInfo(objType, label);

        try { info.Id = clientBrowserNodeDefinition.Id; } catch { }
        try { info.ToolTipText = clientBrowserNodeDefinition.ToolTipText ?? string.Empty; } catch { }
        try { info.IsReferenced = clientBrowserNodeDefinition.IsReferenced; } catch { }
        try { info.BuiltIn = clientBrowserNodeDefinition.BuiltIn; } catch { }

        return info;
    }

    /// <summary>
    /// Creates DrawingCurveSegmentInfo from a DrawingCurveSegment object
    /// </summary>
    public static DrawingCurveSegmentInfo CreateDrawingCurveSegmentInfo(DrawingCurveSegment drawingCurveSegment)
    {
        var info = new DrawingCurveSegmentInfo(drawingCurveSegment.Type, "");

        try { info.GeometryType = drawingCurveSegment.GeometryType; } catch { }
        try { info.HiddenLine = drawingCurveSegment.HiddenLine; } catch { }
        try { info.Visible = drawingCurveSegment.Visible; } catch { }

        return info;
    }

    /// <summary>
    /// Creates DrawingSketchInfo from a DrawingSketch object
    /// </summary>
    public static DrawingSketchInfo CreateDrawingSketchInfo(DrawingSketch drawingSketch)
    {
        // Drawing sketches record constraint status, entity and constraint counts, and visibility.
        var info = new DrawingSketchInfo(drawingSketch.Type, drawingSketch.Name ?? string.Empty);

        try { info.ConstraintStatus = drawingSketch.ConstraintStatus; } catch { }
        try { info.SketchEntityCount = drawingSketch.SketchEntities?.Count; } catch { }
        try { info.DimensionConstraintCount = drawingSketch.DimensionConstraints?.Count; } catch { }
        try { info.GeometricConstraintCount = drawingSketch.GeometricConstraints?.Count; } catch { }
        try { info.Visible = drawingSketch.Visible; } catch { }

        return info;
    }

    #region Sketch Info

    /// <summary>
    /// Creates SketchInfo from a Sketch object
    /// </summary>
    public static SketchInfo CreateSketchInfo(Sketch sketch)
    {
        // Counts read for any Sketch come first; flags specific to the sketch kind follow.
        var info = new SketchInfo(sketch.Type, sketch.Name ?? string.Empty);

        try { info.ConstraintStatus = sketch.ConstraintStatus; } catch { }
        try { info.SketchEntityCount = sketch.SketchEntities?.Count; } catch { }
        try { info.DimensionConstraintCount = sketch.DimensionConstraints?.Count; } catch { }
        try { info.GeometricConstraintCount = sketch.GeometricConstraints?.Count; } catch { }


        // Planar and 3D sketches each get their own flag set; a sketch of another kind keeps only
        // the counts.
        if (sketch is PlanarSketch planarSketch)
        {
            try { info.Adaptive = planarSketch.Adaptive; } catch { }
            try { info.Consumed = planarSketch.Consumed; } catch { }
            try { info.DeferUpdates = planarSketch.DeferUpdates; } catch { }
            try { info.DimensionsVisible = planarSketch.DimensionsVisible; } catch { }
            try { info.Exported = planarSketch.Exported; } catch { }
            try { info.HealthStatus = planarSketch.HealthStatus; } catch { }
            try { info.IsOwnedByFeature = planarSketch.IsOwnedByFeature; } catch { }
            // Planar sketches use ?. for OwnedBy, while the 3D branch reads OwnedBy.Name directly
            // and relies on the catch when there is no owner.
            try { info.OwnedBy = planarSketch.OwnedBy?.Name; } catch { }
            try { info.Shared = planarSketch.Shared; } catch { }
            try { info.Visible = planarSketch.Visible; } catch { }
            try { info.VisibleBelowEndOfPart = planarSketch.VisibleBelowEndOfPart; } catch { }
        }

        else if (sketch is Sketch3D sketch3dObj)
        {
            try { info.Consumed = sketch3dObj.Consumed; } catch { }
            try { info.DeferUpdates = sketch3dObj.DeferUpdates; } catch { }
            try { info.DimensionsVisible = sketch3dObj.DimensionsVisible; } catch { }
            try { info.Exported = sketch3dObj.Exported; } catch { }
            try { info.HealthStatus = sketch3dObj.HealthStatus; } catch { }
            try { info.IsOwnedByFeature = sketch3dObj.IsOwnedByFeature; } catch { }
            try { info.OwnedBy = sketch3dObj.OwnedBy.Name; } catch { }
            try { info.Shared = sketch3dObj.Shared; } catch { }
            try { info.Visible = sketch3dObj.Visible; } catch { }
        }

        return info;
    }

    /// <summary>
    /// Creates SketchBlockInfo from a SketchBlock object
    /// </summary>
    public static SketchBlockInfo CreateSketchBlockInfo(SketchBlock sketchBlock)
    {
        var info = new SketchBlockInfo(sketchBlock.Type, sketchBlock.Name ?? string.Empty);

        // Child block count, null when ChildBlocks is null.
        try { info.ChildBlockCount = sketchBlock.ChildBlocks?.Count; } catch { }

        return info;
    }

    /// <summary>
    /// Creates SketchBlockDefinitionInfo from a SketchBlockDefinition object
    /// </summary>
    public static SketchBlockDefinitionInfo CreateSketchBlockDefinitionInfo(SketchBlockDefinition sketchBlockDefinition)
    {
        var objType = ObjectTypeEnum.kObjectInfoObject;
        var name = string.Empty;

        try { objType = sketchBlockDefinition.Type; } catch { }
        try { name = sketchBlockDefinition.Name ?? string.Empty; } catch { }

        var info = new SketchBlockDefinitionInfo(objType, name);

        return info;
    }

    /// <summary>
    /// Creates DimensionConstraintInfo from a DimensionConstraint object
    /// </summary>
    public static DimensionConstraintInfo CreateDimensionConstraintInfo(DimensionConstraint dimension)
    {
        // Dimension constraints are unnamed; the driving parameter's name is recorded instead,
        // along with whether the dimension is driven.
        var info = new DimensionConstraintInfo(dimension.Type, "");

        try { info.Driven = dimension.Driven; } catch { }
        try { info.ParameterName = dimension.Parameter?.Name; } catch { }

        return info;
    }
    #endregion

    #region Mesh Info

    /// <summary>
    /// Creates MeshFaceInfo from a MeshFace object
    /// </summary>
    public static MeshFaceInfo CreateMeshFaceInfo(MeshFace meshFace)
    {
        // Mesh faces and edges are unnamed and record only their geometry kind.
        var info = new MeshFaceInfo(meshFace.Type, "");

        try { info.SurfaceType = meshFace.SurfaceType; } catch { }

        return info;
    }

    /// <summary>
    /// Creates MeshEdgeInfo from a MeshEdge object
    /// </summary>
    public static MeshEdgeInfo CreateMeshEdgeInfo(MeshEdge meshEdge)
    {
        var info = new MeshEdgeInfo(meshEdge.Type, "");

        try { info.GeometryType = meshEdge.GeometryType; } catch { }

        return info;
    }
    /// <summary>
    /// Creates MeshVertexInfo from a MeshVertex object
    /// </summary>
    public static MeshVertexInfo CreateMeshVertexInfo(MeshVertex meshVertex)
    {
        // Only the type is read, with a fallback; no other mesh vertex data is recorded.
        var objType = ObjectTypeEnum.kObjectInfoObject;

        try { objType = meshVertex.Type; } catch { }

        var info = new MeshVertexInfo(objType, "");


        return info;
    }

    /// <summary>
    /// Creates MeshFeatureInfo from a MeshFeature object
    /// </summary>
    public static MeshFeatureInfo CreateMeshFeatureInfo(MeshFeature meshFeature)
    {
        // Fields are read directly in the initializer, unlike most builders, so a failing read
        // reaches the caller; EntityCount is null when Entities is null.
        var info = new MeshFeatureInfo(meshFeature.Type, meshFeature.Name ?? string.Empty)
        {
            HealthStatus = meshFeature.HealthStatus,
            Suppressed = meshFeature.Suppressed,
            Visible = meshFeature.Visible,
            EntityCount = meshFeature.Entities?.Count,
        };

        return info;
    }

    #endregion


    #region Modeling Support Classes
    /// <summary>
    /// The model annotation record is filled in one initializer, without per-field guards.
    /// </summary>
    public static ModelAnnotationInfo CreateModelAnnotationInfo(ModelAnnotation modelAnnotation)
    {
        var info = new ModelAnnotationInfo(modelAnnotation.Type, modelAnnotation.Name ?? string.Empty)
        {
            InternalName = modelAnnotation.InternalName,
            HealthStatus = modelAnnotation.HealthStatus,
            Visible = modelAnnotation.Visible,
            IsOwnedByToleranceFeature = modelAnnotation.IsOwnedByToleranceFeature,
            IsMemberOfCompositeAnnotation = modelAnnotation.IsMemberOfCompositeAnnotation,
        };

        return info;
    }

    /// <summary>
    /// Datum record with health and target count, the count being null when the target collection
    /// is null.
    /// </summary>
    public static ModelDatumInfo CreateModelDatumInfo(ModelDatum modelDatum)
    {
        var info = new ModelDatumInfo(modelDatum.Type, modelDatum.Name ?? string.Empty)
        {
            HealthStatus = modelDatum.HealthStatus,
            ModelDatumTargetCount = modelDatum.ModelDatumTargets?.Count
        };

        return info;
    }

    #endregion
    #endregion

    #region Helper Functions

    /// <summary>
    /// Converts a string representation to a color object
    /// </summary>
    public static Color? StringToColor(Application invApp, string value)
    {
        // Parses text in the form ColorToString writes, "RGB(r, g, b)", into an Inventor color
        // through TransientObjects. A null application, blank text, any other form, a wrong part
        // count or a non-integer part all give null.
        if (invApp == null || string.IsNullOrWhiteSpace(value))
            return null;

        try
        {
            var s = value.Trim();

            // Support RGB(r, g, b)
            if (s.StartsWith("RGB", StringComparison.OrdinalIgnoreCase))
            {
                // The first '(' and the first ')' bound the components; a closing bracket before
                // the opening one fails the check and returns null.
                int open = s.IndexOf('(');
                int close = s.IndexOf(')');
                if (open >= 0 && close > open)
                {
                    // For "rgb(255, 0, 128)" the inner text is "255, 0, 128", which splits into
                    // three parts.
                    var inner = s.Substring(open + 1, close - open - 1);
                    var parts = inner.Split(',');
                    // NumberStyles.Integer accepts leading and trailing spaces and a sign, so " 0"
                    // parses; exactly three parts are required.
                    if (parts.Length == 3 &&
                        int.TryParse(parts[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int r) &&
                        int.TryParse(parts[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int g) &&
                        int.TryParse(parts[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int b))
                    {
                        // Components are cast to byte without range checks, so they wrap modulo
                        // 256: 300 becomes 44 and -1 becomes 255. Opacity is fixed at 1.0.
                        return invApp.TransientObjects.CreateColor((byte)r, (byte)g, (byte)b, 1.0);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions, for example from CreateColor, are logged and fall through to null.
            LoggerService.Get("ObjectInfoUtility").LogError(ex, "Failed to parse color '{value}'", value);
        }

        return null;
    }

    /// <summary>
    /// Converts a color object to a string representation
    /// </summary>
    public static string? ColorToString(Color? color)
    {
        if (color == null)
            return null;

        // A color of 255, 0, 128 becomes "RGB(255, 0, 128)", which StringToColor reads back;
        // opacity is not included.
        return $"RGB({color.Red}, {color.Green}, {color.Blue})";
    }

    /// <summary>
    /// Gets the object type and name from an Inventor object
    /// </summary>
    public static (ObjectTypeEnum objType, string? name) GetObjectTypeAndName(object obj)
    {
        // Null yields the generic type and an empty name.
        if (obj == null) return (ObjectTypeEnum.kObjectInfoObject, string.Empty);

        ObjectTypeEnum objType = ObjectTypeEnum.kObjectInfoObject;
        string name = string.Empty;

        try
        {
            // Type is fetched by late binding, so any COM object with a Type property works, not
            // only those with a typed builder.
            var typeObj = GetObjectProperty(obj, "Type");
            if (typeObj != null)
            {
                // The returned value may be the enum itself, a plain int, or another enum; the
                // last is converted by its numeric value.
                if (typeObj is ObjectTypeEnum objectTypeEnum)
                    objType = (ObjectTypeEnum)objectTypeEnum;
                else if (typeObj is int intValue)
                    objType = (ObjectTypeEnum)intValue;
                else if (typeObj is Enum enumVal)
                    objType = (ObjectTypeEnum)Convert.ToInt32(enumVal);
            }

            // DisplayName is preferred; Name is consulted only when DisplayName is missing or
            // empty.
            var nameObj = GetObjectProperty(obj, "DisplayName");
            if (nameObj != null)
            {
                name = nameObj.ToString();
            }
            if (string.IsNullOrEmpty(name))
            {
                nameObj = GetObjectProperty(obj, "Name");
                if (nameObj != null)
                {
                    name = nameObj.ToString();
                }
            }
        }
        catch
        {
            // Any throw resets both parts, so a type read successfully before a failing name read
            // is discarded too.
            objType = ObjectTypeEnum.kObjectInfoObject;
            name = string.Empty;
        }

        return (objType, name);
    }

    /// <summary>
    /// Gets a property value from an object using direct IDispatch calls
    /// </summary>
    private static object? GetObjectProperty(object obj, string propertyName)
    {
        if (obj == null || string.IsNullOrEmpty(propertyName))
            return null;

        try
        {
            // Gets the object's IDispatch pointer and wraps it back as the IDispatch interface, so
            // GetIDsOfNames and Invoke can be called directly.
            IntPtr pDisp = System.Runtime.InteropServices.Marshal.GetIDispatchForObject(obj);
            if (pDisp != IntPtr.Zero)
            {
                var dispatch = (IDispatch)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pDisp);
                if (dispatch != null)
                {
                    var names = new string[] { propertyName };
                    var dispIds = new int[1];
                    Guid iidNull = Guid.Empty;
                    // Resolves the property name to a dispatch id using the invariant culture's
                    // locale id.
                    dispatch.GetIDsOfNames(ref iidNull, names, 1, System.Globalization.CultureInfo.InvariantCulture.LCID, dispIds);

                    // An empty DISPPARAMS passes no arguments, which is what a property get takes.
                    var dispParams = new DISPPARAMS();
                    object? result = null;
                    var hr = dispatch.Invoke(dispIds[0], Guid.Empty, System.Globalization.CultureInfo.InvariantCulture.LCID, DISPATCH_PROPERTYGET, ref dispParams, ref result, IntPtr.Zero, IntPtr.Zero);
                    // Only S_OK returns the value; any other HRESULT falls through to null, as do
                    // exceptions.
                    if (hr == 0)  //S_OK
                    {
                        return result;
                    }
                }
            }
        }
        catch { return null; }

        return null;
    }

    /// <summary>
    /// Sets a property value on an object using direct IDispatch calls
    /// </summary>
    private static bool PutObjectProperty(object obj, string propertyName, object value)
    {
        // Mirrors GetObjectProperty but performs a property put and reports success as a bool; a
        // null object or an empty property name returns false without any COM call.
        if (obj == null || string.IsNullOrEmpty(propertyName))
            return false;

        try
        {
            // Same IDispatch acquisition and name lookup as the get path.
            IntPtr pDisp = System.Runtime.InteropServices.Marshal.GetIDispatchForObject(obj);
            if (pDisp != IntPtr.Zero)
            {
                var dispatch = (IDispatch)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pDisp);
                if (dispatch != null)
                {
                    var names = new string[] { propertyName };
                    var dispIds = new int[1];
                    Guid iidNull = Guid.Empty;
                    dispatch.GetIDsOfNames(ref iidNull, names, 1, System.Globalization.CultureInfo.InvariantCulture.LCID, dispIds);

                    // Prepare the VARIANT argument in unmanaged memory
                    IntPtr pVariant = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(24); // sizeof(VARIANT) on x64
                    // The outer finally clears and frees the VARIANT whether the invoke succeeds
                    // or throws.
                    try
                    {
                        // Marshals the managed value into the unmanaged VARIANT; a string becomes
                        // a BSTR and a bool a VT_BOOL, which is why VariantClear runs afterwards.
                        System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(value, pVariant);

                        // Prepare DISPPARAMS for property put: named argument DISPID_PROPERTYPUT and one arg
                        var namedArg = System.Runtime.InteropServices.GCHandle.Alloc(new int[] { DISPID_PROPERTYPUT }, System.Runtime.InteropServices.GCHandleType.Pinned);
                        try
                        {
                            // One argument, which is also the one named argument, tagged
                            // DISPID_PROPERTYPUT as Automation requires for puts.
                            var dispParams = new DISPPARAMS
                            {
                                rgvarg = pVariant,
                                cArgs = 1,
                                cNamedArgs = 1,
                                rgdispidNamedArgs = namedArg.AddrOfPinnedObject(),
                            };

                            object? result = null;
                            var hr = dispatch.Invoke(dispIds[0], Guid.Empty, System.Globalization.CultureInfo.InvariantCulture.LCID, DISPATCH_PROPERTYPUT, ref dispParams, ref result, IntPtr.Zero, IntPtr.Zero);
                            // Success means S_OK only; any other HRESULT is reported as false.
                            return hr == 0;
                        }
                        finally
                        {
                            // The pinned array must stay pinned until Invoke returns, so it is
                            // freed only here.
                            if (namedArg.IsAllocated)
                                namedArg.Free();
                        }
                    }
                    finally
                    {
                        // Clear VARIANT and free allocated memory
                        if (pVariant != IntPtr.Zero)
                        {
                            // Clear the variant to release any COM references
                            VariantClear(pVariant);
                            // Memory is freed after VariantClear, since clearing reads the VARIANT
                            // to release its contents.
                            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pVariant);
                        }
                    }
                }
            }
        }
        catch { return false; }

        return false;
    }

    /// <summary>
    /// Sets an object's name property using direct IDispatch calls (Inventor COM API style)
    /// </summary>
    public static bool PutObjectName(object obj, string name)
    {
        // Empty or null names are refused before any COM call, returning false.
        if (string.IsNullOrEmpty(name))
            return false;

        // Renames the object through its late-bound Name property, so it can be used on any COM
        // object exposing a settable Name.
        return PutObjectProperty(obj, "Name", name);
    }

    /// <summary>
    /// Sets an object's visibility property using direct IDispatch calls (Inventor COM API style)
    /// </summary>
    public static bool PutObjectVisibility(object obj, bool visible)
    {
        // The bool is passed as a VARIANT boolean; the result is true only when the put returns
        // S_OK, and Suppressed below goes through the same path.
        return PutObjectProperty(obj, "Visible", visible);
    }

    /// <summary>
    /// Sets an object's suppression property using direct IDispatch calls (Inventor COM API style)
    /// </summary>
    public static bool PutObjectSuppression(object obj, bool suppressed)
    {
        return PutObjectProperty(obj, "Suppressed", suppressed);
    }

    #endregion
}
