/*
 * Issues per-seed sequential IDs from the Map dictionary. The first call for a seed returns "0",
 * and each later call with the same seed returns one more ("1", "2", and so on).
 */
using System.Collections.Generic;

namespace Autodesk.UIModel
{
    internal class UIAUIMItemIDGenerator : IElementIDGenerator
    {
        public string GenerateItemId(string seed)
        {
            if (Map.ContainsKey(seed))
            {
                Map[seed]++;
            }
            else
            {
                Map.Add(seed, 0);
            }
            return Map[seed].ToString();
        }
       
        public Dictionary<string, int> Map { get; set; } = new Dictionary<string, int>();
    }
}
