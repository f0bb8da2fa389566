/*
 * Wraps an out-of-process Inventor server session for the wizard. InitInventor loads the server
 * and keeps it in InvApp, which OpenDrawing, GetThumbnail and IsAppActive depend on. Border, title
 * block and sketched symbol definitions are copied into a target drawing with CopyTo. While
 * copying, the text boxes of each source sketch are scanned for custom-property fields, and the
 * referenced properties are collected into a caller-owned Hashtable keyed by name.
 * AddCustomDrwPropertiesToDrawing then creates in the target any of those properties it lacks.
 * Most methods catch every exception and report failure through a false or null result instead of
 * throwing.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using stdole;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;

namespace Drawing_Resource_Transfer_Wizard
{
    public class InventorUtil
    {
        /// <summary>
        /// Format ID used both to fetch the custom property set from a drawing's PropertySets and
        /// to recognise property fields inside text-box XML; every comparison against it is
        /// case-sensitive.
        /// </summary>
        private const string CustomPropSetGUID = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";
        private const bool cInventorVisible = false;

        /// <summary>
        /// Null until InitInventor succeeds; OpenDrawing dereferences it without a check, so the
        /// server must be loaded first.
        /// </summary>
        private Inventor.InventorServerObject InvApp;

        private int InitialWaitTime;
        private int MaxWaitTime;

        public InventorUtil(int iInitialWaitTime, int iMaxWaitTime)
        {
            InitialWaitTime = iInitialWaitTime;
            MaxWaitTime = iMaxWaitTime;
        }

        // properties ========================================================
        public bool IsAppActive()
        {
            return (InvApp is not null);
        }

        // methods ===========================================================
        [DllImport("InventorServerLoader.dll", EntryPoint = "LoadInventorServerOutOfProc", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int LoadInventorServerOutOfProc(out IntPtr pDispatch);

        /// <summary>
        /// Loads the server through the native loader and wraps the returned interface pointer as a
        /// managed object. The loader's integer result is discarded, and success is judged only by
        /// getting a non-null object. Any exception, such as from wrapping a zero pointer, yields
        /// false.
        /// </summary>
        public bool InitInventor()
        {
            if (InvApp is null)
            {
                try
                {
                    LoadInventorServerOutOfProc(out var invPtr);
                    InvApp = (Inventor.InventorServerObject)Marshal.GetObjectForIUnknown(invPtr);
                    if (InvApp is null)
                    {
                        return false;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // SetProjectError and ClearProjectError only update the Visual Basic Err
                    // state; the exception itself is dropped, here and in the other handlers.
                    ProjectData.SetProjectError(ex);
                    var e = ex;
                    ProjectData.ClearProjectError();
                    return false;
                }
            }

            // Reached only when InvApp is already set, so a repeated call returns false even
            // though the server is loaded; IsAppActive reports that state.
            return false;
        }

        /// <summary>
        /// Opens FileName through the server's Documents collection with the second argument false.
        /// It returns the document only when its type is drawing; any other type, or any exception
        /// (including the cast to _DrawingDocument), gives null.
        /// </summary>
        [CLSCompliant(false)]
        public Inventor._DrawingDocument OpenDrawing(string FileName)
        {
            Inventor._DrawingDocument InvDrw = null;
            try
            {
                var withBlock = InvApp;
                InvDrw = (Inventor._DrawingDocument)withBlock.Documents.Open(FileName, false);
                if (InvDrw is not null && ((Inventor.DrawingDocument)InvDrw).DocumentType != Inventor.DocumentTypeEnum.kDrawingDocumentObject)
                {
                    InvDrw = null;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                InvDrw = null;
                ProjectData.ClearProjectError();
            }

            return InvDrw;
        }

        /// <summary>
        /// Close(true) tells Inventor to skip saving. The caller's reference is cleared only on
        /// success; on failure it is left as it was and false is returned.
        /// </summary>
        [CLSCompliant(false)]
        public bool CloseDrawing(ref Inventor._DrawingDocument InvDrw)
        {
            bool CloseDrawingRet = false;
            try
            {
                ((Inventor.DrawingDocument)InvDrw).Close(true);
                InvDrw = null;
                CloseDrawingRet = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                CloseDrawingRet = false;
                ProjectData.ClearProjectError();
            }

            return CloseDrawingRet;
        }

        /// <summary>
        /// Saves first, then closes with Close(true) so no second save happens. If Save throws, the
        /// caller's reference is set to null and false is returned without attempting Close.
        /// </summary>
        [CLSCompliant(false)]
        public bool SaveAndCloseDrawing(ref Inventor._DrawingDocument InvDrw)
        {
            var SaveAndCloseDrawingRet = false;
            try
            {
                ((Inventor.DrawingDocument)InvDrw).Save();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                InvDrw = null;
                SaveAndCloseDrawingRet = false;
                ProjectData.ClearProjectError();
                return SaveAndCloseDrawingRet;
            }

            try
            {
                ((Inventor.DrawingDocument)InvDrw).Close(true);
                InvDrw = null;
                SaveAndCloseDrawingRet = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                SaveAndCloseDrawingRet = true;
                ProjectData.ClearProjectError();
            }

            return SaveAndCloseDrawingRet;
        }

        /// <summary>
        /// Copies a border definition into TargetDrawing, passing ReplaceExisting to CopyTo, then
        /// records in CustomDrwPropsTable the custom properties named by its source sketch text.
        /// The helper's result is ignored, so a failure while collecting properties still returns
        /// the new definition. Only an exception from CopyTo or from reading the sketch gives null.
        /// </summary>
        [CLSCompliant(false)]
        public Inventor.BorderDefinition CopyBorderTo(Inventor.BorderDefinition SourceDef, ref Inventor._DrawingDocument TargetDrawing, bool ReplaceExisting, Inventor.PropertySet CustomPropSet, ref Hashtable CustomDrwPropsTable)
        {
            Inventor.BorderDefinition CopyBorderToRet = null;
            try
            {
                var NewDef = SourceDef.CopyTo(TargetDrawing, ReplaceExisting);
                // Text boxes come from the source sketch, so the property IDs they carry are
                // looked up in CustomPropSet as passed in, not in the target's set.
                var TBoxes = SourceDef.Sketch.TextBoxes;
                TextBoxesPropsToHashTable(ref TBoxes, CustomPropSet, ref CustomDrwPropsTable);

                CopyBorderToRet = NewDef;
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                CopyBorderToRet = null;
                ProjectData.ClearProjectError();
            }

            return CopyBorderToRet;
        }

        /// <summary>
        /// Same sequence as CopyBorderTo, for a title block definition.
        /// </summary>
        [CLSCompliant(false)]
        public Inventor.TitleBlockDefinition CopyTitleBlockTo(Inventor.TitleBlockDefinition SourceDef, ref Inventor._DrawingDocument TargetDrawing, bool ReplaceExisting, Inventor.PropertySet CustomPropSet, ref Hashtable CustomDrwPropsTable)
        {
            Inventor.TitleBlockDefinition CopyTitleBlockToRet;
            try
            {
                var NewDef = SourceDef.CopyTo(TargetDrawing, ReplaceExisting);
                var TBoxes = SourceDef.Sketch.TextBoxes;
                TextBoxesPropsToHashTable(ref TBoxes, CustomPropSet, ref CustomDrwPropsTable);

                CopyTitleBlockToRet = NewDef;
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                CopyTitleBlockToRet = null;
                ProjectData.ClearProjectError();
            }

            return CopyTitleBlockToRet;
        }

        /// <summary>
        /// Same sequence as CopyBorderTo, for a sketched symbol definition.
        /// </summary>
        [CLSCompliant(false)]
        public Inventor.SketchedSymbolDefinition CopySketchedSymbolTo(Inventor.SketchedSymbolDefinition SourceDef, ref Inventor._DrawingDocument TargetDrawing, bool ReplaceExisting, Inventor.PropertySet CustomPropSet, ref Hashtable CustomDrwPropsTable)
        {
            Inventor.SketchedSymbolDefinition CopySketchedSymbolToRet;
            try
            {
                var NewDef = SourceDef.CopyTo(TargetDrawing, ReplaceExisting);
                var TBoxes = SourceDef.Sketch.TextBoxes;
                TextBoxesPropsToHashTable(ref TBoxes, CustomPropSet, ref CustomDrwPropsTable);

                CopySketchedSymbolToRet = NewDef;
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                CopySketchedSymbolToRet = null;
                ProjectData.ClearProjectError();
            }

            return CopySketchedSymbolToRet;
        }

        /// <summary>
        /// Has no handler, unlike most methods here, so any exception from the lookup reaches the
        /// caller.
        /// </summary>
        [CLSCompliant(false)]
        public Inventor.PropertySet GetCustomPropertySet(Inventor._DrawingDocument SrcDrw)
        {
            return ((Inventor.DrawingDocument)SrcDrw).PropertySets[CustomPropSetGUID];
        }

        /// <summary>
        /// Scans each text box for a single embedded property field and adds the referenced
        /// property to the table under its name. Example: one Property element with
        /// Document="drawing", FormatID equal to the format ID and PropertyID="5" makes it fetch ID
        /// 5 from CustomPropSet and add it unless that name is already a key. Returns true after a
        /// full pass and false if an exception stops it; entries added before the exception stay.
        /// </summary>
        private bool TextBoxesPropsToHashTable(ref Inventor.TextBoxes TBoxes, Inventor.PropertySet CustomPropSet, ref Hashtable CustomDrwPropsTable)
        {
            var TextBoxesPropsToHashTableRet = false;

            try
            {
                var XDoc = new XmlDocument();
                foreach (Inventor.TextBox TBox in TBoxes)
                {
                    // A binary substring test runs first, so only text that mentions the format ID
                    // is parsed; such text that is not well-formed XML makes LoadXml throw and
                    // ends the whole scan.
                    if (Strings.InStr(TBox.FormattedText, CustomPropSetGUID, Constants.vbBinaryCompare) > 0)
                    {
                        XDoc.LoadXml(TBox.FormattedText);
                        XmlNodeList PropNodes = XDoc.GetElementsByTagName("Property");
                        // Boxes holding zero Property elements, or more than one, are skipped.
                        if (PropNodes.Count == 1)
                        {
                            XmlNode PropNode = PropNodes.Item(0);
                            // GetNamedItem returns null for a missing attribute, so a field
                            // lacking Document, FormatID or PropertyID throws here and ends the
                            // scan with false.
                            string Document = PropNode.Attributes.GetNamedItem("Document").Value;
                            string FormatID = PropNode.Attributes.GetNamedItem("FormatID").Value;
                            // CompareString with false compares ordinally, so both attribute
                            // values must match exactly, including case.
                            if (Operators.CompareString(Document, "drawing", false) == 0 && Operators.CompareString(FormatID, CustomPropSetGUID, false) == 0)
                            {
                                int PID = Convert.ToInt32(PropNode.Attributes.GetNamedItem("PropertyID").Value);
                                Inventor.Property CustProp = CustomPropSet.get_ItemByPropId(PID);
                                // The first occurrence of a name wins. Later fields naming the
                                // same property are ignored, and an ID that resolves to null is
                                // skipped.
                                if (CustProp is not null && !CustomDrwPropsTable.ContainsKey(CustProp.Name))
                                {
                                    CustomDrwPropsTable.Add(CustProp.Name, CustProp);
                                }
                            }
                        }
                    }
                }

                TextBoxesPropsToHashTableRet = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                TextBoxesPropsToHashTableRet = false;
                ProjectData.ClearProjectError();
            }

            return TextBoxesPropsToHashTableRet;
        }

        /// <summary>
        /// Adds to Drw's custom property set each collected property whose name is not yet there,
        /// copying the source value; properties already present keep their values. An exception
        /// stops the loop silently, leaving earlier additions in place.
        /// </summary>
        [CLSCompliant(false)]
        public void AddCustomDrwPropertiesToDrawing(ref Hashtable CustomDrwPropsTable, ref Inventor._DrawingDocument Drw)
        {
            try
            {
                var CustomDrwPropSet = ((Inventor.DrawingDocument)Drw).PropertySets[CustomPropSetGUID];

                // create list of existing custom prop names
                var CustPropNames = new Hashtable();
                // A Hashtable used as a set of names; the value 1 is only a marker.
                foreach (Inventor.Property P in CustomDrwPropSet)
                {
                    string PName = P.Name;
                    CustPropNames.Add(PName, 1);
                }

                IDictionaryEnumerator CustPropEnum = CustomDrwPropsTable.GetEnumerator();
                while (CustPropEnum.MoveNext())
                {
                    var P = (Inventor.Property)RuntimeHelpers.GetObjectValue(CustPropEnum.Value);

                    // The indexer yields null for a missing key, which is how an absent name is
                    // detected.
                    if (RuntimeHelpers.GetObjectValue(CustPropNames[P.Name]) is null)
                    {
                        var NewProp = CustomDrwPropSet.Add(RuntimeHelpers.GetObjectValue(P.Value), P.Name, RuntimeHelpers.GetObjectValue(Type.Missing));
                        CustPropNames.Add(NewProp.Name, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Returns false without touching IPic when either the drawing or the server is null; both
        /// operands of | are evaluated. Otherwise it reads property ID 17 of the set with the given
        /// format ID and casts its value to IPictureDisp. A missing set or property, or a value of
        /// another type, throws and gives false.
        /// </summary>
        [CLSCompliant(false)]
        public bool GetThumbnail(ref Inventor._DrawingDocument InvDrw, ref IPictureDisp IPic)
        {
            if (InvDrw is null | InvApp is null)
            {
                return false;
            }

            try
            {
                var CommonPropSetId = "{F29F85E0-4FF9-1068-AB91-08002B27B3D9}";
                var Prop = ((Inventor.DrawingDocument)InvDrw).PropertySets[CommonPropSetId].get_ItemByPropId(17);
                IPic = (IPictureDisp)Prop.Value;
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }

        [DllImport("RxInventorUtilities", EntryPoint = "CreateApplication", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int CreateApplication(out IntPtr pDispatch);
        /// <summary>
        /// Types the pointer from the native CreateApplication export as Inventor.Application; the
        /// native result code is discarded.
        /// </summary>
        private static Inventor.Application CreateApplication()
        {
            CreateApplication(out var appPtr);
            return (Inventor.Application)Marshal.GetTypedObjectForIUnknown(appPtr, typeof(Inventor.Application));
        }

        [DllImport("RxInventorUtilities", EntryPoint = "IsInventorRunning", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetIsInventorRunning();
        public bool IsInventorRunning()
        {
            return GetIsInventorRunning();
        }

        [DllImport("RxInventorUtilities", EntryPoint = "CurrentLocaleName", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetCurrentLocaleName(System.Text.StringBuilder LocaleName, int nSize);
        /// <summary>
        /// Asks the native helper for the locale name in a 10-character buffer and falls back to
        /// en-US when it reports failure.
        /// </summary>
        public static string GetCurrentLocaleName()
        {
            const int BUFFER_SIZE = 10;
            var sb = new System.Text.StringBuilder(BUFFER_SIZE);
            var status = GetCurrentLocaleName(sb, sb.Capacity);
            return status ? sb.ToString() : "en-US";
        }

        [DllImport("WinSupport.dll", EntryPoint = "InitializeAsc", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool InitializeAsc();
    }
}
