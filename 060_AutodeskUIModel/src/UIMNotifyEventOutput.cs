/*
 * Output containers for notifications: a handler fills a typed Value, and optionally a typed
 * Parameter, on the object passed as the output argument of fire_NotifyEvent.
 * UIMValidationOutputArg bundles a preset's name, id, validity and tooltip.
 */
namespace Autodesk.UIModel
{
    using System.Runtime.CompilerServices;

    public abstract class UIMNotifyEventOutputBase
    {
    }

    // Value returned by mic or command item through UIMNotifyEventArgs
    public class UIMNotifyEventOutput<T> : UIMNotifyEventOutputBase
    {
        public T Value { get; set; }
    }

    public class UIMNotifyEventParameterOutput<T, S> : UIMNotifyEventOutput<T>
    {
        public S Parameter { get; set; }
    }

    /// <summary>
    /// Being a struct, each assignment copies it, so setting properties on a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct UIMValidationOutputArg
    {
        public UIMValidationOutputArg(string presetName, string presetId, bool valid, string tooltip)
        {
            this.PresetName = presetName;
            this.PresetId = presetId;
            this.Valid = valid;
            this.Tooltip = tooltip;
        }
        public string PresetName { get; set; }
        public string PresetId { get; set; }
        public bool Valid { get; set; }
        public string Tooltip { get; set; }
    }
}
