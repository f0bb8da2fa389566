namespace Autodesk.iLogic.Core.ManagedAssembly
{
    using Inventor;

    /// <summary>The rule code object of managed constraints ("Constraints"), and the kind of a constraint that it adds.</summary>
    public static class ManagedConstraints
    {
        public const string ThisObjectName = "Constraints";

        /// <summary>"Mate", "Flush", "Angle", "Tangent" or "Insert": the Add method of the constraint's kind.</summary>
        internal static string KindOf(AssemblyConstraint constraint) => constraint switch
        {
            FlushConstraint _ => "Flush",
            AngleConstraint _ => "Angle",
            TangentConstraint _ => "Tangent",
            InsertConstraint _ => "Insert",
            _ => "Mate",
        };
    }
}
