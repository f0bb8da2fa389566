// Stand-in for the CAD host's API: how an assembly joint is defined, with its position parameters.
namespace Inventor
{
    public interface AssemblyJointDefinition
    {
        /// <summary>The rotation of the joint (null where the joint kind has none).</summary>
        Parameter AngularPosition { get; }

        /// <summary>The offset along the joint (null where the joint kind has none).</summary>
        Parameter LinearPosition { get; }
    }
}
