// Stand-in for the CAD host's API: the theme categories; the dark blue one is the first.
namespace Inventor
{
    public enum ThemeCategoryEnum
    {
        kAmericanDarkBlue,
    }
}
