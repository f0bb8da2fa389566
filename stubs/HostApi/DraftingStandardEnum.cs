// Stand-in for the CAD host's API: the drafting standards that templates are made for.
namespace Inventor
{
    public enum DraftingStandardEnum
    {
        kDefault_DraftingStandard = 0,
        kDrafting_ISODraftingStandard = 1,
    }
}
