/*
 * Writes a VB source file that holds a partial class. The file contains the editor's imports
 * block, then the class declaration built from a FullVbClassName, then a fixed rule body, then the
 * closing of the class. The default class name gets one file, whose path is cached and reused on
 * later calls; any other name gets a newly generated file on every call.
 */
using System.Text;
using System.IO;
using Autodesk.iLogic.Exec;

namespace iLogic.RuleEditor
{
	static class ThisRulePartialSource
	{
		internal static string WritePartialSourceFile(FullVbClassName className)
		{
			// On a repeat call for the default class the cached file is returned without being
			// rewritten, so a changed imports block is not picked up for it.
			if (className.IsDefault && _defaultClassPath != null)
				return _defaultClassPath;

			string newFullPath = Autodesk.iLogic.RuleEditor.TempFiles.GenerateVbFilePath();

			// The path is registered with TempFiles before the file is written.
			TempFiles.Add(newFullPath);
			WritePartialSourceFile(newFullPath, className);

			if (className.IsDefault)
				_defaultClassPath = newFullPath;

			return newFullPath;
		}

		private static void WritePartialSourceFile(string path, FullVbClassName className)
		{
			using (StreamWriter writer = new StreamWriter(path))
			{
				string importsBlock = Controls.SyntaxEditorControlModel.GetImportsBlock();
				writer.Write(importsBlock);

				writer.WriteLine();

				StringBuilder classDecl = new StringBuilder();
				className.AddFullClassDeclaration(classDecl);
				writer.Write(classDecl);

				writer.Write(Autodesk.iLogic.RuleEditor.ConstantVbFiles.ThisRulePartialText);

				StringBuilder endClass = new StringBuilder();
				className.AddEndClass(endClass);
				writer.Write(endClass);
			}
		}

		private static string _defaultClassPath;
	}
}
