/*
 * Observable list of user actions that raises change notifications as items are added or removed.
 */
using System.Collections.ObjectModel;

namespace Autodesk.Inventor.UiaModel
{
    public class UserActions : ObservableCollection<UserActionBase>
    {
        public UserActions() : base()
        {
        }
    }
}
