namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// What listens to the host's events for a modeless form (parameter changes, undo, commands) and
	/// updates it; the form has it stop when it closes.
	/// </summary>
	public interface NonModalEventsHandler
	{
		void RemoveHandlers();
	}
}
