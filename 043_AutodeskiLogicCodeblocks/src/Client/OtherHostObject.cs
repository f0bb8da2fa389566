/*
 * Answers the Codeblocks page's requests for lists from the active CAD session, each returned as a
 * JSON string, and drives component selection. Name queries create a NamesListGetter for the
 * active edit document, or for a component found from a JSON path, and serialize its result with
 * Json.NET. The class is COM-visible with a dual class interface, so COM clients can call its
 * public methods. Selection state is a single ComponentSelector held between StartSelectionMode
 * and EndSelectionMode, and InSelectionMode reports whether one is held.
 */
using Autodesk.Inventor.WebBrowser;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Runtime;
using Inventor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Codeblocks.Client
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class OtherHostObject
    {
        global::Inventor.Application _app;
        /// <summary>
        /// Non-null only between StartSelectionMode and EndSelectionMode; InSelectionMode reads it.
        /// </summary>
        ComponentSelector _currentSelector;

        public OtherHostObject(global::Inventor.Application app)
        {
            _app = app;
        }

        /// <summary>
        /// Returns "[]" without building a getter when no document is being edited; otherwise
        /// returns each parameter's name and type code.
        /// </summary>
        public string GetParameterNames()
        {
            if (_app.ActiveEditDocument == null)
                return "[]";
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetParameters());
            return namesJson;
        }

        /// <summary>
        /// forWrite is passed through to GetParametersExtended and defaults to false for callers
        /// that omit it.
        /// </summary>
        public string GetParameterNamesExtended(bool forWrite = false)
        {
            if (_app.ActiveEditDocument == null)
                return "[]";
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetParametersExtended(forWrite));
            return namesJson;
        }

        /// <summary>
        /// Shared by the InComponent methods. The path string is a JSON array of names such as
        /// ["SubAsm:1","Part:1"], and a null or empty string becomes an empty path.
        /// ComponentDocumentUtils resolves the document from the active edit document, and
        /// getNamesFunc picks which list to build. "[]" comes back when there is no edit document
        /// or no document is found.
        /// </summary>
        private string GetNamesInComponent<T>(string componentPathStr, Func<NamesListGetter, T> getNamesFunc)
        {
            if (_app.ActiveEditDocument == null)
                return "[]";
            string[] componentPath = string.IsNullOrEmpty(componentPathStr)
                ? new string[] { }
                : JsonConvert.DeserializeObject<string[]>(componentPathStr);
            Document doc = ComponentDocumentUtils.GetComponentDocument(_app.ActiveEditDocument, componentPath);
            if (doc != null)
            {
                NamesListGetter getter = new NamesListGetter(doc);
                var names = getNamesFunc(getter);
                string namesJson = JsonConvert.SerializeObject(names);
                return namesJson;
            }
            return "[]";
        }

        public string GetParameterNamesInComponent(string componentPathStr, bool forWrite = false)
        {
            return GetNamesInComponent(componentPathStr, getter => getter.GetParametersExtended(forWrite));
        }

        public string GetCustomPropertyNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetCustomProperties());
            return namesJson;
        }

        public string GetCustomPropertyNamesInComponent(string componentPathStr)
        {
            return GetNamesInComponent(componentPathStr, getter => getter.GetCustomProperties());
        }

        public string GetFeatureNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetFeatureNames());
            return namesJson;
        }

        public string GetFeatureNamesInComponent(string componentPathStr)
        {
            return GetNamesInComponent(componentPathStr, getter => getter.GetFeatureNames());
        }

        public string GetComponentNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetComponentNames());
            return namesJson;
        }

        public string GetMaterialNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetMaterialNames());
            return namesJson;
        }

        public string GetAppearanceNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetAppearanceNames());
            return namesJson;
        }

        public string GetRuleNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetRuleNames());
            return namesJson;
        }

        public string GetFormNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetFormNames());
            return namesJson;
        }

        public string GetGlobalFormNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetGlobalFormNames());
            return namesJson;
        }

        public string GetNamedEntityNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetNamedEntityNames());
            return namesJson;
        }

        public string GetModelStateNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetModelStateNames());
            return namesJson;
        }

        public string GetComponentOccurrencePatternNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetComponentOccurrencePatternNames());
            return namesJson;
        }

        public string GetConstraintNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetConstraintNames());
            return namesJson;
        }

        public string GetJointNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetJointNames());
            return namesJson;
        }

        public string GetSheetMetalRuleNames()
        {
            string namesJson = JsonConvert.SerializeObject(GetGetter().GetSheetMetalRuleNames());
            return namesJson;
        }

        /// <summary>
        /// Workbook names from an ExcelListGetter built on the active edit document.
        /// </summary>
        public string GetExcelWorkbookNames()
        {
            ExcelListGetter getter = new ExcelListGetter(_app.ActiveEditDocument);
            string namesJson = JsonConvert.SerializeObject(getter.GetExcelWorkbookNames());
            return namesJson;
        }

        /// <summary>
        /// Worksheet names of the workbook with the given name.
        /// </summary>
        public string GetExcelWorksheetNames(string workbookName)
        {
            ExcelListGetter getter = new ExcelListGetter(_app.ActiveEditDocument);
            string namesJson = JsonConvert.SerializeObject(getter.GetExcelWorksheetNames(workbookName));
            return namesJson;
        }

        /// <summary>
        /// Pairs names and ids by index, so the second category name gets the second id as its
        /// TypeCode string; the loop length comes from the names array.
        /// </summary>
        public string GetRevitCategories()
        {
            string[] categoryNames = _app.FileManager.GetRevitFamilyCategories(true);
            int[] categoryIds = _app.FileManager.GetRevitFamilyCategoryIds();
            var nameList = new List<NameWithTypeCode>(categoryNames.Length);
            for (int i = 0; i < categoryNames.Length; i++)
            {
                nameList.Add(new NameWithTypeCode(categoryNames[i], categoryIds[i].ToString()));
            }
            string namesJson = JsonConvert.SerializeObject(nameList);
            return namesJson;
        }

        public string GetNumericFormat()
        {
            // Uses the current culture, so under de-DE the result is
            // {"DecimalSeparator":",","GroupSeparator":"."}.
            NumberFormatInfo numberFormat = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormat.NumberDecimalSeparator;
            string groupSeparator = numberFormat.NumberGroupSeparator;
            var numericFormat = new { DecimalSeparator = decimalSeparator, GroupSeparator = groupSeparator };
            string numericFormatJson = JsonConvert.SerializeObject(numericFormat);
            return numericFormatJson;
        }

        /// <summary>
        /// Does nothing without an active document. The path JSON is parsed as in
        /// GetNamesInComponent, and the selector is stored before StartSelection runs, so
        /// InSelectionMode already reports true while selection starts.
        /// </summary>
        public void StartSelectionMode(string whatToSelect, string currentObjectJSON)
        {
            if (_app.ActiveDocument == null)
                return;
            string[] componentPath = string.IsNullOrEmpty(currentObjectJSON)
                ? new string[] { }
                : JsonConvert.DeserializeObject<string[]>(currentObjectJSON);

            var currentSelector = new ComponentSelector(_app, componentPath);
            _currentSelector = currentSelector;
            currentSelector.StartSelection();
        }

        public bool InSelectionMode => _currentSelector != null;

        /// <summary>
        /// Ends and drops the selector; a second call finds null and does nothing.
        /// </summary>
        public void EndSelectionMode()
        {
            if (_currentSelector != null)
            {
                _currentSelector.EndSelection();
                _currentSelector = null;
            }
        }

        /// <summary>
        /// A fresh getter on each call, so every query sees the edit document current at that
        /// moment.
        /// </summary>
        private NamesListGetter GetGetter()
        {
            return new NamesListGetter(_app.ActiveEditDocument);
        }
    }
}
