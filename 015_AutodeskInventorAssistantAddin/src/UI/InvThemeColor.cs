/*
 * Theme colors; Undefined is zero, so it is the enum's default value.
 */
namespace Autodesk.Inventor.AssistantAddin.UI;

internal enum InvThemeColor
{
  Undefined = 0,
  Dark_Blue = 1,
  Light_Gray = 2
}
