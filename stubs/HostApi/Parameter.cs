// Stand-in for the CAD host's API: one parameter of a document.
namespace Inventor
{
    public interface Parameter
    {
        string Name { get; }
        object Value { get; set; }
        string Units { get; }
        ParameterTypeEnum ParameterType { get; }
        string Expression { get; set; }
        ExpressionList ExpressionList { get; }
        bool IsKey { get; set; }
        bool ExposedAsProperty { get; set; }
        string Comment { get; set; }
    }
}
