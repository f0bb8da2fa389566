// Stand-in for the CAD host's API: the folders under a browser node (the stand-in's browser has none).
namespace Inventor
{
    using System;
    using System.Collections;

    public class BrowserFoldersEnumeratorObject : BrowserFoldersEnumerator
    {
        public int Count => 0;

        public BrowserFolder this[object Index] => throw new ArgumentException("No browser folder " + Index);

        public IEnumerator GetEnumerator() => new BrowserFolder[0].GetEnumerator();
    }
}
