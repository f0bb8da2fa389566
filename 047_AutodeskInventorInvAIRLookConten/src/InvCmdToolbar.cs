using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using System.Windows;


namespace Autodesk.Inventor.InvAIRLookContent
{
    //////////////////////////////////////////////////////////////////////////////
    /// \brief A toolbar that might be a part of an Inventor command
    /// 
    class InvCmdToolbar : InvToolbar
    {
        #region Methodss
        ///////////////////////////////////////////////////////////////////////
        public InvCmdToolbar(string name)
            : base(name, true)
        {

        }
        #endregion
    }
}
