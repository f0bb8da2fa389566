namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// The commands of the debugger window, handled by the player (ModuleInterface.DebuggerEvent).
    /// </summary>
    public interface IIDEEventInterface
    {
        bool CanActivateApplicationWindow { get; }
        object MoveIPTo(object source);
        void Run();
        void StepInto();
        void Restart();
        void Terminate();
    }
}
