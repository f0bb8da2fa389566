// Stand-in for the CAD host's API: what a command may change, given with its button definition.
namespace Inventor
{
    public enum CommandTypesEnum
    {
        kShapeEditCmdType = 1,
        kQueryOnlyCmdType = 2,
        kFilePropertyEditCmdType = 4,
        kUpdateWithReferencesCmdType = 8,
        kNonShapeEditCmdType = 16,
        kFileOperationsCmdType = 32,
    }
}
