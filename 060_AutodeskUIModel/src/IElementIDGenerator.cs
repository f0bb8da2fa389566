/*
 * Contract for producing an item id string from a seed string.
 */
namespace Autodesk.UIModel
{
    public interface IElementIDGenerator
    {
        string GenerateItemId(string seed);
    }
}
