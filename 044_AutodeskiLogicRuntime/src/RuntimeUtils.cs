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
