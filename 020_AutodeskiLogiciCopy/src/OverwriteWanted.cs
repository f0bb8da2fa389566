namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// See the <see ref="SaveFlag"/> enumeration for descriptions of these
    /// options.
    /// </summary>
    internal enum OverwriteWanted
    {
        /// <summary>
        /// As the first member this has value 0, so it is the enum's default.
        /// </summary>
        DoesNotApply,
        Yes,
        No
    }
}
