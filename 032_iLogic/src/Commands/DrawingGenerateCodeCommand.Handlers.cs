namespace iLogic.Commands
{
	internal partial class DrawingGenerateCodeCommand
	{
		/// <summary>The command hears the picks in the drawing (pre-select, select) and the keys.</summary>
		private void AddHandlers()
		{
			_selectEvents.OnPreSelect += OnPreSelect;
			_selectEvents.OnStopPreSelect += OnStopPreSelect;
			_selectEvents.OnSelect += OnSelect;
			_keyboardEvents.OnKeyPress += OnKeyPress;
		}

		private void RemoveHandlers()
		{
			if (_selectEvents != null)
			{
				_selectEvents.OnPreSelect -= OnPreSelect;
				_selectEvents.OnStopPreSelect -= OnStopPreSelect;
				_selectEvents.OnSelect -= OnSelect;
			}
			if (_keyboardEvents != null)
			{
				_keyboardEvents.OnKeyPress -= OnKeyPress;
			}
		}
	}
}
