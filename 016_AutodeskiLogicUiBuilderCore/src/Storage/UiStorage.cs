using Autodesk.iLogic.UiBuilderCore.Data;
using System.Collections.Generic;

namespace Autodesk.iLogic.UiBuilderCore.Storage
{
	/// <summary>
	/// A store of form specifications by name: the forms of a document or the global forms in a
	/// folder (the implementations come with the iLogic core).
	/// </summary>
	public abstract class UiStorage
	{
		public abstract ICollection<string> FormNames
		{ get; }

		public abstract bool ContainsForms
		{ get; }

		public abstract bool HaveWriteAccess
		{ get; }

		public abstract bool FormSpecificationExists(string formName);

		public abstract bool IsReadOnly(string formName);

		public abstract FormSpecification LoadFormSpecification(string formName);

		public abstract void SaveFormSpecification(FormSpecification formSpec);

		public abstract void DeleteFormSpecification(string formName);

		public abstract void DeleteAll();

		public abstract void Rename(string oldName, string newName);

		/// <summary>The names of the stored forms (ignoring case), but the one given (a form may keep its own name).</summary>
		public ICollection<string> UsedNames(string exceptName)
		{
			var names = new HashSet<string>(FormNames, System.StringComparer.OrdinalIgnoreCase);
			names.Remove(exceptName ?? string.Empty);
			return names;
		}

		/// <summary>Drops the window state and customization kept for the form (by its name and id) apart from its
		/// specification; the storages here keep none apart, so the stored form stays as it is.</summary>
		public void ResetStateAndCustomization(FormSpecification formSpec)
		{
		}

		/// <summary>After a rename, the form of the old name goes.</summary>
		public void DeleteOldFormSpecification(Autodesk.iLogic.UiBuilderCore.Utilities.NameChange nameChange)
		{
			if (nameChange.Changed && FormSpecificationExists(nameChange.OldName))
				DeleteFormSpecification(nameChange.OldName);
		}
	}
}
