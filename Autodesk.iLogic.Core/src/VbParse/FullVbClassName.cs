namespace iLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// The full name of a rule's main class (the class of its Sub Main): the namespaces and classes around it, outermost
    /// first; a rule without a class statement has the default class ThisRule. The rule editor declares the same
    /// (partial) classes around the predefined objects.
    /// </summary>
    public class FullVbClassName
    {
        /// <summary>The default main class ThisRule (a new instance on each read).</summary>
        public static FullVbClassName DefaultFullClassName => new FullVbClassName("ThisRule");
        private readonly List<string> m_namespaces;
        private readonly List<string> m_classes;

        public FullVbClassName(string className)
        {
            m_namespaces = new List<string>();
            m_classes = new List<string> { className };
        }

        /// <summary>From the parser's stacks (innermost on top) and the class's own name.</summary>
        public FullVbClassName(Stack<string> namespaces, Stack<PotentialMainClass> outerClasses, string className)
        {
            m_namespaces = namespaces.Reverse().ToList();
            m_classes = outerClasses.Reverse().Select(c => c.Name.m_classes.Last()).Concat(new[] { className }).ToList();
        }

        public string FullName => string.Join(".", m_namespaces.Concat(m_classes));

        public bool IsDefault => FullName == "ThisRule";

        public bool IsEqualTo(FullVbClassName other) => other != null && FullName == other.FullName;

        /// <summary>The class's own (innermost) name, as the code editor colours it.</summary>
        public override string ToString() => m_classes.Last();

        public void AddFullClassDeclaration(StringBuilder text)
        {
            foreach (string name in m_namespaces)
                text.AppendLine("Namespace " + name);
            foreach (string name in m_classes)
                text.AppendLine("Partial Class " + name);
        }

        public void AddEndClass(StringBuilder text)
        {
            foreach (string name in m_classes)
                text.AppendLine("End Class");
            foreach (string name in m_namespaces)
                text.AppendLine("End Namespace");
        }
    }
}
