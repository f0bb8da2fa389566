/*
 * Helpers for a parameter grid built on DataGridView. ParamEditorComboBox fills combo box cells
 * with a parameter's expression list, passing number expressions through ParamExpressionToLocale.
 * It then selects the item that matches a value given as a number or a string. It also builds
 * true/false cells and resets a cell to a former value. ParamEditorUtil checks cells and rows for
 * content and error text, greys out read-only cells, and returns a row's Tag unless the Tag is a
 * deleted Parameter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Inventor;

namespace iLogic
{

    public static class ParamEditorComboBox
    {
        internal static DataGridViewComboBoxCell GetParamComboBox(Parameter param, object valToShow, DocWithParameters invParams)
        {
            DataGridViewComboBoxCell cbc = new DataGridViewComboBoxCell();
            string[] vals = CadExpressionList.GetExpressionList(param);
            ComboBoxCellSetValues(cbc, vals, param, valToShow, invParams);
            return cbc;
        }

        internal static void ComboBoxCellSetValues(DataGridViewComboBoxCell cbc, string[] vals, Parameter param, object valToShow, DocWithParameters invParams)
        {
            // Value is cleared before Items so the cell does not keep a value that is no longer in
            // its list. A null list leaves the cell empty.
            cbc.Value = null;
            cbc.Items.Clear();
            if (vals == null) return;
            ParameterDataType paramDataType = ParamUtil.GetDataType(param);
            foreach (string val in vals)
            {
                // Only number parameters go through ParamExpressionToLocale; other types are added
                // as given.
                if (paramDataType == ParameterDataType.kNumberParameterType)
                    cbc.Items.Add(ConvInvariant.ParamExpressionToLocale(val));
                else
                    cbc.Items.Add(val);
            }
            ComboBoxCellSetValueSelected(cbc, param, valToShow, invParams);
        }

        internal static void ComboBoxCellSetValueSelected(DataGridViewComboBoxCell cbc, Parameter param, object valToShow, DocWithParameters invParams)
        {
            ParameterDataType paramDataType = ParamUtil.GetDataType(param);
            CadParamWithUnits cadParam = null;
            if (paramDataType == ParameterDataType.kNumberParameterType) cadParam = new CadParamWithUnits(param);
            // Items are tried in list order and the first match is selected. An item matches if it
            // is numeric and within 0.0001 of a double valToShow, or equals a string valToShow, or
            // equals the parameter's own expression. For number parameters, an item also matches
            // if it evaluates to within 0.0001 of valToShow in the parameter's units.
            foreach (object val in cbc.Items)
            {
                bool isEqual = false;
                string expr = val as string;
                if (valToShow is double)
                {
                    // For example, with valToShow 10, an item "10" matches with a difference of 0,
                    // while "11" does not.
                    if (val is double || Information.IsNumeric(val))
                        isEqual = Math.Abs(Convert.ToDouble(val) - (double)valToShow) < 0.0001;
                }
                else
                {
                    string strVal = valToShow as string;
                    if (strVal != null && expr != null)
                        isEqual = expr == strVal;
                }
                if (!isEqual && expr != null)
                {
                    // An item equal to the parameter's current expression is selected even when
                    // valToShow differs from it.
                    if (expr == param.Expression)
                        isEqual = true; //show
                    else if (cadParam != null && valToShow is double && Math.Abs(cadParam.EvaluateInItsOwnUnits(expr, invParams.Document, invParams.Parameters) - (double)valToShow) < 0.0001)
                        isEqual = true; //set
                }
                if (isEqual)
                {
                    string newCellValue = val.ToString();
                    // Skipping an equal value leaves the cell untouched when the match is already
                    // selected.
                    if (Convert.ToString(cbc.Value) != newCellValue) //The cell value is always converted to string
                        cbc.Value = newCellValue;
                    return;
                }

            }
            cbc.Value = null;
        }

        public static ArrayList GetComboBoxValues(DataGridViewComboBoxCell cbc)
        {
            if (cbc == null) return null;
            ArrayList elems = new ArrayList();
            foreach (object o in cbc.Items) elems.Add(o);
            return elems;
        }

        public static void ComboBoxResetValue(DataGridViewComboBoxCell cbc, string oldValue)
        {
            if (cbc.Items.Count > 0)
            {
                foreach (object item in cbc.Items)
                {
                    // Items are compared by their string form. If none matches, the first item is
                    // chosen; an empty list clears the value.
                    if (Convert.ToString(item) == oldValue)
                    {
                        cbc.Value = item;
                        return;
                    }
                }
                cbc.Value = cbc.Items[0];
            }
            else
                cbc.Value = null;
        }

        public static DataGridViewComboBoxCell GetBooleanComboBox(object visibleVal)
        {
            DataGridViewComboBoxCell cbc = new DataGridViewComboBoxCell();
            // The items are the string forms of true and false, and visibleVal goes through the
            // same conversion, so a bool selects one of them.
            cbc.Items.Add(Convert.ToString(true));
            cbc.Items.Add(Convert.ToString(false));
            cbc.Value = Convert.ToString(visibleVal);
            return cbc;
        }

        public static void ComboBoxOnSelectionChangeInitialize(Control control, EventHandler selChange)
        {
            ComboBox cb = control as ComboBox;
            if (cb != null)
            {
                // Removing the handler before adding it keeps it attached only once, even when
                // this is called again for the same control. Controls that are not a ComboBox are
                // ignored.
                cb.SelectionChangeCommitted -= selChange.Invoke;
                cb.SelectionChangeCommitted += selChange.Invoke;
            }
        }
    }

    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    public static class ParamEditorUtil
    {
        public static bool CellHasContents(DataGridViewCell cell)
        {
            // Only a non-empty string counts as content; null or a non-string value such as a
            // number counts as empty.
            return !string.IsNullOrEmpty(cell.Value as string);
        }

        public static bool RowHasCellError(DataGridViewRow row)
        {
            foreach(DataGridViewCell c in row.Cells)
            {
                if (!string.IsNullOrEmpty(c.ErrorText)) return true;
            }
            return false;
        }

        public static void CellSetReadonly(DataGridViewCell cell)
        {
            cell.ReadOnly = true;
            cell.Style.BackColor = System.Drawing.Color.LightGray;
        }

        public static object RowLiveParam(DataGridViewRow row)
        {
            object obj = row.Tag;
            if (obj == null) return null;
            Parameter param = obj as Parameter;
            if (param != null)
            {
                // A Parameter that has been deleted from the document yields null, like an empty
                // Tag. Any other Tag object is returned unchanged.
                if (param.HealthStatus == HealthStatusEnum.kDeletedHealth)
                    return null; //live param?
            }
            return obj;
        }

        public static bool AnyCellHasErrors(DataGridView dgv)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (!string.IsNullOrEmpty(cell.ErrorText))
                    {
                        // The first error found, scanning in row and cell index order, becomes the
                        // current cell before the method returns true.
                        dgv.CurrentCell = cell;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
