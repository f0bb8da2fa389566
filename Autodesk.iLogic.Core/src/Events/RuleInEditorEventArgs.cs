namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using global::iLogic;
    using Inventor;

    /// <summary>The question which rule of which document an editor holds; the editor writes its answer in.</summary>
    public class RuleInEditorEventArgs : EventArgs
    {
        public Document Document { get; set; }
        public ILmiRule Rule { get; set; }
    }
}
