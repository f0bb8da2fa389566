namespace QuanoNia
{
    /// <summary>
    /// The two neighbours of a vertex in a cap outline; -1 while the second is not known.
    /// </summary>
    internal class IndexConnections
    {
        public int i0;
        public int i1 = -1;

        public IndexConnections(int i0)
        {
            this.i0 = i0;
        }
    }
}
