using System.Collections.Generic;
using System.Windows;

namespace Autodesk.UIModel;

static class UIMModelUtil
{
    /// <summary>
    /// Concat UIMItem.Text where all UIMItem.Ids are within namingPresetList
    /// if <c>maxSize</c> != 0 then concatenated string length is limited by the max 
    /// size.
    /// To concat UIMEditor.Value fromm TextEntry01..n do the following with the 
    /// built-in set of functions
    /// <![CDATA[
    /// panel.AddPre_ExportTranslatableString("Value", PDBRelativeClassification.eGlobalOnly);
    /// panel.AddEvent_SelChangeWithPDBInvoke("Value", func);
    /// static void TranslateChipName(UIMCmdPanel panel)
    /// {
    ///   const string defaultName = "TextEntry";
    ///   int maxSize = 8;
    ///   var namingPresetList = new List<string>() { "TextEntry01", "TextEntry02", "TextEntry03", 
    ///             "TextEntry04", "TextEntry05", "TextEntry06",  "TextEntry07", "TextEntry08" };
    ///   string defaultSuffix = UIMModelUtil.ConstructDefaultName(panel, namingPresetList, maxSize);
    ///   panel["Value"].Value = defaultName + defaultSuffix;
    /// }
    /// ]]>
    /// </summary>
    public static string ConstructDefaultName(UIMComplexItem Panel, List<string> PresetNamingList, int maxSize)
    {
        string displayName = "";
        // The output order follows PresetNamingList, not the panel's item order.
        foreach (var id in PresetNamingList)
        {
            string ItemName = "";
            Panel.ForEach(x =>
            {
                if (!x.IsAvailableInUI())
                    return;
                if (!x.IsEnabled)
                    return;
                // If several items share an id, the last one visited wins. Unavailable, disabled
                // or unmatched items contribute "".
                if (id == x.Id)
                {
                    if (x is UIMEditor)
                        ItemName = ((UIMEditor)x).Value;
                    else if (x is UIMSelector && ((UIMSelector)x).SelectedItem != null)
                    {
                        var selector = (UIMSelector)x;
                        // selected child can be invisible, but if it's disableAutoSelectionForHideItem=false,the seleceted child may not be ui active
                        // Therefore we need to check the visibility of parent.
                        if (x.Parent.Visibility == Visibility.Visible)
                            ItemName = selector.SelectedItem.Text;
                    }
                }
                return;
            });
            if (ItemName != null)
            {
                // Empty pieces add no separator, so "x", "", "z" joins as "x_z".
                if (displayName.Length != 0 && ItemName.Length != 0)
                    displayName += "_";
                displayName += ItemName;
                // maxSize counts non-empty pieces, not characters; with maxSize 2 the example
                // stops at "x_z". A maxSize of 0 or less is decremented past zero and never ends
                // the loop.
                if (ItemName.Length != 0 && --maxSize == 0)
                    break;
            }
        }
        return displayName;
    }
}
