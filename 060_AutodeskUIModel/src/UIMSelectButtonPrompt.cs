/*
 * Holds prompt text for one and for several selected items and picks between them; its type
 * converter turns a plain string into a prompt with only TextOne set.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;

namespace Autodesk.UIModel
{
    [ContentProperty("TextOne")]
    [TypeConverter(typeof(UIMSelectButtonPromptTypeConverter))]
    public class UIMSelectButtonPrompt
    {
        public String TextOne { get; set; }
        public String TextMultiple { get; set; }

		/// <summary>
		/// TextOne gates everything: when it is empty the result is empty even if TextMultiple has
		/// text. TextMultiple is returned only when it is set and bMultipleSelection is true.
		/// </summary>
		public String GetText(Boolean bMultipleSelection)
        {
			if (String.IsNullOrEmpty(TextOne))
				return "";

			if (String.IsNullOrEmpty(TextMultiple))
				return TextOne;
			if (!bMultipleSelection)
				return TextOne;
			return TextMultiple;
        }

		public Boolean IsEmpty()
        {
			return String.IsNullOrEmpty(TextOne) && String.IsNullOrEmpty(TextMultiple);
        }

		/// <summary>
		/// Null and empty prompts count the same; SetupUI relies on this to skip them.
		/// </summary>
		static public Boolean IsNullOrEmpty(UIMSelectButtonPrompt prompt)
        {
			return prompt == null || prompt.IsEmpty();
        }
    }
    
    public class UIMSelectButtonPromptTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return new UIMSelectButtonPrompt() { TextOne = value as string };
            return base.ConvertFrom(context, culture, value);
        }
    }
}
