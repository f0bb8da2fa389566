/*
 * Builds the page object for the ribbon host and forces software-only WPF rendering for the whole
 * process. The static constructor runs before the first call to CreatePage.
 */
using Autodesk.Ribbon.FlowRibbon;
using System.Windows.Media;
using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.InvAIRLookResources;
using System.Windows.Interop;
using System.Windows;

public static class InvAIRLookPageFactory
{

  static InvAIRLookPageFactory()
  {
    SetSoftwareRenderMode();
  }

  private static void SetSoftwareRenderMode()
  {
    // ProcessRenderMode is process-wide, so this turns off hardware-accelerated rendering for
    // every WPF window in the process.
    System.Windows.Media.RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
  }


  public static CommonPage CreatePage(IRibbonMessages ribbonMesssages, int iIconColorTheme, int iRibbonAppearance, int iColorTheme)
  {
    return new InventorApp.InventorPage(ribbonMesssages, iIconColorTheme, iRibbonAppearance, iColorTheme);
  }
}
