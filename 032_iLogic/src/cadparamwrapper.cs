/*
 * Wraps an Inventor parameter so a list or grid can show its original name as text and hand back
 * the wrapped parameter object through Value.
 */
#region Using
using System.Windows.Forms;
using Autodesk.iLogic.Automation;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Interfaces;
using Inventor;
#endregion

namespace iLogic
{
    internal class CadParamWrapper
    {
        #region Members

        public ParameterWithName m_param;

        #endregion

        #region Construction

        public CadParamWrapper()
        {
        }

        public CadParamWrapper(Inventor.Parameter param)
        {
            // The as cast leaves m_param null when the factory result is not a ParameterWithName,
            // and ToString then yields an empty string.
            m_param = CadParamWithNameFactory.CreateCadParamWithName(param, string.Empty) as ParameterWithName;
        }
        #endregion

        #region Access Methods

        public override string ToString()
        {
            if (m_param != null)
            {
                return m_param.OriginalName;
            }
            return string.Empty;
        }

        public string DisplayValue
        {
            get
            {
                return this.ToString();
            }
        }

        public object Value
        {
            get
            {
                return m_param;
            }
        }

        #endregion
    }
}
