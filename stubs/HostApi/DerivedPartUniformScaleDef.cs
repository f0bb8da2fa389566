// Stand-in for the CAD host's API: a part derived at one scale.
namespace Inventor
{
    public interface DerivedPartUniformScaleDef : DerivedPartDefinition
    {
    }
}
