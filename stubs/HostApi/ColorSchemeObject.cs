// Stand-in for the CAD host's API: a colour scheme, known by its name.
namespace Inventor
{
    public class ColorSchemeObject : ColorScheme
    {
        public ColorSchemeObject(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
