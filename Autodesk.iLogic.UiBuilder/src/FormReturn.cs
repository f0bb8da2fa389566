using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// What showing a form gives back: how it was closed.
	/// </summary>
	public class FormReturn : FormReturnValue
	{
		public FormReturn(FormResult result)
		{
			Result = result;
		}

		public FormResult Result { get; private set; }
	}
}
