/*
 * Holds the preset sets declared in XAML as the content of Items; Find returns the first set whose
 * file name matches, ignoring case, or null when none does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.UIModel.Preset
{
    [ContentProperty("Items")]
    public class AdPresets
    {
        readonly AdCmdPresetSetList _Items = new AdCmdPresetSetList();

        public AdCmdPresetSetList Items => _Items;

        // NOTE:fileName is case insensitive
        public AdCmdPresetSet Find(String fileName)
        {
            return _Items.FirstOrDefault(x => string.Equals(fileName, x.FileName, StringComparison.CurrentCultureIgnoreCase));
        }
    }

    public class AdCmdPresetSetList : List<AdCmdPresetSet>
    {

    }
}
