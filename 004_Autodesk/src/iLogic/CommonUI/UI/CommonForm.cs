/*
 * A DevExpress base form that adds UI Automation support, optional window-state persistence, and a
 * shared font and owner window taken from CommonFormProperties. WndProc answers UI Automation
 * object requests with an accessible object for this window handle. The constructor looks for
 * PersistWindowStateAttribute on the concrete type and, if it is found, wires a persister whose
 * load and save events reach the virtual OnLoadSettings and OnSaveSettings hooks. The font is
 * applied when the handle is created; the owner and theme are applied when the form loads.
 */
using Autodesk.LorsaLio;
using Autodesk.iLogic.CommonUI.Resources;
using Autodesk.iLogic.CommonUI.Utility;
using Autodesk.iLogic.Common.Utility;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	[CLSCompliant(false)]
	public class CommonForm : XtraForm
	{
        protected override void WndProc(ref Message msg)
        {
            // Automation requests are answered here and never reach the base window procedure. An
            // accessible object already known for this handle is reused; otherwise one is created
            // and registered.
            if (UiaObjectAccessor.IsGetUiaObject(msg))
            {
                // get-UiaObject
                UiaAccessibleObjectBase accessObj = UiaObjectAccessor.TryGetAccessible(Handle);
                if (accessObj == null)
                {
                    accessObj = new FormAccessible(this);
                    UiaObjectAccessor.AddFormAcessible((FormAccessible)accessObj);
                }       

                msg.Result = UiaCoreProviderApi.UiaReturnRawElementProvider(msg.HWnd, msg.WParam,
                    msg.LParam, ElementProxy.StaticWrap(accessObj));
            }
            else
            {
                base.WndProc(ref msg);
            }
        }

        WindowStatePersister m_statePersister;


		protected bool UseWindowOwner { get; set; }

		protected bool UseWindowFont { get; set; }

		/// <summary>
		/// Both flags start true. A subclass constructor runs afterwards and may clear them before
		/// they are read, when the handle is created and when the form loads.
		/// </summary>
		protected CommonForm()
		{
			UseWindowOwner = true;
			UseWindowFont = true;

			CheckPersistWindowState();
		}

        protected static System.Drawing.Bitmap HelpIcon => CommonLightImages.help;

		private void CheckPersistWindowState()
		{
			// The lookup uses the runtime type with inheritance, so a subclass gets persistence if
			// it or any base class is marked; only the first attribute found is used.
			object[] attributes = GetType().GetCustomAttributes(typeof(PersistWindowStateAttribute), true);
			if (attributes.Length == 0)
				return;

			var persist = (PersistWindowStateAttribute)attributes[0];
			m_statePersister = new WindowStatePersister(this, persist);
			m_statePersister.LoadState += m_statePersister_LoadState;
			m_statePersister.SaveState += m_statePersister_SaveState;
		}

		private void m_statePersister_SaveState(object sender, PersistWindowStateEventArgs e)
		{
			OnSaveSettings(e.Settings);
		}

		private void m_statePersister_LoadState(object sender, PersistWindowStateEventArgs e)
		{
			OnLoadSettings(e.Settings);
		}

		protected virtual void OnSaveSettings(FormSettings settings)
		{
		}

		protected virtual void OnLoadSettings(FormSettings settings)
		{
		}

		/// <summary>
		/// The shared font is set first, then, outside the designer, the DevExpress font helper is
		/// applied with the form's resulting Font.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateFont();
 
			if (DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				return;
			// Change the default font as early as possible.
			DevExpressControlFont.ApplyFont(this, Font);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UpdateOwner();
			WinFormsTheme.ApplyTheme(this, false);
        }

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);

			m_statePersister = null;
		}

		#region Update appearance from CommonFormProperties

		protected void UpdateFont()
		{
			if (UseWindowFont && CommonFormProperties.CommonWindowFont != null)
				Font = CommonFormProperties.CommonWindowFont;
		}

		protected void UpdateOwner()
		{
			// The owner is forced only when the form has no WinForms Owner and a shared owner
			// handle has been set; IntPtr.Zero means none is set.
			if (UseWindowOwner && Owner == null && CommonFormProperties.CommonWindowOwner != IntPtr.Zero)
			{
				WinAPI.SetWindowOwner(Handle, CommonFormProperties.CommonWindowOwner);
			}
		}

        protected void UpdateTheme()
        {
        }
		#endregion

		public virtual FormSettings GetFormSettings()
		{
			return null;
		}

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CommonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "CommonForm";
            this.ResumeLayout(false);
        }
    }
}
