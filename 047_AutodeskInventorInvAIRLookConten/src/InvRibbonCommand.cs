/*
 * Holds a command id and whether the command is built in; only the built-in flag is exposed.
 */
using System;
using Autodesk.Windows;
using Autodesk.Inventor.Util;



namespace Autodesk.Inventor.InvAIRLookContent
{
    class InvRibbonCommand
    {
        public InvRibbonCommand(String commandId, bool bIsBuildIn)
        {
            mCommandId = commandId;
            mIsBuildIn = bIsBuildIn;
        }

        public bool IsBuildIn
        {
            get
            {
                return mIsBuildIn;
            }
        }

        #region Variables
        private string mCommandId;
        private bool mIsBuildIn;
        #endregion Variables
    }
}
