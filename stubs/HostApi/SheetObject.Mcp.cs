// Stand-in for the CAD host's API: what the MCP tools read of a sheet: its annotations, views, tables and symbols
// are empty (the stand-in's drawings keep their resources only); no border or title block is placed.
namespace Inventor
{
    public partial class SheetObject
    {
        public ObjectTypeEnum Type => ObjectTypeEnum.kSheetObject;
        public PageOrientationTypeEnum Orientation => PageOrientationTypeEnum.kLandscapePageOrientation;
        public DrawingSheetSizeEnum Size => DrawingSheetSizeEnum.kDefaultDrawingSheetSize;
        public DrawingSheetStatusBits Status => default;
        public string TextPropertySource => "";
        public Border Border => null;
        public TitleBlock TitleBlock => null;
        public DrawingSketches Sketches => EmptyCollection.Instance;
        public SketchedSymbols SketchedSymbols => EmptyCollection.Instance;
        public EdgeSymbols EdgeSymbols => EmptyCollection.Instance;
        public SurfaceTextureSymbols SurfaceTextureSymbols => EmptyCollection.Instance;
        public TransitionSymbols TransitionSymbols => EmptyCollection.Instance;
        public DrawingWeldingSymbols WeldingSymbols => EmptyCollection.Instance;
        public FeatureControlFrames FeatureControlFrames => EmptyCollection.Instance;
        public Balloons Balloons => EmptyCollection.Instance;
        /// <summary>
        /// Null here, where the host returns the sheet's notes collection.
        /// </summary>
        public DrawingNotes DrawingNotes => null;
        public RevisionTables RevisionTables => EmptyCollection.Instance;
        public RevisionClouds RevisionClouds => EmptyCollection.Instance;
        public DrawingDimensions DrawingDimensions => EmptyCollection.Instance;
        public PartsLists PartsLists => EmptyCollection.Instance;
        public HoleTables HoleTables => EmptyCollection.Instance;
        public DrawingViews DrawingViews => EmptyCollection.Instance;
        public CustomTables CustomTables => EmptyCollection.Instance;
        public Centerlines Centerlines => EmptyCollection.Instance;
        public Centermarks Centermarks => EmptyCollection.Instance;
        public ClientViews ClientViews => EmptyCollection.Instance;

        /// <summary>
        /// Throws here, unlike the host, which makes this sheet the active one.
        /// </summary>
        public void Activate() => throw new System.NotSupportedException("The host stand-in keeps no active sheet.");

        /// <summary>
        /// Throws here, unlike the host, which deletes the sheet.
        /// </summary>
        public void Delete(bool RetainDependentViews = false) => throw new System.NotSupportedException("The host stand-in does not delete sheets.");
    }
}
