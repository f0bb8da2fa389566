namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// What the scoped validations ask of the player (set in ModuleInterface.PlayerBridge by 048):
    /// timers and capacity measures keyed by name.
    /// </summary>
    public interface PlayerBridge
    {
        void StartPerformanceTimer(string timerName);
        void StopPerformanceTimer(string timerName);
        void StartCapacityMeasure(string name);
        void StopCapacityMeasure(string name);
    }
}
