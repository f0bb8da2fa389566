internal partial class Module1 {
    /// <summary>
    /// Out-of-memory HRESULTs are raised as an MFC memory exception. Every other value, including
    /// success codes, goes to AfxThrowOleException, so callers should only pass failure codes.
    /// </summary>
    internal static void ThrowHResult(int hr) {
        if (hr == unchecked((int)0x8007000E)) {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }
    internal static unsafe void TermCriticalSection(ATL.CComCriticalSection* self) {
    }
    /// <summary>
    /// Returns 0 when cyk reports success, meaning nonzero. On failure it returns the last Win32
    /// error as an HRESULT, converted the same way as in HResultFromLastError.
    /// </summary>
    internal static unsafe int InitCriticalSection(ATL.CComCriticalSection* self) {
        uint error;
        int result = 0;
        if (cyk((_RTL_CRITICAL_SECTION*)self,0u,0u) == 0) {
            error = GetLastError();
            uint hresult;
            // Values that are zero or already negative as a signed int pass through unchanged. A
            // positive error such as 5 becomes 0x80070005: the low 16 bits are kept and the Win32
            // facility and failure bits are added.
            if ((int)error <= 0) {
                hresult = error;
            } else {
                hresult = error&65535u|2147942400u;
            }
            result = (int)hresult;
        }
        return result;
    }
    /// <summary>
    /// The first 8 bytes of the CComBSTR hold the BSTR pointer, which is passed to SysFreeString.
    /// The field is not cleared afterwards.
    /// </summary>
    internal static unsafe void FreeBstr(ATL.CComBSTR* self) => SysFreeString(*(long*)self);
    internal static int _AfxInitManaged() => 0;
    internal static unsafe void RegisterExitHandler() => _atexit_m(&bdc);
    internal static unsafe void DestroyContainer(std.bg* self) => beh((std.bo*)self);
    internal static unsafe void DestroyContainer(std.bh* self) => bed((std.bk*)self);
    /// <summary>
    /// Calls cyu once for each of ten characters (? " \ / &lt; &gt; : * | $), always with '_' as
    /// the second character. It then calls cyt on the same string. The self pointer is not used.
    /// </summary>
    internal static unsafe void SanitizeFileName(C4TemplateBackup* self, ATL.av* str) {
        cyu(str,'?','_');
        cyu(str,'"','_');
        cyu(str,'\\','_');
        cyu(str,'/','_');
        cyu(str,'<','_');
        cyu(str,'>','_');
        cyu(str,':','_');
        cyu(str,'*','_');
        cyu(str,'|','_');
        cyu(str,'$','_');
        cyt(str);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool BackupFamily(C4TemplateBackup* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package userPackage, char* userFamGUID) => false;
    /// <summary>
    /// Reads the node pointer stored in the first 8 bytes of self and returns the address 32 bytes
    /// past it.
    /// </summary>
    internal static unsafe std.bm* GetNodeValue(std.bl* self) => (std.bm*)(*(long*)self+32L);
    /// <summary>
    /// Stores the node pointer returned by bel into the caller-supplied result slot and returns
    /// that slot. This lets the call be chained the way an iterator return would be.
    /// </summary>
    internal static unsafe std.bl* FindKey(std.bo* self, std.bl* result, ATL.av* _Keyval) {
        *(long*)result = (long)bel(self, _Keyval);
        return result;
    }
    /// <summary>
    /// Only the node pointer is stored. The list pointer is accepted but not recorded.
    /// </summary>
    internal static unsafe std.cl* MakeListIterator(std.cl* self, std.cd* _Pnode, std.ce* _Plist) {
        *(long*)self = (long)_Pnode;
        return self;
    }
    /// <summary>
    /// Both node kinds are released with a byte size of 48, the same node size that MaxSize divides
    /// by.
    /// </summary>
    internal static unsafe void DeallocateNode(std.cf* _Al, std.cb* _Ptr) => bfq(_Ptr, 48ul);
    internal static unsafe void DeallocateNode(std.cg* _Al, std.cd* _Ptr) => bfq(_Ptr, 48ul);
    /// <summary>
    /// Stores the newly allocated head node pointer in the container's first 8 bytes.
    /// </summary>
    internal static unsafe void InitHeadNode(std.bk* self) => *(long*)self = (long)bfo((std.cf*)self);
    internal static unsafe void InitHeadNode(std.bo* self) => *(long*)self = (long)bfp((std.cg*)self);
    internal static unsafe void ReleaseContainer(std.cw* self) => bfs((std.cv*)self);
    internal static unsafe void ReleaseContainer(std.cz* self) => bfr((std.cu*)self);
    internal static unsafe void AssignNode(std.cb** _Obj, std.cb** value) => *(long*)_Obj = *(long*)value;
    internal static unsafe void AssignNode(std.cd** _Obj, std.cd** value) => *(long*)_Obj = *(long*)value;
    /// <summary>
    /// This is the largest unsigned 64-bit value divided by 48 and rounded down, so a count up to
    /// this limit times the 48-byte node size cannot overflow.
    /// </summary>
    internal static unsafe ulong MaxSize(std.bk* self) => 384307168202282325ul;
    internal static unsafe ulong MaxSize(std.bo* self) => 384307168202282325ul;
    internal static unsafe void ConstructNode(std.cb** _Obj, std.cb** value) => *(long*)_Obj = *(long*)value;
    internal static unsafe void ConstructNode(std.cd** _Obj, std.cd** value) => *(long*)_Obj = *(long*)value;
    internal static unsafe void* AllocateBytes(ulong _Bytes) {
        if (_Bytes == 0ul) {
            return null;
        }
        if (_Bytes >= 4096ul) {
            return bgk(_Bytes);
        }
        return @new(_Bytes);
    }
    internal static unsafe void delete(void* A_0, void* A_1, c.__clr_placement_new_t A_2) {
    }
    /// <summary>
    /// Returns 0 or a C errno value. When the destination exists but the copy cannot happen, the
    /// whole destination buffer is zeroed first, so the caller never sees a partial copy.
    /// </summary>
    internal static unsafe int CopyMemorySafe(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize) {
        // An empty copy succeeds even if both pointers are null.
        if (_SourceSize == 0ul) {
            return 0;
        }
        if (_Destination == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // This is the only path that copies. It needs a source and a destination at least as large
        // as the source; an equal size is enough.
        if (_Source != null&&_DestinationSize >= _SourceSize) {
            memcpy(_Destination,_Source,_SourceSize);
            return 0;
        }
        memset(_Destination,0,_DestinationSize);
        if (_Source == null) {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize) {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        // Reached only when the source is non-null and the size check passed. The earlier branch
        // already covers that case, so this line does not run in practice.
        return 22;
    }
    /// <summary>
    /// Maps a C runtime error code to MFC behaviour. 0 and 80 are returned unchanged, 12 raises a
    /// memory exception, and 22, 34 and any other value raise an invalid-argument exception. The
    /// statements after the switch run only for 22 and 34.
    /// </summary>
    internal static int AfxCrtErrorCheck(int error) {
        switch (error) {
        case 0:
        case 80:
            return error;
        case 12:
            AfxThrowMemoryException();
            return error;
        case 22:
        case 34:
            break;
        default:
            AfxThrowInvalidArgException();
            break;
        }
        AfxThrowInvalidArgException();
        AfxThrowMemoryException();
        return error;
    }
    /// <summary>
    /// The product is computed in 64 bits so it cannot wrap. For example, 65536 items of 65536
    /// bytes is 4294967296, one past the 32-bit limit, so the method returns null instead of
    /// allocating a tiny block.
    /// </summary>
    internal static unsafe void* CoTaskAllocArray(uint nCount, uint nSize) {
        ulong bytes = (ulong)nCount*(ulong)nSize;
        uint size;
        if (bytes <= 4294967295ul) {
            size = (uint)bytes;
        } else {
            return null;
        }
        return CoTaskMemAlloc(size);
    }
    /// <summary>
    /// Uses the same overflow guard as CoTaskAllocArray. On overflow the original block is left
    /// untouched and null is returned.
    /// </summary>
    internal static unsafe void* CoTaskReallocArray(void* pvMemory, uint nCount, uint nSize) {
        ulong bytes = (ulong)nCount*(ulong)nSize;
        uint size;
        if (bytes <= 4294967295ul) {
            size = (uint)bytes;
        } else {
            return null;
        }
        return CoTaskMemRealloc(pvMemory,size);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ocscpy_s(char* dest, ulong maxSize, char* src) {
        int length;
        if (src == null) {
            length = 0;
        } else {
            length = (int)wcslen(src);
        }
        return 0 == CopyMemorySafe(dest,maxSize*2ul,src,(ulong)(length+1)*2ul);
    }
    /// <summary>
    /// Reads the calling thread's last Win32 error, so it must run before any other API call can
    /// overwrite that value.
    /// </summary>
    internal static int HResultFromLastError() {
        uint error = GetLastError();
        uint hresult;
        if ((int)error <= 0) {
            hresult = error;
        } else {
            hresult = error&65535u|2147942400u;
        }
        return (int)hresult;
    }
    internal static int HResultFromWin32(uint nError) {
        uint hresult;
        if ((int)nError <= 0) {
            hresult = nError;
        } else {
            hresult = nError&65535u|2147942400u;
        }
        return (int)hresult;
    }
    /// <summary>
    /// Returns 13 without touching the registry when the value is null. Otherwise the byte count
    /// covers every UTF-16 character plus the terminator: "ab" gives (2+1)*2 = 6 bytes. The key
    /// handle is read from the first 8 bytes of the CRegKey.
    /// </summary>
    internal static unsafe int SetStringValue(ATL.CRegKey* self, char* pszValueName, char* pszValue, uint dwType) {
        if (pszValue == null) {
            return 13;
        }
        uint byteCount = (uint)(((uint)wcslen(pszValue)+1u)*2ul);
        return RegSetValueExW(*(long*)self,pszValueName,0u,dwType,(byte*)pszValue,byteCount);
    }
    /// <summary>
    /// Every interface request fails with the not-implemented HRESULT. AddRef and Release return
    /// fixed values and count nothing.
    /// </summary>
    internal static unsafe int QueryInterface(ATL.CRegObject* self, _GUID* A_0, void** A_1) => unchecked((int)0x80004001);
    internal static unsafe uint AddRef(ATL.CRegObject* self) => 1u;
    internal static unsafe uint Release(ATL.CRegObject* self) => 0u;
    /// <summary>
    /// Maps one hexadecimal digit to its value 0 to 15; letters are accepted in either case. For
    /// example, 'C' is 67-55 = 12 and 'c' is 99-87 = 12. Any other character yields 0, which cannot
    /// be told apart from '0'.
    /// </summary>
    internal static byte HexCharToByte([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char ch) {
        if (ch >= '0' && ch <= '9') {
            return (byte)(ch-48);
        }
        if (ch >= 'A' && ch <= 'F') {
            return (byte)(ch-55);
        }
        if (ch >= 'a' && ch <= 'f') {
            return (byte)(ch-87);
        }
        return 0;
    }
    internal static unsafe void FinalRelease(ATL.CComObjectRootBase* self) {
    }
    internal static unsafe ATL._ATL_CATMAP_ENTRY* GetCategoryMap() => null;
    internal static unsafe void FinalRelease(ATL.ec* self) {
    }
    /// <summary>
    /// Allocates the 24-byte data block, then has bjg initialise it from s. If bjg throws, the
    /// finally block frees the raw memory, so only a fully constructed block is ever stored in
    /// self.
    /// </summary>
    internal static unsafe _bstr_t* ConstructBstr(_bstr_t* self, char* s) {
        _bstr_t.Data_t* data = null;
        _bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(24ul);
        bool constructed = false;
        try {
            if (memory != null) {
                data = bjg(memory,s);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(memory);
            }
        }
        *(long*)self = (long)data;
        // A null data pointer here means @new returned null. It is reported as out of memory after
        // self has already been set to null.
        if (data == null) {
            _com_issue_error(unchecked((int)0x8007000E));
        }
        return self;
    }
    /// <summary>
    /// Same as the single-argument form, but fCopy is passed through to bjg.
    /// </summary>
    internal static unsafe _bstr_t* ConstructBstr(_bstr_t* self, char* bstr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool fCopy) {
        _bstr_t.Data_t* data = null;
        _bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(24ul);
        bool constructed = false;
        try {
            if (memory != null) {
                data = bjg(memory,bstr,fCopy);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(memory);
            }
        }
        *(long*)self = (long)data;
        if (data == null) {
            _com_issue_error(unchecked((int)0x8007000E));
        }
        return self;
    }
    /// <summary>
    /// Clears the stored pointer after handing it to bjh, so calling this a second time does
    /// nothing.
    /// </summary>
    internal static unsafe void FreeBstrData(_bstr_t* self) {
        ulong data = (ulong)(*(long*)self);
        if (data != 0ul) {
            bjh(data);
            *(long*)self = 0L;
        }
    }
    /// <summary>
    /// The combined data is built from self and other before self's old data is released. If
    /// allocation or construction fails, self still holds its old value.
    /// </summary>
    internal static unsafe _bstr_t* AppendBstr(_bstr_t* self, _bstr_t* other) {
        _bstr_t.Data_t* data = null;
        _bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(24ul);
        bool constructed = false;
        try {
            if (memory != null) {
                data = bjg(memory,self,other);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(memory);
            }
        }
        if (data == null) {
            _com_issue_error(unchecked((int)0x8007000E));
        }
        ulong oldData = (ulong)(*(long*)self);
        if (oldData != 0ul) {
            bjh(oldData);
            *(long*)self = 0L;
        }
        *(long*)self = (long)data;
        return self;
    }
    /// <summary>
    /// The old data is released and the pointer zeroed before the new block is built. If
    /// construction throws, self is left empty and does not point at released memory.
    /// </summary>
    internal static unsafe void AssignBstr(_bstr_t* self, char* s) {
        _bstr_t.Data_t* data = null;
        _bstr_t.Data_t* memory;
        ulong oldData = (ulong)(*(long*)self);
        if (oldData != 0ul) {
            bjh(oldData);
            *(long*)self = 0L;
        }
        memory = (_bstr_t.Data_t*)@new(24ul);
        bool constructed = false;
        try {
            if (memory != null) {
                // fCopy is false here.
                data = bjg(memory,s,false);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(memory);
            }
        }
        *(long*)self = (long)data;
        if (data == null) {
            _com_issue_error(unchecked((int)0x8007000E));
        }
    }
    internal static unsafe int UpdateRegistry(int bRegister) => bii(qr,13001u,bRegister,0L);
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasCategoryParameters(C4NetCatWrapper* self) {
        if ((object)bpf((hx*)self) != null&&bpe((hx*)self).CategoryParameter != null) {
            return bpe((hx*)self).CategoryParameter.Length > 0;
        }
        return false;
    }
    /// <summary>
    /// Returns the first parameter whose InternalName equals the boxed guid, or null when the
    /// wrapper, the array or a match is missing. An empty array returns null without entering the
    /// loop.
    /// </summary>
    internal static unsafe CCServerProxies.Content.CategoryParameter FindCategoryParameter(C4NetCatWrapper* self, System.ValueType guid) {
        if ((object)bpf((hx*)self) != null&&bpe((hx*)self).CategoryParameter != null) {
            int index;
            CCServerProxies.Content.CategoryParameter[] parameters = bpe((hx*)self).CategoryParameter;
            index = 0;
            if (0 < parameters.Length) {
                CCServerProxies.Content.CategoryParameter parameter;
                do {
                    parameter = parameters[index];
                    // Equals is called on each InternalName, so an element with a null
                    // InternalName would throw before a later match is found.
                    if (parameter.InternalName.Equals(guid)) {
                        return parameter;
                    }
                    index++;
                } while (index < parameters.Length);
            }
            return null;
        }
        return null;
    }
    internal static unsafe void DestroyContainer(std.ge* self) => bpc((std.hw*)self);
    internal static unsafe void DestroyContainer(std.gf* self) => bpo((std.gs*)self);
    internal static unsafe void DestroyContainer(std.gg* self) => bou((std.ht*)self);
    internal static unsafe void DestroyContainer(std.gh* self) => bos((std.gu*)self);
    internal static unsafe void DestroyContainer(std.gi* self) => boo((std.ho*)self);
    internal static unsafe void DestroyContainer(std.gj* self) => bom((std.hl*)self);
    internal static unsafe void DestroyContainer(std.gl* self) => boj((std.he*)self);
    internal static unsafe void ReleaseCategoryWrapper(C4NetCatWrapper* self) => bph((hx*)self);
    /// <summary>
    /// Works only on the first object's first object type. The FamilyParameters packet stored under
    /// the empty key takes its root element's DomainName as its PacketIndex. This is skipped when
    /// the name is empty or another packet is already keyed by it.
    /// </summary>
    internal static unsafe void IndexFamilyParametersPacket(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package) {
        System.Collections.Hashtable packets = null;
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
        if (objectType.GetPackets("FamilyParameters","http://www.autodesk.com/msd/plm/schema/library",ref packets)) {
            Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = (Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket)packets[string.Empty];
            if ((object)packet != null) {
                System.Xml.XmlElement root = packet.Data.GetDataXML().DocumentElement;
                string domainName = root.GetAttribute("DomainName");
                if (!string.IsNullOrEmpty(domainName)&&!packets.ContainsKey(domainName)) {
                    packet.PacketIndex = domainName;
                }
            }
        }
    }
    /// <summary>
    /// Hidden, non-custom column ids are read from the source family XML via blq. In each
    /// NewFamilyTableDelta packet of the user package, columns and row cells with CCDeltaStatus 10
    /// whose ColumnId is in that set are reset to status 0. Only packets that actually changed are
    /// written back.
    /// </summary>
    internal static unsafe void ClearHiddenColumnDeltas(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package userPackage, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package sourcePackage) {
        if ((object)userPackage == null||(object)sourcePackage == null) {
            return;
        }
        System.Xml.XmlDocument sourceXml = blq(self,sourcePackage);
        if (sourceXml == null) {
            return;
        }
        // Columns are matched on the exact attribute text "true" and "false", so other spellings
        // are not treated as hidden.
        System.Xml.XmlNodeList hiddenColumns = sourceXml.SelectNodes("Family/FamilyTable/Columns/Column[@Hidden = \"true\" and @Custom = \"false\"]");
        if (hiddenColumns == null||hiddenColumns.Count == 0) {
            return;
        }
        System.Collections.Generic.List<string> hiddenColumnIds = new System.Collections.Generic.List<string>();
        foreach (System.Xml.XmlNode column in hiddenColumns) {
            hiddenColumnIds.Add(((System.Xml.XmlElement)column).GetAttribute("ColumnId"));
        }
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = userPackage.Objects[0].ObjectTypes[0];
        if ((object)objectType == null) {
            return;
        }
        System.Collections.ArrayList packets = new System.Collections.ArrayList();
        if (!objectType.GetPackets("NewFamilyTableDelta","http://www.autodesk.com/msd/plm/schema/library",ref packets)||packets == null||packets.Count <= 0) {
            return;
        }
        foreach (Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet in packets) {
            if ((object)packet == null) {
                continue;
            }
            bool changed = false;
            System.Xml.XmlDocument deltaXml = packet.Data.GetDataXML();
            System.Xml.XmlNodeList columns = deltaXml.SelectNodes("NewFamilyTableDelta/CCDelta/Columns/Column[@CCDeltaStatus=10]");
            if (columns != null&&columns.Count > 0) {
                foreach (System.Xml.XmlNode node in columns) {
                    System.Xml.XmlElement column = (System.Xml.XmlElement)node;
                    if (hiddenColumnIds.Contains(column.GetAttribute("ColumnId"))) {
                        column.SetAttribute("CCDeltaStatus","0");
                        changed = true;
                    }
                }
            }
            foreach (System.Xml.XmlNode node in deltaXml.SelectNodes("NewFamilyTableDelta/CCDelta/Rows/Row/Cell[@CCDeltaStatus=10]")) {
                System.Xml.XmlElement cell = (System.Xml.XmlElement)node;
                if (hiddenColumnIds.Contains(cell.GetAttribute("ColumnId"))) {
                    cell.SetAttribute("CCDeltaStatus","0");
                    changed = true;
                }
            }
            if (changed) {
                // The packet is written back under its own PacketIndex, so each delta packet
                // replaces itself rather than a default one.
                Connectivity.Library.Common.ContentCenter.Objects.DeltaPublisher.UpdatePacket(ref userPackage,"NewFamilyTableDelta",packet.PacketIndex,deltaXml);
            }
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetFamilyRevision(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package userPackage, string revision, string sourceMemberRevision) {
        System.Xml.XmlDocument familyXml = blq(self,userPackage);
        if (familyXml == null||string.IsNullOrEmpty(revision)) {
            return false;
        }
        System.Xml.XmlElement columns = (System.Xml.XmlElement)familyXml.SelectSingleNode("/Family/FamilyTable/Columns");
        if (columns == null) {
            return false;
        }
        // The revision column's id comes from the abm character data and is used in both the
        // column and the cell queries.
        string columnId = new string(abm);
        string columnPath = string.Format("Column[@ColumnId=\"{0}\" and @ValueType=\"string\" and @Hidden=\"true\"]",columnId);
        System.Xml.XmlElement revisionColumn = (System.Xml.XmlElement)columns.SelectSingleNode(columnPath);
        if (revisionColumn == null) {
            if (!blt(self,familyXml)&&!blv(self,familyXml,sourceMemberRevision)) {
                return false;
            }
            return blu(self,familyXml,revision);
        }
        revisionColumn.SetAttribute("ColumnwideValue",revision);
        string cellPath = string.Format("/Family/FamilyTable/Rows/Row/Cell[@ColumnId=\"{0}\"]",columnId);
        // Every Cell with the revision column's id is removed from all rows, leaving only the
        // column-wide value on the column element.
        foreach (System.Xml.XmlNode cell in familyXml.SelectNodes(cellPath)) {
            cell.ParentNode.RemoveChild(cell);
        }
        // Either blt or blv must succeed. blv is only tried when blt returns false.
        if (!blt(self,familyXml)&&!blv(self,familyXml,sourceMemberRevision)) {
            return false;
        }
        // Publishing as NewFamilyXML with a null index happens only on the path where the revision
        // column already existed. The other path returns blu's result without calling UpdatePacket
        // here.
        Connectivity.Library.Common.ContentCenter.Objects.DeltaPublisher.UpdatePacket(ref userPackage,"NewFamilyXML",null,familyXml);
        return true;
    }
    /// <summary>
    /// Walks the first object type's packet list from last to first. ApplyDeltas is called once per
    /// packet whose aspect matches NewFamilyXML or FamilyStrings exactly, case-sensitive. Several
    /// packets with the same aspect therefore trigger several calls for that aspect.
    /// </summary>
    internal static unsafe void ApplyFamilyDeltas(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package userPackage) {
        int index;
        string aspect;
        System.Collections.ArrayList packets = userPackage.Objects[0].ObjectTypes[0].PacketsRef;
        index = packets.Count-1;
        if (index >= 0) {
            do {
                aspect = ((Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket)packets[index]).PacketAspect;
                if (string.Compare(aspect,"NewFamilyXML")==0||string.Compare(aspect,"FamilyStrings")==0) {
                    Connectivity.Library.Common.ContentCenter.Objects.DeltaUtils.ApplyDeltas(userPackage,aspect);
                }
                index--;
            } while (index >= 0);
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool RegenerateDeltas(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package source, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package user) {
        // Both the old and the new delta aspect sets are cleared from the user package first, so
        // the result reflects only the deltas generated from source.
        Connectivity.Library.Common.ContentCenter.Objects.DeltaUtils.ClearDeltas(user,Connectivity.Library.Common.ContentCenter.Objects.DeltaUtils.m_OldDeltaAspects);
        Connectivity.Library.Common.ContentCenter.Objects.DeltaUtils.ClearDeltas(user,Connectivity.Library.Common.ContentCenter.Objects.DeltaUtils.m_NewDeltaAspects);
        return Connectivity.Library.Common.ContentCenter.Objects.DeltaUtils.GenerateNewDeltas(source,user);
    }
    /// <summary>
    /// Removes FamilyStrings packets in the library namespace that have a null or empty
    /// PacketIndex, comparing both the aspect and the namespace case-insensitively.
    /// </summary>
    internal static unsafe void RemoveUnindexedFamilyStrings(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package) {
        int index;
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
        if ((object)objectType!= null) {
            // Iterating from the end keeps RemoveAt from shifting entries that have not been
            // visited yet.
            index = objectType.PacketsRef.Count-1;
            if (index >= 0) {
                do {
                    Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = (Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket)objectType.PacketsRef[index];
                    if (0==string.Compare(packet.PacketAspect,"FamilyStrings",true)) {
                        if (0==string.Compare(packet.PacketNamespace,"http://www.autodesk.com/msd/plm/schema/library",true)&&string.IsNullOrEmpty(packet.PacketIndex)) {
                            objectType.PacketsRef.RemoveAt(index);
                        }
                    }
                    index--;
                } while (index >= 0);
            }
        }
    }
    /// <summary>
    /// Text with no quote characters is returned as is. Otherwise each " becomes the entity text
    /// &amp;quot; and each ' becomes &amp;apos;, so the result holds no quote characters.
    /// </summary>
    internal static unsafe string EscapeXPathValue(C4UpdateTool* self, string xpath) {
        string escaped;
        if (!xpath.Contains("\"")&&!xpath.Contains("'")) {
            escaped = xpath;
        } else {
            escaped = xpath.Replace("\"","&quot;");
            escaped = escaped.Replace("'","&apos;");
        }
        return escaped;
    }
    /// <summary>
    /// Builds an XPath string literal for any value. Double quotes are used when the value has
    /// none, and single quotes when it has only double quotes. With both, a concat is built: a"b'c
    /// becomes concat("a",'"',"b'c").
    /// </summary>
    private static string XPathLiteral(string value) {
        if (!value.Contains("\"")) {
            return "\"" + value + "\"";
        }
        if (!value.Contains("'")) {
            return "'" + value + "'";
        }
        return "concat(\"" + value.Replace("\"", "\",'\"',\"") + "\")";
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool RemoveCategoryParameterTemplate(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package) {
        if ((object)package== null) {
            return false;
        }
        System.Xml.XmlDocument familyXml;
        System.Xml.XmlNode templateValue, parameterRef, paramsToTemplate;
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet;
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
        if ((object)objectType == null) {
            return false;
        }
        packet = objectType.GetPacket("NewFamilyXML","http://www.autodesk.com/msd/plm/schema/library");
        if ((object)packet == null) {
            return false;
        }
        familyXml = packet.Data.GetDataXML();
        if (familyXml == null) {
            return false;
        }
        paramsToTemplate = familyXml.SelectSingleNode("Family/ParameterMap/FamilyParametersMap/ParamsToTemplate");
        if (paramsToTemplate == null) {
            return false;
        }
        parameterRef = familyXml.SelectSingleNode("Family/ParameterMap/FamilyParametersMap/ParamsToTemplate//ParamTemplateValue/CategoryParameterRef[@CategoryParameter=\"a65d44b9-392f-4f4f-857b-e4b3d54996fe\"]");
        if (parameterRef == null) {
            return false;
        }
        templateValue = parameterRef.ParentNode;
        if (templateValue == null) {
            return false;
        }
        paramsToTemplate.RemoveChild(templateValue);
        Connectivity.Library.Common.ContentCenter.Objects.DeltaPublisher.UpdatePacket(ref package,"NewFamilyXML",null,familyXml);
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FixColumnTemplateMappings(C4UpdateTool* self, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package) {
        if ((object)package== null) {
            return false;
        }
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
        if ((object)objectType == null) {
            return false;
        }
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = objectType.GetPacket("NewFamilyXML","http://www.autodesk.com/msd/plm/schema/library");
        if ((object)packet == null) {
            return false;
        }
        System.Xml.XmlDocument familyXml = packet.Data.GetDataXML();
        if (familyXml == null) {
            return false;
        }
        System.Xml.XmlNodeList mappings = familyXml.SelectNodes("Family/ParameterMap/MemberParametersMap/ColumnsToTemplate/ColumnToTemplate");
        if (mappings == null) {
            return false;
        }
        System.Collections.ArrayList unmatched = new System.Collections.ArrayList();
        bool changed = false;
        if (mappings.Count <= 0) {
            return false;
        }
        for (int index = 0; index < mappings.Count; index++) {
            System.Xml.XmlNode mapping = mappings.Item(index);
            if (mapping == null) {
                continue;
            }
            System.Xml.XmlElement mappingElement = (System.Xml.XmlElement)mapping;
            string columnName = mappingElement.GetAttribute("TableColumn");
            // An exact match needs no change; XPathLiteral keeps quotes inside column names from
            // breaking the query.
            if (familyXml.SelectSingleNode(string.Format("/Family/FamilyTable/Columns/Column[@ColumnId={0}]",XPathLiteral(columnName))) != null) {
                continue;
            }
            columnName = columnName.Trim();
            if (familyXml.SelectSingleNode(string.Format("/Family/FamilyTable/Columns/Column[@ColumnId={0}]",XPathLiteral(columnName))) != null) {
                mappingElement.SetAttribute("TableColumn",columnName);
                changed = true;
            } else {
                // normalize-space also collapses inner runs of spaces, so a column id with doubled
                // spaces can match here. The mapping is then pointed at that column's id, which the
                // rows' cells keep using.
                System.Xml.XmlNode column = familyXml.SelectSingleNode(string.Format("/Family/FamilyTable/Columns/Column[normalize-space(@ColumnId)={0}]",XPathLiteral(columnName)));
                if (column != null) {
                    mappingElement.SetAttribute("TableColumn",((System.Xml.XmlElement)column).GetAttribute("ColumnId"));
                    changed = true;
                } else {
                    // An unmatched mapping also counts as a change, because it will be removed and
                    // the packet must be saved.
                    changed = true;
                    unmatched.Add(mapping);
                }
            }
        }
        if (!changed) {
            return false;
        }
        System.Xml.XmlNode columnsToTemplate = familyXml.SelectSingleNode("Family/ParameterMap/MemberParametersMap/ColumnsToTemplate");
        if (columnsToTemplate == null) {
            // If ColumnsToTemplate cannot be found again, the method reports the change without
            // removing mappings or saving the XML.
            return changed;
        }
        for (int index = 0; index < unmatched.Count; index++) {
            System.Xml.XmlNode mapping = (System.Xml.XmlNode)unmatched[index];
            if (mapping != null) {
                columnsToTemplate.RemoveChild(mapping);
            }
        }
        // The edited XML is stored straight into the packet data rather than published through
        // DeltaPublisher as the other methods do.
        packet.Data.SetDataXML(familyXml);
        return changed;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasFamilyDeltas(Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package userPackage) {
        System.Collections.ArrayList indexes = null;
        if ((object)userPackage == null) {
            return false;
        }
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = userPackage.Objects[0].ObjectTypes[0];
        indexes = null;
        objectType.GetObjectDataIndexes("FamilyParamDelta","http://www.autodesk.com/msd/plm/schema/library",ref indexes);
        if (indexes == null||indexes.Count == 0) {
            objectType.GetObjectDataIndexes("FamilyResDelta","http://www.autodesk.com/msd/plm/schema/library",ref indexes);
            if (indexes == null||indexes.Count == 0) {
                return false;
            }
        }
        return true;
    }
}
