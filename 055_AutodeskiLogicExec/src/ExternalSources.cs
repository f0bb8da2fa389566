/*
 * Helpers for compiling and running rules. The code maps compiled source-file numbers back to
 * external source or rule names, and finds the line of a DLL reference so assembly errors can
 * point at it. It edits rule and glue code to handle an iLogicVault object, and detects use of the
 * VB My namespace. It locates Inventor Interop and other DLLs and resolves assemblies for the
 * current AppDomain. Where the iLogic DLLs reference a higher Interop version than the loaded file
 * declares, it writes a version-patched temporary copy and records it in TempFiles for later
 * deletion. It also packs two rule strings into one text, hashes rule inputs, and tracks temporary
 * files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Exec.Security;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Exec
{
  /// <summary>
  /// Stateless helpers that relate compiled source files and rule text back to the external
  /// sources, external rules and DLL references that produced them.
  /// </summary>
  public static class ExternalSources
  {
    public static string ReadSourceFile(string fileName)
    {
      return File.ReadAllText(fileName);
    }

    /// <summary>
    /// Succeeds only when fullName begins with prefix (ordinal, case-sensitive). On success the
    /// remainder goes into extractedName; on failure extractedName keeps whatever value the caller
    /// passed in. An equal-length match yields an empty name.
    /// </summary>
    public static bool ExtractName(string fullName, string prefix, ref string extractedName)
    {
      int prefixLen = prefix.Length;

      if (fullName.Length < prefixLen)
      {
        return false;
      }

      if (fullName.Substring(0, prefixLen) != prefix)
      {
        return false;
      }

      extractedName = fullName.Substring(prefixLen);
      return true;
    }

    /// <summary>
    /// Reads the number from the second-to-last extension, e.g. "rule.3.vb" gives "rule.3", then
    /// ".3", then 3. A name with only one extension, such as "rule.vb", gives 0. A non-numeric
    /// middle part, as in "my.rule.vb", makes int.Parse throw.
    /// </summary>
    public static int GetSourceFileNumber(string fileName)
    {
      string tempFilePathWOExt = Path.GetFileNameWithoutExtension(fileName);
      string extension = Path.GetExtension(tempFilePathWOExt);

      if (string.IsNullOrEmpty(extension))
      {
        return 0;
      }

      if (extension[0] == '.')
      {
        extension = extension.Substring(1);
      }

      return int.Parse(extension, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// fileNum is 1-based over the external source files followed by the external rule names.
    /// Two-part sources are shifted down by one first. With 2 source files and 3 rule names,
    /// fileNum 4 gives externRuleNames[1] as ExternalRule, and fileNum 1 gives
    /// externSourceFiles[0]. Zero, negative or out-of-range numbers give an empty string with
    /// sourceType None.
    /// </summary>
    internal static string GetSourceName(
      int fileNum,
      bool isTwoPartSource,
      IList<string> externSourceFiles,
      IList<string> externRuleNames,
      ref RuleSourceType sourceType)
    {
      if (isTwoPartSource)
      {
        fileNum--;
      }

      sourceType = RuleSourceType.None;
      if (fileNum <= 0)
      {
        return string.Empty;
      }

      if (fileNum <= externSourceFiles.Count)
      {
        sourceType = RuleSourceType.ExternalSource;
        return externSourceFiles[fileNum - 1];
      }

      // extAndNum is the count of source files, so the rule-name index starts just past them.
      int extAndNum = externSourceFiles.Count;
      if (fileNum >= extAndNum + 1 && fileNum <= externSourceFiles.Count + externRuleNames.Count)
      {
        sourceType = RuleSourceType.ExternalRule;
        return externRuleNames[fileNum - 1 - extAndNum];
      }

      return string.Empty;
    }

    /// <summary>
    /// The position of fileName in sourceFiles is used directly as the file number. Position 0
    /// therefore always maps to an empty name with type None, and position k maps to the k-th entry
    /// of the combined external list. If no entry matches, the result is also empty and None.
    /// </summary>
    internal static string GetDebugSourceName(
      string fileName,
      bool isTwoPartSource,
      IList<string> sourceFiles,
      IList<string> externSourceFiles,
      IList<string> externRuleNames,
      ref RuleSourceType sourceType)
    {
      for (int i = 0; i < sourceFiles.Count; i++)
      {
        if (string.Equals(sourceFiles[i], fileName, StringComparison.OrdinalIgnoreCase))
        {
          return GetSourceName(i, isTwoPartSource, externSourceFiles, externRuleNames, ref sourceType);
        }
      }

      sourceType = RuleSourceType.None;
      return string.Empty;
    }

    /// <summary>
    /// Returns the 1-based line of the first header line that starts with the marker text and whose
    /// quoted argument equals referenceName, ignoring case. The marker is keyWord with its first
    /// character replaced by an apostrophe. Scanning stops at the first trimmed line that begins
    /// with "End" and whitespace, and 0 is returned when nothing matches before then.
    /// </summary>
    internal static int FindExternalReferenceLineNumber(string codeText, string keyWord, string referenceName)
    {
      string keyWordNoPrefix = "'" + keyWord.Substring(1);
      int keyWordLen = keyWordNoPrefix.Length;
      StringReader sr = new StringReader(codeText);
      string line;
      int num = 1;
      while ((line = sr.ReadLine()) != null)
      {
        string oneSourceLine = line.Trim();
        // The length check keeps the index keyWordLen in range and requires at least one character
        // after the separating whitespace.
        if (oneSourceLine.Length > keyWordLen + 1 &&
            oneSourceLine.StartsWith(keyWordNoPrefix, StringComparison.OrdinalIgnoreCase) &&
            char.IsWhiteSpace(oneSourceLine[keyWordLen]))
        {
          // The argument starts just past the single whitespace character that follows the marker.
          string arg = ReadArgument(oneSourceLine.Substring(keyWordLen + 1));
          if (string.Equals(arg, referenceName, StringComparison.OrdinalIgnoreCase))
          {
            return num;
          }
        }
        else if (oneSourceLine.Length > 3 &&
                 oneSourceLine.StartsWith("End", StringComparison.OrdinalIgnoreCase) &&
                 char.IsWhiteSpace(oneSourceLine[3]))
        {
          break;
        }

        num++;
      }

      return 0;
    }

    /// <summary>
    /// Collects every non-quote character up to the second double quote. For the input "Foo.dll"
    /// 'note the result is Foo.dll. Characters before the opening quote are kept too. Without a
    /// closing quote, all of the rest of the line is returned.
    /// </summary>
    private static string ReadArgument(string sourceLine)
    {
      string arg = string.Empty;
      bool quoted = false;
      foreach (char ch in sourceLine)
      {
        if (VbParseStateUtils.IsDoubleQuote(ch))
        {
          if (!quoted)
          {
            quoted = true;
          }
          else
          {
            return arg;
          }
        }
        else
        {
          arg += ch;
        }
      }

      return arg;
    }

    /// <summary>
    /// Maps each DLL named by the rule to the line that references it. Assembly full names are
    /// skipped because they cannot match a file name in the rule. A name is looked up as given,
    /// then without its .dll extension. Keys always carry the extension and are compared
    /// case-sensitively.
    /// </summary>
    internal static Dictionary<string, int> GetDllLineNumbers(List<string> dllNames, string ruleText)
    {
      Dictionary<string, int> dic = new Dictionary<string, int>();
      foreach (string dllName in dllNames)
      {
        if (OurDomainManager.IsAssemblyFullName(dllName))
        {
          continue;
        }

        int lineNum = FindExternalReferenceLineNumber(ruleText, "AddReference", dllName);
        if (lineNum <= 0)
        {
          string noExt = AssemblyFinder.RemoveDllExtension(dllName);
          if (noExt != dllName)
          {
            lineNum = FindExternalReferenceLineNumber(ruleText, "AddReference", noExt);
          }
        }

        if (lineNum > 0)
        {
          string dllNameWithExt = AssemblyFinder.EnsureExtension(dllName);
          dic[dllNameWithExt] = lineNum;
        }
      }

      return dic;
    }

    /// <summary>
    /// Returns the line of the first key found inside errorMessage, ignoring case, following the
    /// dictionary's enumeration order. Returns 0 when no DLL name appears in the message.
    /// </summary>
    internal static int FindDllLineNumber(string errorMessage, Dictionary<string, int> dllLineNumbers)
    {
      foreach (KeyValuePair<string, int> kvp in dllLineNumbers)
      {
        if (errorMessage.IndexOf(kvp.Key, StringComparison.OrdinalIgnoreCase) >= 0)
        {
          return kvp.Value;
        }
      }

      return 0;
    }
  }

  /// <summary>
  /// Names used to detect and edit the iLogicVault object and its library. They are static fields,
  /// so they can be assigned at run time.
  /// </summary>
  public class iLogicVaultNames
  {
    public static string iLogicVault = "iLogicVault";
    public static string QuickstartiLogicLibrary = "QuickstartiLogicLibrary.dll";
    public static string QuickstartiLogicLibrary_nonADSK = "QuickstartiLogicLibrary-non-ADSK.dll";
  }

  internal class iLogicVaultForCompiler
  {
    /// <summary>
    /// A plain case-insensitive substring test, so the name also counts inside comments, strings or
    /// longer identifiers.
    /// </summary>
    internal static bool HasiLogicVaultObject(string glueCode)
    {
      return glueCode.IndexOf(iLogicVaultNames.iLogicVault, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    // Return value: False if the constructor was commented out.
    // True if nothing was changed.
    internal static bool RemoveConstructorCall(ref string codeText)
    {
      // Lines are re-emitted with AppendLine, so the output uses Environment.NewLine and ends with
      // a newline even if the input did not. It is only returned when a line changed.
      StringReader sr = new StringReader(codeText);
      string oneSourceLine;
      bool commentedOut = false;

      // Reserve some memory.  There shouldn't need to be more space,
      // but we'll give it some extra to be safe.  We can't know how much
      // more (or less) text there will be.  Note: The default capacity size is 16.
      StringBuilder revisedText = new StringBuilder(codeText.Length + 2);

      while ((oneSourceLine = sr.ReadLine()) != null)
      {
        bool alreadyAppended = false;
        #region Comment out constructor
        // IndexOf finds the first "Dim", and because words[0] must be "Dim", that is the start of
        // the statement after any indentation.
        int posOfDim = oneSourceLine.IndexOf("Dim", StringComparison.OrdinalIgnoreCase);
        if (posOfDim >= 0)
        {
          string[] words = oneSourceLine.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
          if ((words.Length >= 5) &&
              string.Equals(words[0], "Dim", StringComparison.OrdinalIgnoreCase) &&
              string.Equals(words[1], iLogicVaultNames.iLogicVault, StringComparison.OrdinalIgnoreCase) &&
              string.Equals(words[2], "As", StringComparison.OrdinalIgnoreCase) &&
              string.Equals(words[3], "New", StringComparison.OrdinalIgnoreCase) &&
              string.Equals(words[4], "QuickstartiLogicLibrary.QuickstartiLogicLib", StringComparison.OrdinalIgnoreCase))
          {
            // The "D" of "Dim" is replaced by an apostrophe, so indentation is kept and the rest
            // of the line becomes a VB comment, for example "  'im iLogicVault As New ...".
            alreadyAppended = true;
            // Comment out the constructor.
            if (posOfDim > 0)
              revisedText.Append(oneSourceLine.Substring(0, posOfDim));
            revisedText.Append("'");
            revisedText.AppendLine(oneSourceLine.Substring(posOfDim + 1));
            commentedOut = true;
          }
        }
        #endregion

        if (!alreadyAppended)
          revisedText.AppendLine(oneSourceLine);
      }

      if (commentedOut)
        codeText = revisedText.ToString();

      return !commentedOut;
    }

    /// <summary>
    /// Inserts a private iLogicVault member after the first "Private m_iLogicHost As IRulesHost"
    /// line, and an assignment from host.GetiLogicVault() after the first "m_iLogicHost = host"
    /// line. Words are split on whitespace and must match exactly in count, ignoring case. Missing
    /// anchors mean nothing is inserted.
    /// </summary>
    internal static string AddiLogicVaultObject(string glueCode)
    {
      StringReader sr = new StringReader(glueCode);
      string oneSourceLine;

      // Reserve some memory.  There shouldn't need to be more space,
      // but we'll give it some extra to be safe.  We can't know how much
      // more (or less) text there will be.  Note: The default capacity size is 16.
      StringBuilder revisedText = new StringBuilder(glueCode.Length + 2);

      // Each flag moves 0 to 1 when its anchor is seen, then to 2 after the insertion, so each
      // insertion happens at most once and always after the anchor line itself.
      int addDim = 0;
      int assignConstructionCall = 0;
      while ((oneSourceLine = sr.ReadLine()) != null)
      {
        string[] words = oneSourceLine.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
        if (addDim == 0 &&
            words.Length == 4 &&
            string.Equals(words[0], "Private", StringComparison.OrdinalIgnoreCase) &&
            string.Equals(words[1], "m_iLogicHost", StringComparison.OrdinalIgnoreCase) &&
            string.Equals(words[2], "As", StringComparison.OrdinalIgnoreCase) &&
            string.Equals(words[3], "IRulesHost", StringComparison.OrdinalIgnoreCase))
        {
          addDim = 1;
        }
        else if (assignConstructionCall == 0 &&
                 words.Length == 3 &&
                 string.Equals(words[0], "m_iLogicHost", StringComparison.OrdinalIgnoreCase) &&
                 string.Equals(words[1], "=", StringComparison.OrdinalIgnoreCase) &&
                 string.Equals(words[2], "host", StringComparison.OrdinalIgnoreCase))
        {
          assignConstructionCall = 1;
        }

        revisedText.AppendLine(oneSourceLine);

        if (addDim == 1)
        {
          // We need to add the private member in the members area.
          revisedText.AppendLine("  Private iLogicVault As iLogicVaultClass");
          addDim = 2;
        }
        else if (assignConstructionCall == 1)
        {
          revisedText.AppendLine("    Me.iLogicVault = host.GetiLogicVault()");
          assignConstructionCall = 2;
        }
      }

      return revisedText.ToString();
    }
  }

  /// <summary>
  /// Works around a mismatch between the Inventor Interop version the iLogic DLLs reference and the
  /// version the loaded Interop file declares. It does this by writing a re-versioned temporary
  /// copy. Two caches shared under _cacheLock remember resolved paths per source file and patched
  /// copies per source and target version.
  /// </summary>
  internal static class InteropVersionUnifier
  {
    #region Cached State
    private static readonly object _cacheLock = new object();
    /// <summary>
    /// Key is the source path plus "|" and the target version, and the value is the written copy.
    /// </summary>
    private static readonly Dictionary<string, string> _patchedPathCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Key is the Interop location, and the value is the path to use, which may be that same
    /// location.
    /// </summary>
    private static readonly Dictionary<string, string> _resolvedPathCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    #endregion

    #region Public API

    /// <summary>
    /// Determines if a replacement version of the Inventor Interop assembly is available.
    /// Compares the version referenced by iLogic DLLs against the version in the actual assembly
    /// definition. If they differ, creates a version-adjusted copy.
    /// </summary>
    /// <param name="applicationBase">The application base directory to search for iLogic DLLs.</param>
    /// <returns>The path to the replacement interop assembly, or null if no replacement is needed.</returns>
    internal static string GetReplacementInteropPath(string applicationBase)
    {
      // The located Interop path is cached inside OurDomainManager. An empty string means none was
      // found, and then nothing is patched and null is returned.
      string interopPath = OurDomainManager.ReferencedInventorInteropLocation;
      string pathToUse = interopPath;

      if (!string.IsNullOrEmpty(interopPath))
      {
        if (TryGetResolvedInteropPath(interopPath, out string cachedPath))
        {
          pathToUse = cachedPath;
        }
        else
        {
          // These three iLogic DLLs are read from applicationBase to learn which Interop version
          // they were built against. Missing or unreadable files are ignored.
          List<string> iLogicPaths = new List<string>
          {
            Path.Combine(applicationBase, "Autodesk.iLogic.Interfaces.dll"),
            Path.Combine(applicationBase, "Autodesk.iLogic.Runtime.dll"),
            Path.Combine(applicationBase, "Autodesk.iLogic.Types.dll")
          };

          Version referencedVersion = GetMaxReferencedVersion("Autodesk.Inventor.Interop", iLogicPaths);
          Version assemblyVersion = GetAssemblyDefinitionVersion(interopPath);

          // A copy is made only when the iLogic DLLs reference a strictly higher version than the
          // file declares. Equal or lower versions, or any unreadable version, keep the original
          // path.
          if (referencedVersion != null && assemblyVersion != null && referencedVersion > assemblyVersion)
          {
            List<string> tempFilesToTrack = new List<string>();
            string patchedPath = CreateVersionPatchedCopy(interopPath, referencedVersion, tempFilesToTrack);
            if (!string.IsNullOrEmpty(patchedPath))
            {
              pathToUse = patchedPath;
              // The copy is queued in TempFiles only when this call wrote it, so
              // TempFiles.DeleteAll can remove it later.
              Autodesk.iLogic.Exec.TempFiles.Add(tempFilesToTrack);
            }
          }

          // The outcome is cached even when it is the original path, so later calls skip reading
          // the DLLs again.
          SetResolvedInteropPath(interopPath, pathToUse);
        }
      }

      // Callers get null when the original Interop should be used, and the patched path otherwise.
      return pathToUse == interopPath ? null : pathToUse;
    }
    #endregion

    #region Version Resolution
    /// <summary>
    /// Gets the interop path resolved for the given source path.
    /// </summary>
    public static bool TryGetResolvedInteropPath(string sourcePath, out string pathToUse)
    {
      // A cache entry whose file no longer exists is evicted and reported as a miss, so a deleted
      // temporary copy gets recomputed.
      pathToUse = null;
      if (string.IsNullOrEmpty(sourcePath))
      {
        return false;
      }

      lock (_cacheLock)
      {
        if (!_resolvedPathCache.TryGetValue(sourcePath, out pathToUse))
        {
          return false;
        }

        if (string.IsNullOrEmpty(pathToUse) || !File.Exists(pathToUse))
        {
          _resolvedPathCache.Remove(sourcePath);
          pathToUse = null;
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Updates the interop path resolved for the given source path.
    /// </summary>
    public static void SetResolvedInteropPath(string sourcePath, string pathToUse)
    {
      // Empty inputs are ignored, so the cache never holds an empty path.
      if (string.IsNullOrEmpty(sourcePath) || string.IsNullOrEmpty(pathToUse))
      {
        return;
      }

      lock (_cacheLock)
      {
        _resolvedPathCache[sourcePath] = pathToUse;
      }
    }

    /// <summary>
    /// Reads assembly references from one or more DLLs and returns the maximum
    /// referenced version for the specified assembly name.
    /// </summary>
    public static Version GetMaxReferencedVersion(string assemblyName, IEnumerable<string> dllPaths, Mono.Cecil.ReaderParameters readerParameters = null)
    {
      // Across all readable files, returns the highest version among references whose name equals
      // assemblyName, ignoring case. Returns null when no file has such a reference. Files that
      // fail to load are skipped silently.
      if (readerParameters == null)
      {
        readerParameters = new Mono.Cecil.ReaderParameters();
      }

      Version maxVersion = null;
      foreach (string dllPath in dllPaths)
      {
        if (string.IsNullOrEmpty(dllPath) || !File.Exists(dllPath))
        {
          continue;
        }

        try
        {
          using (var module = Mono.Cecil.ModuleDefinition.ReadModule(dllPath, readerParameters))
          {
            foreach (var reference in module.AssemblyReferences)
            {
              if (!string.Equals(reference.Name, assemblyName, StringComparison.OrdinalIgnoreCase))
              {
                continue;
              }

              if (reference.Version == null)
              {
                continue;
              }

              if (maxVersion == null || reference.Version > maxVersion)
              {
                maxVersion = reference.Version;
              }
            }
          }
        }
        catch
        {
        }
      }

      return maxVersion;
    }

    /// <summary>
    /// Reads the assembly definition version from the specified DLL file.
    /// </summary>
    public static Version GetAssemblyDefinitionVersion(string dllPath)
    {
      if (string.IsNullOrEmpty(dllPath) || !File.Exists(dllPath))
      {
        return null;
      }

      try
      {
        var readerParameters = new Mono.Cecil.ReaderParameters { ReadWrite = false };
        using (var module = Mono.Cecil.ModuleDefinition.ReadModule(dllPath, readerParameters))
        {
          // Null when the module has no assembly manifest or name.
          return module.Assembly?.Name?.Version;
        }
      }
      catch
      {
        return null;
      }
    }
    #endregion

    #region Assembly Patching
    /// <summary>
    /// Creates a temporary copy of an assembly with the specified version.
    /// Returns the path of the copy, or null if an error prevented a copy.
    /// </summary>
    public static string CreateVersionPatchedCopy(string sourcePath, Version targetVersion, IList<string> tempFilesToTrack = null)
    {
      if (string.IsNullOrEmpty(sourcePath) || !File.Exists(sourcePath) || targetVersion == null)
      {
        return null;
      }

      // The cache is checked before any file work. A cached copy is reused only if it still exists
      // on disk.
      string cacheKey = sourcePath + "|" + targetVersion.ToString();
      string outPath = null;
      lock (_cacheLock)
      {
        if (_patchedPathCache.TryGetValue(cacheKey, out string cachedPath) && File.Exists(cachedPath))
        {
          outPath = cachedPath;
        }
      }

      if (outPath != null)
      {
        return outPath;
      }

      string originalFileName = Path.GetFileName(sourcePath);
      // The GUID makes each copy a distinct file under the temp folder's iLogicBin directory, so
      // copies never overwrite one another.
      outPath = Path.Combine(Path.GetTempPath(), "iLogicBin", "Interop_" + Guid.NewGuid().ToString("N") + "_" + originalFileName);
      Directory.CreateDirectory(Path.GetDirectoryName(outPath));

      try
      {
        var readerParameters = new Mono.Cecil.ReaderParameters { ReadWrite = false };
        using (var assemblyDefinition = Mono.Cecil.AssemblyDefinition.ReadAssembly(sourcePath, readerParameters))
        {
          // When the source already has the target version, the source path comes back. Nothing is
          // written, tracked or cached in that case.
          if (assemblyDefinition.Name.Version == targetVersion)
          {
            // No need to write a copy - return the original path.
            return sourcePath;
          }

          // Only the version changes; name, culture, public key, token and flags are carried over
          // from the original definition.
          assemblyDefinition.Name = new Mono.Cecil.AssemblyNameDefinition(assemblyDefinition.Name.Name, targetVersion)
          {
            Culture = assemblyDefinition.Name.Culture,
            PublicKeyToken = assemblyDefinition.Name.PublicKeyToken,
            PublicKey = assemblyDefinition.Name.PublicKey,
            Attributes = assemblyDefinition.Name.Attributes
          };

          var writerParameters = new Mono.Cecil.WriterParameters { WriteSymbols = false };
          assemblyDefinition.Write(outPath, writerParameters);
        }

        // The new copy is recorded for the caller and in the patch cache only after the write
        // succeeded.
        if (tempFilesToTrack != null)
        {
          tempFilesToTrack.Add(outPath);
        }
        lock (_cacheLock)
        {
          _patchedPathCache[cacheKey] = outPath;
        }
        return outPath;
      }
      catch
      {
        // Any failure removes a partly written file and returns null, so callers fall back to the
        // original assembly.
        if (File.Exists(outPath))
        {
          try { File.Delete(outPath); } catch { }
        }
        return null;
      }
    }
    #endregion
  }

  /// <summary>
  /// Detects whether VB code uses one of the My namespace members User, Computer, WebServices,
  /// Settings or Resources.
  /// </summary>
  internal class MyNamespaceFinder
  {
    /// <summary>
    /// True as soon as any one string uses My; an empty array gives false.
    /// </summary>
    internal static bool UsesMy(string[] code)
    {
      foreach (string one in code)
      {
        bool usesMy = UsesMy(one);
        if (usesMy)
        {
          return usesMy;
        }
      }

      return false;
    }

    /// <summary>
    /// Each "My." is accepted only when it starts the text or follows a non-alphanumeric character,
    /// and is followed by one of the five member names, ignoring case. So "x = My.Settings.A"
    /// matches, while "AnyMy.User" does not. The name check is a prefix test, so "My.UserName" also
    /// matches. Text inside strings or comments counts as well.
    /// </summary>
    private static bool UsesMy(string code)
    {
      int pos = code.IndexOf("My.", StringComparison.OrdinalIgnoreCase);
      while (pos != -1)
      {
        bool prevCharOK = true;
        if (pos > 0)
        {
          char prevChar = code[pos - 1];

          if (char.IsLetterOrDigit(prevChar))
            prevCharOK = false;
        }

        int pos2 = pos + "My.".Length;
        if (prevCharOK &&
            (string.Compare(code, pos2, "User", 0, "User".Length, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(code, pos2, "Computer", 0, "Computer".Length, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(code, pos2, "WebServices", 0, "WebServices".Length, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(code, pos2, "Settings", 0, "Settings".Length, StringComparison.OrdinalIgnoreCase) == 0 ||
            string.Compare(code, pos2, "Resources", 0, "Resources".Length, StringComparison.OrdinalIgnoreCase) == 0))
        {
          return true;
        }

        // Searching resumes after the "My." just rejected, so every occurrence is checked.
        pos = code.IndexOf("My.", pos2, StringComparison.OrdinalIgnoreCase);
      }

      return false;
    }
  }

  /// <summary>
  /// Resolves DLL names to file paths and handles AssemblyResolve for the current AppDomain. It
  /// uses DllRefs registered by rules and the add-in path stored as domain data. Locations found
  /// for Inventor Interop and NLog are cached in static fields.
  /// </summary>
  public class OurDomainManager
  {
    private readonly string m_domainName;
    private AppDomain m_otherDomain;
    /// <summary>
    /// When either flag is true, OnAssemblyResolve makes no attempt and returns null.
    /// </summary>
    internal static bool NoRuleSuppliedLoads { get; set; } = false;
    internal static bool SuppressResolveFallback { get; set; } = false;

    public OurDomainManager(string domainName)
    {
      m_domainName = domainName;
    }

    public AppDomain OtherDomain => m_otherDomain;

    /// <summary>
    /// Uses the current AppDomain, stores the add-in path in it and hooks OnAssemblyResolve once.
    /// Later calls return the same domain and leave the path unchanged until SetAddinPath is
    /// called.
    /// </summary>
    public AppDomain GetOrCreateOtherDomain(string addinPath)
    {
      if (m_otherDomain != null)
        return m_otherDomain;

      m_otherDomain = AppDomain.CurrentDomain;
      SetAddinPath(addinPath);
      m_otherDomain.AssemblyResolve += OnAssemblyResolve;
      return m_otherDomain;
    }

    /// <summary>
    /// Has no effect before GetOrCreateOtherDomain has run. An empty path leaves any stored path in
    /// place.
    /// </summary>
    public void SetAddinPath(string addinPath)
    {
      if (m_otherDomain == null)
      {
        return;
      }

      if (!string.IsNullOrEmpty(addinPath))
      {
        m_otherDomain.SetData(AddinPathPropertyName, addinPath);
      }
    }

    /// <summary>
    /// Prefers the path stored in the current domain's data and falls back to
    /// iLogicDirectories.AddinPath.
    /// </summary>
    internal static string GetConfiguredAddinPath()
    {
      string configuredAddinPath = GetData<string>(AppDomain.CurrentDomain, AddinPathPropertyName);
      if (string.IsNullOrEmpty(configuredAddinPath))
      {
        configuredAddinPath = iLogicDirectories.AddinPath;
      }

      return configuredAddinPath;
    }

    public const string DllCountPropertyName = "iLogicDllCount";
    public const string AddinPathPropertyName = "iLogicAddinPath";
    /// <summary>
    /// Maps a file name such as "Foo.dll" to the full path a rule gave for it, ignoring case. A
    /// later reference with the same file name replaces the earlier one.
    /// </summary>
    private static Dictionary<string, string> DllRefs = null;

    internal static void AddDllRef(string dllRef)
    {
      if (DllRefs == null)
      {
        DllRefs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      }

      string name = Path.GetFileName(dllRef);
      DllRefs[name] = dllRef;
    }

    /// <summary>
    /// Only unhooks the resolve handler and forgets the domain; after this, GetOrCreateOtherDomain
    /// hooks it again.
    /// </summary>
    public void UnloadOtherDomain()
    {
      if (m_otherDomain != null)
      {
        m_otherDomain.AssemblyResolve -= OnAssemblyResolve;
        m_otherDomain = null;
      }
    }

    /// <summary>
    /// Returns default(T) when the data slot is empty. A value of a different type makes the cast
    /// throw.
    /// </summary>
    internal static T GetData<T>(AppDomain appDomain, string name)
    {
      object val = appDomain.GetData(name);
      if (val != null)
      {
        return (T)val;
      }

      return default(T);
    }

    /// <summary>
    /// The domain is no longer unloaded.
    /// </summary>
    /// <param name="maxAssemCount"></param>
    /// <returns>always false</returns>
    public bool UnloadOtherDomainIfLarge(int maxAssemCount)
    {
      if (maxAssemCount > 100000)
      {
        maxAssemCount--;
      }

      return false;
    }

    /// <summary>
    /// Looks for the requested simple name plus ".dll", first among rule-supplied DLL paths and
    /// then in the stored add-in folder. It returns null when neither has the file, so resolution
    /// continues elsewhere.
    /// </summary>
    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
      Assembly assembly = null;
      var appDom = AppDomain.CurrentDomain;

      // Get the full File Name of the file to load.
      var assemName = new AssemblyName(args.Name);
      string dllnameWithExt = assemName.Name + ".dll";

      if (!NoRuleSuppliedLoads && !SuppressResolveFallback &&
          DllRefs != null && DllRefs.TryGetValue(dllnameWithExt, out string refDllLoc) &&
            File.Exists(refDllLoc))
      {
        assembly = Assembly.LoadFrom(refDllLoc);
      }

      // Attempt to resolve by file name in ilogic, if not found in the rule paths
      if ((assembly == null) && !NoRuleSuppliedLoads && !SuppressResolveFallback)
      {
        // get addin path from app domain
        string[] dataNames = new string[] { AddinPathPropertyName };
        foreach (var dataName in dataNames)
        {
          string pathName = GetData<string>(appDom, dataName);
          if (!string.IsNullOrEmpty(pathName))
          {
            var dllPath = System.IO.Path.Combine(pathName, dllnameWithExt);
            if (File.Exists(dllPath))
            {
              assembly = Assembly.LoadFrom(dllPath);
            }
          }

          if (assembly != null)
          {
            // We found the assembly with the current path.
            break;
          }
        }

      }

      return assembly;
    }

    /// <summary>
    /// Computed once; the empty string marks a finished search that found nothing. With one loaded
    /// Interop it is used directly. With several, the one that Autodesk.iLogic.Interfaces
    /// references exactly is chosen. Otherwise the loaded one with the highest version wins.
    /// </summary>
    internal static string ReferencedInventorInteropLocation
    {
      get
      {
        if (m_referencedInventorInteropLocation == null)
        {
          //  locate another "Autodesk.Inventor.Interop"
          m_referencedInventorInteropLocation = string.Empty;
          List<Assembly> refInterops = new List<Assembly>();
          Assembly iLogicInterfacesAssembly = null;

          // Make a list of all the "Autodesk.Inventor.Interop" assemblies.
          // Of all the "Autodesk.iLogic.Interfaces" assembly, we only need one to read.
          foreach (Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
          {
            if (assem.FullName.StartsWith("Autodesk.Inventor.Interop,", StringComparison.OrdinalIgnoreCase))
            {
              refInterops.Add(assem);
            }
            else if (assem.FullName.StartsWith("Autodesk.iLogic.Interfaces,", StringComparison.OrdinalIgnoreCase))
            {
              iLogicInterfacesAssembly = assem;
            }
          }

          if (refInterops.Count == 1)
          {
            //  If only one, no need for special treatment.
            m_referencedInventorInteropLocation = refInterops[0].Location;
            return m_referencedInventorInteropLocation;
          }

          if (iLogicInterfacesAssembly != null)
          {
            //  If the rule references interop, the same version as what is in the "Autodesk.iLogic.Interfaces" assembys, we can relock onto the Interop.
            //  Otherwise, use the rule's version to find one of the versions found here.
            foreach (var referencedAssem in iLogicInterfacesAssembly.GetReferencedAssemblies())
            {
              if (referencedAssem.FullName.StartsWith("Autodesk.Inventor.Interop,", StringComparison.OrdinalIgnoreCase))
              {
                foreach (Assembly instAssem in refInterops)
                {
                  if (instAssem.FullName == referencedAssem.FullName)
                  {
                    m_referencedInventorInteropLocation = instAssem.Location;
                    break;
                  }
                }
              }
            }
          }

          if (string.IsNullOrEmpty(m_referencedInventorInteropLocation) && refInterops.Count > 0)
          {
            // iLogicInterfaces doesn't refer to Interfaces,
            // Send back the one with the highest version.
            refInterops.Sort(delegate (Assembly a, Assembly b) { return b.GetName().Version.CompareTo(a.GetName().Version); });
            m_referencedInventorInteropLocation = refInterops[0].Location;
          }
        }

        return m_referencedInventorInteropLocation;
      }
    }
    private const string InventorInteropName = "Autodesk.Inventor.Interop";
    private const string iLogicInterfacesName = "Autodesk.iLogic.Interfaces";
    private static string m_referencedInventorInteropLocation = null;

    /// <summary>
    /// Finds the loaded NLog that Autodesk.iLogic.Core references by exact full name. The result is
    /// cached, and an empty string is returned when there is no such match, with no fallback to
    /// another NLog.
    /// </summary>
    private static string ReferencedNLogDllLocation
    {
      get
      {
        if (m_referencedNLogDllLocation == null)
        {
          //  locate another "NLog"
          m_referencedNLogDllLocation = string.Empty;
          List<Assembly> nlogAssems = new List<Assembly>();
          Assembly iLogicCoreAssembly = null;

          // Make a list of all the "NLog" assemblies.
          // Of all the "Autodesk.iLogic.Core" assembly, we only need one to read.
          foreach (Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
          {
            if (assem.FullName.StartsWith("NLog,", StringComparison.OrdinalIgnoreCase))
            {
              nlogAssems.Add(assem);
            }
            else if (assem.FullName.StartsWith(iLogicCoreName, StringComparison.OrdinalIgnoreCase))
            {
              iLogicCoreAssembly = assem;
            }
          }

          if (iLogicCoreAssembly != null)
          {
            //  If the rule references NLog, the same version as what is in the Core assembly, we will use it
            //    to find the instance that it will refer to..
            //  Otherwise, use the rule's version to find one of the versions found here.
            foreach (var referencedAssem in iLogicCoreAssembly.GetReferencedAssemblies())
            {
              if (referencedAssem.FullName.StartsWith("NLog,", StringComparison.OrdinalIgnoreCase))
              {
                foreach (Assembly instAssem in nlogAssems)
                {
                  if (instAssem.FullName == referencedAssem.FullName)
                  {
                    m_referencedNLogDllLocation = instAssem.Location;
                    break;
                  }
                }
              }
            }
          }
        }

        return m_referencedNLogDllLocation;
      }
    }
    private const string iLogicCoreName = "Autodesk.iLogic.Core";
    private static string m_referencedNLogDllLocation = null;

    internal static bool IsInventorInterop(string dllName)
    {
      return dllName.StartsWith(InventorInteropName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Resolution order is Inventor Interop, NLog, assembly full names, paths that contain a colon,
    /// already loaded assemblies, the configured add-in folder, the Inventor folder, and .NET
    /// system DLLs. When none of these applies, the name comes back unchanged.
    /// </summary>
    internal static string FullDllNameToLoad(string dllName)
    {
      Assembly assem = null;
      if (IsInventorInterop(dllName))
      {
        return ReferencedInventorInteropLocation;
      }

      // NLog falls through to the general search when the Core-referenced copy was not found.
      if (string.Equals(dllName, "NLog", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(dllName, "NLog.dll", StringComparison.OrdinalIgnoreCase))
      {
        if (!string.IsNullOrEmpty(ReferencedNLogDllLocation))
        {
          return ReferencedNLogDllLocation;
        }
      }

      // A full name that is not loaded yet is loaded by name inside the
      // ResolveFallbackScope.Suppress scope. A failed load throws instead of returning a path.
      if (IsAssemblyFullName(dllName))
      {
        assem = FindLoadedAssemblyByFullName(dllName);
        if (assem != null)
        {
          return assem.Location;
        }
        using (ResolveFallbackScope.Suppress())
        {
          assem = Assembly.Load(dllName);
        }
        return assem.Location;
      }

      if (dllName.Contains(":"))
      {
        // It already has a fully-qualified path.
        return dllName;
      }

      // Matching uses the simple name, so a loaded assembly of any version satisfies the request.
      assem = FindLoadedAssembly(Path.GetFileNameWithoutExtension(dllName));
      if (assem != null)
      {
        return assem.Location;
      }

      string testName;
      string configuredAddinPath = GetConfiguredAddinPath();
      if (!string.IsNullOrEmpty(configuredAddinPath))
      {
        testName = Path.Combine(configuredAddinPath, dllName);
        if (FileExists(testName, true))
          return testName;
      }

      testName = Path.Combine(iLogicDirectories.InventorPath, dllName);

      if (FileExists(testName, true))
        return testName;

      string sysDllFullPath = ExternalReferences.FindDotNetSystemDll(dllName);

      if (sysDllFullPath != null)
        return sysDllFullPath;

      return dllName;
    }

    /// <summary>
    /// Finds a loaded assembly by its simple name.
    /// </summary>
    /// <param name="dllNameNoExt">the simple name, no dir or extension</param>
    /// <returns>the loaded assembly, or null if not found</returns>
    public static Assembly FindLoadedAssembly(string dllNameNoExt)
    {
      // Simple Name of "blah,blah,blah"
      string desiredDaddy = dllNameNoExt + ",";
      // The trailing comma forces a whole simple-name match, so "Foo" finds "Foo, Version=..." but
      // not "FooBar, ...". The comparison is case-sensitive, and the first loaded match is
      // returned.
      foreach (var loadedAssem in AppDomain.CurrentDomain.GetAssemblies())
      {
        if (loadedAssem.FullName.StartsWith(desiredDaddy, StringComparison.Ordinal))
        {
          return loadedAssem;
        }
      }

      return null;
    }

    public static Assembly FindLoadedAssemblyByFullName(string fullName)
    {
      // "blah,blah,blah"
      string desiredDaddy = fullName;
      // Prefix match, so a partial full name such as just the name and version matches the first
      // loaded assembly that begins with it.
      foreach (var loadedAssem in AppDomain.CurrentDomain.GetAssemblies())
      {
        if (loadedAssem.FullName.StartsWith(desiredDaddy, StringComparison.Ordinal))
        {
          return loadedAssem;
        }
      }

      return null;
    }

    public static bool FileExists(string testName, bool doRecentCheck)
    {
      if (!File.Exists(testName))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// A case-sensitive test for any of the Version=, Culture= or PublicKeyToken= keys marks the
    /// name as a full assembly name rather than a file name.
    /// </summary>
    public static bool IsAssemblyFullName(string name)
    {
      return name.Contains("Version=")
        || name.Contains("Culture=")
        || name.Contains("PublicKeyToken=");
    }

    public static string GetFilenameFromFullName(string name)
    {
      try
      {
        var assName = new AssemblyName(name);
        return assName.Name + ".dll";
      }
      catch
      {
        return null;
      }
    }
  }

  /// <summary>
  /// Packs two strings into one text with a header line giving their lengths, and splits them
  /// again.
  /// </summary>
  public class PartialRulePackager
  {
    /// <summary>
    /// For a = "ab" and b = "cde" the result is the header, then "\t2\t3\r\n", then "abcde".
    /// </summary>
    public static string CombineStrings(string a, string b)
    {
      int alen = a.Length;
      int blen = b.Length;

      return HeaderText + "\t" + alen + "\t" + blen + "\r\n" + a + b;
    }

    public static bool IsCombinedString(string c)
    {
      return c.StartsWith(HeaderText);
    }

    /// <summary>
    /// Reads the first length from the header line and takes that many characters after the first
    /// '\n' as the first string; the rest becomes the second. The stored second length is not used.
    /// Empty input, or input whose first '\n' is at position 0 or missing, leaves both entries
    /// null.
    /// </summary>
    public static string[] SeparateStrings(string c)
    {
      string[] strings = new string[2];
      if (!string.IsNullOrEmpty(c))
      {
        int pos = c.IndexOf('\n');
        if (pos > 0)
        {
          string header = c.Substring(0, pos);
          string[] split = header.Split('\t');
          // split[1] is the first length. split[2] still holds the trailing '\r' because the
          // header is cut at '\n'.
          int alen = int.Parse(split[1]);

          pos++;  // past the \n
          strings[0] = c.Substring(pos, alen);

          pos += alen;
          strings[1] = c.Substring(pos);
        }
      }

      return strings;
    }
    private const string HeaderText = "'''' concatenated string lengths:";
  }

  /// <summary>
  /// Hashes a rule's DLL names, resource file names and source strings together, so a change to any
  /// of them changes the hash.
  /// </summary>
  internal class RuleSourceHash
  {
    internal static string Calculate(List<string> dllNames, List<string> resourceFileNames, string[] sourceStrings)
    {
      // The capacity is reserved so that we don't waste resources continually
      // resizing the StringBuilder.  Its guess will be fairly close, but this
      // isn't very important.  The title can be shorter, but we'll allow for the
      // longer capacity and avoid more checking for length.
      // Each string list may have a title line, plus there are some blank lines to separate each list.
      // Also, we capacity for UTF16, but we may use UTF8.  That is just a rough guess.
      StringBuilder hashInput = new StringBuilder(
        100  // A generous guess of the number of chars in the title lines and spacing
        + 2 * (dllNames.Count + resourceFileNames.Count + sourceStrings.Length)
        + dllNames.Sum(s => s.Length) + resourceFileNames.Sum(s => s.Length) + sourceStrings.Sum(s => s.Length));

      // The order of the lists and of the entries inside them is part of the hash input. Every
      // entry gets its own header line, so the same text under DLL and Resource hashes
      // differently.
      AppendStringList(hashInput, "DLL", dllNames);
      AppendStringList(hashInput, "Resource", resourceFileNames);
      AppendStringList(hashInput, "Source", sourceStrings);

      return SHA1HashFunction.CalculateHash(hashInput.ToString());
    }

    private static void AppendStringList(StringBuilder sb, string header, IEnumerable<string> strings)
    {
      foreach (var s in strings)
      {
        sb.AppendLine("** " + header);
        sb.AppendLine(s);
      }
    }
  }

  /// <summary>
  /// A process-wide list of temporary files to delete later. The list is a plain List with no
  /// locking.
  /// </summary>
  public class TempFiles
  {
    public static void Add(string path)
    {
      if (!string.IsNullOrEmpty(path))
      {
        tempPaths.Add(path);
      }
    }

    /// <summary>
    /// Unlike the single-path overload, empty entries are not filtered here.
    /// </summary>
    internal static void Add(IEnumerable<string> tempFiles)
    {
      foreach (string f in tempFiles)
      {
        tempPaths.Add(f);
      }
    }

    /// <summary>
    /// Each delete failure is ignored, and the list is cleared afterwards, so files that could not
    /// be deleted are not tried again.
    /// </summary>
    public static void DeleteAll()
    {
      foreach (string path in tempPaths)
      {
        try
        {
          File.Delete(path);
        }
        catch (Exception)
        {
        }
      }

      tempPaths.Clear();
    }

    static readonly List<string> tempPaths = new List<string>();
  }
}
