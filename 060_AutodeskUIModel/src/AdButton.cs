/*
 * Button that ignores the Enter key, leaving every other key press to the standard Button
 * handling.
 */
using System.Windows.Input;

namespace Autodesk.UIModel
{
	public class AdButton:
		System.Windows.Controls.Button
	{
		protected override void OnKeyDown (System.Windows.Input.KeyEventArgs e)
		{
			System.Windows.Input.Key key = e.Key;
			if (key == System.Windows.Input.Key.Enter) {
				return;
			}
			base.OnKeyDown(e);
		}
	}
}
