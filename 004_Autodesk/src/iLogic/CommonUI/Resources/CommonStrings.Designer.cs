using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.CommonUI.Resources;

/// <summary>
/// Strongly-typed access to the shared UI strings.
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal class CommonStrings
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal CommonStrings()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager("Autodesk.iLogic.CommonUI.Resources.CommonStrings", typeof(CommonStrings).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
        get { return resourceCulture; }
        set { resourceCulture = value; }
    }

    internal static string CommonFindControlPlaceholderText
    {
        get { return ResourceManager.GetString("CommonFindControlPlaceholderText", resourceCulture); }
    }

    internal static string iLogic
    {
        get { return ResourceManager.GetString("iLogic", resourceCulture); }
    }
}
