/*
 * Lists the kinds of place an assembly file is judged to come from.
 */
namespace Autodesk.iLogic.Exec.Security
{
	public enum AssemblyOrigin
	{
		Local,
		MappedDriveToRemote,
		Unc,
		WebDav,
		MarkOfTheWeb,
		Unknown
	}
}
