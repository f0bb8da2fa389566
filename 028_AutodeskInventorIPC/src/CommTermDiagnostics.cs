using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// Diagnostics for IPC message handler failures.
  ///
  /// Records what a failing handler threw, traces it, and publishes a one-line summary
  /// into the unmanaged crash-report buffer (UTxSetManagedCrashInfo) so a later
  /// fatal-error report can show which handler broke.
  /// </summary>
  internal static class CommTermDiagnostics
  {
    /// <summary>Most recent handler failure, for inspection from the debugger.</summary>
    public static string LastFailure { get; private set; }

    /// <returns>A multi-line report: the full exception chain incl. loader details.</returns>
    public static string Format(string messageName, MethodInfo handler, Exception e)
    {
      // Reports the unwrapped cause, but the full chain is still appended at the end.
      Exception root = Unwrap(e);

      StringBuilder sb = new StringBuilder();
      sb.Append("[InvIPC] message handler failed.");
      sb.Append(" message=").Append(messageName ?? "<null>");
      // With a null handler this prints a lone ".".
      sb.Append(" handler=").Append(handler?.DeclaringType?.FullName).Append('.')
        .Append(handler != null ? handler.Name : null);
      sb.Append(" exceptionType=").Append(root.GetType().FullName);
      sb.Append(" exceptionMessage=").Append(root.Message);

      // ReflectionTypeLoadException carries the real reason assemblies fail to load,
      // and it is easy to lose on one line: the outer message is nearly empty.
      if (root is ReflectionTypeLoadException rtle && rtle.LoaderExceptions != null)
      {
        sb.Append(Environment.NewLine).Append("LoaderExceptions:");
        foreach (Exception le in rtle.LoaderExceptions)
        {
          if (le == null)
          {
            continue;
          }
          sb.Append(Environment.NewLine).Append("  ")
            .Append(le.GetType().FullName).Append(": ");
          sb.Append(le.Message);
        }
      }

      // The original exception is appended whole so the wrapping layers stay visible.
      sb.Append(Environment.NewLine).Append(e.ToString());
      return sb.ToString();
    }

    /// <returns>A single bounded line suitable for the crash-report buffer.</returns>
    public static string FormatSummary(string messageName, MethodInfo handler, Exception e)
    {
      // The summary uses the unwrapped root, not the outer reflection wrapper.
      Exception root = Unwrap(e);

      StringBuilder sb = new StringBuilder();
      sb.Append("message=").Append(messageName ?? "<null>");
      sb.Append(" handler=").Append(handler?.DeclaringType?.FullName).Append('.')
        .Append(handler != null ? handler.Name : null);
      sb.Append(" type=").Append(root.GetType().FullName);
      sb.Append(" msg=").Append(root.Message);

      // Only these two load exceptions carry a file name; for others no file field is added.
      string path = (root as FileNotFoundException)?.FileName
                    ?? (root as FileLoadException)?.FileName;
      if (!string.IsNullOrEmpty(path))
      {
        sb.Append(" file=").Append(path);
      }

      // Sanitized to one line because the crash-report buffer takes a single line.
      return Sanitize(sb.ToString());
    }

    /// <summary>
    /// Hand the summary to utx.dll, which stores it for the crash report.
    /// </summary>
    public static void PublishToCrashReport(string summary)
    {
      try
      {
        // A null summary is passed as an empty string, not as a null pointer.
        NativeMethods.UTxSetManagedCrashInfo(summary ?? string.Empty);
      }
      catch
      {
        // utx.dll not loaded, or an older signature: diagnostics only.
      }
    }

    public static void Record(string detail)
    {
      LastFailure = detail;
      // Tracing failures are swallowed so recording never throws out of a catch block.
      try { Trace.TraceError(detail); } catch { }
    }

    /// <summary>
    /// To check whether the exception, or one of its inner exceptions, is a
    /// module/assembly load failure.
    /// </summary>
    public static bool IsLoadFailure(Exception e)
    {
      // Walks the whole inner chain, so a load failure wrapped in a TargetInvocationException
      // still counts.
      for (Exception cur = e; cur != null; cur = cur.InnerException)
      {
        // Matches by full name so no reference to the XAML assembly is needed; subclasses do not
        // match.
        switch (cur.GetType().FullName)
        {
          case "System.IO.FileNotFoundException":
          case "System.IO.FileLoadException":
          case "System.BadImageFormatException":
          case "System.TypeLoadException":
          case "System.Reflection.ReflectionTypeLoadException":
          case "System.MissingMethodException":
          case "System.MissingMemberException":
          case "System.Windows.Markup.XamlParseException":
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Peel reflection's TargetInvocationException wrapper, which is what
    /// MethodInfo.Invoke throws and hides the real cause.
    /// </summary>
    private static Exception Unwrap(Exception e)
    {
      Exception cur = e;
      // Stops at a wrapper with no inner exception and returns that wrapper itself.
      while (cur is TargetInvocationException && cur.InnerException != null)
      {
        cur = cur.InnerException;
      }
      return cur;
    }

    private static class NativeMethods
    {
      [DllImport("utx.dll", CharSet = CharSet.Unicode, EntryPoint = "UTxSetManagedCrashInfo")]
      internal static extern void UTxSetManagedCrashInfo(string info);
    }

    // The crash-report buffer takes a single line.
    private static string Sanitize(string s)
    {
      // Each control character becomes one space, so the length is unchanged.
      return string.IsNullOrEmpty(s) ? s : s.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
    }
  }
}
