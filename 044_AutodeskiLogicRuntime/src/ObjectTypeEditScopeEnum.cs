namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// The kind of object a rule changes, which picks the model-state edit scope that applies.
    /// </summary>
    public enum ObjectTypeEditScopeEnum
    {
        All,
        Component,
        Constraint,
        Joint,
        Feature,
        Parameter,
        iProperties
    }
}
