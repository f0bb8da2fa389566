/*
 * Loads and saves a snippet collection in one XML file whose path can be changed; Load returns
 * null when the file is missing, and Save renumbers snippets before writing.
 */
using System.IO;

namespace iLogic
{
	public class SnippetsFileStore : ISnippetsStore
	{
		private string m_fileName;
		public SnippetsFileStore(string fileName)
		{
			m_fileName = fileName;
		}

		public string StorageName { 
			get => m_fileName;
			set => m_fileName = value;
		}

		public CodeSnippets Load()
		{
			if (!File.Exists(m_fileName))
				return null;

			return CodeSnippetsRead.ReadXML(m_fileName);
		}

		public void Save(CodeSnippets snippets)
		{
			SnippetIndexNumbers.AddNumbers(snippets);
			snippets.WriteXML(m_fileName);
		}
	}
}
