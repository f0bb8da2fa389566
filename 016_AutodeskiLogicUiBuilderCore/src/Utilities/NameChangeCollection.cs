/*
 * Tracks renames as a map from each original name to its latest name and can apply them to stored
 * forms. Chained renames collapse, so A to B then B to C leaves A to C. Renaming back, as in A to
 * B then B to A, removes the entry.
 */
using Autodesk.iLogic.UiBuilderCore.Storage;
using System.Collections.Generic;

namespace Autodesk.iLogic.UiBuilderCore.Utilities
{
	public class NameChange
	{
		public string OldName
		{
			get;
			private set;
		}

		public string NewName
		{
			get;
			private set;
		}

		public bool Changed
		{
			get;
			private set;
		}

		public NameChange()
		{ }

		public NameChange(string oldName, string newName)
		{
			OldName = oldName;
			NewName = newName;
			Changed = (oldName != newName);
		}
	}

	public class NameChangeCollection
	{
		Dictionary<string, string> nameMap = new Dictionary<string, string>();

		public IDictionary<string, string> NameMap
		{
			get { return nameMap; }
		}

		public void AddNameChange(NameChange nameChange)
		{
			foreach(KeyValuePair<string, string> kvp in nameMap)
			{
				if (kvp.Value == nameChange.OldName)
				{
					if (kvp.Key == nameChange.NewName)
						nameMap.Remove(kvp.Key);
					else
						nameMap[kvp.Key] = nameChange.NewName;
					// The map is changed inside the loop, so returning at once keeps the
					// enumeration from continuing over a modified dictionary.
					return;
				}
			}

			nameMap[nameChange.OldName] = nameChange.NewName;
		}

		public string GetOriginalName(string newName)
		{
			foreach (KeyValuePair<string, string> kvp in nameMap)
			{
				if (kvp.Value == newName)
					return kvp.Key;
			}

			// A name with no recorded rename is its own original.
			return newName;
		}
		
		public void ChangeFormNames(UiStorage storage)
		{
			foreach (KeyValuePair<string, string> kvp in nameMap)
			{
				// Only forms stored under their original name are renamed; other entries are
				// skipped.
				if (storage.FormSpecificationExists(kvp.Key))
					storage.Rename(kvp.Key, kvp.Value);
			}
		}
	}
}
