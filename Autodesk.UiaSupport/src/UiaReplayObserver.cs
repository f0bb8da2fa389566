namespace Autodesk.UiaSupport
{
    /// <summary>
    /// Told when a UI Automation replay starts, while the observer lives.
    /// </summary>
    public class UiaReplayObserver
    {
        public UiaReplayObserver()
        {
            UIASupport.AddReplayObserver(this);
        }

        public virtual void OnReplayingStarted()
        {
        }
    }
}
