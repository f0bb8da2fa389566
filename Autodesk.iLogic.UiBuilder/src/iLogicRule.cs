namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// A rule of the document, as the designer lists it.
	/// </summary>
	public class iLogicRule
	{
		public string Name { get; set; }

		public bool IsCodeblocks { get; set; }

		public override string ToString() => IsCodeblocks ? Name + " [" + FormDesignerMessages.Codeblocks + "]" : Name;
	}

	/// <summary>
	/// An external rule, found by its path relative to the external rule folders.
	/// </summary>
	public class iLogicExternalRule
	{
		public string Name { get; set; }

		public string Path { get; set; }

		public override string ToString() => Path;
	}
}
