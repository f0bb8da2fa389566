/*
 * Ignores the seed; each call returns a new random GUID string.
 */
using System;

namespace Autodesk.UIModel
{
    internal class InvDefaultUIMItemIDGenerator : IElementIDGenerator
    {
        public string GenerateItemId(string seed)
        {
            return Guid.NewGuid().ToString();
        }
    }
}
