/*
 * Holds an occurrence file path together with its failure message as a small mutable value-type
 * record.
 */
namespace Selmevex.Core.Component.Cad.Prc
{
  public struct ComponentTranslationFailureLog
  {
    public ComponentTranslationFailureLog(string occurrenceFilePath, string failureMessage)
    {
      this.occurrenceFilePath = occurrenceFilePath;
      this.failureMessage = failureMessage;
    }
    public string occurrenceFilePath;
    public string failureMessage;
  }
}
