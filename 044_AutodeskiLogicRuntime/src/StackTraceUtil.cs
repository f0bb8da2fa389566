using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Autodesk.iLogic.Runtime
{
   /// <summary>
   /// Provides functions for investigating the stack trace.
   /// </summary>
   public class StackTraceUtil
   {

      private StackTraceUtil() { }


      /// <summary>
      /// Determines whether this call is being executed indirectly from a parameter change handler. 
      /// Returns false for direct triggering.
      /// </summary>
      public static bool RunningUnderParameterChange()
      {
         // No file or line information is needed, since only method signatures are compared.
         var trace = new StackTrace(false);
         int cnt = trace.FrameCount;

         // Six frames are skipped, but only while at least six frames remain after the start. With
         // 8 frames the scan starts at 2; with 5 or fewer it starts at 0.
         int startfrom = 6;
         if (startfrom > cnt - 6) startfrom = cnt - 6;
         if (startfrom < 0) startfrom = 0;

         bool found = false;
         for (int i = startfrom; i < cnt; ++i)
         {
            var mthd = trace.GetFrame(i).GetMethod();
            string mstr = mthd.ToString();
            // The match depends on the MethodBase.ToString text form "Void Name(args)". The loop
            // continues after a match, but the result does not change.
            if (!mstr.StartsWith("Void")) continue;
            if (mstr.Contains("(Inventor._Document, Inventor.Parameter, Inventor.EventTimingEnum, Inventor.NameValueMap, Inventor.HandlingCodeEnum ByRef)"))
               found = true;
         }
         return found;
      }

      /// <summary>
      /// Determines whether a particular method is in the current call stack.
      /// </summary>
      public static bool IsMethodInCallStack(string methodNameSubstring)
      {
         // This scan starts at frame 0, so it includes this method; a substring of
         // "StackTraceUtil.IsMethodInCallStack" always gives true.
         var stackTrace = new StackTrace();

         for (int i = 0; i < stackTrace.FrameCount; ++i)
         {
            MethodBase stackMethod = stackTrace.GetFrame(i)?.GetMethod();
            if (stackMethod != null)
            {
               // A method with no declaring type yields a name beginning with ".", such as ".Run".
               var fullMethodName = $"{stackMethod.DeclaringType?.FullName}.{stackMethod.Name}";
               if (fullMethodName.Contains(methodNameSubstring))
                  return true;
            }
         }

         return false;
      }

   }
}
