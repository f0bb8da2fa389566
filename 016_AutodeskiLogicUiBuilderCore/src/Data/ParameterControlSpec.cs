/*
 * Value controls whose read-only state can be locked, plus the control bound to a model parameter
 * by name. Setting AlwaysReadOnly to true forces ReadOnly to true, and the ReadOnly setter ignores
 * false while the lock is on. Clearing the lock leaves ReadOnly as it was.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	[Serializable]
	public abstract class ValueControlSpec : ControlSpec
	{
		private bool readOnly;
		private bool alwaysReadOnly;

		public ValueControlSpec()
		{ }

		public ValueControlSpec(ValueControlSpec source)
			: base(source)
		{
			// ReadOnly is copied first, while this new object's lock is still off, so the source
			// value lands as is before AlwaysReadOnly is applied.
			ReadOnly = source.ReadOnly;
			AlwaysReadOnly = source.AlwaysReadOnly;
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				if (alwaysReadOnly)
					readOnly = true;
				else
					readOnly = value;
			}
		}

		[DefaultValue(false)]
		public bool AlwaysReadOnly
		{
			get
			{
				return alwaysReadOnly;
			}
			set
			{
				alwaysReadOnly = value;
				if (alwaysReadOnly)
					ReadOnly = true;
			}
		}
	}

	[Serializable]
	public class ParameterControlSpec : ValueControlSpec
	{
		public string ParameterName
		{ get; set; }

		public ControlType EditControlType
		{ get; set; }

		#region Constructors

		public ParameterControlSpec()
		{ }

		public ParameterControlSpec(ParameterControlSpec source)
			: base(source)
		{
			ParameterName = source.ParameterName;
			EditControlType = source.EditControlType;
		}

		public override UiElementSpec Copy()
		{
			return new ParameterControlSpec(this);
		}
		#endregion

		public override string InventorObjectDisplayName
		{
			get
			{
				return ParameterName;
			}
		}

		public override bool DependsOnParameter(string parameterName)
		{
			// A null or empty name matches every parameter control; otherwise only an exact match
			// on ParameterName counts.
			return string.IsNullOrEmpty(parameterName) || (parameterName == ParameterName);
		}

		public override bool RenameParameter(string oldName, string newName)
		{
			// Base renaming runs first in every case. The result is true if either the base or the
			// parameter binding changed, and Name is updated by substring replacement.
			bool controlHasChanged = base.RenameParameter(oldName, newName);

			if (oldName == ParameterName)
			{
				ParameterName = newName;

				if (!string.IsNullOrEmpty(Name))
					Name = Name.Replace(oldName, newName);

				return true;
			}

			return controlHasChanged;
		}

		[XmlIgnore]
		public override bool SizeConstraintsUseHeight
		{
			get
			{
				// Height constraints apply to every edit control type except text box, combo box,
				// true-or-false and check box.
				return (EditControlType != ControlType.TextBox)
					&& (EditControlType != ControlType.ComboBox)
					&& (EditControlType != ControlType.TrueOrFalse)
					&& (EditControlType != ControlType.CheckBox);
			}
		}
	}
}
