/*
 * Contracts for objects that read and write their state through an IPersistDepot, and for items
 * that can produce a preset definition, plus lifetimes for values kept outside presets.
 */
namespace Autodesk.UIModel.Preset;
using System.Windows;

public interface IPersistable
{
    void Read(IPersistDepot depot);

    void Write(IPersistDepot depot);
}

public interface ISupportPreset
{
    PresetDefinition CreatePresetDefinition();

    bool InPreset { get; set; }

    string PersistKey { get; set; }
}

public enum ENoPresetValueLifeCycle
{
    PanelSession,
    DocumentSession
}
