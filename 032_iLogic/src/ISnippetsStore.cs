/*
 * Loads and saves a CodeSnippets collection in a store named by StorageName.
 */
using System.IO.Compression;

namespace iLogic
{
	public interface ISnippetsStore
	{
		CodeSnippets Load();
		void Save(CodeSnippets snippets);
		string StorageName { get; set; }
	}
}
