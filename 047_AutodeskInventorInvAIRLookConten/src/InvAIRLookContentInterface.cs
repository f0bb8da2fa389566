using System;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent {
  /// <summary>
  /// The type of document of AIR Look
  /// </summary>
  public enum DocTypeEnum {
    /// <summary>
    /// AppHome
    /// </summary>
    AppHome = 0,
    /// <summary>
    /// TeamWeb
    /// </summary>
    TeamWeb = 1,
    /// <summary>
    /// Model
    /// </summary>
    Model = 2
  }

  /// <summary>
  /// Document tab struct
  /// </summary>
  public struct DocTabItemData {
    /// <summary>
    /// item handler
    /// </summary>
    public UInt64 hItem;
    /// <summary>
    /// mask
    /// </summary>
    public UInt32 mask;
    /// <summary>
    /// file name
    /// </summary>
    public string FileName;
    /// <summary>
    /// project
    /// </summary>
    public string Project;
    /// <summary>
    /// display name
    /// </summary>
    public string DisplayName;
    /// <summary>
    /// file path
    /// </summary>
    public string FilePath;
    /// <summary>
    /// full path
    /// </summary>
    public string FullPath;
    /// <summary>
    /// LOD name
    /// </summary>
    public string LODName;
    /// <summary>
    /// window index
    /// </summary>
    public int WindowIndex;
    /// <summary>
    /// type name
    /// </summary>
    public string TypeName;
  }

  /// <summary>
  /// Delegate for click handlers that receive IClicUiEventArgs.
  /// </summary>
  public delegate void ClicUiDisplayHandler(object sender, IClicUiEventArgs e);
}
