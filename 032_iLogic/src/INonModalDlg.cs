/*
 * Contract for modeless dialogs that track documents, font and theme, plus a three-valued browser
 * node classification with zero meaning not interesting.
 */
namespace iLogic
{
	internal interface INonModalDlg
	{
		bool IsVisible { get; }

		bool IsDisposed { get; }

		bool Enabled { get; set; }

		bool CloseIfIsDocument(Inventor.Document doc);

		void SwitchDocument(Inventor.Document doc);

		void ResetFont();

		void ResetTheme();

		void Close();
	}

	enum BrowserNodeInterest
	{
		NotInteresting = 0,
		NativeNotNull = 1,
		NativeNullButChildrenNotNull = 2
	}
}
