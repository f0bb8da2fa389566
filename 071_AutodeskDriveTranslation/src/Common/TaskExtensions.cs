/*
 * Adds an extension that blocks on a task and returns its result.
 */
using System.Threading.Tasks;

namespace Autodesk.DriveTranslation.Common {
    internal static class TaskExtensions {
        public static T GetSynchronousResult<T>(this Task<T> task) {
            return task.GetAwaiter().GetResult();
        }


    }
}
