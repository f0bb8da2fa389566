/*
 * Supplies full paths for the system, Vault and user snippet XML files. Each property passes a
 * fixed file name to SupportFileUtil.GetLocalizedSupportFilePath, and the path is resolved again
 * on every read.
 */
namespace iLogic
{
	public static class CodeSnippetUtils
	{
		private const string SystemSnippetsFileName = "iLogicSnippets.xml";
		private const string SystemVaultSnippetsFileName = "iLogicVaultSnippets.xml";
		private const string UserSnippetsFileName = "iLogicUserSnippets.xml";

		public static string DefaultSystemSnippetFilename
		{
		    get { return SupportFileUtil.GetLocalizedSupportFilePath(SystemSnippetsFileName); }
		}

		public static string DefaultSystemVaultSnippetFilename
		{
			get { return SupportFileUtil.GetLocalizedSupportFilePath(SystemVaultSnippetsFileName); }
		}

		public static string DefaultUserSnippetFilename
		{
		    get { return SupportFileUtil.GetLocalizedSupportFilePath(UserSnippetsFileName); }
		}
	}
}
