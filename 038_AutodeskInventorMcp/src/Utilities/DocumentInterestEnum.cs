/*
 * Numbered codes for add-in document kinds, with NotInterested as zero.
 */
namespace Autodesk.Inventor.Mcp.Utilities;

public enum DocumentInterestEnum
{
    NotInterested = 0,
    MoldDesignDoc = 1,
    FrameGeneratorDoc = 2,
    TubeAndPipeDoc = 3,
    CableAndHarnessDoc = 4,
    PublisherDoc = 5,
    StressAnalysisDoc = 6,
}
