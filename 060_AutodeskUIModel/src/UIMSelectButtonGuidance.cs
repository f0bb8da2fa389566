/*
 * Formats select-button captions: UIMPluralFormat picks a format string by count from its entries,
 * and UIMSelectButtonGuidance uses it, or the shared resource strings, to turn a selection count
 * into text.
 */
using System;

namespace Autodesk.UIModel
{
	public class UIMPluralEntry
    {
		public String FormatIt(Int32 n)
        {
			return String.Format(Format, n);
        }

		public Int32 Number { get; set; }
		public String Format { get; set; }
    }

	[System.Windows.Markup.ContentProperty("Entries")]
	public class UIMPluralFormat
    {
		static private String _DefaultNoSelectionString;
		static private String _DefaultFormatString;

		public String Format(Int32 number, Boolean bShowSelectionCount)
        {
			UIMPluralEntry entry = _Find(number);
			if (entry == null)
				return String.Format(DefaultFormatString(bShowSelectionCount), number);
			return entry.FormatIt(number);
        }

		/// <summary>
		/// Returns the last entry in list order whose Number is at most the count, which with
		/// ascending entries is the largest threshold not above it; e.g. entries 1 and 2 with count
		/// 5 give entry 2, while count 0 gives none and Format falls back to the default string.
		/// </summary>
		private UIMPluralEntry _Find(Int32 number)
        {
			if (_Entries.Count == 0)
				return null;

			Int32 i = _Entries.FindLastIndex( x => x.Number <= number );
			if (i < 0)
				return null;
			return _Entries[i];
		}

		/// <summary>
		/// Each of the two resource strings is fetched on first use and cached in a static field:
		/// the no-count string when counts are hidden, the count format string otherwise.
		/// </summary>
		static internal String DefaultFormatString(Boolean bShowSelectionCount)
        {
			if (!bShowSelectionCount)
            {
				if (_DefaultNoSelectionString == null)
					_DefaultNoSelectionString = Module.CommonModuleResources["Selection_No_Count_String"] as String;
				return _DefaultNoSelectionString;
            }

			if (_DefaultFormatString == null)
				_DefaultFormatString = Module.CommonModuleResources["Selection_Format_String"] as String;
			return _DefaultFormatString;
		}

		public System.Collections.Generic.List<UIMPluralEntry> Entries { get { return _Entries;  } }
		private System.Collections.Generic.List<UIMPluralEntry> _Entries = new System.Collections.Generic.List<UIMPluralEntry>();
	}

	public class UIMSelectButtonGuidance : UIMUIInfoBase
	{
		public UIMPluralFormat PluralFormat { get; set; }

		/// <summary>
		/// Without a plural format, a count of 0 returns the guidance Text and any other count uses
		/// the shared default string.
		/// </summary>
		public String FormatSelectionCount(Int32 nSelectionCount, Boolean bShowSelectionCount)
        {
			if (PluralFormat != null)
				return PluralFormat.Format(nSelectionCount, bShowSelectionCount);

			if (nSelectionCount == 0)
				return this.Text;
			return String.Format(UIMPluralFormat.DefaultFormatString(bShowSelectionCount), nSelectionCount);
        }

		public Boolean Apply(UIMSelectButton button)
        {
			button.Guidance = this;
			return true;
		}
	}
}
