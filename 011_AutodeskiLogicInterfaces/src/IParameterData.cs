namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The settings of one model or user parameter that rule code reads and changes.
    /// </summary>
    public interface IParameterData
    {
        string Expression { get; set; }
        bool IsKey { get; set; }
        bool ExposedAsProperty { get; set; }
        string Comment { get; set; }
    }
}
