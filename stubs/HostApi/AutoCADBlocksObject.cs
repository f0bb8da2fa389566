// Stand-in for the CAD host's API: no DWG blocks (the stand-in reads no DWG).
namespace Inventor
{
    using System.Collections;

    public class AutoCADBlocksObject : AutoCADBlocks
    {
        public int Count => 0;

        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
