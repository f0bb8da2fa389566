// Stand-in for the electrical catalog's shared controls: the catalog grid control that a program's catalog window
// holds (WinForms): the program sets its settings, the database of the settings is searched (no database engine runs
// here, so a search reports the database error), a double click on an item asks for a part file and inserts it.
namespace Autodesk.Electrical.SharedControl
{
    using System;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;

    public class CatalogGridHostControl : UserControl
    {
        private readonly ICatalogControlHost m_host;
        private readonly CatalogGrid m_grid = new CatalogGrid { Dock = DockStyle.Fill };
        private CatLkupData m_searchData = new CatLkupData();

        public CatalogGridHostControl(ICatalogControlHost host, Mode modeType)
        {
            m_host = host;
            ModeType = modeType;
            Controls.Add(m_grid);
            m_grid.CellDoubleClick += (s, e) => OnBrowseInsertSymbol(new BrowseCmdData(), GetSelectedCatalogItem());
            HelpRequested += (s, e) => OnHelp(s, e);
        }

        public Mode ModeType { get; }

        protected CatalogGridViewModel ViewModel => CatalogGridViewModel.GetInstance(true);

        protected CatalogGrid GetCatalogGridCtrl() => m_grid;

        /// <summary>Takes the program's settings again (e.g. after its project changed).</summary>
        protected void ApplyActiveProjectSettings()
        {
            var env = new CatalogGridEnv();
            GetCatalogGridEnv(env);
            ViewModel.CatalogEnvironment = env;
        }

        protected virtual void GetCatalogGridEnv(CatalogGridEnv cgEnv)
        {
            cgEnv.MiscCatPreference = CatalogGridEnv.MiscCatMode.INCLUDE;
        }

        public bool GetDatabaseExist()
        {
            ApplyActiveProjectSettings();
            string path = ViewModel.CatalogEnvironment.DefaultDbFullPath ?? ViewModel.CatalogEnvironment.TemplateDbFullPath;
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>Opens the database; an AceDataAccessException says why it can't be.</summary>
        public bool ValidateDatabase()
        {
            ViewModel.CatalogStore.Connect();
            return true;
        }

        public void SetCatalogData(CatLkupData catalogData) => m_searchData = catalogData ?? new CatLkupData();

        /// <summary>Searches the catalog for the data set before.</summary>
        public void executeAutoSearch()
        {
            if (ViewModel.ConnectToCatalogStore(out var ex))
            {
                m_grid.DataSource = ViewModel.CatalogStore.getCachedTable()?.DefaultView;
            }
            else
            {
                CatalogGrid.DatabaseConnectionErrorPopup(ex);
            }
        }

        /// <summary>The item of the selected row (columns FAMILY, MFG, CAT, ASSYCODE, RATING), or the search data.</summary>
        public RowInfo GetSelectedCatalogItem()
        {
            if (m_grid.CurrentRow?.DataBoundItem is DataRowView row)
            {
                string Cell(string column) => row.Row.Table.Columns.Contains(column) ? Convert.ToString(row[column]) : null;
                return new RowInfo { FamilyName = Cell("FAMILY"), Mfg = Cell("MFG"), CatalogNum = Cell("CAT"), AssemblyCode = Cell("ASSYCODE"), Rating = Cell("RATING") };
            }
            return new RowInfo { FamilyName = m_searchData.FamilyName, Mfg = m_searchData.Mfg, CatalogNum = m_searchData.CatalogNum, AssemblyCode = m_searchData.AssemblyCode, Rating = m_searchData.Rating };
        }

        public virtual void OnShow() => ApplyActiveProjectSettings();

        public virtual void OnHide()
        {
        }

        public virtual void OnClosing()
        {
        }

        protected virtual void CloseDialog(bool bCancel) => m_host?.CloseWindow(bCancel);

        protected virtual void OnHelp(object sender, EventArgs e)
        {
        }

        protected virtual void OnEditHelp(object sender, EventArgs e)
        {
        }

        protected virtual void OnOptionsHelp(object sender, EventArgs e)
        {
        }

        protected virtual void OnGlobalSearchHelp(object sender, EventArgs e)
        {
        }

        protected virtual void OnInsertSymbol(SymbolData button, RowInfo catalogItemInfo)
        {
        }

        protected virtual void OnBrowseInsertSymbol(BrowseCmdData data, RowInfo catalogItemInfo)
        {
        }
    }
}
