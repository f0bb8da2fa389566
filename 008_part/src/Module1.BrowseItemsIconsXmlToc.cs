/*
 * Low-level helpers over raw native memory, grouped around browse items, icons, table-of-contents
 * XML nodes, COM strings and variants, and a history store. Most helpers treat the first 8 bytes
 * of a structure as a pointer and either copy it, offset it, or pass it to a release or insert
 * routine. Allocation follows one path: each Allocate* helper caps the element count so that count
 * times element size fits in a ulong, then calls AllocateRawBytes. The matching Deallocate*
 * helpers hand that same per-element size back to edp. The COM accessors throw rather than return
 * a null interface, and the Try* lookups read node values through shared static keys.
 */
using JALRANIX_CMAPI;
using MSXML2;

internal partial class Module1
{
    /// <summary>
    /// Returns l and never reads A_0, so nothing is copied from A_0 into l.
    /// </summary>
    internal static unsafe global::JALRANIX_CMAPI.Utils._BrId_less* ReturnBrowseIdSelf(global::JALRANIX_CMAPI.Utils._BrId_less* l, global::JALRANIX_CMAPI.Utils._BrId_less* A_0)
    {
        return l;
    }

    internal static unsafe global::JALRANIX_CMAPI.Utils._BrId_less* ReturnBrowseIdOther(global::JALRANIX_CMAPI.Utils._BrId_less* l, global::JALRANIX_CMAPI.Utils._BrId_less* A_0)
    {
        return l;
    }

    /// <summary>
    /// Only reinterprets l as the container type its release routine expects and forwards it;
    /// nothing else is touched.
    /// </summary>
    internal static unsafe void DestroyBrowseIdBuffer(global::std.av* l)
    {
        dye((global::std.bj*)l);
    }

    internal static unsafe void DestroyBrowseIdBufferAlt(global::std.aw* l)
    {
        dyd((global::std.bi*)l);
    }

    internal static unsafe void DestroyBrowseNodeBuffer(global::std.ax* l)
    {
        dxw((global::std.bc*)l);
    }

    /// <summary>
    /// A pure pointer cast: the search query data is used in place as the range, with no copy.
    /// </summary>
    internal static unsafe global::std.az* CastToSearchQueryRange(global::JALRANIX_CMAPI.CSearchQueryData* l)
    {
        return (global::std.az*)l;
    }

    /// <summary>
    /// Reads only the first byte of the structure; any nonzero byte counts as enabled, and the
    /// remaining bytes are ignored.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsUserSearchEnabled(global::JALRANIX_CMAPI.CUserSearchData* l)
    {
        return (byte)(*(byte*)l != 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Like the other type-tag getters below, this returns a fixed tag and never reads l, so the
    /// tag depends only on which getter the caller reached.
    /// </summary>
    internal static unsafe global::JALRANIX_CMAPI.EBrowseItemType GetFamilyItemType(global::CBrowseFamilyIdImpl* l)
    {
        return global::JALRANIX_CMAPI.EBrowseItemType.Family;
    }

    internal static unsafe global::JALRANIX_CMAPI.EBrowseItemType GetFamilyMemberItemType(global::CBrowseFamilyMemberIdImpl* l)
    {
        return global::JALRANIX_CMAPI.EBrowseItemType.FamilyMember;
    }

    internal static unsafe global::JALRANIX_CMAPI.EBrowseItemType GetCategoryItemType(global::CBrowseCategoryIdImpl* l)
    {
        return global::JALRANIX_CMAPI.EBrowseItemType.Category;
    }

    internal static unsafe global::JALRANIX_CMAPI.EBrowseItemType GetCategoryParameterItemType(global::CBrowseCategoryParameterIdImpl* l)
    {
        return global::JALRANIX_CMAPI.EBrowseItemType.CategoryParameter;
    }

    /// <summary>
    /// History and search ids are torn down through the shared base routine dva, so their cleanup
    /// is whatever the base part holds.
    /// </summary>
    internal static unsafe void DestroyHistoryId(global::CBrowseHistoryIdImpl* l)
    {
        dva((global::CBrowseIdBaseImpl*)l);
    }

    internal static unsafe global::JALRANIX_CMAPI.EBrowseItemType GetHistoryItemType(global::CBrowseHistoryIdImpl* l)
    {
        return global::JALRANIX_CMAPI.EBrowseItemType.History;
    }

    internal static unsafe void DestroySearchId(global::CBrowseSearchIdImpl* l)
    {
        dva((global::CBrowseIdBaseImpl*)l);
    }

    internal static unsafe global::JALRANIX_CMAPI.EBrowseItemType GetSearchItemType(global::CBrowseSearchIdImpl* l)
    {
        return global::JALRANIX_CMAPI.EBrowseItemType.Search;
    }

    internal static unsafe global::JALRANIX_CMAPI.EBrowseItemType GetFavoriteFolderItemType(global::CBrowseFavoriteFolderIdImpl* l)
    {
        return global::JALRANIX_CMAPI.EBrowseItemType.FavoriteFolder;
    }

    /// <summary>
    /// Reads the pointer stored at l and steps 32 bytes past it without dereferencing; for example,
    /// a stored value of 0x1000 yields 0x1020.
    /// </summary>
    internal static unsafe global::std.ba* GetRangeEndPointer(global::std.bg* l)
    {
        return (global::std.ba*)(*(long*)l + 32L);
    }

    /// <summary>
    /// Both keyed variants store dyl's 8-byte result into m and return m, so calls can be chained.
    /// </summary>
    internal static unsafe global::std.bh* AssignKeyedPairIterator(global::std.bc* l, global::std.bh* m, global::ATL.au* _Keyval)
    {
        *(long*)m = dyl(l, _Keyval);
        return m;
    }

    internal static unsafe global::std.bg* AssignKeyedIterator(global::std.bc* l, global::std.bg* m, global::ATL.au* _Keyval)
    {
        *(long*)m = dyl(l, _Keyval);
        return m;
    }

    /// <summary>
    /// Copies only the first 8 bytes of l (its stored pointer) into m.
    /// </summary>
    internal static unsafe global::std.bg* AssignIteratorCopy(global::std.bc* l, global::std.bg* m)
    {
        *(long*)m = *(long*)l;
        return m;
    }

    internal static unsafe void DestroyNodeCollection(global::std.ay* l)
    {
        dyx(l);
    }

    internal static unsafe void DestroyNodeCollectionAlt(global::std.az* l)
    {
        dyy(l);
    }

    internal static unsafe void DestroyNodeStorage(global::std.bb* l)
    {
        dzd(l);
    }

    /// <summary>
    /// The iterator keeps just the node pointer; _Plist is accepted but never stored.
    /// </summary>
    internal static unsafe global::NativeBlock8Bytes20* InitializeNodeIterator(global::NativeBlock8Bytes20* l, global::NativeBlock48Bytes01* _Pnode, global::std.bl* _Plist)
    {
        *(long*)l = (long)_Pnode;
        return l;
    }

    /// <summary>
    /// The self check must come first, because eah runs on l before _Right is read; if l were
    /// _Right, that step would act on the source too.
    /// </summary>
    internal static unsafe global::std.bc* MoveAssignNodeList(global::std.bc* l, global::std.bc* _Right)
    {
        if ((nint)l == (nint)_Right)
        {
            return l;
        }

        // Order matters here: l is cleared first, and only then does dzu take over _Right's
        // contents.
        eah(l);
        dzu(l, _Right);
        return l;
    }

    internal static unsafe global::std.bi* MoveAssignStringList(global::std.bi* l, global::std.bi* _Right)
    {
        if ((nint)l == (nint)_Right)
        {
            return l;
        }

        eal(l);
        dzs(l, _Right);
        return l;
    }

    /// <summary>
    /// Works like the move version, with the same self guard, but uses eam in place of dzs for the
    /// second step.
    /// </summary>
    internal static unsafe global::std.bi* CopyAssignStringList(global::std.bi* l, global::std.bi* _Right)
    {
        if ((nint)l == (nint)_Right)
        {
            return l;
        }

        eal(l);
        eam(l, _Right);
        return l;
    }

    /// <summary>
    /// Uses the same guard-then-clear-then-transfer order as MoveAssignNodeList, applied to the
    /// string map with eao and dzv.
    /// </summary>
    internal static unsafe global::std.bj* MoveAssignStringMap(global::std.bj* l, global::std.bj* _Right)
    {
        if ((nint)l == (nint)_Right)
        {
            return l;
        }

        eao(l);
        dzv(l, _Right);
        return l;
    }

    internal static unsafe global::std.bj* CopyAssignStringMap(global::std.bj* l, global::std.bj* _Right)
    {
        if ((nint)l == (nint)_Right)
        {
            return l;
        }

        eao(l);
        eap(l, _Right);
        return l;
    }

    /// <summary>
    /// edp receives both the pointer and a byte size, so each Deallocate* helper carries the size
    /// of its node type: 48 here, 56 and 40 in the next two.
    /// </summary>
    internal static unsafe void DeallocateNodes(global::std.bo* _Al, global::NativeBlock48Bytes01* _Ptr)
    {
        edp(_Ptr, 48uL);
    }

    internal static unsafe void DeallocateStringNodes(global::std.bt* _Al, global::NativeBlock56Bytes07* _Ptr)
    {
        edp(_Ptr, 56uL);
    }

    internal static unsafe void DeallocateStringMapNodes(global::std.bw* _Al, global::NativeBlock40Bytes01* _Ptr)
    {
        edp(_Ptr, 40uL);
    }

    /// <summary>
    /// Reads the stored pointer and calls the releaser only when it is nonzero, so an empty holder
    /// is skipped. The field itself is not reset afterwards.
    /// </summary>
    internal static unsafe void ReleaseSizedBlock(global::std.cl* l)
    {
        ulong m = (ulong)(*(long*)l);
        if (m != 0uL)
        {
            dzd(m);
        }
    }

    internal static unsafe void ReleaseNodeBlock(global::std.cn* l)
    {
        ulong m = (ulong)(*(long*)l);
        if (m != 0uL)
        {
            dyy(m);
        }
    }

    internal static unsafe void ReleaseMapBlock(global::std.co* l)
    {
        ulong m = (ulong)(*(long*)l);
        if (m != 0uL)
        {
            dyx(m);
        }
    }

    /// <summary>
    /// Overwrites the container's first field with the value eba returns for it; ResetStringList
    /// and ResetStringMap do the same with ebb and eaz.
    /// </summary>
    internal static unsafe void ResetNodeList(global::std.bc* l)
    {
        *(long*)l = eba((global::std.bo*)l);
    }

    internal static unsafe void ResetStringList(global::std.bi* l)
    {
        *(long*)l = ebb((global::std.bt*)l);
    }

    internal static unsafe void ResetStringMap(global::std.bj* l)
    {
        *(long*)l = eaz((global::std.bw*)l);
    }

    internal static unsafe void ReleaseHashTable(global::NativeBlock16Bytes38* l)
    {
        ebf((global::std.ck*)l);
    }

    /// <summary>
    /// Copies one 8-byte pointer from l into _Obj. Both then refer to the same node; no ownership
    /// moves.
    /// </summary>
    internal static unsafe void CopyNodePointer(global::NativeBlock48Bytes01** _Obj, global::NativeBlock48Bytes01** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    /// <summary>
    /// 384307168202282325 is ulong.MaxValue / 48, matching the 48-byte node size used in
    /// DeallocateNodes, so a count up to this value times 48 cannot overflow.
    /// </summary>
    internal static unsafe ulong GetNodeListMaxSize(global::std.bc* l)
    {
        return 384307168202282325uL;
    }

    /// <summary>
    /// 1152921504606846975 is ulong.MaxValue / 16, the same cap AllocatePropertyData applies to its
    /// 16-byte elements.
    /// </summary>
    internal static unsafe ulong GetNodeCollectionMaxSize(global::std.ay* l)
    {
        return 1152921504606846975uL;
    }

    /// <summary>
    /// 329406144173384850 is ulong.MaxValue / 56, the same cap AllocateSearchData uses before
    /// multiplying by 56.
    /// </summary>
    internal static unsafe ulong GetNodeCollectionMaxSizeAlt(global::std.az* l)
    {
        return 329406144173384850uL;
    }

    internal static unsafe ulong GetNodeStorageMaxSize(global::std.bb* l)
    {
        return 1152921504606846975uL;
    }

    internal static unsafe void ReleaseAuBuffer(global::std.bf* l)
    {
        irm((global::ATL.au*)l);
    }

    internal static unsafe void CopyMapNodePointer(global::NativeBlock40Bytes01** _Obj, global::NativeBlock40Bytes01** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    internal static unsafe void CopyNodePointerAlt(global::NativeBlock48Bytes01** _Obj, global::NativeBlock48Bytes01** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    internal static unsafe void CopyStringNodePointer(global::NativeBlock56Bytes07** _Obj, global::NativeBlock56Bytes07** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    /// <summary>
    /// If the count exceeds ulong.MaxValue / 16, edl is called before the multiply. For example, a
    /// count of 10 asks AllocateRawBytes for 160 bytes, and a count of 0 gets null back from it.
    /// </summary>
    internal static unsafe global::JALRANIX_CMAPI.PropertyData* AllocatePropertyData(global::std.bp* _Al, ulong* _Count)
    {
        ulong l = (ulong)(*(long*)_Count);
        if (l > 1152921504606846975uL)
        {
            edl();
        }

        return (global::JALRANIX_CMAPI.PropertyData*)AllocateRawBytes(l * 16uL);
    }

    /// <summary>
    /// The element size is 56 bytes, so a count of 3 requests 168 bytes; the cap is the largest
    /// count for which that product still fits in 64 bits.
    /// </summary>
    internal static unsafe global::JALRANIX_CMAPI.CSearchData* AllocateSearchData(global::std.bq* _Al, ulong* _Count)
    {
        ulong l = (ulong)(*(long*)_Count);
        if (l > 329406144173384850uL)
        {
            edl();
        }

        return (global::JALRANIX_CMAPI.CSearchData*)AllocateRawBytes(l * 56uL);
    }

    /// <summary>
    /// Uses the same 16-byte element size and cap as AllocatePropertyData.
    /// </summary>
    internal static unsafe global::std.bf* AllocateAuBuffer(global::std.bz* _Al, ulong* _Count)
    {
        ulong l = (ulong)(*(long*)_Count);
        if (l > 1152921504606846975uL)
        {
            edl();
        }

        return (global::std.bf*)AllocateRawBytes(l * 16uL);
    }

    /// <summary>
    /// Passes the container's head node, stored in its first field, together with the value to the
    /// insertion routine, and returns whatever node that routine produces. InsertNode and
    /// InsertMapNode follow the same pattern.
    /// </summary>
    internal static unsafe global::NativeBlock56Bytes07* InsertStringNode(global::std.bi* l, global::std.ct* m)
    {
        global::NativeBlock56Bytes07* p = (global::NativeBlock56Bytes07*)(*(long*)l);
        return ect((global::std.bt*)l, p, m);
    }

    internal static unsafe global::NativeBlock48Bytes01* InsertNode(global::std.bc* l, global::std.ba* m)
    {
        global::NativeBlock48Bytes01* p = (global::NativeBlock48Bytes01*)(*(long*)l);
        return ecu((global::std.bo*)l, p, m);
    }

    internal static unsafe global::NativeBlock40Bytes01* InsertMapNode(global::std.bj* l, global::ATL.au* m)
    {
        global::NativeBlock40Bytes01* p = (global::NativeBlock40Bytes01*)(*(long*)l);
        return ecv((global::std.bw*)l, p, m);
    }

    internal static unsafe void CopyStringNodeAlt(global::NativeBlock56Bytes07** _Obj, global::NativeBlock56Bytes07** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    internal static unsafe void CopyMapNodeAlt(global::NativeBlock40Bytes01** _Obj, global::NativeBlock40Bytes01** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    /// <summary>
    /// Every Allocate* helper in this file goes through here. Zero bytes returns null without
    /// calling any allocator; requests of 4096 bytes or more go to edm, and smaller ones go to new.
    /// </summary>
    internal static unsafe void* AllocateRawBytes(ulong _Bytes)
    {
        if (_Bytes == 0)
        {
            return null;
        }

        if (_Bytes >= 4096)
        {
            return edm(_Bytes);
        }

        return @new(_Bytes);
    }

    /// <summary>
    /// Placement-delete counterpart: a placement new allocates nothing, so there is nothing to free
    /// here.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, global::n.__clr_placement_new_t A_2)
    {
    }

    internal static unsafe global::CStringUtil* ReturnStringUtil(global::CStringUtil* l, global::CStringUtil* A_0)
    {
        return l;
    }

    internal static unsafe global::CStringUtil* ReturnStringUtilSelf(global::CStringUtil* l)
    {
        return l;
    }

    internal static unsafe void ReleaseStringUtil(global::CStringUtil* l)
    {
    }

    /// <summary>
    /// Replaces each of the nine characters ? \ / &lt; &gt; : * | " with an underscore, one pass
    /// per character, in place in the string. The result is always true.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SanitizeFileName(global::ATL.au* strInString)
    {
        irv(strInString, '?', '_');
        irv(strInString, '\\', '_');
        irv(strInString, '/', '_');
        irv(strInString, '<', '_');
        irv(strInString, '>', '_');
        irv(strInString, ':', '_');
        irv(strInString, '*', '_');
        irv(strInString, '|', '_');
        irv(strInString, '"', '_');
        // Runs on the string only after every replacement is done.
        irr(strInString);
        return true;
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U2)]
    internal static unsafe char GetLocaleListSeparator()
    {
        char* str;
        ulong bufferLength;
        ulong num;
        // The first call passes a null buffer and zero length, so Windows returns only the
        // required length in characters, including the terminator.
        int num2 = GetLocaleInfoW(1024u, 14u, null, 0);
        bufferLength = (ulong)num2;
        // Guards the doubling on the next branch: a length above long.MaxValue becomes
        // ulong.MaxValue instead of wrapping around when multiplied by 2.
        if (bufferLength > 9223372036854775807uL)
        {
            num = ulong.MaxValue;
        }
        else
        {
            num = bufferLength * 2;
        }

        // The buffer is sized in bytes, two per UTF-16 character; for example, a length of 2 gives
        // 4 bytes.
        str = (char*)isf(num);
        GetLocaleInfoW(1024u, 14u, str, num2);
        // Only the first character is kept; the buffer is freed through iri before returning.
        char result = str[0];
        iri(str);
        return result;
    }

    /// <summary>
    /// _wtof reports no errors; text that is not a number yields 0.0.
    /// </summary>
    internal static unsafe double ParseDoubleString(char* str)
    {
        return _wtof(str);
    }

    /// <summary>
    /// Measures only the truncated fraction. For 3.0000001 with gap 1e-6 the fraction is 1e-7, so
    /// the result is true. For 2.9999999, (int) gives 2 and the fraction is 0.9999999, so the
    /// result is false. Negative values give negative fractions, which the second comparison
    /// covers.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsWholeWithinGap(double value, double gap)
    {
        double num = value - (double)(int)value;
        if (num < gap && num > gap * -1.0)
        {
            return true;
        }

        return false;
    }

    internal static unsafe void ReleaseIntVector(global::std.es* l)
    {
        ees(l);
    }

    internal static unsafe void ReleasePointerVector(global::std.eq* l)
    {
        eet(l);
    }

    internal static unsafe void AssignInt(int* _Obj, int* l)
    {
        *_Obj = *l;
    }

    /// <summary>
    /// Elements are 4-byte ints, so the cap is ulong.MaxValue / 4; a count of 5 requests 20 bytes.
    /// </summary>
    internal static unsafe int* AllocateIntBuffer(global::std.eu* _Al, ulong* _Count)
    {
        ulong l = (ulong)(*(long*)_Count);
        if (l > 4611686018427387903uL)
        {
            edl();
        }

        return (int*)AllocateRawBytes(l * 4uL);
    }

    /// <summary>
    /// Elements are 8-byte pointers, so the cap is ulong.MaxValue / 8.
    /// </summary>
    internal static unsafe global::ATL.au* AllocateAuPointerBuffer(global::std.ev* _Al, ulong* _Count)
    {
        ulong l = (ulong)(*(long*)_Count);
        if (l > 2305843009213693951uL)
        {
            edl();
        }

        return (global::ATL.au*)AllocateRawBytes(l * 8uL);
    }

    /// <summary>
    /// Both vector limits repeat the caps used by AllocateIntBuffer and AllocateAuPointerBuffer,
    /// keyed to element sizes of 4 and 8 bytes.
    /// </summary>
    internal static unsafe ulong GetIntVectorMaxSize(global::std.es* l)
    {
        return 4611686018427387903uL;
    }

    internal static unsafe ulong GetPointerVectorMaxSize(global::std.eq* l)
    {
        return 2305843009213693951uL;
    }

    /// <summary>
    /// Compares all 16 bytes with memcmp, so two GUIDs are equal only if every byte matches.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GuidsEqual(global::_GUID* guidOne, global::_GUID* guidOther)
    {
        return (byte)(memcmp(guidOne, guidOther, 16uL) == 0 ? 1 : 0) != 0;
    }

    internal static int _AfxInitManaged()
    {
        return 0;
    }

    internal static unsafe global::DataTypes* ReturnDataTypes(global::DataTypes* l, global::DataTypes* A_0)
    {
        return l;
    }

    /// <summary>
    /// Follows the CRT memcpy_s contract: the result is 0 on success, 22 (EINVAL) for a null
    /// pointer, and 34 (ERANGE) when the destination is too small.
    /// </summary>
    internal static unsafe int CopySafeMemory(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        // A zero-length copy succeeds before either pointer is checked, so null pointers are
        // accepted in that case.
        if (_SourceSize == 0)
        {
            return 0;
        }

        // A null destination cannot be cleared, so it fails here, before the memset below.
        if (_Destination == null)
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        if (_Source != null && _DestinationSize >= _SourceSize)
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }

        // On every remaining failure, the whole destination is zeroed first, so no partial or
        // stale data is left behind.
        _ = memset(_Destination, 0, _DestinationSize);
        if (_Source == null)
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        // For example, an 8-byte destination with 16 source bytes is zeroed, errno is set to 34,
        // and 34 is returned.
        if (_DestinationSize < _SourceSize)
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }

        return 22;
    }

    internal static unsafe global::CIcons* ReturnIconsSelf(global::CIcons* l, global::CIcons* A_0)
    {
        return l;
    }

    /// <summary>
    /// A valid cchDest is 1 to 2147483647 characters; anything else produces E_INVALIDARG
    /// (-2147024809). An oversized buffer also gets a null first character; a zero-sized one is
    /// left untouched, since it has no room even for that.
    /// </summary>
    internal static unsafe int StringCchCopyW(char* pszDest, ulong cchDest, char* pszSrc)
    {
        int num = 0;
        if (cchDest == 0 || cchDest > 2147483647uL)
        {
            num = -2147024809;
        }

        int num2 = num;
        if (num >= 0)
        {
            // egu receives the destination size and a copy limit of 2147483646 characters, one
            // below the largest accepted buffer size.
            num2 = egu(pszDest, cchDest, 0L, pszSrc, 2147483646uL);
        }
        else if (cchDest > 0)
        {
            pszDest[0] = '\0';
        }

        return num2;
    }

    /// <summary>
    /// Loads the icon group resource (type 14) named by nIndex, and LookupIconIdFromDirectory picks
    /// the best-matching image id from it. The matching single icon resource (type 3) is then
    /// loaded and turned into an HICON. Any failed step returns null. l is not read.
    /// </summary>
    internal static unsafe global::HICON__* LoadIconFromResource(global::CIcons* l, global::HINSTANCE__* hInstance, char* nIndex)
    {
        void* ptr;
        global::HRSRC__* result;
        global::HRSRC__* iResInfo = FindResourceW(hInstance, nIndex, 14L);
        if (iResInfo == null)
        {
            return null;
        }

        void* ptr2 = LoadResource(hInstance, iResInfo);
        if (ptr2 == null)
        {
            return null;
        }

        ptr = LockResource(ptr2);
        if (ptr == null)
        {
            return null;
        }

        int num = LookupIconIdFromDirectory((byte*)ptr, 1);
        // The integer id is passed as a pointer-sized value, the Win32 integer-resource form,
        // instead of a string name.
        result = FindResourceW(hInstance, (char*)(ushort)num, 3L);
        if (result == null)
        {
            return null;
        }

        ptr2 = LoadResource(hInstance, result);
        if (ptr2 == null)
        {
            return null;
        }

        ptr = LockResource(ptr2);
        if (ptr == null)
        {
            return null;
        }

        // The size passed comes from SizeofResource on the individual icon resource, not the
        // group.
        return CreateIconFromResource((byte*)ptr, SizeofResource(hInstance, result), 1, 196608u);
    }

    /// <summary>
    /// egi reads the file into a buffer, and ehh fills lpii from it. The buffer is freed whatever
    /// ehh returns, and a failed read returns 0 without calling ehh.
    /// </summary>
    internal static unsafe int LoadIconImageFromFile(global::CIcons* l, char* szFileName, global::ICONIMAGE* lpii, int bStretchToFit)
    {
        byte* ptr = egi(pDib, szFileName);
        if (ptr == null)
        {
            return 0;
        }

        int result = ehh(l, lpii, ptr, bStretchToFit);
        free(ptr);
        return result;
    }

    internal static unsafe void ReleaseIconStorage(global::std.fb* l)
    {
        ehn(l);
    }

    /// <summary>
    /// Releases through ehn only when the stored pointer is nonzero; the field is not cleared
    /// afterwards.
    /// </summary>
    internal static unsafe void ReleaseIconList(global::std.fd* l)
    {
        ulong m = (ulong)(*(long*)l);
        if (m != 0uL)
        {
            ehn(m);
        }
    }

    internal static unsafe ulong GetIconStorageMaxSize(global::std.fb* l)
    {
        return 2305843009213693951uL;
    }

    /// <summary>
    /// Elements are 8-byte pointers, so the cap and the multiply use 8, as in
    /// GetIconStorageMaxSize.
    /// </summary>
    internal static unsafe global::ICONIMAGE** AllocateIconImageBuffer(global::std.fc* _Al, ulong* _Count)
    {
        ulong l = (ulong)(*(long*)_Count);
        if (l > 2305843009213693951uL)
        {
            edl();
        }

        return (global::ICONIMAGE**)AllocateRawBytes(l * 8uL);
    }

    /// <summary>
    /// Behaves the same as CopySafeMemory, with the same zero-size, null and too-small outcomes.
    /// </summary>
    internal static unsafe int CopySafeMemoryAlt(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0)
        {
            return 0;
        }

        if (_Destination == null)
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        if (_Source != null && _DestinationSize >= _SourceSize)
        {
            _ = memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }

        _ = memset(_Destination, 0, _DestinationSize);
        if (_Source == null)
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        if (_DestinationSize < _SourceSize)
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }

        return 22;
    }

    /// <summary>
    /// XMLNodeArray is handled as the vector at its start; every wrapper below casts to std.fl and
    /// forwards.
    /// </summary>
    internal static unsafe global::XMLNodeArray* InitializeXmlNodeArray(global::XMLNodeArray* l)
    {
        emd((global::std.fl*)l);
        return l;
    }

    internal static unsafe void ReleaseXmlNodeArray(global::XMLNodeArray* l)
    {
        ekr((global::std.fl*)l);
    }

    /// <summary>
    /// Copy assignment uses the two-argument emd, the same routine name the initializer calls with
    /// one argument.
    /// </summary>
    internal static unsafe global::XMLNodeArray* AssignXmlNodeArray(global::XMLNodeArray* l, global::XMLNodeArray* A_0)
    {
        emd((global::std.fl*)l, (global::std.fl*)A_0);
        return l;
    }

    internal static unsafe global::XMLNodeArray* MoveAssignXmlNodeArray(global::XMLNodeArray* l, global::XMLNodeArray* A_0)
    {
        khx((global::std.fl*)l, (global::std.fl*)A_0);
        return l;
    }

    internal static unsafe global::XMLNodeArray* SwapXmlNodeArray(global::XMLNodeArray* l, global::XMLNodeArray* A_0)
    {
        ely((global::std.fl*)l, (global::std.fl*)A_0);
        return l;
    }

    internal static unsafe global::XMLNodeArray* SwapXmlNodeArrayAlt(global::XMLNodeArray* l, global::XMLNodeArray* A_0)
    {
        kht((global::std.fl*)l, (global::std.fl*)A_0);
        return l;
    }

    internal static unsafe void ReleaseTocFamily(global::CTocFamily* l)
    {
        erm((global::XMLNode*)l);
    }

    /// <summary>
    /// Assign and move-assign of a TOC family both call ern, so a move does exactly what a copy
    /// does.
    /// </summary>
    internal static unsafe global::CTocFamily* AssignTocFamily(global::CTocFamily* l, global::CTocFamily* A_0)
    {
        ern((global::XMLNode*)l, (global::XMLNode*)A_0);
        return l;
    }

    internal static unsafe global::CTocFamily* MoveAssignTocFamily(global::CTocFamily* l, global::CTocFamily* A_0)
    {
        ern((global::XMLNode*)l, (global::XMLNode*)A_0);
        return l;
    }

    internal static unsafe void ReleaseTocCategory(global::CTocCategory* l)
    {
        erm((global::XMLNode*)l);
    }

    internal static unsafe void ReleaseTocList(global::std.fn* l)
    {
        ekj((global::std.fw*)l);
    }

    /// <summary>
    /// Looks up one value from the node with esq under the static key ayl and returns esq's success
    /// flag. TryGetFamilyTitle uses the same key, so family and category titles come from the same
    /// field.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetCategoryTitle(global::CTocCategory* l, global::ATL.au* val)
    {
        return esq((global::XMLNode*)l, global::Module1.ayl, val);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetCategoryDescription(global::CTocCategory* l, global::ATL.au* val)
    {
        return esq((global::XMLNode*)l, global::Module1.ayk, val);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetCategoryIcon(global::CTocCategory* l, global::ATL.au* val)
    {
        return esq((global::XMLNode*)l, global::Module1.ayj, val);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetCategoryHelpUrl(global::CTocCategory* l, global::ATL.au* val)
    {
        return esq((global::XMLNode*)l, global::Module1.ayi, val);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetCategoryId(global::CTocCategory* l, global::ATL.au* val)
    {
        // Shares the key aye with TryGetFamilyId, so both node kinds read their id from the same
        // field.
        return esq((global::XMLNode*)l, global::Module1.aye, val);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetCategoryChildren(global::CTocCategory* l, global::XMLNodeArray* res)
    {
        // Unlike the string lookups, this fills res with the matching child nodes through esh.
        return esh((global::XMLNode*)l, global::Module1.ayc, res);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetFamilyTitle(global::CTocFamily* l, global::ATL.au* val)
    {
        return esq((global::XMLNode*)l, global::Module1.ayl, val);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetFamilyId(global::CTocFamily* l, global::ATL.au* val)
    {
        return esq((global::XMLNode*)l, global::Module1.aye, val);
    }

    /// <summary>
    /// Elements are 16 bytes apart, so offset 2 from base 0x2000 gives 0x2020. Only the address is
    /// computed; nothing is dereferenced.
    /// </summary>
    internal static unsafe global::std.fi* GetXmlNodeIteratorAt(global::std.fl* l, global::std.fi* m, ulong _Offset)
    {
        *(long*)m = (long)_Offset * 16L + *(long*)l;
        return m;
    }

    internal static unsafe global::std.fi* MakeXmlNodeIterator(global::std.fl* l, global::std.fi* m, global::XMLNode* _Ptr)
    {
        *(long*)m = (long)_Ptr;
        return m;
    }

    internal static unsafe global::std.fx* GetXmlNodeBegin(global::std.fl* l)
    {
        return (global::std.fx*)l;
    }

    internal static unsafe global::std.fx* GetXmlNodeBeginAlt(global::std.fl* l)
    {
        return (global::std.fx*)l;
    }

    internal static unsafe void NoOpXmlNodeRange(global::std.fl* l, global::XMLNode* A_0, global::XMLNode* A_1)
    {
    }

    /// <summary>
    /// The capacity is checked against the 16-byte-element cap before eku grows the storage.
    /// </summary>
    internal static unsafe void ReserveXmlNodes(global::std.fl* l, ulong _Newcapacity)
    {
        if (_Newcapacity > GetXmlNodeMaxSize(l))
        {
            ekp();
        }

        eku(l, _Newcapacity);
    }

    internal static unsafe global::std.fx* ReturnXmlNodeIterator(global::std.fl* l, global::std.fx* m)
    {
        return m;
    }

    internal static unsafe global::XMLNode* GetXmlNodeFirst(global::std.fl* l)
    {
        return (global::XMLNode*)(*(long*)l);
    }

    internal static unsafe global::XMLNode* GetXmlNodeFirstAlt(global::std.fl* l)
    {
        return (global::XMLNode*)(*(long*)l);
    }

    /// <summary>
    /// Computes the address with the same 16-byte stride and does no bounds check, so callers must
    /// keep _Pos below the array's size.
    /// </summary>
    internal static unsafe global::XMLNode* GetXmlNodeAt(global::std.fl* l, ulong _Pos)
    {
        return (global::XMLNode*)((long)(_Pos * 16) + *(long*)l);
    }

    internal static unsafe global::XMLNode* GetXmlNodeAtAlt(global::std.fl* l, ulong _Pos)
    {
        return (global::XMLNode*)((long)(_Pos * 16) + *(long*)l);
    }

    internal static unsafe ulong GetXmlNodeMaxSize(global::std.fl* l)
    {
        return 1152921504606846975uL;
    }

    internal static unsafe global::XMLNode* GetXmlNodeStart(global::std.fl* l)
    {
        return (global::XMLNode*)(*(long*)l);
    }

    internal static unsafe global::XMLNode* GetXmlNodeStartAlt(global::std.fl* l)
    {
        return (global::XMLNode*)(*(long*)l);
    }

    internal static unsafe global::std.fh* GetXmlNodeHandle(global::std.fl* l, global::std.fh* m)
    {
        *(long*)m = *(long*)l;
        return m;
    }

    internal static unsafe global::std.fh* GetXmlNodeHandleCopy(global::std.fl* l, global::std.fh* m)
    {
        *(long*)m = *(long*)l;
        return m;
    }

    internal static unsafe global::std.fi* GetXmlNodeIteratorCopy(global::std.fl* l, global::std.fi* m)
    {
        *(long*)m = *(long*)l;
        return m;
    }

    internal static unsafe global::XMLNode* GetXmlNodeLast(global::std.fl* l)
    {
        return (global::XMLNode*)(*(long*)l);
    }

    internal static unsafe global::XMLNode* GetXmlNodeLastAlt(global::std.fl* l)
    {
        return (global::XMLNode*)(*(long*)l);
    }

    /// <summary>
    /// Skips the swap when both lists are the same object.
    /// </summary>
    internal static unsafe void SwapXmlNodeLists(global::std.fl* l, global::std.fl* _Right)
    {
        if ((nint)l != (nint)_Right)
        {
            enz((global::std.gi*)l, (global::std.gi*)_Right);
        }
    }

    internal static unsafe void ResizeXmlNodes(global::std.fl* l, ulong _Newsize, global::XMLNode* _Val)
    {
        enb(l, _Newsize, _Val);
    }

    internal static unsafe global::std.fi* InsertXmlNodeAt(global::std.fl* l, global::std.fi* m, global::std.fh _Where, global::XMLNode* _Val)
    {
        enm(l, m, _Where, _Val);
        return m;
    }

    internal static unsafe global::std.fi* InsertXmlNodeAtAlt(global::std.fl* l, global::std.fi* m, global::std.fh _Where, global::XMLNode* _Val)
    {
        enn(l, m, _Where, _Val);
        return m;
    }

    internal static unsafe void AppendXmlNode(global::std.fl* l, global::XMLNode* _Val)
    {
        eno(l, _Val);
    }

    internal static unsafe void AppendXmlNodeAlt(global::std.fl* l, global::XMLNode* _Val)
    {
        enp(l, _Val);
    }

    internal static unsafe void ClearXmlNodes(global::std.fl* l)
    {
        ekr(l);
    }

    /// <summary>
    /// Returns the stored interface pointer. On null, _com_issue_error raises E_POINTER
    /// (-2147467261) as a _com_error, so the null return after it is not reached. The other
    /// Get*OrThrow helpers work the same way.
    /// </summary>
    internal static unsafe global::MSXML2.IXMLDOMDocument* GetDocumentOrThrow(global::fm* l)
    {
        global::MSXML2.IXMLDOMDocument* ptr = (global::MSXML2.IXMLDOMDocument*)(*(long*)l);
        if (ptr != null)
        {
            return ptr;
        }

        _com_issue_error(-2147467261);
        return null;
    }

    internal static unsafe global::MSXML2.IXMLDOMElement* GetElementOrThrow(global::fr* l)
    {
        global::MSXML2.IXMLDOMElement* ptr = (global::MSXML2.IXMLDOMElement*)(*(long*)l);
        if (ptr != null)
        {
            return ptr;
        }

        _com_issue_error(-2147467261);
        return null;
    }

    internal static unsafe global::MSXML2.IXMLDOMNodeList* GetNodeListOrThrow(global::fs* l)
    {
        global::MSXML2.IXMLDOMNodeList* ptr = (global::MSXML2.IXMLDOMNodeList*)(*(long*)l);
        if (ptr != null)
        {
            return ptr;
        }

        _com_issue_error(-2147467261);
        return null;
    }

    internal static unsafe global::MSXML2.IXMLDOMNode* GetNodeOrThrow(global::fq* l)
    {
        global::MSXML2.IXMLDOMNode* ptr = (global::MSXML2.IXMLDOMNode*)(*(long*)l);
        if (ptr != null)
        {
            return ptr;
        }

        _com_issue_error(-2147467261);
        return null;
    }

    /// <summary>
    /// XMLNode elements are 16 bytes, so this uses the same cap as GetXmlNodeMaxSize.
    /// </summary>
    internal static unsafe global::XMLNode* AllocateXmlNodes(global::std.fx* _Al, ulong* _Count)
    {
        ulong l = (ulong)(*(long*)_Count);
        if (l > 1152921504606846975uL)
        {
            edl();
        }

        return (global::XMLNode*)AllocateRawBytes(l * 16uL);
    }

    internal static unsafe global::NativeBlock8Bytes16* MakeMapIterator(global::NativeBlock8Bytes16* l, global::NativeBlock40Bytes01* _Pnode, global::std.bu* _Plist)
    {
        *(long*)l = (long)_Pnode;
        return l;
    }

    /// <summary>
    /// Same guard-then-clear-then-transfer order as the other move assignments, using eki and eoi.
    /// </summary>
    internal static unsafe global::std.fw* MoveAssignXmlNodeMap(global::std.fw* l, global::std.fw* _Right)
    {
        if ((nint)l == (nint)_Right)
        {
            return l;
        }

        eki(l);
        eoi(l, _Right);
        return l;
    }

    internal static unsafe void DeallocateXmlNodeMap(global::std.gg* _Al, global::NativeBlock48Bytes05* _Ptr)
    {
        // 48 is the node size of this map; GetXmlNodeMapMaxSize uses ulong.MaxValue / 48 to match.
        edp(_Ptr, 48uL);
    }

    internal static unsafe void ReleaseXmlNodeMap(global::std.fw* l)
    {
        *(long*)l = epo((global::std.gg*)l);
    }

    internal static unsafe void ReleaseXmlNodeSet(global::std.gv* l)
    {
        ulong m = (ulong)(*(long*)l);
        if (m != 0uL)
        {
            ekr(m);
        }
    }

    internal static unsafe void ReleaseXmlNodeSetAlt(global::NativeBlock16Bytes34* l)
    {
        ecy((global::std.cu*)l);
    }

    internal static unsafe void ReleaseXmlNodeSetOuter(global::NativeBlock16Bytes45* l)
    {
        epp((global::std.gu*)l);
    }

    internal static unsafe void CopyXmlNodePointer(global::NativeBlock48Bytes05** _Obj, global::NativeBlock48Bytes05** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    /// <summary>
    /// 461168601842738790 is ulong.MaxValue / 40, matching the 40-byte string map nodes freed in
    /// DeallocateStringMapNodes.
    /// </summary>
    internal static unsafe ulong GetStringMapMaxSize(global::std.bj* l)
    {
        return 461168601842738790uL;
    }

    internal static unsafe ulong GetXmlNodeMapMaxSize(global::std.fw* l)
    {
        return 384307168202282325uL;
    }

    internal static unsafe void CopyXmlNodePointerAlt(global::NativeBlock48Bytes05** _Obj, global::NativeBlock48Bytes05** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    internal static unsafe global::NativeBlock48Bytes05* InsertXmlNodeMapEntry(global::std.fw* l, global::std.fv* m)
    {
        global::NativeBlock48Bytes05* p = (global::NativeBlock48Bytes05*)(*(long*)l);
        return eqg((global::std.gg*)l, p, m);
    }

    internal static unsafe void ClearVariant(global::_variant_t* l)
    {
        VariantClear((global::tagVARIANT*)l);
    }

    /// <summary>
    /// Releases through eqk only when the stored value is nonzero, then zeroes the field, so a
    /// second call does nothing.
    /// </summary>
    internal static unsafe void ReleaseBstr(global::_bstr_t* l)
    {
        ulong m = (ulong)(*(long*)l);
        if (m != 0uL)
        {
            eqk(m);
            *(long*)l = 0L;
        }
    }

    /// <summary>
    /// Allocates a 24-byte data block and builds it from s with eqm. A failed allocation leaves ptr
    /// null, l is set to null, and E_OUTOFMEMORY (-2147024882) is raised.
    /// </summary>
    internal static unsafe global::_bstr_t* AssignBstrFromString(global::_bstr_t* l, char* s)
    {
        global::_bstr_t.Data_t* ptr;
        global::_bstr_t.Data_t* ptr2 = (global::_bstr_t.Data_t*)@new(24uL);
        bool flag = false;
        // flag stays false only if eqm throws; in that case the finally block frees the raw block
        // and the exception continues upward.
        try
        {
            if (ptr2 != null)
            {
                ptr = eqm(ptr2, s);
            }
            else
            {
                ptr = null;
            }

            flag = true;
        }
        finally
        {
            if (!flag)
            {
                delete(ptr2);
            }
        }

        *(long*)l = (long)ptr;
        if (ptr == null)
        {
            _com_issue_error(-2147024882);
        }

        return l;
    }

    internal static unsafe int DeleteFile(char* lpFileName)
    {
        return DeleteFileW(lpFileName);
    }

    /// <summary>
    /// E_OUTOFMEMORY becomes the MFC memory exception, and any other HRESULT becomes an OLE
    /// exception. Both MFC calls throw, so only one of them takes effect.
    /// </summary>
    internal static void ThrowOnComFailure(int hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Frees the BSTR and zeroes the field. ReleaseComBstr below frees it without zeroing, so that
    /// form must not be repeated on the same field.
    /// </summary>
    internal static unsafe void ResetComBstr(global::ATL.CComBSTR* l)
    {
        SysFreeString((ushort*)(*(long*)l));
        *(long*)l = 0L;
    }

    internal static unsafe void ReleaseComBstr(global::ATL.CComBSTR* l)
    {
        SysFreeString((ushort*)(*(long*)l));
    }

    internal static unsafe void ClearComVariant(global::ATL.CComVariant* l)
    {
        VariantClear((global::tagVARIANT*)l);
    }

    /// <summary>
    /// Hands VariantClear's HRESULT back to the caller. ClearComVariantChecked below throws
    /// instead, and only when the HRESULT is negative.
    /// </summary>
    internal static unsafe int ClearComVariantResult(global::ATL.CComVariant* l)
    {
        return VariantClear((global::tagVARIANT*)l);
    }

    internal static unsafe void ClearComVariantChecked(global::ATL.CComVariant* l)
    {
        int num = VariantClear((global::tagVARIANT*)l);
        if (num < 0)
        {
            ThrowOnComFailure(num);
        }
    }

    internal static unsafe void RegisterExitHandler()
    {
        // Registers erc to run when the managed process shuts down.
        _atexit_m(&erc);
    }

    internal static unsafe global::MSXML2.IXMLDOMNamedNodeMap* GetNamedNodeMapOrThrow(global::NativeRefA* l)
    {
        global::MSXML2.IXMLDOMNamedNodeMap* ptr = (global::MSXML2.IXMLDOMNamedNodeMap*)(*(long*)l);
        if (ptr != null)
        {
            return ptr;
        }

        _com_issue_error(-2147467261);
        return null;
    }

    internal static unsafe global::fs* AssignNodeListOrThrow(global::fs* l, int @null)
    {
        *(long*)l = 0L;
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }

        return l;
    }

    internal static unsafe void NoOpStringRange(global::std.hu* l)
    {
    }

    internal static unsafe void NoOpStringBlock(global::std.ht._Bxty* l)
    {
    }

    internal static unsafe sbyte* CopyBytes(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        memcpy(_First1, _First2, _Count);
        return _First1;
    }

    /// <summary>
    /// Allocates one byte more than the requested capacity, then restores the caller's value. For a
    /// capacity of 15, 16 bytes are allocated and _Capacity reads 15 again on return.
    /// </summary>
    internal static unsafe sbyte* AllocateStringBuffer(global::std.hv* _Al, ulong* _Capacity)
    {
        *(long*)_Capacity = *(long*)_Capacity + 1;
        void* ptr = AllocateRawBytes((ulong)(*(long*)_Capacity));
        *(long*)_Capacity = *(long*)_Capacity - 1;
        return (sbyte*)ptr;
    }

    internal static unsafe void CopyBytePointer(sbyte** _Obj, sbyte** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    internal static unsafe void NoOpStringBlockAlt(global::std.ht._Bxty* l)
    {
    }

    internal static unsafe void NoOpStringHolder(global::std.ht* l)
    {
    }

    /// <summary>
    /// Returns long.MaxValue as the string length limit.
    /// </summary>
    internal static unsafe ulong GetStringMaxSize(global::std.hg* l)
    {
        return 9223372036854775807uL;
    }

    internal static unsafe global::AFX_MSGMAP* GetMessageMap(global::CCMAPIApp* l)
    {
        return evb();
    }

    internal static unsafe void InitializeApplication(global::CCMAPIApp* l)
    {
        itu((global::CWinApp*)l);
    }

    /// <summary>
    /// Runs itt on the application and reports 1 whatever itt did.
    /// </summary>
    internal static unsafe int RunApplicationInit(global::CCMAPIApp* l)
    {
        itt((global::CWinApp*)l);
        return 1;
    }

    internal static unsafe uint GetApplicationFlags(global::CWinApp* l)
    {
        return 5000u;
    }

    internal static unsafe void* GetApplicationContext(global::CWinApp* l)
    {
        return null;
    }

    internal static unsafe uint GetApplicationStyle(global::CWinApp* l)
    {
        return 0u;
    }

    internal static unsafe void DumpObjectNoOp(global::CObject* l, global::CDumpContext* dc)
    {
    }

    internal static unsafe void ReleaseObjectNoOp(global::CObject* l)
    {
    }

    internal static unsafe void SerializeObjectNoOp(global::CObject* l, global::CArchive* ar)
    {
    }

    /// <summary>
    /// Uses the same guarded 24-byte allocation as AssignBstrFromString: if evu throws, the block
    /// is freed. ewa receives the storage path before ewc runs, so ewc sees the path already set.
    /// </summary>
    internal static unsafe global::CHistoryData* CreateHistoryData(global::ATL.au* strStoragePath)
    {
        global::CHistoryData* ptr;
        global::CHistoryData* ptr2 = (global::CHistoryData*)@new(24uL);
        bool flag = false;
        try
        {
            if (ptr2 != null)
            {
                ptr = evu(ptr2);
            }
            else
            {
                ptr = null;
            }

            flag = true;
        }
        finally
        {
            if (!flag)
            {
                delete(ptr2);
            }
        }

        ewa(ptr, strStoragePath);
        ewc(ptr);
        return ptr;
    }

    internal static unsafe void ReleaseHistoryFindFamily(global::HistoryFindFam* l)
    {
        irm((global::ATL.au*)l);
    }

    internal static unsafe void ReleaseHistoryItem(global::SHistoryItem* l)
    {
        irm((global::ATL.au*)l);
    }

    /// <summary>
    /// Writes ish's value as a length, with the wide-string flag 1, followed by the raw characters
    /// at two bytes each. For example, 5 characters write a length of 5 and then 10 bytes.
    /// </summary>
    internal static unsafe global::CArchive* WriteStringToArchive(global::CArchive* l, global::ATL.au* str)
    {
        AfxWriteStringLength(l, (ulong)ish((global::AtlStringHolder*)str), 1);
        uint dwCount = (uint)(ish((global::AtlStringHolder*)str) * 2);
        char* pstrString = irk((global::AtlStringHolder*)str);
        itx(l, pstrString, dwCount);
        return l;
    }

    /// <summary>
    /// History list nodes are 32 bytes, as DeallocateHistoryNodes shows, and the item starts 16
    /// bytes into the node.
    /// </summary>
    internal static unsafe global::SHistoryItem* GetHistoryItemEntry(global::std.il* l)
    {
        return (global::SHistoryItem*)(*(long*)l + 16L);
    }

    internal static unsafe void AssignHistoryList(global::std.im* l, global::std.im* _Right)
    {
        // Skips ewv when the list is assigned to itself.
        if ((nint)l != (nint)_Right)
        {
            ewv(l, _Right);
        }
    }

    internal static unsafe void ReleaseHistoryList(global::std.im* l)
    {
        ewt(l);
    }

    internal static unsafe void CopyHistoryNodePointer(global::std.io** _Obj, global::std.io** l)
    {
        *(long*)_Obj = *(long*)l;
    }

    internal static unsafe void DeallocateHistoryNodes(global::std.iq* _Al, global::std.io* _Ptr)
    {
        edp(_Ptr, 32uL);
    }

    /// <summary>
    /// free on the stored pointer does nothing when that pointer is null. The field is not reset,
    /// here or in FreeStringBuffer.
    /// </summary>
    internal static unsafe void FreeHandleBuffer(global::AtlUnsafeBlockB* l)
    {
        free((void*)(*(long*)l));
    }

    internal static unsafe void FreeStringBuffer(global::AtlUnsafeBlock* l)
    {
        free((void*)(*(long*)l));
    }

    /// <summary>
    /// 576460752303423487 is ulong.MaxValue / 32, matching the 32-byte history nodes.
    /// </summary>
    internal static unsafe ulong GetHistoryListMaxSize(global::std.im* l)
    {
        return 576460752303423487uL;
    }
}
