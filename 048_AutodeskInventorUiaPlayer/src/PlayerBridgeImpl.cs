/*
 * Implements the model's player bridge by forwarding each performance timer and capacity measure
 * call to UiaTerm on the Inventor thread.
 */
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer;

class PlayerBridgeImpl : PlayerBridge
{
    public static void Initialize()
    {
        // Installs itself only when no bridge is registered, so repeat calls keep the first
        // instance.
        if(UiaModel.ModuleInterface.PlayerBridge == null)
            UiaModel.ModuleInterface.PlayerBridge = new PlayerBridgeImpl();
    }

    public void StartPerformanceTimer(string timerName)
    {
        ManagedActionPlayer.ExecuteOnInventorThread(() => UiaTerm.Instance.StartPerformanceTimer(timerName));
    }

    public void StopPerformanceTimer(string timerName)
    {
        ManagedActionPlayer.ExecuteOnInventorThread(() => UiaTerm.Instance.StopPerformanceTimer(timerName));
    }

    public void StartCapacityMeasure(string name)
    {
        ManagedActionPlayer.ExecuteOnInventorThread(() => UiaTerm.Instance.StartCapacityMeasure(name));
    }

    public void StopCapacityMeasure(string name)
    {
        ManagedActionPlayer.ExecuteOnInventorThread(() => UiaTerm.Instance.StopCapacityMeasure(name));
    }
}
