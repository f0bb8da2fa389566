namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    /// <summary>Whether the global event rules may be changed now, and whether another session holds them.</summary>
    public class FilePermissionStatus
    {
        public FilePermissionStatus(bool haveWritePermission, bool lockedByOther)
        {
            HaveWritePermission = haveWritePermission;
            LockedByOther = lockedByOther;
        }

        public bool HaveWritePermission { get; }
        public bool LockedByOther { get; }
    }
}
