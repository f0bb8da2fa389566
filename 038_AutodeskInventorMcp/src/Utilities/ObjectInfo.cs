/*
 * Defines the JSON records that describe Inventor objects: files, projects, documents, model
 * states and other representations, referenced components, sketch entities, features, work
 * features, coordinate systems, drawing views, constraints, occurrence patterns and iMates. Each
 * record derives from ObjectInfo, whose JsonPolymorphic and JsonDerivedType attributes make
 * System.Text.Json write a type discriminator, "$type" under default options, whenever a value is
 * serialized through an ObjectInfo-typed reference such as OwnedByFeature. Readers must match the
 * discriminator strings exactly; a few end in "info" while most do not. Only Name, Type and
 * TypeEnum are fixed by a constructor, and every other property is filled through its setter after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

// Base class for object information with polymorphic serialization
[JsonPolymorphic]
[JsonDerivedType(typeof(FileInfo), "file")]
[JsonDerivedType(typeof(ProjectInfo), "project")]
[JsonDerivedType(typeof(DocumentInfo), "document")]
[JsonDerivedType(typeof(ReferencedComponentInfo), "referencedcomponent")]
[JsonDerivedType(typeof(SketchEntityInfo), "sketchentity")]
[JsonDerivedType(typeof(PartFeatureInfo), "feature")]
[JsonDerivedType(typeof(WorkPlaneInfo), "workplane")]
[JsonDerivedType(typeof(WorkAxisInfo), "workaxis")]
[JsonDerivedType(typeof(WorkPointInfo), "workpoint")]
[JsonDerivedType(typeof(UserCoordinateSystemInfo), "usercoordinatesystem")]
[JsonDerivedType(typeof(DrawingViewInfo), "drawingview")]
[JsonDerivedType(typeof(ConstraintInfo), "constraint")]
[JsonDerivedType(typeof(OccurrencePatternInfo), "occurrencepatterninfo")]
[JsonDerivedType(typeof(iMateInfo), "imateinfo")]
[JsonDerivedType(typeof(ParameterInfo), "parameter")]
[JsonDerivedType(typeof(OccurrenceInfo), "occurrence")]
[JsonDerivedType(typeof(SurfaceBodyInfo), "surfacebody")]
[JsonDerivedType(typeof(DisplaySettingsInfo), "displaysettings")]
[JsonDerivedType(typeof(DrawingSettingsInfo), "drawingsettings")]
[JsonDerivedType(typeof(SheetSettingsInfo), "sheetsettings")]
[JsonDerivedType(typeof(SketchSettingsInfo), "sketchsettings")]
[JsonDerivedType(typeof(FaceInfo), "face")]
[JsonDerivedType(typeof(EdgeInfo), "edge")]
[JsonDerivedType(typeof(VertexInfo), "vertex")]
[JsonDerivedType(typeof(SheetInfo), "sheet")]
[JsonDerivedType(typeof(TextBoxInfo), "textbox")]
[JsonDerivedType(typeof(LeaderNoteInfo), "leadernote")]
[JsonDerivedType(typeof(BalloonInfo), "balloon")]
[JsonDerivedType(typeof(CenterlineInfo), "centerline")]
[JsonDerivedType(typeof(CentermarkInfo), "centermark")]
[JsonDerivedType(typeof(PartsListInfo), "partslist")]
[JsonDerivedType(typeof(HoleTableInfo), "holetable")]
[JsonDerivedType(typeof(RevisionTableInfo), "revisiontable")]
[JsonDerivedType(typeof(CustomTableInfo), "customtable")]
[JsonDerivedType(typeof(RevisionCloudInfo), "revisioncloud")]
[JsonDerivedType(typeof(DrawingDimensionInfo), "drawingdimension")]
[JsonDerivedType(typeof(FeatureControlFrameInfo), "featurecontrolframe")]
[JsonDerivedType(typeof(SurfaceTextureSymbolInfo), "surfacetexturesymbol")]
[JsonDerivedType(typeof(DrawingNoteInfo), "drawingnote")]
[JsonDerivedType(typeof(EdgeSymbolInfo), "edgesymbol")]
[JsonDerivedType(typeof(TransitionSymbolInfo), "transitionsymbol")]
[JsonDerivedType(typeof(DrawingWeldingSymbolInfo), "drawingweldingsymbol")]
[JsonDerivedType(typeof(HoleTagInfo), "holetag")]
[JsonDerivedType(typeof(OriginIndicatorInfo), "originindicator")]
[JsonDerivedType(typeof(SketchedSymbolInfo), "sketchedsymbol")]
[JsonDerivedType(typeof(SketchedSymbolDefinitionInfo), "sketchedsymboldefinition")]
[JsonDerivedType(typeof(AutoCADBlockInfo), "autocadblock")]
[JsonDerivedType(typeof(AutoCADBlockDefinitionInfo), "autocadblockdefinition")]
[JsonDerivedType(typeof(TitleBlockInfo), "titleblock")]
[JsonDerivedType(typeof(TitleBlockDefinitionInfo), "titleblockdefinition")]
[JsonDerivedType(typeof(BorderInfo), "border")]
[JsonDerivedType(typeof(BorderDefinitionInfo), "borderdefinition")]
[JsonDerivedType(typeof(ClientBrowserNodeDefinitionInfo), "clientbrowsernodedefinition")]
[JsonDerivedType(typeof(DrawingCurveSegmentInfo), "drawingcurvesegment")]
[JsonDerivedType(typeof(DrawingSketchInfo), "drawingsketch")]
[JsonDerivedType(typeof(SketchInfo), "sketch")]
[JsonDerivedType(typeof(SketchBlockInfo), "sketchblock")]
[JsonDerivedType(typeof(SketchBlockDefinitionInfo), "sketchblockdefinition")]
[JsonDerivedType(typeof(DimensionConstraintInfo), "dimensionconstraint")]
[JsonDerivedType(typeof(MeshFaceInfo), "meshface")]
[JsonDerivedType(typeof(MeshEdgeInfo), "meshedge")]
[JsonDerivedType(typeof(MeshVertexInfo), "meshvertex")]
[JsonDerivedType(typeof(MeshFeatureInfo), "meshfeature")]
[JsonDerivedType(typeof(ModelAnnotationInfo), "modelannotation")]
[JsonDerivedType(typeof(ModelDatumInfo), "modeldatum")]
[JsonDerivedType(typeof(MaterialInfo), "material")]
[JsonDerivedType(typeof(ModelStateInfo), "modelstateinfo")]
[JsonDerivedType(typeof(PositionalRepresentationInfo), "positionalrepresentationinfo")]
[JsonDerivedType(typeof(DesignViewRepresentationInfo), "designviewrepresentationinfo")]
public class ObjectInfo
{
    // Get-only. It defaults to an empty string when the caller passes no name, so it serializes as
    // "" rather than null; only the protected parameterless constructor leaves it null.
    [JsonPropertyName("name")]
    public string Name { get; }
    
    // Text form of TypeEnum, set once through ToString, so the JSON carries the enum member name:
    // ObjectTypeEnum.kFileObject is written as "kFileObject". A value that matches no named member
    // would come out as its number.
    [JsonPropertyName("type")]
    public string Type { get; }

    // Lets C# callers switch on the enum itself. It is left out of the JSON because Type already
    // carries the same value as text.
    [JsonIgnore]
    public ObjectTypeEnum TypeEnum { get; }

    // TypeEnum and Type are both derived from the same argument, so for every object built through
    // this constructor they always agree.
    public ObjectInfo(ObjectTypeEnum type, string name = "")
    {
        TypeEnum = type;
        Type = type.ToString();
        Name = name;
    }

    // Protected constructor for derived classes
    protected ObjectInfo()
    {
    }
}


// File Classes
public class FileInfo : ObjectInfo
{
    /// <summary>
    /// Always tags itself as kFileObject with an empty Name, so the file's identity is carried by
    /// FileName and FullPath rather than by Name.
    /// </summary>
    public FileInfo() : base(ObjectTypeEnum.kFileObject, "") {}

    [JsonPropertyName("fileName")]
    public string? FileName { get; set; }

    [JsonPropertyName("fullPath")]
    public string? FullPath { get; set; }

    [JsonPropertyName("directory")]
    public string? Directory { get; set; }

    [JsonPropertyName("extension")]
    public string? Extension { get; set; }

    /// <summary>
    /// Non-nullable, so an unset size serializes as 0, which cannot be told apart from a genuinely
    /// empty file without looking at Exists.
    /// </summary>
    [JsonPropertyName("sizeBytes")]
    public long SizeBytes { get; set; }

    /// <summary>
    /// The three DateTime properties default to DateTime.MinValue, so any one left unset, for
    /// example for a missing file, serializes as 0001-01-01T00:00:00.
    /// </summary>
    [JsonPropertyName("createdDate")]
    public DateTime CreatedDate { get; set; }

    [JsonPropertyName("modifiedDate")]
    public DateTime ModifiedDate { get; set; }

    [JsonPropertyName("accessedDate")]
    public DateTime AccessedDate { get; set; }

    [JsonPropertyName("exists")]
    public bool Exists { get; set; }

    [JsonPropertyName("isReadOnly")]
    public bool IsReadOnly { get; set; }

    [JsonPropertyName("fileType")]
    public string? FileType { get; set; }

    /// <summary>
    /// Starts as an empty dictionary, so entries can be added without a null check. Its values are
    /// object-typed, so System.Text.Json writes each one by its runtime type.
    /// </summary>
    [JsonPropertyName("additionalProperties")]
    public Dictionary<string, object> AdditionalProperties { get; set; } = [];
}

// Project Classes
public class ProjectInfo : ObjectInfo
{
    /// <summary>
    /// Unlike FileInfo, the caller chooses the object type, so the Type string is whatever enum
    /// value is passed in.
    /// </summary>
    public ProjectInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}
    
    [JsonPropertyName("fullFileName")]
    public string? FullFileName { get; set; }

    /// <summary>
    /// IsReadOnly and IsActive are plain bools that default to false. The path-override flags
    /// further down are bool?, so null stays distinct from false for those.
    /// </summary>
    [JsonPropertyName("isReadOnly")]
    public bool IsReadOnly { get; set; }

    [JsonPropertyName("isActive")]
    public bool IsActive { get; set; }

    /// <summary>
    /// LastSaved and CreationTime serialize as DateTime.MinValue if they are never assigned.
    /// </summary>
    [JsonPropertyName("lastSaved")]
    public DateTime LastSaved { get; set; }

    [JsonPropertyName("creationTime")]
    public DateTime CreationTime { get; set; }

    [JsonPropertyName("owner")]
    public string? Owner { get; set; }

    [JsonPropertyName("projectType")]
    public string? ProjectType { get; set; }

    [JsonPropertyName("releaseId")]
    public string? ReleaseId { get; set; }

    [JsonPropertyName("workspacePath")]
    public string? WorkspacePath { get; set; }

    [JsonPropertyName("templatesPath")]
    public string? TemplatesPath { get; set; }

    [JsonPropertyName("designDataPath")]
    public string? DesignDataPath { get; set; }

    [JsonPropertyName("presetsPath")]
    public string? PresetsPath { get; set; }

    [JsonPropertyName("contentCenterPathOverridden")]
    public bool? ContentCenterPathOverridden { get; set; }

    [JsonPropertyName("designDataPathOverridden")]
    public bool? DesignDataPathOverridden { get; set; }

    [JsonPropertyName("presetsPathOverridden")]
    public bool? PresetsPathOverridden { get; set; }

    [JsonPropertyName("templatesPathOverridden")]
    public bool? TemplatesPathOverridden { get; set; }

    /// <summary>
    /// Each list is nullable and starts as null. An unassigned list serializes as null, while an
    /// assigned empty list serializes as [].
    /// </summary>
    [JsonPropertyName("contentCenterFiles")]
    public List<string>? ContentCenterFiles { get; set; }

    [JsonPropertyName("frequentlyUsedPaths")]
    public List<string>? FrequentlyUsedPaths { get; set; }

    [JsonPropertyName("libraries")]
    public List<string>? Libraries { get; set; }

    [JsonPropertyName("workgroupPaths")]
    public List<string>? WorkgroupPaths { get; set; }

    [JsonPropertyName("activeAppearanceLibrary")]
    public string? ActiveAppearanceLibrary { get; set; }

    [JsonPropertyName("appearanceLibraries")]
    public List<string>? AppearanceLibraries { get; set; }

    [JsonPropertyName("activeMaterialLibrary")]
    public string? ActiveMaterialLibrary { get; set; }

    [JsonPropertyName("materialLibraries")]
    public List<string>? MaterialLibraries { get; set; }

    [JsonPropertyName("includedProject")]
    public string? IncludedProject { get; set; }

    /// <summary>
    /// Nullable, so "not set" (null) is kept apart from an explicit 0.
    /// </summary>
    [JsonPropertyName("oldVersionsToKeep")]
    public int? OldVersionsToKeep { get; set; }

    [JsonPropertyName("stylesLibraryAccess")]
    public string? StylesLibraryAccess { get; set; }

    [JsonPropertyName("usingUniqueFileNames")]
    public bool? UsingUniqueFileNames { get; set; }

    [JsonPropertyName("vaultName")]
    public string? VaultName { get; set; }

    [JsonPropertyName("vaultPublishPath")]
    public string? VaultPublishPath { get; set; }

    [JsonPropertyName("vaultServer")]
    public string? VaultServer { get; set; }

    [JsonPropertyName("vaultVirtualPath")]
    public string? VaultVirtualPath { get; set; }
}
// Document Information
public class DocumentInfo : ObjectInfo
{
    /// <summary>
    /// The caller supplies the object type. DocumentType is a separate property and is not derived
    /// from that argument.
    /// </summary>
    public DocumentInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("documentName")]
    public string? DocumentName { get; set; }

    [JsonPropertyName("fullFileName")]
    public string? FullFileName { get; set; }

    [JsonPropertyName("displayName")]
    public string? DisplayName { get; set; }

    /// <summary>
    /// Under default serializer options this enum, like DocumentSubType and DocumentInterestType,
    /// is written as a number, not as a name the way ObjectInfo.Type is.
    /// </summary>
    [JsonPropertyName("documentType")]
    public DocumentTypeEnum DocumentType { get; set; }

    /// <summary>
    /// The state flags are bool?, so a null value is written as null rather than being reported as
    /// false.
    /// </summary>
    [JsonPropertyName("isActive")]
    public bool? IsActive { get; set; }

    [JsonPropertyName("isReadOnly")]
    public bool? IsReadOnly { get; set; }

    [JsonPropertyName("isUpToDate")]
    public bool? IsUpToDate { get; set; }

    [JsonPropertyName("isDirty")]
    public bool? IsDirty { get; set; }

    [JsonPropertyName("lengthUnits")]
    public string? LengthUnits { get; set; }

    [JsonPropertyName("massUnits")]
    public string? MassUnits { get; set; }

    /// <summary>
    /// Unlike the nullable fields around it, LastSaved always has a value and falls back to
    /// DateTime.MinValue when it is not set.
    /// </summary>
    [JsonPropertyName("lastSaved")]
    public DateTime LastSaved { get; set; }

    [JsonPropertyName("activeModelState")]
    public string? ActiveModelState { get; set; }

    [JsonPropertyName("activeFactoryMember")]
    public string? ActiveFactoryMember { get; set; }

    [JsonPropertyName("documentSubType")]
    public DocumentSubTypeEnum DocumentSubType { get; set; }

    [JsonPropertyName("documentInterestType")]
    public DocumentInterestEnum DocumentInterestType { get; set; }

    /// <summary>
    /// Nullable array. Null serializes as null and an empty array as [], so the two cases remain
    /// distinguishable in the JSON.
    /// </summary>
    [JsonPropertyName("referencedDocuments")]
    public string[]? ReferencedDocuments { get; set; }

    /// <summary>
    /// Starts empty so entries can be added without a null check. Object values serialize by their
    /// runtime types.
    /// </summary>
    [JsonPropertyName("properties")]
    public Dictionary<string, object> Properties { get; set; } = [];
}

/// <summary>
/// Abstract, so instances are always one of the three subclasses, each with its own discriminator.
/// The class only shares IsActive among them.
/// </summary>
public abstract class RepresentationInfo : ObjectInfo
{
    protected RepresentationInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    /// <summary>
    /// Plain bool, so it is written as false when it is not assigned.
    /// </summary>
    [JsonPropertyName("isActive")]
    public bool IsActive { get; set; }
}

public class ModelStateInfo : RepresentationInfo
{
    public ModelStateInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("modelStateType")]
    public string? ModelStateType { get; set; }

    /// <summary>
    /// Plain bool that defaults to false, unlike the nullable strings beside it.
    /// </summary>
    [JsonPropertyName("generateOnSave")]
    public bool GenerateOnSave { get; set; }

    [JsonPropertyName("bomReferenceParentName")]
    public string? BomReferenceParentName { get; set; }

}

/// <summary>
/// Adds no members to RepresentationInfo, so in JSON it differs from DesignViewRepresentationInfo
/// only by its discriminator, "positionalrepresentationinfo".
/// </summary>
public class PositionalRepresentationInfo : RepresentationInfo
{
    public PositionalRepresentationInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }
}


/// <summary>
/// Same shape as PositionalRepresentationInfo. Only the discriminator
/// "designviewrepresentationinfo" tells the two apart.
/// </summary>
public class DesignViewRepresentationInfo : RepresentationInfo
{
    public DesignViewRepresentationInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }
}


// ASM-specific classes (Reference Components)
public class ReferencedComponentInfo : ObjectInfo
{
    /// <summary>
    /// Describes a component that refers to an outside file. The file location is carried by
    /// ReferencedFilePath.
    /// </summary>
    public ReferencedComponentInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("referencedFilePath")]
    public string? ReferencedFilePath { get; set; }

    /// <summary>
    /// The link and embedding flags are plain bools, so each one is written as false when it is not
    /// assigned.
    /// </summary>
    [JsonPropertyName("suppressLinkToFile")]
    public bool SuppressLinkToFile { get; set; }

    [JsonPropertyName("breakLinkToFile")]
    public bool BreakLinkToFile { get; set; }

    [JsonPropertyName("isEmbedded")]
    public bool IsEmbedded { get; set; }

    /// <summary>
    /// Non-nullable here, unlike the HealthStatus of features, work features and constraints, so it
    /// is always written with some enum value.
    /// </summary>
    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum HealthStatus { get; set; }
}

// Sketch Entity Classes
public class SketchEntityInfo : ObjectInfo
{
    /// <summary>
    /// EntityType is free text kept separately from the ObjectTypeEnum-based Type inherited from
    /// ObjectInfo.
    /// </summary>
    public SketchEntityInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("entityType")]
    public string? EntityType { get; set; }
}

public class SketchEntity3DInfo : ObjectInfo
{
    /// <summary>
    /// Has the same members as SketchEntityInfo; the two differ only in their class.
    /// </summary>
    public SketchEntity3DInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("entityType")]
    public string? EntityType { get; set; }
}

// Part Feature Classes
public class PartFeatureInfo : ObjectInfo
{
    /// <summary>
    /// Every property is nullable, so each one is either a value that was assigned or null.
    /// </summary>
    public PartFeatureInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    [JsonPropertyName("adaptive")]
    public bool? Adaptive { get; set; }

    [JsonPropertyName("suppressed")]
    public bool? Suppressed { get; set; }

    [JsonPropertyName("shared")]
    public bool? Shared { get; set; }

    [JsonPropertyName("extendedName")]
    public string? ExtendedName { get; set; }

    [JsonPropertyName("consumeInputs")]
    public bool? ConsumeInputs { get; set; }

    [JsonPropertyName("isOwnedByFeature")]
    public bool? IsOwnedByFeature { get; set; }

    [JsonPropertyName("appearance")]
    public string? Appearance { get; set; }

    [JsonPropertyName("isFlatPatternFeature")]
    public bool? IsFlatPatternFeature { get; set; }
}

// Work Feature Classes
public abstract class WorkFeatureInfo : ObjectInfo
{
    /// <summary>
    /// Abstract base shared by WorkPlaneInfo, WorkAxisInfo and WorkPointInfo. Each of those carries
    /// its own discriminator, and all of them inherit these nullable flags.
    /// </summary>
    protected WorkFeatureInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("definitionType")]
    public string? DefinitionType { get; set; }

    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    [JsonPropertyName("adaptive")]
    public bool? Adaptive { get; set; }

    [JsonPropertyName("grounded")]
    public bool? Grounded { get; set; }

    [JsonPropertyName("construction")]
    public bool? Construction { get; set; }

    [JsonPropertyName("consumed")]
    public bool? Consumed { get; set; }

    [JsonPropertyName("consumeInputs")]
    public bool? ConsumeInputs { get; set; }

    [JsonPropertyName("exported")]
    public bool? Exported { get; set; }

    [JsonPropertyName("hasReferenceComponent")]
    public bool? HasReferenceComponent { get; set; }

    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    [JsonPropertyName("isCoordinateSystemElement")]
    public bool? IsCoordinateSystemElement { get; set; }

    [JsonPropertyName("isOwnedByFeature")]
    public bool? IsOwnedByFeature { get; set; }

    [JsonPropertyName("isParentSketch")]
    public bool? IsParentSketch { get; set; }

    [JsonPropertyName("isPatternElement")]
    public bool? IsPatternElement { get; set; }

    /// <summary>
    /// Typed as ObjectInfo, so the nested object is written with its own discriminator. Its runtime
    /// type must be one of the registered derived types, otherwise System.Text.Json's default
    /// handling throws NotSupportedException during serialization.
    /// </summary>
    [JsonPropertyName("ownedByFeature")]
    public ObjectInfo? OwnedByFeature { get; set; }

    [JsonPropertyName("shared")]
    public bool? Shared { get; set; }
}

public class WorkPlaneInfo : WorkFeatureInfo
{
    public WorkPlaneInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    /// <summary>
    /// Origin and normal are kept as strings, so their format is whatever the code that fills them
    /// produces.
    /// </summary>
    [JsonPropertyName("planeOrigin")]
    public string? PlaneOrigin { get; set; }

    [JsonPropertyName("planeNormal")]
    public string? PlaneNormal { get; set; }
}

public class WorkAxisInfo : WorkFeatureInfo
{
    public WorkAxisInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    /// <summary>
    /// Axis geometry is text, in the same way as the plane geometry in WorkPlaneInfo.
    /// </summary>
    [JsonPropertyName("axisOrigin")]
    public string? AxisOrigin { get; set; }

    [JsonPropertyName("axisDirection")]
    public string? AxisDirection { get; set; }
}

public class WorkPointInfo : WorkFeatureInfo
{
    public WorkPointInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    /// <summary>
    /// A single string holds the whole point, not separate coordinates.
    /// </summary>
    [JsonPropertyName("point")]
    public string? Point { get; set; }
}

/// <summary>
/// Derives directly from ObjectInfo rather than from WorkFeatureInfo, so it declares its own
/// Visible, HealthStatus and ownership members.
/// </summary>
public class UserCoordinateSystemInfo : ObjectInfo
{
    public UserCoordinateSystemInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    [JsonPropertyName("origin")]
    public string? Origin { get; set; }

    /// <summary>
    /// Angles and offsets are strings, so units and formatting come from whoever assigns them, and
    /// no numeric checks apply here.
    /// </summary>
    [JsonPropertyName("xAngle")]
    public string? XAngle { get; set; }

    [JsonPropertyName("yAngle")]
    public string? YAngle { get; set; }

    [JsonPropertyName("zAngle")]
    public string? ZAngle { get; set; }

    [JsonPropertyName("xOffset")]
    public string? XOffset { get; set; }

    [JsonPropertyName("yOffset")]
    public string? YOffset { get; set; }

    [JsonPropertyName("zOffset")]
    public string? ZOffset { get; set; }

    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    [JsonPropertyName("isOwnedByFeature")]
    public bool? IsOwnedByFeature { get; set; }

    /// <summary>
    /// The same serialization rule as WorkFeatureInfo.OwnedByFeature applies: the nested runtime
    /// type needs a registered discriminator.
    /// </summary>
    [JsonPropertyName("ownedByFeature")]
    public ObjectInfo? OwnedByFeature { get; set; }
}

// Drawing Classes
public class DrawingViewInfo : ObjectInfo
{
    /// <summary>
    /// Carries only the view type and the referenced file path, both as nullable strings.
    /// </summary>
    public DrawingViewInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("viewType")]
    public string? ViewType { get; set; }

    [JsonPropertyName("referencedFilePath")]
    public string? ReferencedFilePath { get; set; }
}

// Constraint Classes
public class ConstraintInfo : ObjectInfo
{
    public ConstraintInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    [JsonPropertyName("suppressed")]
    public bool? Suppressed { get; set; }

    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>
    /// The two occurrences are referenced by string, not by nested ObjectInfo, so no discriminators
    /// appear for them.
    /// </summary>
    [JsonPropertyName("occurrenceOne")]
    public string? OccurrenceOne { get; set; }

    [JsonPropertyName("occurrenceTwo")]
    public string? OccurrenceTwo { get; set; }
}

// Pattern Classes
public class OccurrencePatternInfo : ObjectInfo
{
    public OccurrencePatternInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    /// <summary>
    /// Nullable enum, so it is written as null when unset and otherwise as the enum's value.
    /// </summary>
    [JsonPropertyName("suppressionState")]
    public OccurrencePatternSuppressionEnum? SuppressionState { get; set; }

    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    [JsonPropertyName("isPatternElement")]
    public bool? IsPatternElement { get; set; }
}

// iMate Classes
public class iMateInfo : ObjectInfo
{
    /// <summary>
    /// The class name starts in lower case, and its discriminator is "imateinfo".
    /// </summary>
    public iMateInfo(ObjectTypeEnum type, string name = "") : base(type, name) {}

    [JsonPropertyName("identifier")]
    public string? Identifier { get; set; }

    [JsonPropertyName("suppressed")]
    public bool? Suppressed { get; set; }

    [JsonPropertyName("exported")]
    public bool? Exported { get; set; }

    /// <summary>
    /// Non-nullable int, so an unassigned index is written as 0.
    /// </summary>
    [JsonPropertyName("sequenceIndex")]
    public int SequenceIndex { get; set; }

}
