// Stand-in for the CAD host program: the user's pick of a face of a part's body.
namespace Host
{
    using System;
    using System.Linq;
    using Inventor;

    public partial class CommandLoop
    {
        /// <summary>
        /// `select face <n>`: the user picks the n-th face (one-based, over the bodies of the active part in order): the
        /// running command's selection takes it, else the document's select set.
        /// </summary>
        private void SelectFace(string argument)
        {
            string[] words = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 2 || words[0] != "face")
            {
                throw new ArgumentException("select takes face <number> in a part");
            }
            var part = (PartDocument)m_application.ActiveDocument;
            Face face = part.ComponentDefinition.SurfaceBodies.Cast<SurfaceBody>().SelectMany(b => b.Faces.Cast<Face>())
                .ElementAtOrDefault(int.Parse(words[1]) - 1) ?? throw new ArgumentException("no face " + words[1]);
            m_output.WriteLine((m_application.Pick(face) ? "selected " : "refused ") + face.InternalName);
        }
    }
}
