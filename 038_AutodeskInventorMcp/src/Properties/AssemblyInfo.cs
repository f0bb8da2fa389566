// 003's iLogic server builds on this part's iLogic helpers, result types and transport.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Autodesk.iLogic.Mcp")]
