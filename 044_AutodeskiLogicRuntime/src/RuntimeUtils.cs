using Inventor;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.iLogic.Runtime
{
   /// <summary>
   /// Runtime utilities.
   /// </summary>
   public static class RuntimeUtils
   {
      // One generator for the runtime's random picks, so picks made in quick succession differ.
      private static readonly System.Random s_rand = new System.Random();

      /// <summary>
      /// A random number from minValue up to, but not including, maxValue.
      /// </summary>
      internal static int NextRandom(int minValue, int maxValue)
      {
         lock (s_rand) { return s_rand.Next(minValue, maxValue); }
      }

      public static void AddParameterTriggers(IEnumerable<object> triggers)
      {
      }
      public static void AddGetParameterTriggers(IEnumerable<object> triggers)
      {
      }
      public static void AddSetParameterTriggers(IEnumerable<object> triggers)
      {
      }


      /// <summary>
      /// The direction of the extended substring.
      /// </summary>
      public enum Direction
      {
         /// <summary>
         /// From the beginning of the text.
         /// </summary>
         FromStart,
         /// <summary>
         /// From the end of the text.
         /// </summary>
         FromEnd,
      }

   }
}
