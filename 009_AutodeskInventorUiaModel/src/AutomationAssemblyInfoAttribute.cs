using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Markup;
using Autodesk.InventorBuilder;

[assembly: XmlnsPrefix("clr-namespace:Autodesk.Inventor.UiaModel.Custom", "custom")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "Autodesk.Inventor.UiaModel.Custom")]
[assembly: InternalsVisibleTo("Autodesk.Inventor.UiaTest, PublicKey=002400000480000094000000060200000024000052534131000400000100010013037f95af2c12cb5bb4" +
    "5b0510c840124b6b83997b49df6212db920e8710cd7e510273a6f7293e5f7af418354f590a1b7350" +
    "67afcfb063ce3091c9d0da250044fd190b70c11ba7c350f7da08b9fbf14b3d84cd038f1e4e831581" +
    "54a87d31f8c705c0806e87f4580412fa3ba195dce32a309c8959cce68cb3fd9119bb4399")]
[assembly: AssemblyVersion(VersionInfo.AssemblyVersion)]
[assembly: AssemblyTrademark("Autodesk Inventor")]
