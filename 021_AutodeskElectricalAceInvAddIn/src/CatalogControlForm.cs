using System;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;

using Inventor;

using Autodesk.Electrical.SharedControl;
using Autodesk.Electrical.Database;

namespace Autodesk.Electrical.AceInvAddIn
{
    internal partial class CatalogControlForm : Form, ICatalogControlHost
    {
        /// <summary>
        /// Keeps track of whether the user has pressed interaction buttons (Insert, OK, Cancel) at least
        /// onece for this control.
        /// </summary>
        private bool m_interactionBtnPressed = false;

        private CatalogControl m_catalogCtrl;
        private Mode m_modeType;
        private System.Windows.Threading.DispatcherTimer _timer;
        private Boolean m_DbInitInvalid = false;



        private Inventor.DockableWindow owner = null;

        /// <summary>
        /// base.OnLoad raises Load first, so CatalogControlForm_Load runs before the form is
        /// adapted to the dockable window.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DockableWindowChildAdapter.AdaptToDockableWindow(this);
        }
        public CatalogControlForm(Inventor.Application app,
                                  Inventor.DockableWindow parent,
                                  InsertComponentCmd insertCompCmd,
                                  Mode modeType = Mode.BROWSER)
        {

            m_modeType = modeType;

            InitializeComponent(m_modeType);
            

            // Create the Mission Control Catalog control instance.
            m_catalogCtrl = new CatalogControl(app, this, insertCompCmd, m_modeType);
            m_catalogCtrl.Dock = DockStyle.Fill;

            // Add the Mission Control Catalog control to the form.
            Controls.Add(m_catalogCtrl);
           
            // owner is set before the title is applied, so the title goes to the dockable window's
            // caption. With a null parent, as in the lookup dialog, it goes to the form's Text.
            owner = parent;
            UpdateTitle(Resources.StringResource.CatalogBrowserTitle);

            ShowIcon = false;

            Load += new EventHandler(CatalogControlForm_Load);
            VisibleChanged += new EventHandler(CatalogControlForm_VisibleChanged);

        }

        public Boolean DbInitInvalid
        {
            get { return m_DbInitInvalid;  }
        }

        public bool ValidateDatabase()
        {
            // A database access error is shown and reported as false. Any other exception passes
            // to the caller. Without a control, the result is false.
            try
            {
                if (m_catalogCtrl != null)
                {
                    return m_catalogCtrl.ValidateDatabase();
                }
            }
            catch  (Autodesk.Electrical.AceDataStore.Common.AceDataAccessException ex)
            {
                CatalogGrid.DatabaseConnectionErrorPopup(ex);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Determine whether the mdb is exist or not.
        /// </summary>
        /// <returns>The mdb exist or not.</returns>
        public bool GetDatabaseExist()
        {
            return (m_catalogCtrl != null && m_catalogCtrl.GetDatabaseExist());
        }

        /// <summary>
        /// Get the selected component information.
        /// </summary>
        public RowInfo GetSelectedCatalogItem()
        {
            return m_catalogCtrl.GetSelectedCatalogItem();
        }

        /// <summary>
        /// Gets a value indicating if the Catalog Browser window dialog has been canceled or not. Executing
        /// an insert by drag and drop will result in cancel being <c>false</c> since the user didn't click
        /// the cancel button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Canceled { get; protected set; }

        /// <summary>
        /// Used to set the catalog data if any. (CAD-17114)
        /// </summary>
        /// <param name="catalogData">Catalog Data that contains initial values</param>
        public void SetCatalogData(CatLkupData catalogData)
        {
            m_catalogCtrl.SetCatalogData(catalogData);
        }

        /// <summary>
        /// Called when this form has been loaded completely. 
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CatalogControlForm_Load(object sender, EventArgs e)
        {
            // Only edit and lookup modes auto-search. The 30 ms timer lets the search run from the
            // dispatcher after loading, not inside the Load handler.
            if (m_modeType == Mode.EDIT || m_modeType == Mode.LKUP)
            {
                //Call Auto search (CAD-16577)
                _timer = new DispatcherTimer();
                _timer.Interval = new TimeSpan(0, 0, 0, 0, 30);
                _timer.Tick += new EventHandler(OnTimedEvent);
                _timer.Start();
            }
        }

        /// <summary>
        /// Helper Method to execute auto search(CAD-16577)
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            // Stopped first so the timer fires only once.
            _timer.Stop();
            m_catalogCtrl.executeAutoSearch();
        }

        private void CatalogControlForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                m_catalogCtrl.OnShow();
            }
            else
            {
                m_catalogCtrl.OnHide();
            }
        }

        /// <summary>
        /// Canceled is worked out here only when no interaction button closed the form. A close
        /// from the window's close box, UserClosing, counts as cancelled.
        /// </summary>
        private void CatalogControlForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_interactionBtnPressed)
            {
                Canceled = e.Cancel || e.CloseReason == CloseReason.UserClosing;
            }
            m_catalogCtrl.OnClosing();
        }

        public void CloseWindow(bool bCancel)
        {
            // The flag is set before Close so FormClosing keeps this Canceled value. It stays set
            // for the form's lifetime.
            m_interactionBtnPressed = true;
            Canceled = bCancel;
            Close();
        }

        public void UpdateTitle(bool bEditMode)
        {
            string title;
            if (bEditMode)
            {
                title = string.Format(Electrical.SharedControl.Resources.SharedStringResource.catalogBrowserTitleEditFmt, Resources.StringResource.CatalogBrowserTitle,
                    Electrical.SharedControl.Resources.SharedStringResource.catalogBrowserTitleEditModeSuffix);
            }
            else
            {
                title = Resources.StringResource.CatalogBrowserTitle;
            }
            UpdateTitle(title);
        }

        private void UpdateTitle(string title)
        {
            if (owner != null)
            {
                owner.Caption = title;
            }
            else
            {
                Text = title;
            }
        }
    }
}
