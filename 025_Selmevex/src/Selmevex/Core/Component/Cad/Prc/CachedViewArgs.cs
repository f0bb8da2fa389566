/*
 * Bundles the arguments for one view: a native view pointer, an action id, fingerprints to show by
 * default, and parent occurrence, prototype and component references.
 */
using System.Collections.Generic;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Utility;

namespace Selmevex.Core.Component.Cad.Prc
{
  public class CachedViewArgs
  {
    public unsafe void* pView;
    public int actionId;
    public List<ICoreFingerprint> defaultItemsToShow;
    public unsafe void* parentOccurrence;
    public unsafe void* parentPrototype;
    public ICadDagComponent parentComponent;
  }
}
