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
	}
}
