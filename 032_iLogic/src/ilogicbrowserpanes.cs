/*
 * Finds the add-in's own browser pane in an Inventor document by matching each pane's internal
 * name against a fixed prefix plus the client ID given at construction. The debug method uses that
 * lookup to dump the attribute data of the pane's top-level nodes and their direct children.
 */
namespace iLogic
{
    using Autodesk.iLogic.Core;
    using Inventor;
    using System;
    using System.Windows.Forms;

    internal class IlogicBrowserPanes
    {
        private string strClientID;
        internal IlogicBrowserPanes(string clientIdString)
        {
            this.strClientID = clientIdString;
        }

        #region Find Methods

        /// <summary>
        /// Returns null rather than throwing, both for a null document or pane collection and for
        /// any exception raised while iterating the panes.
        /// </summary>
        internal BrowserPane FindOurPane(Document doc)
        {
            if ((doc == null) || (doc.BrowserPanes == null))
            {
                return null;
            }
            // only document with at least 2 panes can have our
            // pane defined, so skip others
            if (doc.BrowserPanes.Count <= 1)
            {
                return null;
            }
            try
            {
                foreach (BrowserPane bp in doc.BrowserPanes)
                {
                    if (bp == null)
                    {
                        continue;
                    }

                    // For example, with client ID "X" the pane sought is named "iLogicTreeX", and
                    // the first match wins.
                    if (bp.InternalName == "iLogicTree" + strClientID)
                    {
                        return bp;
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
        #endregion

        #region Debug support

        public void RulesShowAttribData(Document doc)
        {
            BrowserPane pane = this.FindOurPane(doc);
            if (pane == null)
            {
                return;
            }
            // Walks only two levels: each top-level node, then its direct children.
            foreach (BrowserNode node in pane.TopNode.BrowserNodes)
            {
                this.NodeShowAttribData(node, string.Empty);

                foreach (BrowserNode paramNode in node.BrowserNodes)
                {
                    this.NodeShowAttribData(paramNode, "\t");
                }
            }
        }

        private void NodeShowAttribData(BrowserNode node, string tabPrefix)
        {
            AttributeUtils.ShowAttribs(node.BrowserNodeDefinition, 128);
        }
        #endregion
    }
}
