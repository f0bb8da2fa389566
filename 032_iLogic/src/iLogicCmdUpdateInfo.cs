/*
 * Per-command record holding an internal name plus created and updated version strings.
 */
namespace iLogic;

public class iLogicCmdUpdateInfo
{
    public string InternalName { get; set; } = string.Empty;
    public string CreatedVersion { get; set; } = string.Empty;
    public string UpdatedVersion { get; set; } = string.Empty;
}
