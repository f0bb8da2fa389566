/*
 * Declares a callback that receives each class start and its fields.
 */
namespace Autodesk.iLogic.Exec
{
	public interface IClassesReceiver
	{
		void StartClass(string name,string fullName);
		void AddField(string name,bool readonlyA);
	}
}
