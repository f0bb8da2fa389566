/*
 * Plain settings for one preset item; by default it applies to disabled items but not invisible
 * ones.
 */
namespace Autodesk.UIModel.Preset
{
    public class PresetItemInfo
    {
        public bool ApplyEvenInvisible { get; set; }

        public string ItemId { get; set; } = string.Empty;

        public bool AffectSequence { get; set; } = true;

        public bool ApplyEvenDisabled { get; set; } = true;
    }
}
