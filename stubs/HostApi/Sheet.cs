// Stand-in for the CAD host's API: a drawing sheet (a layout, or the model space of a DWG drawing).
namespace Inventor
{
    /// <summary>
    /// Lists only some of the host's sheet members; the host's sheet also has others, such as
    /// Height.
    /// </summary>
    public interface Sheet
    {
        string Name { get; set; }
        bool IsModelSpaceSheet { get; }
        AutoCADBlocks AutoCADBlocks { get; }
        double Width { get; }
        void Activate();
        void Delete(bool RetainDependentViews = false);
        DrawingSketches Sketches { get; }
        SketchedSymbols SketchedSymbols { get; }
        EdgeSymbols EdgeSymbols { get; }
        SurfaceTextureSymbols SurfaceTextureSymbols { get; }
        TransitionSymbols TransitionSymbols { get; }
        DrawingWeldingSymbols WeldingSymbols { get; }
        FeatureControlFrames FeatureControlFrames { get; }
        Balloons Balloons { get; }
        DrawingNotes DrawingNotes { get; }
        RevisionTables RevisionTables { get; }
        RevisionClouds RevisionClouds { get; }
        DrawingDimensions DrawingDimensions { get; }
        PartsLists PartsLists { get; }
        HoleTables HoleTables { get; }
        DrawingViews DrawingViews { get; }
        Border Border { get; }
        TitleBlock TitleBlock { get; }
        ObjectTypeEnum Type { get; }
        PageOrientationTypeEnum Orientation { get; }
        DrawingSheetSizeEnum Size { get; }
        DrawingSheetStatusBits Status { get; }
        CustomTables CustomTables { get; }
        Centerlines Centerlines { get; }
        Centermarks Centermarks { get; }
        string TextPropertySource { get; }
        ClientViews ClientViews { get; }
        object Parent { get; }
    }
}
