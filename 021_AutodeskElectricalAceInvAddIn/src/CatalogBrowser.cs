using System;
using System.IO;
using System.Windows.Forms;

using Inventor;

using Autodesk.Electrical.SharedControl;

namespace Autodesk.Electrical.AceInvAddIn
{
    public class CatalogBrowser
    {
        /// <summary>
        /// A central single point of access to the CatalogBrowser class.
        /// </summary>
        private static CatalogBrowser m_SelfInstance;
        /// <summary>
        /// Created on first access. Nothing in this class ever clears it.
        /// </summary>
        public static CatalogBrowser Instance
        {
            get
            {
                if (m_SelfInstance == null)
                {
                    m_SelfInstance = new CatalogBrowser();
                }
                return m_SelfInstance;
            }
        }

        /// <summary>
        /// Determine whether mdb file exist or not
        /// </summary>        
        /// <returns>true - mdb is exist; false - mdb is not exist. </returns>
        public bool IsDatabaseExist(ref bool outIsDBvalid)
        {
            outIsDBvalid = false;
            bool returnVal = false;
            if (CatalogBrowserHost.Instance != null)
            {                
                returnVal = CatalogBrowserHost.Instance.GetDatabaseExist(ref outIsDBvalid);
            }

            return returnVal;
        }

        /// <summary>
        /// Used by macros to read the category names from the catalog database.
        /// </summary>
        /// <returns>return category names</returns>
        public System.Collections.Generic.Dictionary<string, string> GetCategoryNamesAndDescriptions()
        {
            if (!StandardAddInServer.IsAceDriverInstalled())
            {
                CatalogBrowserHost.ShowDBDriverMissingDialog();
                throw new FileNotFoundException("Database Driver Missing");
            }


            CatalogGridViewModel vm = CatalogGridViewModel.GetInstance(true);
            return vm?.GetCategoryNamesAndDescriptions();
        }

        /// <summary>
        ///  Get terminal additional information of terminal block.
        /// </summary>
        /// <returns>return additional information</returns>
        public System.Collections.Generic.Dictionary<string, string> GetTerminalAdditionalInformation(CatLkupData inCatalogData)
        {
            if (!StandardAddInServer.IsAceDriverInstalled())
            {
                CatalogBrowserHost.ShowDBDriverMissingDialog();
                return null;
            }

            CatalogGridViewModel vm = CatalogGridViewModel.GetInstance(true);
            return vm?.GetTerminalAdditionalInformation(inCatalogData);
        }

        /// <summary>
        /// To launch a modal dialog.
        /// </summary>
        /// <param name="catalogData">FamilyName</param>
        public bool ShowLookupDlg(ref CatLkupData catalogData)
        {
            if (!StandardAddInServer.IsAceDriverInstalled())
            {
                CatalogBrowserHost.ShowDBDriverMissingDialog();
                return false;
            }

            bool ret_val = false;
            // The browser's visibility is captured before it is hidden, so the modal lookup does
            // not compete with the docked grid, and it is restored afterwards.
            Boolean bCurrent = CatalogBrowserHost.Instance.Visible;
            //Hide the catalog browser dockable window
            CatalogBrowserHost.Instance.ShowHost(false);

            bool dbValid = false;
            if (CatalogBrowserHost.Instance.GetDatabaseExist(ref dbValid) == true && dbValid==true)
            {
                CatalogControlForm _CatalogControlForm = new CatalogControlForm(StandardAddInServer.Application, null, null, Mode.LKUP);
                _CatalogControlForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                CatLkupData catalog = catalogData;
                // if no catalog type is provided then use MISC_CAT
                if (string.IsNullOrEmpty(catalog.FamilyName))
                {
                    catalog.FamilyName = "MISC_CAT";
                }

                _CatalogControlForm.SetCatalogData(catalog);
                _CatalogControlForm.ShowDialog();

                if (!_CatalogControlForm.Canceled)
                {
                    RowInfo row = _CatalogControlForm.GetSelectedCatalogItem();
                    populateCatLkupData(row, ref catalog);
                    ret_val = true;
                }
            }
            else if (bCurrent == false)
            {
                CatalogBrowserHost.ShowDBMissingDialog();
            }
            // Show the catalog browser dockable window
            CatalogBrowserHost.Instance.ShowHost(bCurrent);
            return ret_val;
        }

        /// <summary>
        /// This method populates CatLkupData with values from RowInfo
        /// </summary>
        /// <param name="row">RowInfo</param>
        /// <param name="catalogData">CatLkupData</param>
        private void populateCatLkupData(RowInfo row, ref CatLkupData catalogData)
        {
            catalogData.AssemblyCode = row.AssemblyCode;
            catalogData.CatalogNum = row.CatalogNum;
            catalogData.FamilyName = catalogData.TableName = row.FamilyName;
            catalogData.Mfg = row.Mfg;
            catalogData.Rating = row.Rating;
        }

    }
}
