namespace iLogic
{
    /// <summary>A class of a rule that may hold its Sub Main, where the parser found it (line and column).</summary>
    public class PotentialMainClass
    {
        public PotentialMainClass(FullVbClassName name, int line, int column)
        {
            Name = name;
            Line = line;
            Column = column;
        }

        public FullVbClassName Name { get; }
        public int Line { get; }
        public int Column { get; }
        public FullVbClassName FullName => Name;
    }
}
