using Autodesk.iLogic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.iLogic.Runtime
{
   /// <summary>
   /// Utilities for string.
   /// </summary>
   public static class StringRuntime
   {

      /// <summary>
      /// Extended version of the Substring method. Takes a string and two indices.
      /// </summary>
      /// <param name="str">The string on which the Substring method is to be applied.</param>
      /// <param name="startDir">The direction from which the starting index is counted.</param>
      /// <param name="startIndex">The starting index for the Substring method.</param>
      /// <param name="endDir">The direction from which the ending index is counted.</param>
      /// <param name="endIndex">The ending index for the Substring method.</param>
      /// <param name="toLastLetter">Always substring to the last letter of <paramref name="str"/>.</param>
      /// <returns>The result of the Substring method.</returns>
      public static string ExtendedSubstring(string str, RuntimeUtils.Direction startDir,
                                             int startIndex, RuntimeUtils.Direction endDir, int endIndex,
                                             bool toLastLetter = false)
      {
         // Indices are 1-based and both ends are inclusive. FromEnd counts the last character as
         // 1. Example: "abcdef", FromStart 2, FromEnd 2 gives end 6-2+1=5, so Substring(1, 4)
         // returns "bcde".
         if (str == null)
         {
            throw new ArgumentNullException(nameof(str));
         }
         if (! Enum.IsDefined(typeof(RuntimeUtils.Direction), startDir))
         {
            throw new ArgumentOutOfRangeException(nameof(startDir));
         }
         if (! Enum.IsDefined(typeof(RuntimeUtils.Direction), endDir))
         {
            throw new ArgumentOutOfRangeException(nameof(endDir));
         }
         // When true, endDir and endIndex are ignored and the end is the final character.
         if (toLastLetter)
         {
            endDir = RuntimeUtils.Direction.FromStart;
            endIndex = str.Length;
         }

         if (startDir == RuntimeUtils.Direction.FromStart && endDir == RuntimeUtils.Direction.FromEnd)
         {
            endIndex = str.Length - endIndex + 1;
         }
         else if (startDir == RuntimeUtils.Direction.FromEnd && endDir == RuntimeUtils.Direction.FromStart)
         {
            // Example: "abcdef" with FromEnd 3 and FromStart 6 gives start 6-3+1=4, and the result
            // is "def".
            startIndex = str.Length - startIndex + 1;
         }
         else if (startDir == RuntimeUtils.Direction.FromEnd && endDir == RuntimeUtils.Direction.FromEnd)
         {
            startIndex = str.Length - startIndex + 1;
            endIndex = str.Length - endIndex + 1;
         }
         // An end one below the start gives an empty string; indices out of range throw
         // ArgumentOutOfRangeException from Substring.
         return str.Substring(startIndex - 1, endIndex - startIndex + 1);
      }

      /// <summary>
      /// Obtains a single letter from the string, picked at random.
      /// </summary>
      /// <param name="str">The string from which the letter is picked.</param>
      /// <returns>The letter at a random position in the string.</returns>
      public static string TextRandomLetter(string str)
      {
         if (str == null)
         {
            throw new ArgumentNullException(nameof(str));
         }
         // For an empty string, Next(0) returns 0 and the indexing below throws
         // IndexOutOfRangeException.
         int num = RuntimeUtils.NextRandom(0, str.Length);
         return str[num].ToString();
      }

      /// <summary>
      /// Calculates the number of occurrences of one string within another string.
      /// </summary>
      /// <param name="str1">The main string.</param>
      /// <param name="str2">The substring being searched for within the main string.</param>
      /// <returns>The number of occurrences of <paramref name="str2"/> within the main string, <paramref name="str1"/>.</returns>
      public static int TextCount(string str1, string str2)
      {
         // An empty search string counts once at each of the Length+1 gaps, so "abc" gives 4. Null
         // for either argument throws NullReferenceException.
         if (str2.Length == 0)
         {
            return str1.Length + 1;
         }
         else
         {
            // Split finds non-overlapping matches from left to right, so "aaa" searched for "aa"
            // gives 1.
            return str1.Split(new[] { str2 }, StringSplitOptions.None).Length - 1;
         }
      }



      /// <summary>
      /// Creates the string representation of the specified object.
      /// </summary>
      public static string ToString(object obj)
      {
         // A DoubleForEquals is unwrapped first, so it is formatted by the double branch below.
         if (obj is DoubleForEquals)
         {
            var dblForEquals = (DoubleForEquals)obj;
            obj = dblForEquals.Value;
         }

         //If it is a double, produce its invariant string.
         if(obj is double)
         {
            var dbl = (double)obj;
            return DoubleUtil.ToStringNET4(dbl);
         }

         // If it's an array, return elements separate by ", "
         if(obj is Array array)
         {
            // Elements are formatted recursively, so nested arrays become nested braces such as
            // {1, {2, 3}}; a multi-dimensional array is flattened in enumeration order.
            var assemblyStrs = new List<string>();
            foreach(var item in array)
            {
               assemblyStrs.Add(ToString(item));
            }
            return "{" + string.Join(", ", assemblyStrs) + "}";
         }

         // Null becomes an empty string, never "null".
         return obj?.ToString() ?? string.Empty;
      }
   }
}
