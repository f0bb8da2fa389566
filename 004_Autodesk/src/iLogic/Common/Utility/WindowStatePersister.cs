using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.Common.Utility
{
	/// <summary>
	/// Keeps a form's location, size and window state in its FormSettings (one set per assembly and
	/// class name): restored when the form loads, saved when it closes.
	/// </summary>
	public class WindowStatePersister
	{
		private readonly Form m_form;
		private readonly PersistWindowStateAttribute m_persist;
		private FormSettings m_settings;

		public WindowStatePersister(Form form, PersistWindowStateAttribute persist)
		{
			m_form = form;
			m_persist = persist;
			form.Load += Form_Load;
			form.FormClosing += Form_FormClosing;
		}

		public event EventHandler<PersistWindowStateEventArgs> LoadState;

		public event EventHandler<PersistWindowStateEventArgs> SaveState;

		private FormSettings Settings
		{
			get
			{
				if (m_settings == null)
				{
					Type formType = m_form.GetType();
					m_settings = new FormSettings(formType.Assembly.GetName().Name + "." + formType.Name);
				}
				return m_settings;
			}
		}

		private void Form_Load(object sender, EventArgs e)
		{
			FormSettings settings = Settings;
			// "0,0" for both is what the settings hold before anything was saved.
			bool saved = settings.FormLocation != Point.Empty || settings.FormSize != Size.Empty;
			if (m_persist.RestoreOnLoad && saved)
			{
				if (m_persist.LocationOnly)
				{
					if (FormUtilities.PointIsOnScreen(settings.FormLocation))
					{
						m_form.Location = settings.FormLocation;
					}
				}
				else
				{
					FormUtilities.SetFormLocationAndSize(m_form, settings.FormLocation, settings.FormSize,
						m_form.MinimumSize.Width, m_form.MinimumSize.Height);
					if (settings.FormState == FormWindowState.Maximized)
					{
						m_form.WindowState = FormWindowState.Maximized;
					}
				}
			}
			LoadState?.Invoke(this, new PersistWindowStateEventArgs(settings));
		}

		private void Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.Cancel)
			{
				return;
			}
			FormSettings settings = Settings;
			// A maximized or minimized form keeps the bounds it had before.
			Rectangle bounds = m_form.WindowState == FormWindowState.Normal ? m_form.Bounds : m_form.RestoreBounds;
			settings.FormLocation = bounds.Location;
			if (!m_persist.LocationOnly)
			{
				settings.FormSize = bounds.Size;
				settings.FormState = m_form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : m_form.WindowState;
			}
			SaveState?.Invoke(this, new PersistWindowStateEventArgs(settings));
			settings.Save();
		}
	}
}
