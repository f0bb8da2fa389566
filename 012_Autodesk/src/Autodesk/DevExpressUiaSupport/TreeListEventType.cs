/*
 * Kinds of tree list interaction; None, the zero value, is the default.
 */
namespace Autodesk.DevExpressUiaSupport;

public enum TreeListEventType
{
	None,
	RowClick,
	CellClick,
	ColumnClick,
	CellTextChange,
	CellInvoke
}
