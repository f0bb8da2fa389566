/*
 * Holds the guidance, prompt and optional colour index that UIMSelectButton.SetupUI applies to a
 * button.
 */
namespace Autodesk.UIModel
{
	public class UIMSelectButtonMeta : UIMItemMeta
	{
		public UIMSelectButtonGuidance Guidance { get; set; }
		public UIMSelectButtonPrompt Prompt { get; set; }

		public UIMSelectButtonColorIndex? SelectionColorIndex { get; set; }
	}
}
