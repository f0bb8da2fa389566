using System;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// Base of every element of a form specification. The derived types are listed for
	/// XmlSerializer, so a form with any of them stored in its items loads again.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(FormSpecification)), XmlInclude(typeof(ControlTabGroupSpec)), XmlInclude(typeof(ControlGroupSpec))]
	[XmlInclude(typeof(ControlRowSpec)), XmlInclude(typeof(ControlColumnSpec)), XmlInclude(typeof(PictureFolderSpec))]
	[XmlInclude(typeof(SimpleParameterControlSpec)), XmlInclude(typeof(NumericParameterControlSpec)), XmlInclude(typeof(TextParameterControlSpec))]
	[XmlInclude(typeof(MultiValueParameterControlSpec)), XmlInclude(typeof(MultiValueNumericParameterControlSpec)), XmlInclude(typeof(MultiValueTextParameterControlSpec))]
	[XmlInclude(typeof(BooleanParameterControlSpec)), XmlInclude(typeof(ParameterControlSpec)), XmlInclude(typeof(PictureControlSpec))]
	[XmlInclude(typeof(TextPropertyControlSpec)), XmlInclude(typeof(NumericPropertyControlSpec)), XmlInclude(typeof(BooleanPropertyControlSpec))]
	[XmlInclude(typeof(DatePropertyControlSpec)), XmlInclude(typeof(iPropertyControlSpec))]
	[XmlInclude(typeof(iLogicRuleControlSpec)), XmlInclude(typeof(iLogicExternalRuleControlSpec)), XmlInclude(typeof(FormButtonControlSpec))]
	public abstract class UiElementSpec
	{
		public string Name
		{ get; set; }

		public Guid Guid
		{ get; set; }

		public SizeConstraints SizeConstraints
		{ get; set; }

		protected UiElementSpec()
		{
			Guid = Guid.NewGuid();
			SizeConstraints = new SizeConstraints();
		}

		/// <summary>
		/// A copy keeps the name and the GUID of its source.
		/// </summary>
		protected UiElementSpec(UiElementSpec source)
		{
			Name = source.Name;
			Guid = source.Guid;
			SizeConstraints = new SizeConstraints(source.SizeConstraints);
		}

		/// <summary>
		/// Types without an override of their own (the column container) are copied member by
		/// member, with their own size constraints.
		/// </summary>
		public virtual UiElementSpec Copy()
		{
			var copy = (UiElementSpec)MemberwiseClone();
			copy.SizeConstraints = new SizeConstraints(SizeConstraints);
			return copy;
		}

		[XmlIgnore]
		public virtual string InventorObjectDisplayName
		{
			get { return Name; }
		}

		/// <summary>
		/// Returns true if the element changed.
		/// </summary>
		public virtual bool RenameParameter(string oldName, string newName)
		{
			return false;
		}

		/// <summary>
		/// Returns true if the element changed.
		/// </summary>
		public virtual bool RenameRule(string oldName, string newName)
		{
			return false;
		}

		[XmlIgnore]
		public virtual bool SizeConstraintsUseHeight
		{
			get { return true; }
		}
	}
}
