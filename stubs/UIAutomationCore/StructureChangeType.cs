// Stand-in for UIAutomationCore: the kinds of change to a provider tree's structure.
namespace interop.UIAutomationCore
{
    public enum StructureChangeType
    {
        StructureChangeType_ChildAdded = 0,
        StructureChangeType_ChildRemoved = 1,
        StructureChangeType_ChildrenInvalidated = 2,
        StructureChangeType_ChildrenBulkAdded = 3,
        StructureChangeType_ChildrenBulkRemoved = 4,
        StructureChangeType_ChildrenReordered = 5
    }
}
