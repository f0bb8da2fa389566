// Stand-in for the CAD host's API: the empty collection that the stand-in hands out for what it does not model
// (features, sketches, bodies, work planes and axes, drawing annotations, assets, materials, render styles, patterns...).
namespace Inventor
{
    /// <summary>
    /// Every collection that is handed this one instance reports a count of zero and enumerates
    /// nothing, whatever the document holds. The host's collections list the document's real
    /// features, sketches, bodies, materials and so on.
    /// </summary>
    public sealed class EmptyCollection :
        ParameterTables,
        CustomParameterGroups,
        DerivedParameterTables,
        FinishParameters,
        ModelParameters,
        ReferenceParameters,
        BalloonValueSets,
        Edges,
        Vertices,
        EdgeLoops,
        Faces,
        CustomTables,
        Centerlines,
        Centermarks,
        AutoCADBlocks,
        ClientViews,
        PartsListRows,
        PartsListColumns,
        HoleTableRows,
        HoleTableColumns,
        RevisionTableRows,
        RevisionTableColumns,
        Rows,
        Columns,
        FeatureControlFrameRows,
        SketchEntities,
        DimensionConstraints,
        GeometricConstraints,
        ChildBlocks,
        Entities,
        ModelDatumTargets,
        DocumentsEnumerator,
        AssetLibraries,
        AssetsEnumerator,
        LightingStyles,
        iPartTableColumns,
        iAssemblyTableColumns,
        Features,
        WorkAxes,
        AssemblyJoints,
        SurfaceBodies,
        WorkSurfaces,
        PartFeatures,
        PlanarSketches,
        Sketches3D,
        SheetFormats,
        DrawingSketches,
        SketchedSymbols,
        EdgeSymbols,
        SurfaceTextureSymbols,
        TransitionSymbols,
        DrawingWeldingSymbols,
        FeatureControlFrames,
        Balloons,
        RevisionTables,
        RevisionClouds,
        DrawingDimensions,
        PartsLists,
        HoleTables,
        DrawingViews,
        DrawingWeldingSymbolDefinitions,
        ProjectPaths,
        ProjectAssetLibraries,
        FlatPatternFeatures,
        ModelStateTableRows,
        ModelStateTableColumns,
        DrawingStandardStyles,
        iPartTableRows,
        iAssemblyTableRows,
        ImportedComponents,
        iFeatureComponents,
        ShrinkwrapComponents,
        PunchNotes,
        HoleThreadNotes,
        BendNotes,
        ChamferNotes,
        LeaderNotes,
        GeneralNotes,
        DesignProjects,
        Materials,
        RenderStyles,
        OccurrencePatterns,
        SheetMetalStyles
    {
        public static readonly EmptyCollection Instance = new EmptyCollection();

        public int Count => 0;


        ParameterTable ParameterTables.this[int Index] => throw new System.ArgumentException("The collection is empty.");

        BalloonValueSet BalloonValueSets.this[int Index] => throw new System.ArgumentException("The collection is empty.");

        AssetLibrary AssetLibraries.this[object Index] => throw new System.ArgumentException("The collection is empty.");

        Asset AssetsEnumerator.this[object Index] => throw new System.ArgumentException("The collection is empty.");

        ModelStateTableRow ModelStateTableRows.this[int Index] => throw new System.ArgumentException("The collection is empty.");

        iPartTableRow iPartTableRows.this[int Index] => throw new System.ArgumentException("The collection is empty.");

        iAssemblyTableRow iAssemblyTableRows.this[int Index] => throw new System.ArgumentException("The collection is empty.");

        Document DocumentsEnumerator.this[int Index] => throw new System.ArgumentException("The collection is empty.");

        ImportedComponent ImportedComponents.this[object Index] => throw new System.ArgumentException("The collection is empty.");

        public System.Collections.IEnumerator GetEnumerator() { yield break; }
    }
}
