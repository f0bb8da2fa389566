// Stand-in for the CAD host's API: a collection of derived part components, with the members that the callers read.
namespace Inventor
{
    public interface DerivedPartComponents : System.Collections.IEnumerable
    {
        DerivedPartUniformScaleDef CreateUniformScaleDef(string FullDocumentName);
        DerivedPartComponent Add(DerivedPartDefinition DerivedPartDefinition);
    }
}
