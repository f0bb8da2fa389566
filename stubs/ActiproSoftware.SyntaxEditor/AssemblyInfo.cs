// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the XML namespace under which XAML finds the editor.
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/syntaxeditor", "ActiproSoftware.Windows.Controls.SyntaxEditor")]
