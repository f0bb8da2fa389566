/*
 * Ties the attribute handling of LmiBaseAttribs to a client browser node definition, reading
 * attributes from the node's AttributeSets and exposing the node's label as Name.
 */
namespace iLogic
{
    using Inventor;
    using System;

    [Serializable]
    public class LmiBrowserNode : LmiBaseAttribs
    {
        private Inventor.ClientBrowserNodeDefinition m_nodeDef;

        /// <summary>
        /// The cast throws InvalidCastException when the definition is not a
        /// ClientBrowserNodeDefinition.
        /// </summary>
        public LmiBrowserNode(BrowserNodeDefinition nodeDef) : this((Inventor.ClientBrowserNodeDefinition)nodeDef)
        {
        }

        public LmiBrowserNode(Inventor.ClientBrowserNodeDefinition nodeDef) : base(nodeDef.AttributeSets)
        {
            this.m_nodeDef = nodeDef;
        }

        public virtual string Name
        {
            get
            {
                return this.m_nodeDef.Label;
            }
            set
            {
                this.m_nodeDef.SetLabel(value);
            }
        }

        public virtual Inventor.ClientBrowserNodeDefinition NodeDef
        {
            get
            {
                return this.m_nodeDef;
            }
        }
    }
}
