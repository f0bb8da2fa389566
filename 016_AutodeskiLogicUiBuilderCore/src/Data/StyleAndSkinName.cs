using System;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// The visual style and skin a form is shown with; empty names mean the defaults.
	/// </summary>
	[Serializable]
	public class StyleAndSkinName
	{
		public string StyleName
		{ get; set; }

		public string SkinName
		{ get; set; }

		public StyleAndSkinName()
		{ }

		public StyleAndSkinName(StyleAndSkinName source)
		{
			StyleName = source.StyleName;
			SkinName = source.SkinName;
		}
	}
}
