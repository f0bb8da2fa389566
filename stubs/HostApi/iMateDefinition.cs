// Stand-in for the CAD host's API: a i mate definition object, with the members that the callers read.
namespace Inventor
{
    public interface iMateDefinition
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        string Identifier { get; }
        bool Suppressed { get; }
        bool Exported { get; }
        int SequenceIndex { get; }
    }
}
