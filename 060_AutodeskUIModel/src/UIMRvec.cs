using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Autodesk.UIModel;
using Autodesk.UIModel.Events;
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.UIMBinding;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel;

[Class(Name = "UIMRvec")]
public class UIMRvec : UIMEditor, IAutoCompleteProvider
{
   private bool _IsActive;

   public const string ParameterNamePropertyName = "ParameterName";
   public const string RvecMenuItemsPropertyName = "RvecMenuItems";

   private string _ParameterName = "";

   private UIMContextMenu _menuItems;

   private ICollection<string> _Parameters;

   public const string IsEditorOpenPropertyName = "IsEditorOpen";
   private bool _IsEditorOpen = false;

   private ICollection<string> _ToleranceValues;

   public const string IsTolerancedPropertyName = "Toleranced";

   private bool _IsToleranced;

   public const string IsValueDrivenPropertyName = "IsValueDriven";
   private bool _IsValueDriven;

   static UIMRvec()
   {
      _InitializeDefaultTheme();
   }

   private static void _InitializeDefaultTheme()
   {
   }

   public bool IsFocusSelectionEnabled { set; get; } = true;

   /// <summary>
   /// Determines whether the Rvec is enabled for the Up and Down arrow keys to increment or decrement the value.
   /// </summary>
   public bool EnableArrow { set; get; } = true;

   /// <summary>
   /// When the item is activated and this flag is true, driven value is forcefully removed from.
   /// Even when this variable is false, the driven value might be removed when the value is explicitly changed. 
   /// </summary>
   public bool ClearDrivenOnActive { set; get; } = true;

   public UIMRvec()
   {
      Template = UITemplate.RvecDefault;

      RvecMenuItemSelectedCmd = new UIMRelayCommand(_RvecMenuItemSelectedCmd);

      ShownOnHUD = true;
      IsActivatableInContainer = true;

      IsAutoCompleteEnabled = true;
   }

   /// <summary>
   /// When another value is given as an input, driven value is forcefully removed from this Rvec.
   /// This variable can be set to false in order not to remove the driven value when the value is changed in purpose,
   /// such as in `GetDrivenEffectiveValue` callback.
   /// This variable is useful in the case when another input can change the same value that a Rvec is driving.
   /// Without this variable, the same input value is applied repeatedly within one UI transaction.
   /// </summary>
   public bool ClearDrivenOnInputValue { set; get; }

   public override bool IsActive
   {
      get
      {
         return _IsActive;
      }
      set
      {
         // Only a real change is acted on; activating an item that is disabled is ignored, so
         // IsActive stays false.
         if (_IsActive != value)
         {
            if (value && !IsEnabled)
            {
               return;
            }
            _IsActive = value;

            var id = Id;

            if (_IsActive)
            {
               if (Visibility != Visibility.Visible)
               {
                  Visibility = Visibility.Visible;
               }

               // Activation registers this item as the root's active editor, so the root points at
               // the item that was opened last.
               if (this.GetRoot() is { } root)
               {
                  root.ActiveEditor = this;
               }

               // Clearing the driven flag here runs the IsValueDriven setter, which notifies
               // RvecNotDriven and may write the stored raw value back.
               if (ClearDrivenOnActive)
               {
                  IsValueDriven = false;
               }
            }
            else
            {
               // release the selection lock
               EditorSetSelectionLocked(false);
            }

            // Property listeners are told first, then the root gets IsActiveChanged; both fire on
            // activation and on deactivation.
            _NotifyPropertyChanged(IsActivePropertyName);
            root_Fire_NotifyEvent(EUIMNotifyCode.IsActiveChanged);
         }
      }
   }

   public override void SetIsActive(bool bActive)
   {
      IsActive = bActive;
   }

   protected override void _IsEnabledChanged()
   {
      // Close the Rvec when it is disabled
      IsActive = false;

      base._IsEnabledChanged();
   }

   protected override void OnBeforeValueChange()
   {
      // A driven value that is being applied must not clear its own driven state. The flag is
      // dropped only for other input, and only when ClearDrivenOnInputValue is set.
      if (ClearDrivenOnInputValue
          && UIMRvecUtil.GetApplyingDrivenValue(this) == null)
      {
         IsValueDriven = false;
      }
   }

   public string ParameterName
   {
      get
      {
         return _ParameterName;
      }
      set
      {
         if (!string.Equals(_ParameterName, value))
         {
            _ParameterName = value;
            _NotifyPropertyChanged(ParameterNamePropertyName);
         }
      }
   }

   public UIMRvecRange Range { get; set; }

   /// <summary>
   /// Used UIMItemMetadata to Setup UI
   /// </summary>
   /// <param name="meta"></param>
   public override void SetupUI(UIMItemMeta meta)
   {
      base.SetupUI(meta);

      // An empty ParameterName in the metadata keeps the current name and does not overwrite it
      // with "".
      if (meta is UIMRvecMeta { ParameterName.Length: > 0 } rvecMeta)
      {
         ParameterName = rvecMeta.ParameterName;
      }
   }

   public UIMContextMenu RvecMenuItems
   {
      get { return _menuItems; }
      set
      {
         if (!ReferenceEquals(_menuItems, value))
         {
            _menuItems = value;
            _NotifyPropertyChanged(RvecMenuItemsPropertyName);
         }
      }
   }

   protected override void Dispose(bool disposing)
   {
      if (disposing)
      {
         // The menu is disposed even when CopyValues has given the same instance to a copy, so a
         // copy may end up holding a disposed menu.
         _menuItems?.Dispose();
      }
      base.Dispose(disposing);
   }

   public ICollection<string> Parameters
   {
      get
      {
         // An empty list counts as not loaded. Each read of an empty list fires RVECParameters
         // again, so the model can fill it through the setter.
         if (_Parameters == null || _Parameters.Count == 0)
         {
            _RefreshParameters();
         }

         return _Parameters;
      }
      set
      {
         // The existing collection is cleared and refilled, not replaced, so bindings to the
         // ObservableCollection keep working. A null value throws in the foreach.
         if (_Parameters == null)
         {
            _Parameters = new ObservableCollection<string>();
         }
         else
         {
            _Parameters.Clear();
         }

         foreach (var param in value)
         {
            _Parameters.Add(param);
         }
      }
   }

   private void _RefreshParameters()
   {
      // The model is expected to answer this notification by setting Parameters. The fallback
      // below only makes sure the getter never returns null.
      root_Fire_NotifyEvent(EUIMNotifyCode.RVECParameters);

      if (_Parameters == null)
      {
         _Parameters = new ObservableCollection<string>();
      }
   }

   internal override void PopupEditor()
   {
      // Clear the params list so that the editor reloads them
      _Parameters?.Clear();

      IsEditorOpen = true;
   }

   public bool IsEditorOpen
   {
      get
      {
         return _IsEditorOpen;
      }
      set
      {
         if (_IsEditorOpen != value)
         {
            _IsEditorOpen = value;
            _NotifyPropertyChanged(IsEditorOpenPropertyName);
         }
      }
   }

   /// <summary>
   /// This is a callback to the model to get the full expression for this Rvec.
   /// RVEC UI will consult the model for an appropriate string
   /// </summary>
   public string GetFullValue()
   {
      var outputArg = new UIMNotifyEventOutput<string>();
      this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.RVECFullValue, this, null, outputArg);
      // A null or empty answer from the model falls back to the stored Value.
      if (string.IsNullOrEmpty(outputArg.Value))
         return Value;
      else
         return outputArg.Value;
   }

   /// <summary>
   /// Evaluated result returned from Data Model.
   /// Nullable double to support the case of values not specified.
   /// </summary>
   /// <returns>double? | null</returns>
   public double? GetEvaluatedResult()
   {
      var outputArg = new UIMNotifyEventOutput<double?>();
      this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.RvecGetEvaluatedResult, this, null, outputArg);
      // Null means the model gave no number, for example when no value is specified.
      return outputArg.Value;
   }

   #region RvecToleranceValue

   public ICollection<string> ToleranceValues
   {
      get
      {
         return _ToleranceValues;
      }
      set
      {
         // Cleared and refilled in place, the same as Parameters; a null value throws.
         if (_ToleranceValues == null)
         {
            _ToleranceValues = new Collection<string>();
         }
         else
         {
            _ToleranceValues.Clear();
         }

         foreach (var toleranceValue in value)
         {
            _ToleranceValues.Add(toleranceValue);
         }
      }
   }

   public void GetRVECToleranceValue()
   {
      root_Fire_NotifyEvent(EUIMNotifyCode.RVECToleranceValue);
   }

   public void SetRVECIsToleranced()
   {
      root_Fire_NotifyEvent(EUIMNotifyCode.SetRVECIsToleranced);
   }

   public void LoadRVECToleranceValue()
   {
      root_Fire_NotifyEvent(EUIMNotifyCode.LoadRVECToleranceValue);
   }

   public bool Toleranced
   {
      get
      {
         return _IsToleranced;
      }
      set
      {
         if (_IsToleranced != value)
         {
            _IsToleranced = value;
            _NotifyPropertyChanged(IsTolerancedPropertyName);
         }
      }
   }

   public void TolerancedValueChanged()
   {
      // Cache the previous state. Accounts for if the feature is not enabled.
      var prevToleranced = Toleranced;
      // The old values are copied because ToleranceValues is cleared and refilled in place, so
      // holding on to the old reference would compare the list with itself.
      var prevToleranceValues = new Collection<string>();
      if (ToleranceValues != null)
      {
         foreach (var tolValue in ToleranceValues)
         {
            prevToleranceValues.Add(tolValue);
         }
      }

      // Update new ToleranceValues on Toleranced
      IsValueToleranced();
      GetRVECToleranceValue();

      // Check to see if tolerance related state changed
      var dirty = (prevToleranced != Toleranced);
      // The values are compared only when the field was toleranced before and still is. A change
      // in the flag alone already makes the preset dirty.
      if (!dirty && prevToleranced == true)
      {
         // SequenceEqual throws if ToleranceValues is still null after the refresh.
         dirty = !prevToleranceValues.SequenceEqual(ToleranceValues);
      }

      if (dirty)
      {
         MakePresetDirty();
      }
   }

   public bool IsValueToleranced()
   {
      var isToleranced = new UIMNotifyEventOutput<bool>();
      this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.IsRVECValueToleranced, this, null, isToleranced);
      // Setting Toleranced raises a property change when the model's answer differs from the
      // stored flag.
      Toleranced = isToleranced.Value;
      return Toleranced;
   }

   #endregion

   #region RvecMenuItemsCmd

   public ICommand RvecMenuItemSelectedCmd { get; private set; }

   private void _RvecMenuItemSelectedCmd(object parameter)
   {
      if (parameter is UIMContextMenuItem menuItem)
      {
         // The blocker lasts only while the notification runs and is released when the block is
         // left.
         using var blocker = new KeyboardFocusBlocker();

         root_Fire_NotifyEvent(EUIMNotifyCode.ContextMenuItemSelected, menuItem);
      }
   }

   internal override bool AllowRecursiveMessage(EUIMNotifyCode code)
   {
      // These two codes may be handled while a message for this item is already being processed.
      if (EUIMNotifyCode.ContextMenuItemSelected == code
          || EUIMNotifyCode.MouseLeftButtonDown == code)
      {
         return true;
      }

      return base.AllowRecursiveMessage(code);
   }

   #endregion

   /// <summary>
   /// Get all possible parameters to be listed in autocomplete or populated in the editor.
   /// </summary>
   /// <returns>string array</returns>
   public Task<string[]> GetFullList()
   {
      // Same lazy load as the Parameters getter; the model may fill _Parameters while handling the
      // notification.
      if (_Parameters == null || _Parameters.Count == 0)
      {
         // it loads parameters if needed
         _RefreshParameters();
      }

      if (_Parameters == null || _Parameters.Count == 0)
      {
         return Task.FromResult(Array.Empty<string>());
      }

      // Blanks are removed, then duplicates that differ only in case. The first spelling kept
      // wins, and the result is sorted ordinally ignoring case, so "b", "A", "a" becomes ["A",
      // "b"].
      return Task.FromResult(_Parameters
          .Where(value => !string.IsNullOrWhiteSpace(value))
          .Distinct(StringComparer.OrdinalIgnoreCase)
          .OrderBy(value => value, StringComparer.OrdinalIgnoreCase)
          .ToArray());
   }

   public bool CanActivateAutoComplete()
   {
      // No suggestions while the full editor is open, so the two do not compete for input.
      return IsEnabled && !ReadOnly && !IsEditorOpen;
   }

   public void OnAutoCompleteAccepted(bool bFromEnterKey)
   {
      if (bFromEnterKey)
      {
         // trigger value commit
         CommitDelayedEvent();
      }
   }

   public bool UseTokenizedAutoComplete() => true;

   public override PresetDefinition CreatePresetDefinition()
   {
      return new RvecPreset();
   }

   #region RvecDrivenValue

   /// <summary>
   /// Determines whether the RVEC is get the value from the model.
   /// </summary>
   public bool IsValueDriven
   {
      get
      {
         return _IsValueDriven;
      }
      set
      {
         if (_IsValueDriven != value)
         {
            _IsValueDriven = value;

            // The clean-up runs only when the flag goes from driven to not driven, and only while
            // ClearDrivenOnActive is true; otherwise DrivenRawValue is kept.
            if (ClearDrivenOnActive && !_IsValueDriven)
            {
               this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.RvecNotDriven, this);

               // If the value is unchanged, then RVEC doesn't raise the ValueChange event 
               // even if the driven value is false so that the original value didn't set formattedValue to .API.
               // For this case, set the original value

               if (Value != DrivenRawValue && DrivenRawValue != string.Empty)
               {
                  SetValueWithoutDelay(GetFormattedText(DrivenRawValue));
               }

               // The raw value is reset after it has been used, so a later change cannot write it
               // back again.
               DrivenRawValue = string.Empty;
            }

            _NotifyPropertyChanged(IsValueDrivenPropertyName);
         }
      }
   }

   /// <summary>
   /// Raw value used to restore .Value to the last driven value..
   /// </summary>
   public string DrivenRawValue { get; set; }

   public string GetFormattedText(string rawText)
   {
      var outputArg = new UIMNotifyEventParameterOutput<string, string>();
      outputArg.Parameter = rawText;

      this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.RvecGetFormattedText,
         this, 
         null, 
         outputArg);
      return outputArg.Value;
   }
   #endregion // RvecDrivenValue

   protected override bool IsNeedDirtyPresetCore()
   {
      if (IsValueDriven)
      {
         // If value is driven from other UI, then it shouldn't be changed from the preset.
         // This will disable the underline for the driven RVEC
         return false;
      }

      return base.IsNeedDirtyPresetCore();
   }

   public override UIMItem CopyConstructor()
   {
      return new UIMRvec();
   }

   public override void CopyValues(ref UIMItem newItem)
   {
      base.CopyValues(ref newItem);

      if (newItem is UIMRvec rvecItem)
      {
         rvecItem.ParameterName = ParameterName;
         rvecItem.RvecMenuItems = RvecMenuItems;
         rvecItem.Range = Range;
         // Triad data is copied through SetValue keys, not properties. Range and the menu are
         // shared by reference, not cloned.
         rvecItem.SetValue("TriadId", UIMRvecUtil.TriadId(this));
         rvecItem.SetValue("TriadDimension", UIMRvecUtil.TriadDimension(this));
      }
   }

   /// <summary>
   /// Items without a number sort before items with one. When both lack a number the base
   /// comparison decides. Comparing with anything that is not a UIMRvec throws, including null.
   /// </summary>
   public override int CompareTo(UIMItem other)
   {
      if (other is UIMRvec rvec)
      {
         // Compare FormattedValues (numerical evaluation) of two RVECs.

         double? v1 = this.GetEvaluatedResult();
         // Each comparison fires two model requests, so sorting n items costs about 2·n·log n
         // notifications.
         double? v2 = rvec.GetEvaluatedResult();

         // If both are null then defer to the UIMItem comparison.
         if (v1.HasValue && v2.HasValue)
            return v1.Value.CompareTo(v2.Value);
         if (!v1.HasValue && v2.HasValue)
            return -1;
         if (v1.HasValue && !v2.HasValue)
            return 1;
         return base.CompareTo(rvec);
      }
      else
      {
         throw new System.InvalidOperationException();
      }
   }
}
