/*
 * Declares the managed side of UI Automation's custom-pattern plumbing: a type enum, the
 * pattern-instance interface and the parameter struct. GetProperty reads a property by index into
 * caller memory described by a UIAutomationType. CallMethod invokes a method by index with an
 * array of UIAutomationParameter entries, each pairing a type with a data pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Autodesk.Inventor.UiaModel;

namespace UIA
{
#region Enum Definitions

/// <summary>
/// The UI Automation parameter types
/// </summary>
[TypeIdentifier("930299ce-9965-4dec-b0f4-a54848d4b667", "UIA.UIAutomationType")]
public enum UIAutomationType
{
    UIAutomationType_Int = 1,
    UIAutomationType_Bool = 2,
    UIAutomationType_String = 3,
    UIAutomationType_Double = 4,
    UIAutomationType_Point = 5,
    UIAutomationType_Rect = 6,
    UIAutomationType_Element = 7,
    /// <summary>
    /// Array and Out are single bits above the base values 1 to 7, so OR-ing combines them and
    /// masking them off recovers the base type. For example, OutIntArray = 0x20000 | 0x10000 | 1 =
    /// 0x30001.
    /// </summary>
    UIAutomationType_Array = 65536, // 0x00010000
    UIAutomationType_Out = 131072, // 0x00020000
    UIAutomationType_IntArray = UIAutomationType_Array | UIAutomationType_Int,
    UIAutomationType_BoolArray = UIAutomationType_Array | UIAutomationType_Bool,
    UIAutomationType_StringArray = UIAutomationType_Array | UIAutomationType_String,
    UIAutomationType_DoubleArray = UIAutomationType_Array | UIAutomationType_Double,
    UIAutomationType_PointArray = UIAutomationType_Array | UIAutomationType_Point,
    UIAutomationType_RectArray = UIAutomationType_Array | UIAutomationType_Rect,
    UIAutomationType_ElementArray = UIAutomationType_Array | UIAutomationType_Element,
    UIAutomationType_OutInt = UIAutomationType_Out | UIAutomationType_Int,
    UIAutomationType_OutBool = UIAutomationType_Out | UIAutomationType_Bool,
    UIAutomationType_OutString = UIAutomationType_Out | UIAutomationType_String,
    UIAutomationType_OutDouble = UIAutomationType_Out | UIAutomationType_Double,
    UIAutomationType_OutPoint = UIAutomationType_Out | UIAutomationType_Point,
    UIAutomationType_OutRect = UIAutomationType_Out | UIAutomationType_Rect,
    UIAutomationType_OutElement = UIAutomationType_Out | UIAutomationType_Element,
    UIAutomationType_OutIntArray = UIAutomationType_Out | UIAutomationType_IntArray,
    UIAutomationType_OutBoolArray = UIAutomationType_Out | UIAutomationType_BoolArray,
    UIAutomationType_OutStringArray = UIAutomationType_Out | UIAutomationType_StringArray,
    UIAutomationType_OutDoubleArray = UIAutomationType_Out | UIAutomationType_DoubleArray,
    UIAutomationType_OutPointArray = UIAutomationType_Out | UIAutomationType_PointArray,
    UIAutomationType_OutRectArray = UIAutomationType_Out | UIAutomationType_RectArray,
    UIAutomationType_OutElementArray = UIAutomationType_Out | UIAutomationType_ElementArray
}

#endregion

#region Pattern Interface Definitions

/// <summary>
/// UI Automation Pattern
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C03A7FE4-9431-409F-BED8-AE7C2299BC8D")]
[TypeIdentifier]
public interface IUIAutomationPatternInstance
{
    /// <summary>
    /// pPtr is an address passed by value, and the callee writes the property through it. The
    /// caller must therefore supply memory large enough for the value that type describes.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetProperty(
        [In] uint index,
        [In] int cached,
        [In] UIAutomationType type,
        [Out] IntPtr pPtr);

    /// <summary>
    /// pParams is passed by reference to its first element, so a caller passes ref array[0] and
    /// gives the array's length in cParams.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void CallMethod(
        [In] uint index,
        [In] 
        ref UIAutomationParameter pParams,
        [In] uint cParams);
}

/// <summary>
/// The UI Automation parameter
/// </summary>
[TypeIdentifier("930299ce-9965-4dec-b0f4-a54848d4b667", "UIA.UIAutomationParameter")]
[StructLayout(LayoutKind.Sequential, Pack = 8)]
public struct UIAutomationParameter
{
    /// <summary>
    /// The field order and Pack = 8 fix the native layout. On 64-bit, the 4-byte type is followed
    /// by 4 bytes of padding before the 8-byte pointer, making each entry 16 bytes.
    /// </summary>
    public UIAutomationType type;
    public IntPtr pData;
}
#endregion
}
