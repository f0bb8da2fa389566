using System;
using System.Collections.Generic;

namespace Autodesk.UIModel.Preset
{
    public class IdRevisedItemMigrator : MigratorBase
    {
        /// <summary>
        /// This migrator work for comboBox and ComboBoxEditor
        /// </summary>
        /// <param name="obj"> a string</param>
        /// <returns> string or null </returns>
        public override object Up(Object obj)
        {
            object migratedValue = null;
            var objString = obj as string;
            if (string.IsNullOrEmpty(objString))
            {
                return migratedValue;
            }

            // Only an exact id match, ignoring case, is revised. Any other value gives null.
            if (objString.Equals(OriginalId, StringComparison.CurrentCultureIgnoreCase))
            {
                migratedValue = RevisedId;
            }

            return migratedValue;
        }

        public string OriginalId { get; set; } = string.Empty;

        public string RevisedId { get; set; } = string.Empty;
    }

    public class MultipleIdRevisedItemMigrator : MigratorBase
    {
        /// <summary>
        /// This migrator work for comboBox and ComboBoxEditor
        /// </summary>
        /// <param name="obj"> a string</param>
        /// <returns> string or null </returns>
        public override object Up(Object obj)
        {
            object migratedValue = null;

            // The two lists pair up by position, so lists of unequal length disable the migration.
            if (OriginalIds.Count != RevisedIds.Count)
            {
                return migratedValue;
            }

            // migrator can only work on string
            var objString = obj as string;
            if (string.IsNullOrEmpty(objString))
            {
                return migratedValue;
            }

            // This lookup is case-sensitive, unlike the single-id migrator.
            var srcIndex = OriginalIds.IndexOf(objString);
            if (srcIndex != -1)
            {
                migratedValue = RevisedIds[srcIndex];
            }

            return migratedValue;
        }

        public List<string> OriginalIds { get; set; } = new List<string>();
        public List<string> RevisedIds { get; set; } = new List<string>();
    }

    public class IndexOffsetItemMigrator : MigratorBase
    {
        /// <summary>
        /// This migrator work for comboBox and ComboBoxEditor
        /// </summary>
        /// <param name="obj"> an index</param>
        /// <returns> index or null </returns>
        public override object Up(Object obj)
        {
            object migratedValue = null;
            // Throws when the value is not a boxed int. For example, with StartIndex 2 and Offset
            // 1, index 3 becomes 4 and index 1 becomes null.
            int intIndex = (int)obj;

            if ( StartIndex > -1 && intIndex >= StartIndex )
            {
                migratedValue = intIndex + Offset;
            }

            return migratedValue;
        }
        public int Offset { get; set; }
        /// <summary>
        /// >= will be add offset
        /// </summary>
        public int StartIndex { get; set; } = -1;
    }

    public class IndexSwapItemMigrator : MigratorBase
    {
        /// <summary>
        /// This migrator work for comboBox and ComboBoxEditor
        /// </summary>
        /// <param name="obj"> an index</param>
        /// <returns> index, null or false </returns>
        public override object Up(Object obj)
        {
            object migratedValue = null;

            // Returns false rather than null when either index is unset, so callers see two
            // different results for "not migrated".
            if (Item1 < 0 || Item2 < 0)
            {
                return false;
            }

            int intIndex = (int)obj;

            if (Item1 == intIndex)
            {
                migratedValue = Item2;
            }
            else if (Item2 == intIndex)
            {
                migratedValue = Item1;
            }

            return migratedValue;
        }

        public Int32 Item1 { get; set; } = -1;

        public Int32 Item2 { get; set; } = -1;
    }

    public class IndexSequenceItemMigrator : MigratorBase
    {

        /// <summary>
        /// This migrator work for comboBox and ComboBoxEditor
        /// </summary>
        /// <param name="obj"> an index</param>
        /// <returns> index or null </returns>
        public override object Up(Object obj)
        {
            object migratedValue = null;
            
            int intIndex = (int)obj;

            // NewSequence maps old index to new: with {2,0,1}, index 0 becomes 2. A null sequence
            // or a negative index throws.
            if (NewSequence.Length == 0 || intIndex >= NewSequence.Length)
            {
                return migratedValue;
            }
            return NewSequence[intIndex];
        }

        public int[] NewSequence { get; set; }
    }
}
