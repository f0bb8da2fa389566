using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// A panel in the theme's dialog colour over a whole form, which hides the form's controls while
	/// they are built and themed; removed when the form is shown.
	/// </summary>
	public class FormCover
	{
		private readonly Form m_form;
		private Panel m_cover;

		public FormCover(Form form)
		{
			m_form = form;
		}

		public void Apply()
		{
			if (m_cover != null)
			{
				return;
			}
			m_cover = new Panel { BackColor = ThemeState.DialogBackgroundColor, Bounds = m_form.ClientRectangle };
			m_form.Controls.Add(m_cover);
			m_cover.BringToFront();
		}

		/// <summary>
		/// A step of the form's building is done: the covered form is repainted so the cover stays in front.
		/// </summary>
		public void AdvanceProgress()
		{
			m_cover?.Refresh();
		}

		public void BringToFront()
		{
			m_cover?.BringToFront();
		}

		public void OnResizeForm()
		{
			if (m_cover != null)
			{
				m_cover.Bounds = m_form.ClientRectangle;
			}
		}

		public void Remove()
		{
			if (m_cover != null)
			{
				m_form.Controls.Remove(m_cover);
				m_cover.Dispose();
				m_cover = null;
			}
		}
	}
}
