/*
 * Identifies a child entity by its pair of native parent-occurrence and entity addresses, giving
 * value equality so instances can key hash-based collections.
 */
using System;
using System.Runtime.InteropServices;

namespace Selmevex.Core.Component.Cad.Prc
{
  public class ChildEntityKey
  {
    public unsafe ChildEntityKey(void* parentOccurrence, IntPtr entityPtr)
    {
      this.parentOccurrencePtr = new IntPtr(parentOccurrence);
      this.entityPtr = entityPtr;
    }
    public unsafe ChildEntityKey(void* parentOccurrence, void* entity)
    {
      this.parentOccurrencePtr = new IntPtr(parentOccurrence);
      this.entityPtr = new IntPtr(entity);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj)
    {
      // Equality needs the same runtime type and both addresses equal; null or any other type
      // compares false.
      if (obj != null && this.GetType() == obj.GetType())
      {
        ChildEntityKey childEntityKey = obj as ChildEntityKey;
        byte b;
        if (this.parentOccurrencePtr == childEntityKey.parentOccurrencePtr && this.entityPtr == childEntityKey.entityPtr)
          b = 1;
        else
          b = 0;
        GC.KeepAlive(this);
        return b != 0;
      }
      GC.KeepAlive(this);
      return false;
    }
    public override int GetHashCode()
    {
      // XOR of both address hashes keeps equal keys hashing equal, though swapping the two
      // addresses yields the same hash.
      int num = this.entityPtr.GetHashCode() ^ this.parentOccurrencePtr.GetHashCode();
      GC.KeepAlive(this);
      return num;
    }
    public IntPtr parentOccurrencePtr;
    public IntPtr entityPtr;
  }
}
