/*
 * Specs for a whole form and for the containers inside it: groups with an optional caption image,
 * tab groups, bordered groups, rows and columns. FormSpecification adds form-wide settings such as
 * style, predefined buttons and modality. It treats the form whose name equals LauncherUiName as
 * the launcher page. Copy constructors copy their own fields after the base copy, and each Copy
 * override returns a new instance of its own class.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	[Serializable]
	public class FormSpecification : UiElementContainerSpec
	{
		public StyleAndSkinName StyleAndSkinName
		{ get; set; }

        public bool AllowCustomization
        { get; set; }

        public FormPredefinedButtonsEnum PredefinedButtons
        { get; set; }

        public bool Modal
        { get; set; }

        [DefaultValue(false)]
        public bool ItemBordersVisible
        { get; set; }

        [DefaultValue(false)]
        public bool IsLauncherPage
        { get; set; }     
        
        [DefaultValue(false)]
        public bool ShowOnPlaceComponent
        { get; set; }
        #region Constructors

        /// <summary>
        /// A new form allows customization and has a Done button.
        /// </summary>
        public FormSpecification()
        {
            StyleAndSkinName = new StyleAndSkinName();
            AllowCustomization = true;
            PredefinedButtons = FormPredefinedButtonsEnum.Done;
        }

        /// <summary>
        /// The default constructor runs first, and Name is set before it is tested, because the
        /// launcher check reads Name. The comparison is exact and case-sensitive. A launcher page
        /// gets no customization and no predefined buttons.
        /// </summary>
        public FormSpecification(string name)
            : this()
        {
            Name = name;

            IsLauncherPage = (Name == LauncherUiName);
            AllowCustomization = !IsLauncherPage;
            if (IsLauncherPage)
                PredefinedButtons = FormPredefinedButtonsEnum.None;
        }

        /// <summary>
        /// Builds a form under a new name that keeps the base form's Guid; nothing else is taken
        /// from baseForm.
        /// </summary>
        public FormSpecification(string name, FormSpecification baseForm)
            : this(name)
        {
            Guid = baseForm.Guid;
        }

        public FormSpecification(FormSpecification source)
            : base(source)
        {
            StyleAndSkinName = new StyleAndSkinName(source.StyleAndSkinName);
            AllowCustomization = source.AllowCustomization;
            PredefinedButtons = source.PredefinedButtons;
            Modal = source.Modal;
            ItemBordersVisible = source.ItemBordersVisible;
            IsLauncherPage = source.IsLauncherPage;
            ShowOnPlaceComponent = source.ShowOnPlaceComponent;
        }

        public override UiElementSpec Copy()
        {
            return new FormSpecification(this);
        }
        #endregion

        [XmlIgnore]
        public bool ChangesModelImmediately
        {
            get
            {
                // Forms with OK/Cancel or OK/Cancel/Apply buttons never report immediate changes.
                // Any other form does, unless HasRuleButtonWithApply is true.
                if ((PredefinedButtons == FormPredefinedButtonsEnum.OkCancel)
                    || (PredefinedButtons == FormPredefinedButtonsEnum.OkCancelApply))
                    return false;

                return !HasRuleButtonWithApply;
            }
        }

		public static readonly string LauncherUiName = "iLogicBrowserUiFormSpecification";
	}

	[Serializable]
	public class ControlSpecGroupBase : UiElementContainerSpec
	{
		public BitmapSerializable CaptionImage
		{ get; set; }

		public ControlSpecGroupBase()
		{
			CaptionImage = new BitmapSerializable();
		}

		public ControlSpecGroupBase(ControlSpecGroupBase source)
			: base(source)
		{
			CaptionImage = new BitmapSerializable(source.CaptionImage);
		}
	}

	[Serializable]
	public class ControlTabGroupSpec : ControlSpecGroupBase
	{
		public ControlTabGroupSpec()
		{ }

		public ControlTabGroupSpec(ControlTabGroupSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new ControlTabGroupSpec(this);
		}
	}

	[Serializable]
	public class ControlGroupSpec : ControlSpecGroupBase
	{
		public bool BordersVisible
		{ get; set; }

		public ControlGroupSpec()
		{
			// Borders start visible for new groups; copies take the source's setting.
			BordersVisible = true;
		}

		public ControlGroupSpec(ControlGroupSpec source)
			: base(source)
		{
			BordersVisible = source.BordersVisible;
		}

		public override UiElementSpec Copy()
		{
			return new ControlGroupSpec(this);
		}
	}

	[Serializable]
	public class ControlRowSpec : UiElementContainerSpec
	{
		public ControlRowSpec()
		{ }

		public ControlRowSpec(ControlRowSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new ControlRowSpec(this);
		}
	}


	[Serializable]
	public class ControlColumnSpec : UiElementContainerSpec
	{
		public ControlColumnSpec()
		{ }
	}
}
