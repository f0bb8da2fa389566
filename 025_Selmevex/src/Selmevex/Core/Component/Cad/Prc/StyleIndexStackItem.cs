/*
 * Pairs a native entity pointer with an int style index; both fields stay mutable after
 * construction.
 */
using System;

namespace Selmevex.Core.Component.Cad.Prc
{
  public class StyleIndexStackItem
  {
    public StyleIndexStackItem(IntPtr ent, int index)
    {
      this.entity = ent;
      this.styleIndex = index;
    }
    public IntPtr entity;
    public int styleIndex;
  }
}
