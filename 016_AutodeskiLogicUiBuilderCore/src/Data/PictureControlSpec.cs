/*
 * Picture specs: a folder container for pictures, and a picture control that shows an image and
 * can be bound to a picture parameter by name. The control's image is copied through
 * BitmapSerializable. LabelVisible starts false.
 */
using System;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	[Serializable]
	public class PictureFolderSpec : UiElementContainerSpec
	{
		#region Constructors

		public PictureFolderSpec()
		{ }

		public PictureFolderSpec(PictureFolderSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new PictureFolderSpec(this);
		}
		#endregion
	}

	[Serializable]
	public class PictureControlSpec : ControlSpec
	{
        #region Properties

        public BitmapSerializable Image
        { get; set; }

        public string PictureParameterName
        { get; set; }

		public bool LabelVisible
		{ get; set; }
        #endregion

        #region Constructors

        public PictureControlSpec()
        {
            Image = new BitmapSerializable();
        }

        public PictureControlSpec(PictureControlSpec source)
            : base(source)
        {
            Image = new BitmapSerializable(source.Image);
            PictureParameterName = source.PictureParameterName;
			LabelVisible = source.LabelVisible;
        }

        public override UiElementSpec Copy()
        {
            return new PictureControlSpec(this);
        }
        #endregion

        public override bool DependsOnParameter(string parameterName)
        {
            // A null or empty name matches any picture control; otherwise only an exact,
            // case-sensitive match on PictureParameterName counts.
            return string.IsNullOrEmpty(parameterName) || (parameterName == PictureParameterName);
        }

        public override bool RenameParameter(string oldName, string newName)
        {
            // Base renaming runs first. Unlike parameter controls, only the binding is updated
            // here, and Name is left unchanged.
            bool controlHasChanged = base.RenameParameter(oldName, newName);

            if (oldName == PictureParameterName)
            {
                PictureParameterName = newName;
                return true;
            }

            return controlHasChanged;
        }

        public override string InventorObjectDisplayName
        {
            get
            {
                return PictureParameterName;
            }
        }
    }
}
