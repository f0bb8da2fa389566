using System;
using System.Runtime.CompilerServices;

namespace Autodesk.iLogic.Runtime
{
   /// <summary>
   /// Provides a function to check available stack space.
   /// </summary>
   public class StackSpaceChecker
   {
      /// <summary>
      /// Checks if sufficient stack space is available, if not throws <see cref="InsufficientExecutionStackException"/>.
      /// </summary>
      /// <exception cref="InsufficientExecutionStackException"/>
      public static void CheckForSufficientStack()
      {
         try
         {
            RuntimeHelpers.EnsureSufficientExecutionStack();
         }
         catch (InsufficientExecutionStackException ex)
         {
            // The exception type is kept, so callers catching InsufficientExecutionStackException
            // still catch it; only the message changes, with the original kept as inner exception.
            throw new InsufficientExecutionStackException(
               Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.InsufficientStackSpace, ex);
         }
      }
   }
}
