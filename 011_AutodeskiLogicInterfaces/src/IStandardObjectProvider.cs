namespace Autodesk.iLogic.Interfaces
{
    using System;

    /// <summary>
    /// The standard objects of a rule run for one document (the forms among them); disposed after use.
    /// </summary>
    public interface IStandardObjectProvider : IDisposable
    {
        IiLogicForm iLogicForm { get; }
    }
}
