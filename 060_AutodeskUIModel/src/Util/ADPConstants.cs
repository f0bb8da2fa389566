/*
 * Internal constants: four facet names and the "ON" and "OFF" strings used as generic attribute
 * values.
 */
namespace Autodesk.UIModel.Util
{
    internal static class ADPConstants
    {
        public const string PropertyPanel_Facet_Name = "WPropertyPanel";
        public const string Preset_Facet_Name = "WPreset";
        public const string HighlightNew_Facet_Name = "WHighlightNew";
        public const string ContextMenu_Facet_Name = "WContextMenu";

        public const string Generic_Attribute_Value_On = "ON";
        public const string Generic_Attribute_Value_Off = "OFF";
    }
}
