namespace Autodesk.UIModel
{
    /// <summary>
    /// The ISearchTarget member is ShowInContent, which is off by default.
    /// </summary>
    [Class(Name = "UIMLabel")]
    public class UIMLabel : UIMItem, ISearchTarget, ISearchContentProvider
    {
        public UIMLabel() : base()
        {
        }

        #region Method: ISearchable
        public bool ShowInContent { get; set; } = false;
        #endregion

        /// <summary>
        /// Auto generated code. Please see base class's comment
        /// </summary>
        public override UIMItem CopyConstructor()
        {
            return new UIMLabel();
        }

    }
}
