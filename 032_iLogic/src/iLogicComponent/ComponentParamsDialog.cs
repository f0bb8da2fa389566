using System.Globalization;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Inventor;
using iLogic.My.Resources;

namespace iLogic.iLogicComponent
{
    /// <summary>
    /// The parameters of the component being placed (its copy's user parameters): the user sets them, OK places the
    /// component with them; closing the dialog otherwise ends the placement.
    /// </summary>
    internal class ComponentParamsDialog : CommonForm
    {
        private readonly iLogicComponentPlacer m_placer;
        private readonly DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };

        internal ComponentParamsDialog(iLogicComponentPlacer placer)
        {
            m_placer = placer;
            Text = StringsA1.PlaceComponent_DialogTitle;
            m_grid.Columns.Add("Name", Titles.Parameter);
            m_grid.Columns.Add("Expression", Titles.Equation);
            // The name column is read-only because PlaceWithValues looks each parameter up by this
            // cell.
            m_grid.Columns[0].ReadOnly = true;
            Document doc = placer.ComponentDocument;
            // With no component document the grid stays empty, and OK places the component
            // unchanged.
            if (doc != null)
            {
                foreach (Parameter param in doc.Parameters)
                {
                    // Only user parameters are listed, so only they can be changed before placing.
                    if (param.ParameterType == ParameterTypeEnum.kUserParameter)
                    {
                        m_grid.Rows.Add(param.Name, param.Expression);
                    }
                }
            }
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (sender, e) => PlaceWithValues();
            Controls.Add(m_grid);
            Controls.Add(ok);
        }

        private void PlaceWithValues()
        {
            Document doc = m_placer.ComponentDocument;
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                Parameter param = doc.Parameters[(string)row.Cells[0].Value];
                // An emptied cell gives an empty string here, never null.
                string expression = System.Convert.ToString(row.Cells[1].Value, CultureInfo.InvariantCulture);
                // Only expressions that differ are written back, so untouched parameters are not
                // reassigned.
                if (param.Expression != expression)
                {
                    param.Expression = expression;
                }
            }
            // The values are set on the copy first, so the component is placed with them.
            m_placer.PlaceComponent();
            Close();
        }
    }
}
