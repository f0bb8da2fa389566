/*
 * Scoped validations bracket a stretch of playback: Reset begins a measurement and Stop ends it.
 * The performance and capacity watchers pass both calls to the player bridge keyed by their
 * AutomationId, so the same id must reach Stop as reached Reset. The GDI watcher keeps its own
 * baseline counts instead and turns the difference into a result.
 */
#nullable enable
namespace Autodesk.Inventor.UiaModel
{
    public abstract class ScopedActionValidation : ScopedAction
    {
        public abstract void Reset();
        public abstract void Stop();

        /// <summary>
        /// Subclasses set this in Stop, and it stays null until then. The bridge-based watchers
        /// here never assign it.
        /// </summary>
        public ValidationResult? ValidationResult { get; protected set; }
    }

    public class Mark_Validation : ActionValidation
    {
        public EScopedValidationType Type { get; set; }

        public bool IsEnd { get; set; }
    }
    public class WatchPerformance : ScopedActionValidation
    {
        public override void Reset()
        {
            ModuleInterface.PlayerBridge.StartPerformanceTimer(AutomationId);
        }

        public override void Stop()
        {
            ModuleInterface.PlayerBridge.StopPerformanceTimer(AutomationId);
        }
    }

    public class WatchCapacity : ScopedActionValidation
    {
        public override void Reset()
        {
            ModuleInterface.PlayerBridge.StartCapacityMeasure(AutomationId);
        }

        public override void Stop()
        {
            ModuleInterface.PlayerBridge.StopCapacityMeasure(AutomationId);
        }
    }

    public class PerformanceMetricsValidation : ActionValidation
    {

    }

    public class WatchGDI : ScopedActionValidation
    {
        public uint GDIObjects { get; private set; }

        public uint UserObjects { get; private set; }

        public override void Reset()
        {
            GDIObjects = WIN32API.GetGuiResources(0);
            UserObjects = WIN32API.GetGuiResources(1);
        }

        public override void Stop()
        {
            // The result is the current count minus the baseline from Reset. For example, a
            // baseline of 120 and a current count of 135 gives 15.
            ValidationResult = new GDIResult()
            {
                GDIObjects = (int)(WIN32API.GetGuiResources(0) - GDIObjects),
                UserObjects = (int)(WIN32API.GetGuiResources(1) - UserObjects),
            };
        }
    }
}
