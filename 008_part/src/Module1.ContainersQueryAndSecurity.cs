/*
 * Bridges native structures and managed code through many small helpers: checked allocation and
 * multiplication, forwarders that reinterpret a structure pointer and pass it on, eight-byte
 * pointer copies, fixed constants, and allocators that reject element counts whose byte total
 * would not fit in 64 bits. Most helpers treat the first eight bytes of a structure as a pointer
 * and read or write it directly. Column queries on a CEncapFamilyTable first resolve the column
 * with gch and then pass it to a per-property routine. ContentQuery and SecurityContext objects
 * reach native code as GCHandle values kept in eight-byte slots, which must be filled, used and
 * freed in that order.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Security;
using JALRANIX_CMAPI;
using CCServerProxies;
using CCServerProxies.Security;

internal partial class Module1
{
    /// <summary>
    /// Only the pointer value moves from source into _Obj; the object it points to is not touched,
    /// so both slots then refer to the same object.
    /// </summary>
    internal static unsafe void exh(std.io** _Obj, std.io** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    /// <summary>
    /// Allocates nBytes with malloc and writes the returned address into the first eight bytes of
    /// block.
    /// </summary>
    internal static unsafe void exl(AtlUnsafeBlockB* block, ulong nBytes)
    {
        char* buffer = (char*)malloc(nBytes);
        // A null return from malloc is reported through ThrowOnComFailure with a fixed HRESULT
        // before the block is written.
        if (buffer == null)
        {
            ThrowOnComFailure(-2147024882);
        }

        *(long*)block = (long)buffer;
    }

    /// <summary>
    /// Follows the same steps as exl, with the buffer typed as sbyte for an AtlUnsafeBlock.
    /// </summary>
    internal static unsafe void exm(AtlUnsafeBlock* block, ulong nBytes)
    {
        sbyte* buffer = (sbyte*)malloc(nBytes);
        if (buffer == null)
        {
            ThrowOnComFailure(-2147024882);
        }

        *(long*)block = (long)buffer;
    }

    /// <summary>
    /// Multiplies two unsigned 64-bit values and reports overflow instead of letting the product
    /// wrap.
    /// </summary>
    internal static ulong exn(ulong tLeft, ulong tRight)
    {
        ulong result = 0;
        // A zero left operand returns 0 at once, which also keeps the division test below from
        // dividing by zero.
        if (tLeft == 0ul)
        {
            result = 0;
        }
        else if (ulong.MaxValue / tLeft >= tRight)
        {
            // Reached only when ulong.MaxValue / tLeft >= tRight, which guarantees the product
            // fits; 3 and 5 pass and give 15, while 2^33 and 2^32 fail because MaxValue / 2^33 is
            // 2^31 - 1.
            result = tLeft * tRight;
        }
        else
        {
            // Overflow goes to ThrowOnComFailure with its own fixed code rather than returning a
            // wrapped product.
            ThrowOnComFailure(-2147024362);
        }

        return result;
    }
    internal static unsafe void exq(CObject* self)
    {
    }
    internal static unsafe void exr(CException* self)
    {
    }
    /// <summary>
    /// This placement overload has an empty body, so calling it releases nothing.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, e.__clr_placement_new_t A_2)
    {
    }
    /// <summary>
    /// Writes the current calendar time from _time64, called with a null argument, into self's
    /// first eight bytes and returns self so the call can be chained.
    /// </summary>
    internal static unsafe ATL.CTime* exu(ATL.CTime* self)
    {
        *(long*)self = _time64(0L);
        return self;
    }
    /// <summary>
    /// Reinterprets self as a std.kj and passes it to ffh; fap, faq, fbe and fbf below repeat this
    /// cast-and-forward step with their own pairs of types.
    /// </summary>
    internal static unsafe void ezy(std.jg* self)
    {
        ffh((std.kj*)self);
    }
    internal static unsafe void fap(std.jk* self)
    {
        ffp((std.ks*)self);
    }
    internal static unsafe void faq(std.jl* self)
    {
        ffm((std.kp*)self);
    }
    internal static unsafe void fbe(std.jm* self)
    {
        ffi((std.kl*)self);
    }
    internal static unsafe void fbf(std.jn* self)
    {
        ffg((std.ki*)self);
    }
    /// <summary>
    /// The stored pointer is passed to fha as a MemberData pointer only when it is non-zero; a zero
    /// slot leaves everything unchanged.
    /// </summary>
    internal static unsafe void ffj(std.jz* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if (pointer != 0ul)
        {
            fha((std.lo*)self, (CDecimalSeparatorOverride.MemberData*)pointer);
        }
    }
    /// <summary>
    /// Writes the pointer fgr returns for _Keyval into result and returns result, so the caller
    /// gets its own slot back filled in.
    /// </summary>
    internal static unsafe std.kn* ffk(std.kp* self, std.kn* result, ATL.au* _Keyval)
    {
        *(long*)result = (long)fgr(self, _Keyval);
        return result;
    }
    /// <summary>
    /// Same pattern as ffk, with fgt doing the lookup.
    /// </summary>
    internal static unsafe std.kq* ffn(std.ks* self, std.kq* result, ATL.au* _Keyval)
    {
        *(long*)result = (long)fgt(self, _Keyval);
        return result;
    }
    internal static unsafe std.kj* fgy(std.kj* self, std.kj* _Right)
    {
        // Self-assignment returns at once; otherwise fij would run on the very object that fhp
        // then reads from.
        if (self == _Right)
        {
            return self;
        }

        // fij always runs on self before fhp brings in _Right, so reversing the calls would apply
        // fij to the data just copied.
        fij(self);
        fhp(self, _Right);
        return self;
    }
    internal static unsafe void fha(std.lo* self, CDecimalSeparatorOverride.MemberData* _Ptr)
    {
        // A null _Ptr does nothing; otherwise goy must finish with the object before delete
        // releases its memory.
        if (_Ptr != null)
        {
            goy((CPersistValueCacheSet*)_Ptr);
            delete((void*)_Ptr);
        }
    }
    /// <summary>
    /// Only _Parg is stored, as self's single pointer field; _Pvector is not used.
    /// </summary>
    internal static unsafe std.kt* fhd(std.kt* self, ATL.au* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }
    internal static unsafe void fhm(std.lg* _Al, NativeBlock56Bytes04* _Ptr)
    {
        // Passes the block and its 56-byte size to edp while _Al goes unused; fho, fht, fhw and
        // fhz below do the same with the byte count that matches each block type.
        edp((void*)_Ptr, 56ul);
    }
    internal static unsafe void fho(std.lj* _Al, NativeBlock48Bytes12* _Ptr)
    {
        edp((void*)_Ptr, 48ul);
    }
    internal static unsafe void fht(std.lk* _Al, NativeBlock56Bytes10* _Ptr)
    {
        edp((void*)_Ptr, 56ul);
    }
    internal static unsafe void fhw(std.ll* _Al, NativeBlock56Bytes05* _Ptr)
    {
        edp((void*)_Ptr, 56ul);
    }
    internal static unsafe void fhz(std.lm* _Al, NativeBlock56Bytes06* _Ptr)
    {
        edp((void*)_Ptr, 56ul);
    }
    /// <summary>
    /// Overwrites self's first eight bytes with fiw's result for the same object without reading
    /// the earlier value; fik, fil and fim follow the same pattern with fix, fiy and fja.
    /// </summary>
    internal static unsafe void fii(std.ki* self)
    {
        *(long*)self = (long)fiw((std.lg*)self);
    }
    internal static unsafe void fik(std.kl* self)
    {
        *(long*)self = (long)fix((std.lk*)self);
    }
    internal static unsafe void fil(std.kp* self)
    {
        *(long*)self = (long)fiy((std.ll*)self);
    }
    internal static unsafe void fim(std.ks* self)
    {
        *(long*)self = (long)fja((std.lm*)self);
    }
    internal static unsafe void fin(std.mh* self)
    {
        // The slot value reaches eet as a plain number, and only when it is non-zero.
        ulong pointer = (ulong)(*(long*)self);
        if (pointer != 0ul)
        {
            eet(pointer);
        }
    }
    internal static unsafe void fjw(NativeBlock16Bytes65* self)
    {
        // fjw, fjx, fjy and fjz each reinterpret a 16-byte block as a std type and forward it.
        fks((std.mp*)self);
    }
    internal static unsafe void fjx(NativeBlock16Bytes50* self)
    {
        fkr((std.mo*)self);
    }
    internal static unsafe void fjy(NativeBlock16Bytes53* self)
    {
        fkq((std.mn*)self);
    }
    internal static unsafe void fjz(NativeBlock16Bytes51* self)
    {
        fkp((std.mm*)self);
    }
    /// <summary>
    /// These copies repeat exh for each block type; fkb and fkh share a type, as do fkc and fkg,
    /// fkd and fkk, and fke and fki.
    /// </summary>
    internal static unsafe void fkb(NativeBlock56Bytes10** _Obj, NativeBlock56Bytes10** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fkc(NativeBlock56Bytes04** _Obj, NativeBlock56Bytes04** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fkd(NativeBlock56Bytes06** _Obj, NativeBlock56Bytes06** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fke(NativeBlock56Bytes05** _Obj, NativeBlock56Bytes05** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fkf(NativeBlock48Bytes12** _Obj, NativeBlock48Bytes12** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fkg(NativeBlock56Bytes04** _Obj, NativeBlock56Bytes04** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fkh(NativeBlock56Bytes10** _Obj, NativeBlock56Bytes10** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fki(NativeBlock56Bytes05** _Obj, NativeBlock56Bytes05** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void fkk(NativeBlock56Bytes06** _Obj, NativeBlock56Bytes06** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe ulong fkv(std.ki* self)
    {
        // The constant does not depend on self; fky, flb, fle, gmb and gok return the same value.
        return 329406144173384850ul;
    }
    internal static unsafe ulong fky(std.kl* self)
    {
        return 329406144173384850ul;
    }
    internal static unsafe ulong flb(std.kp* self)
    {
        return 329406144173384850ul;
    }
    internal static unsafe ulong fle(std.ks* self)
    {
        return 329406144173384850ul;
    }
    internal static unsafe NativeBlock48Bytes12* flh(std.kj* self, std.mv* value)
    {
        // The head pointer read from self goes to flw together with self viewed as a std.lj, and
        // flw's block pointer is returned unchanged; fma and fmb follow the same steps with fmg
        // and fmh.
        long head = *(long*)self;
        return flw((std.lj*)self, head, value);
    }
    internal static unsafe void flz(NativeBlock48Bytes12** _Obj, NativeBlock48Bytes12** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe NativeBlock56Bytes04* fma(std.ki* self, std.kh* value)
    {
        long head = *(long*)self;
        return fmg((std.lg*)self, head, value);
    }
    internal static unsafe NativeBlock56Bytes10* fmb(std.kl* self, std.kk* value)
    {
        long head = *(long*)self;
        return fmh((std.lk*)self, head, value);
    }
    internal static unsafe int fmn(ATL.au* pElement1, char** pElement2)
    {
        // Both pointers must be non-null, because pElement2 is dereferenced below; a null pointer
        // goes to AfxThrowInvalidArgException first.
        if (pElement1 == null || pElement2 == null)
        {
            AfxThrowInvalidArgException();
        }

        char* text = *pElement2;
        // Yields 1 only when irj returns 0 for the string and the text; any other irj result,
        // positive or negative, yields 0.
        return irj(pElement1, text) == 0 ? 1 : 0;
    }
    internal static unsafe void delete(void* A_0, void* A_1, i.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void fnb(CEncapFamilyColIPropertyData* self, char* strObjRefKey)
    {
        // The column data is viewed as an ATL.au so irl can take it along with strObjRefKey.
        irl((ATL.au*)self, strObjRefKey);
    }
    internal static unsafe void fnm(std.jf* self)
    {
        fqh((std.ns*)self);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fpr(CEncapFamilyColumn* self, CEncapFamilyColumn* pCol)
    {
        // The third argument is fixed at 0, so fpr is fps with that option always off.
        return fps(self, pCol, 0);
    }
    internal static unsafe void fqa(std.nr* self, CDecimalSeparatorOverride* _Ptr)
    {
        // The previous pointer is read before the slot is overwritten, because after the store it
        // can no longer be reached through self.
        CDecimalSeparatorOverride* previous = *(CDecimalSeparatorOverride**)self;
        *(long*)self = (long)_Ptr;
        // The old object goes to fqr only after self already holds _Ptr, and only when it was
        // non-null.
        if (previous != null)
        {
            fqr((std.nz*)self, previous);
        }
    }
    internal static unsafe void fqb(std.nr* self)
    {
        // The stored object is released through fqr when the slot is non-zero, but the slot keeps
        // its value, so the caller must not use it afterward.
        ulong pointer = (ulong)(*(long*)self);
        if (pointer != 0ul)
        {
            fqr((std.nz*)self, (CDecimalSeparatorOverride*)pointer);
        }
    }
    internal static unsafe std.nn* fqc(std.ns* self, std.nn* result, CEncapFamilyColumn** _Keyval)
    {
        *(long*)result = (long)fqn(self, _Keyval);
        return result;
    }
    internal static unsafe std.nn* fqf(std.ns* self, std.nn* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    internal static unsafe std.gb* fqj(std.bj* self, std.gb* result, ATL.au* _Keyval)
    {
        *(long*)result = (long)fqq(self, _Keyval);
        return result;
    }
    internal static unsafe void fqr(std.nz* self, CDecimalSeparatorOverride* _Ptr)
    {
        // A null _Ptr does nothing; otherwise fej runs on the object before delete releases it.
        if (_Ptr != null)
        {
            fej(_Ptr);
            delete((void*)_Ptr);
        }
    }
    internal static unsafe void fqz(std.ny* _Al, NativeBlock40Bytes02* _Ptr)
    {
        // Passes the 40-byte block and its size to edp; _Al is not used.
        edp((void*)_Ptr, 40ul);
    }
    internal static unsafe void frc(NativeBlock16Bytes02* self)
    {
        frl((std.oe*)self);
    }
    internal static unsafe void frf(std.ns* self)
    {
        *(long*)self = (long)frk((std.ny*)self);
    }
    internal static unsafe void frh(NativeBlock16Bytes35* self)
    {
        frl((std.oe*)self);
    }
    internal static unsafe void fri(NativeBlock40Bytes02** _Obj, NativeBlock40Bytes02** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe ulong fro(std.ns* self)
    {
        // A fixed constant independent of self.
        return 461168601842738790ul;
    }
    internal static unsafe void frp(NativeBlock40Bytes02** _Obj, NativeBlock40Bytes02** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe NativeBlock40Bytes02* frs(std.ns* self, CEncapFamilyColumn** value)
    {
        // The head pointer from self and value go to fru, which receives self viewed as a std.ny.
        long head = *(long*)self;
        return fru((std.ny*)self, head, value);
    }
    internal static unsafe void fsk(std.pb* self)
    {
        fvz((std.pf*)self);
    }
    /// <summary>
    /// The body is empty, so pCol is ignored and the mapping is left as it was.
    /// </summary>
    internal static unsafe void fsu(CEncapFamilyMapping* self, CEncapFamilyColumn* pCol)
    {
    }
    internal static unsafe std.mv* fvw(NativeBlock8Bytes12* self)
    {
        // Returns the address 32 bytes past the pointer stored in self, a field at offset 32 of
        // the pointed-to block; fvx, geu, gjr, gnj, gpn, gpq, gpt, hay and hbi use the same
        // offset, while gjp uses 16.
        return (std.mv*)(*(long*)self + 32L);
    }
    internal static unsafe std.pe* fvx(std.pd* self)
    {
        return (std.pe*)(*(long*)self + 32L);
    }
    internal static unsafe std.pd* fvy(std.pf* self, std.pd* result, ATL.au* _Keyval)
    {
        *(long*)result = (long)fwv(self, _Keyval);
        return result;
    }
    internal static unsafe void fxk(std.pj* _Al, NativeBlock48Bytes06* _Ptr)
    {
        // Passes the 48-byte block and its size to edp; _Al is not used.
        edp((void*)_Ptr, 48ul);
    }
    internal static unsafe void fxy(NativeBlock16Bytes30* self)
    {
        fme((std.my*)self);
    }
    internal static unsafe void fyb(std.kj* self)
    {
        *(long*)self = (long)fiv((std.lj*)self);
    }
    internal static unsafe void fyf(std.pf* self)
    {
        *(long*)self = (long)fym((std.pj*)self);
    }
    internal static unsafe void fyi(NativeBlock16Bytes63* self)
    {
        fme((std.my*)self);
    }
    internal static unsafe void fyj(NativeBlock16Bytes46* self)
    {
        fyt((std.pr*)self);
    }
    internal static unsafe void fyl(NativeBlock48Bytes06** _Obj, NativeBlock48Bytes06** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe ulong fyw(std.kj* self)
    {
        // fzb, gse, gsh and gsk return this same constant.
        return 384307168202282325ul;
    }
    internal static unsafe ulong fzb(std.pf* self)
    {
        return 384307168202282325ul;
    }
    internal static unsafe void fze(NativeBlock48Bytes06** _Obj, NativeBlock48Bytes06** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gbk(CEncapFamilyTable* self, char* colID)
    {
        // Looks the column up by colID before any query, since every per-column routine needs a
        // resolved column.
        CEncapFamilyColumn* column = gch(self, colID);
        bool result = false;
        // No matching column gives false, so callers cannot tell a missing column from a column
        // for which fob returns false.
        if (column != null)
        {
            result = fob(column);
        }

        return result;
    }
    internal static unsafe void gda(std.qk* self)
    {
        gew((std.qp*)self);
    }
    internal static unsafe DataTypes.ColumnDataType GetColumnDataType(CEncapFamilyTable* self, char* colID)
    {
        // gch's result reaches fos without a null test, unlike in gbk, so colID should name an
        // existing column.
        return fos(gch(self, colID));
    }
    internal static unsafe void SetColumnDataType(CEncapFamilyTable* self, char* colID, DataTypes.ColumnDataType dataType)
    {
        // As in GetColumnDataType, the column is passed to fot without a null test.
        fot(gch(self, colID), dataType);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gdn(CEncapFamilyTable* self, char* colID, CTableEvaluator.EvaluateResult* evalResult)
    {
        // The column and evalResult go to fns, and its bool is returned unchanged.
        return fns(gch(self, colID), evalResult);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gdx(CEncapFamilyTable* self, ATL.au* strColID)
    {
        // irk takes the character buffer out of strColID first, because gch takes a char pointer
        // rather than the string holder.
        return foi(gch(self, irk((AtlStringHolder*)strColID)));
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsValidNameChar(o.__l2.qc* self, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        // self is not used; the result depends only on ch.
        int isValid;
        switch (ch)
        {
            // Underscore and hyphen are accepted explicitly, before the letter and digit tests.
            case '_': isValid = 1; break;
            case '-': isValid = 1; break;
            default:
                // Any other character is valid when iswdigit or iswalpha reports non-zero, so 'a'
                // and '7' pass while '.' and a space fail; which letters beyond ASCII pass depends
                // on the C runtime's locale.
                isValid = iswdigit(ch) == 0 && iswalpha(ch) == 0 ? 0 : 1; break;
        }

        return isValid != 0;
    }
    internal static unsafe std.qq* geu(std.qb* self)
    {
        return (std.qq*)(*(long*)self + 32L);
    }
    internal static unsafe std.qb* gev(std.qp* self, std.qb* result, ATL.au* _Keyval)
    {
        *(long*)result = (long)gfn(self, _Keyval);
        return result;
    }
    internal static unsafe void gfc(std.qh* self)
    {
        gfv(self);
    }
    internal static unsafe void gfe(std.qg* self)
    {
        gfw(self);
    }
    internal static unsafe void gge(std.qv* _Al, NativeBlock72Bytes01* _Ptr)
    {
        // Passes the 72-byte block and its size to edp; _Al is not used.
        edp((void*)_Ptr, 72ul);
    }
    internal static unsafe void ggq(std.qp* self)
    {
        *(long*)self = (long)ghc((std.qv*)self);
    }
    internal static unsafe void ggs(NativeBlock16Bytes39* self)
    {
        ghf((std.rc*)self);
    }
    internal static unsafe std.qk* ggv(std.qw* _Al, ulong* _Count)
    {
        ulong count = (ulong)(*(long*)_Count);
        // The count is checked before the multiply, and this limit is the largest count whose
        // product with 16 still fits in 64 bits, so count * 16 cannot wrap; gho returns the same
        // limit, and a larger count goes to edl.
        if (count > 1152921504606846975ul)
        {
            edl();
        }

        return (std.qk*)AllocateRawBytes(count * 16ul);
    }
    internal static unsafe void ggy(NativeBlock72Bytes01** _Obj, NativeBlock72Bytes01** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void ggz(CEncapFamilyColumn** _Obj, CEncapFamilyColumn** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe CEncapFamilyColumn** gha(std.qy* _Al, ulong* _Count)
    {
        ulong count = (ulong)(*(long*)_Count);
        // Here the limit is the largest count whose product with 8 fits in 64 bits; ghs returns
        // the same value.
        if (count > 2305843009213693951ul)
        {
            edl();
        }

        return (CEncapFamilyColumn**)AllocateRawBytes(count * 8ul);
    }
    internal static unsafe ulong ghi(std.qp* self)
    {
        // A fixed constant independent of self.
        return 256204778801521550ul;
    }
    internal static unsafe ulong gho(std.qh* self)
    {
        return 1152921504606846975ul;
    }
    internal static unsafe ulong ghs(std.qg* self)
    {
        return 2305843009213693951ul;
    }
    internal static unsafe void ghz(NativeBlock72Bytes01** _Obj, NativeBlock72Bytes01** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe std.qk* gif(std.qk* _Location, std.qk* source)
    {
        // Both pointers are viewed as std.qp for gfu, and _Location is returned so the call can be
        // chained.
        gfu((std.qp*)_Location, (std.qp*)source);
        return _Location;
    }
    internal static unsafe NativeBlock72Bytes01* gim(std.qp* self, std.qq* value)
    {
        // Reads the head pointer and passes it with value to gio, as flh does with flw.
        long head = *(long*)self;
        return gio((std.qv*)self, head, value);
    }
    internal static unsafe void giy(std.rm* self)
    {
        gjt((std.rr*)self);
    }
    internal static unsafe std.ro* gjp(std.ri* self)
    {
        return (std.ro*)(*(long*)self + 16L);
    }
    internal static unsafe void gjq(std.km* self)
    {
        gke(self);
    }
    internal static unsafe std.rq* gjr(std.rp* self)
    {
        return (std.rq*)(*(long*)self + 32L);
    }
    /// <summary>
    /// Writes gka's result for _Keyval into result, following the same pattern as ffk.
    /// </summary>
    internal static unsafe std.rp* gjs(std.rr* self, std.rp* result, ATL.au* _Keyval)
    {
        *(long*)result = (long)gka(self, _Keyval);
        return result;
    }
    internal static unsafe void gjw(std.rn* self)
    {
        gkh(self);
    }
    internal static unsafe void gke(std.km* self)
    {
        // gku receives the head pointer first; only then does gkv pass that same head block to edp
        // with size 24, so gku must be finished with the block before gkv runs.
        gku((std.md*)self, *(long*)self);
        gkv((std.md*)self, (std.lb*)(*(long*)self));
    }
    internal static unsafe void gko(std.rw* _Al, NativeBlock56Bytes03* _Ptr)
    {
        edp((void*)_Ptr, 56ul);
    }
    internal static unsafe void gkt(std.lb** _Obj, std.lb** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gkv(std.md* _Al, std.lb* _Ptr)
    {
        // Passes the block and its 24-byte size to edp; _Al is not used.
        edp((void*)_Ptr, 24ul);
    }
    internal static unsafe void gkw(std.ru** _Obj, std.ru** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gkx(std.ry* _Al, std.ru* _Ptr)
    {
        // Same as gkv with a 32-byte size.
        edp((void*)_Ptr, 32ul);
    }
    internal static unsafe void gld(std.mc* self)
    {
        glx((std.mq*)self);
    }
    internal static unsafe ulong glf(std.km* self)
    {
        return 768614336404564650ul;
    }
    internal static unsafe void glh(std.rr* self)
    {
        *(long*)self = (long)glt((std.rw*)self);
    }
    internal static unsafe ulong glk(std.rn* self)
    {
        return 576460752303423487ul;
    }
    internal static unsafe void glm(NativeBlock16Bytes49* self)
    {
        glw((std.se*)self);
    }
    internal static unsafe void glo(NativeBlock56Bytes03** _Obj, NativeBlock56Bytes03** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void glq(std.ru** _Obj, std.ru** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void glr(std.lb** _Obj, std.lb** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gls(std.ru** _Obj, std.ru** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe ulong gmb(std.rr* self)
    {
        return 329406144173384850ul;
    }
    internal static unsafe void gmh(NativeBlock56Bytes03** _Obj, NativeBlock56Bytes03** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gmn(SimpleCache* self)
    {
        // The cache is viewed as a std.bc so dxw can act on it; gmq does the same with gnm for a
        // LocalizedCache.
        dxw((std.bc*)self);
    }
    internal static unsafe void gmq(LocalizedCache* self)
    {
        gnm((std.sl*)self);
    }
    internal static unsafe std.sk* gnj(std.sh* self)
    {
        return (std.sk*)(*(long*)self + 32L);
    }
    internal static unsafe std.sh* gnk(std.sl* self, std.sh* result, ATL.au* _Keyval)
    {
        *(long*)result = (long)gno(self, _Keyval);
        return result;
    }
    internal static unsafe void gnw(std.sq* _Al, NativeBlock56Bytes01* _Ptr)
    {
        edp((void*)_Ptr, 56ul);
    }
    internal static unsafe void gob(std.sl* self)
    {
        *(long*)self = (long)gog((std.sq*)self);
    }
    internal static unsafe void goe(NativeBlock16Bytes43* self)
    {
        goh((std.st*)self);
    }
    internal static unsafe void gof(NativeBlock56Bytes01** _Obj, NativeBlock56Bytes01** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe ulong gok(std.sl* self)
    {
        return 329406144173384850ul;
    }
    internal static unsafe void gol(NativeBlock56Bytes01** _Obj, NativeBlock56Bytes01** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void goq(std.ta* self)
    {
        gpx((std.tg*)self);
    }
    internal static unsafe void gor(std.tb* self)
    {
        gps((std.to*)self);
    }
    internal static unsafe void gou(std.tc* self)
    {
        gpo((std.tk*)self);
    }
    internal static unsafe void gpb(std.tf* self)
    {
        // The value is viewed as an ATL.au for irm; gtb does the same for a FindProp.
        irm((ATL.au*)self);
    }
    internal static unsafe std.tj* gpn(NativeBlock8Bytes13* self)
    {
        return (std.tj*)(*(long*)self + 32L);
    }
    internal static unsafe std.tn* gpq(std.td* self)
    {
        return (std.tn*)(*(long*)self + 32L);
    }
    internal static unsafe std.tf* gpt(std.sv* self)
    {
        return (std.tf*)(*(long*)self + 32L);
    }
    internal static unsafe std.sv* gpv(std.tg* self, std.sv* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    internal static unsafe void gqo(std.tw* _Al, NativeBlock48Bytes13* _Ptr)
    {
        // gqo, gqv and gqy each pass a 48-byte block and its size to edp, ignoring _Al.
        edp((void*)_Ptr, 48ul);
    }
    internal static unsafe void gqv(std.ty* _Al, NativeBlock48Bytes08* _Ptr)
    {
        edp((void*)_Ptr, 48ul);
    }
    internal static unsafe void gqy(std.ua* _Al, NativeBlock48Bytes03* _Ptr)
    {
        edp((void*)_Ptr, 48ul);
    }
    internal static unsafe void grb(NativeBlock16Bytes31* self)
    {
        gsa((std.uk*)self);
    }
    internal static unsafe void grf(std.tk* self)
    {
        *(long*)self = (long)grw((std.tw*)self);
    }
    internal static unsafe void grj(std.to* self)
    {
        *(long*)self = (long)grx((std.ty*)self);
    }
    internal static unsafe void gro(std.tg* self)
    {
        *(long*)self = (long)gry((std.ua*)self);
    }
    internal static unsafe void grq(NativeBlock16Bytes41* self)
    {
        gsb((std.ul*)self);
    }
    internal static unsafe void grr(NativeBlock16Bytes64* self)
    {
        gsa((std.uk*)self);
    }
    internal static unsafe void grs(NativeBlock16Bytes48* self)
    {
        grz((std.uj*)self);
    }
    internal static unsafe void grt(NativeBlock48Bytes03** _Obj, NativeBlock48Bytes03** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gru(NativeBlock48Bytes13** _Obj, NativeBlock48Bytes13** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void grv(NativeBlock48Bytes08** _Obj, NativeBlock48Bytes08** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe ulong gse(std.tk* self)
    {
        return 384307168202282325ul;
    }
    internal static unsafe ulong gsh(std.to* self)
    {
        return 384307168202282325ul;
    }
    internal static unsafe ulong gsk(std.tg* self)
    {
        return 384307168202282325ul;
    }
    internal static unsafe void gsp(NativeBlock48Bytes13** _Obj, NativeBlock48Bytes13** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gsq(NativeBlock48Bytes08** _Obj, NativeBlock48Bytes08** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gsr(NativeBlock48Bytes03** _Obj, NativeBlock48Bytes03** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void delete(void* A_0, void* A_1, h.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void gtb(FindProp* self)
    {
        irm((ATL.au*)self);
    }
    /// <summary>
    /// Builds a managed ContentQuery from native query data and returns it behind an 8-byte native
    /// handle that holds a GCHandle; the caller releases it with DeleteContentQueryHandle, which frees the GCHandle
    /// before deleting the handle.
    /// </summary>
    internal static unsafe void* CreateContentQueryHandle(CSearchQueryData* pQuery, ATL.au* strLang)
    {
        // Both lists start empty; ConvertReturns also receives the constraint list, so any
        // constraints it adds come before those from ConvertConstraints.
        List<QueryReturn> returns = new List<QueryReturn>();
        List<QueryConstraint> constraints = new List<QueryConstraint>();
        ConvertReturns(pQuery, returns, constraints);
        ConvertConstraints(pQuery, constraints);
        ContentQuery query = new ContentQuery();
        // The array fields are set only for non-empty lists; with no constraints or returns they
        // keep whatever default ContentQuery gives them.
        if (constraints.Count > 0)
        {
            query.constraintFields = constraints.ToArray();
        }

        if (returns.Count > 0)
        {
            query.returnFields = returns.ToArray();
        }

        // new string(char*) copies the buffer irk returns, so later changes to strLang do not
        // affect the query.
        query.lang = new string(irk((AtlStringHolder*)strLang));
        // @new supplies the eight-byte slot; when it returns null, null is returned and no
        // GCHandle is made for the query.
        NativeHandleA* handle = (NativeHandleA*)@new(8ul);
        NativeHandleA* result;
        bool completed = false;
        try
        {
            if (handle != null)
            {
                // GCHandle.Alloc with the default Normal type keeps query alive until the handle
                // is freed, and the handle's IntPtr value is what the slot stores.
                nint gcHandle = (nint)GCHandle.Alloc((object)query);
                *(long*)handle = (long)gcHandle;
                result = handle;
            }
            else
            {
                result = null;
            }

            // completed is set only after every step succeeds; if GCHandle.Alloc throws, the
            // finally block sees false and deletes the slot, while the exception still propagates.
            completed = true;
        }
        finally
        {
            if (!completed)
            {
                delete((void*)handle);
            }
        }

        return (void*)result;
    }
    internal static unsafe void DeleteContentQueryHandle(void* pQuery)
    {
        // A null pointer does nothing.
        if (pQuery != null)
        {
            // The GCHandle is read out of the slot, so it must be freed before delete releases the
            // slot's memory.
            FreeContentQueryGCHandle((NativeHandleA*)pQuery);
            delete(pQuery);
        }
    }
    /// <summary>
    /// Reads the GCHandle stored in the handle's first 8 bytes and returns its target; the handle
    /// must hold a live GCHandle, not the zero written by FreeContentQueryGCHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ContentQuery GetContentQuery(NativeHandleA* handle)
    {
        // The slot's eight bytes convert back to a GCHandle; a zero slot is not a valid handle
        // here.
        nint pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        // The cast assumes the handle was filled by CreateContentQueryHandle and so targets a
        // ContentQuery.
        return (ContentQuery)gcHandle.Target;
    }

    /// <summary>
    /// Frees the GCHandle stored in the slot and writes zero back, so the ContentQuery can be
    /// collected; the slot must hold a live GCHandle when this is called.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeContentQueryGCHandle(NativeHandleA* handle)
    {
        nint pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    internal static unsafe std.up* guh(std.up* self, PropertyData* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }
    internal static unsafe NativeBlock8Bytes31* guj(NativeBlock8Bytes31* self, NativeBlock56Bytes07* _Pnode, std.br* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong gul(std.uq* self)
    {
        // glf and gyo return this same constant.
        return 768614336404564650ul;
    }
    internal static unsafe ReturnValue* gum(std.ut* _Al, ulong* _Count)
    {
        ulong count = (ulong)(*(long*)_Count);
        // The limit is the largest count whose product with 24 fits in 64 bits: it gives
        // 18446744073709551600, while one more would pass 2^64; gul returns the same value.
        if (count > 768614336404564650ul)
        {
            edl();
        }

        return (ReturnValue*)AllocateRawBytes(count * 24ul);
    }
    internal static unsafe CMAPIUtils* gva(CMAPIUtils* self, CMAPIUtils* A_0)
    {
        // Returns self unchanged and ignores A_0; kih does the same.
        return self;
    }
    internal static unsafe CMAPIUtils* kih(CMAPIUtils* self, CMAPIUtils* A_0)
    {
        return self;
    }
    internal static unsafe std.uw* gvk(CContext* pCtx)
    {
        // hfg's result goes to gvw without the null test that TryGetStoragePath performs; gvl does
        // the same with gvx.
        return gvw(hfg(pCtx));
    }
    internal static unsafe FilterStruct* gvl(CContext* pCtx)
    {
        return gvx(hfg(pCtx));
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetStoragePath(CContext* pCtx, ATL.au* strStoragePath)
    {
        ContextImpl* context = hfg(pCtx);
        if (context == null)
        {
            // A missing context returns false and leaves strStoragePath untouched.
            return false;
        }

        // strStoragePath and the value gwb returns for the context are both passed to irl.
        irl(strStoragePath, gwb(context));
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLibraryBrowsing(CContext* pCtx)
    {
        ContextImpl* context = hfg(pCtx);
        if (context == null)
        {
            // A missing context counts as not library browsing.
            return false;
        }

        // True only when gwd returns BrowsingStructureType.Library; any other value gives false.
        byte isMatch = (byte)(gwd(context) == BrowsingStructureType.Library ? 1 : 0);
        return isMatch != 0;
    }
    internal static unsafe void gvq(std.uy* self)
    {
        gwi((std.uz*)self);
    }
    internal static unsafe void gwk(std.va* self)
    {
        gxb(self);
    }
    /// <summary>
    /// Returns the SecurityContext held by the handle's GCHandle, which is null until SetSecurityContext sets a
    /// target.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SecurityContext GetSecurityContext(NativeHandleB* handle)
    {
        // A zero slot, as left by FreeSecurityContextGCHandle, is not a valid GCHandle for this
        // conversion.
        nint pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (SecurityContext)gcHandle.Target;
    }

    /// <summary>
    /// Replaces the target of the existing GCHandle in place; the handle must come from AllocateSecurityContextGCHandle and not
    /// yet be freed by FreeSecurityContextGCHandle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe NativeHandleB* SetSecurityContext(NativeHandleB* handle, SecurityContext t)
    {
        nint pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        // Setting Target keeps the same handle value, so native code holding the slot sees the new
        // object without rewriting it; passing null clears the target.
        gcHandle.Target = t;
        return handle;
    }

    /// <summary>
    /// Frees the GCHandle and clears the slot to zero, leaving the handle unusable until AllocateSecurityContextGCHandle runs
    /// again.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeSecurityContextGCHandle(NativeHandleB* handle)
    {
        nint pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Allocates a GCHandle with a null target and stores it, so SetSecurityContext can later set the target
    /// without reallocating; FreeSecurityContextGCHandle must free it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe NativeHandleB* AllocateSecurityContextGCHandle(NativeHandleB* handle)
    {
        // Alloc with a null target still yields a valid handle value, so GetSecurityContext on it
        // returns null until SetSecurityContext runs.
        nint pointer = (nint)GCHandle.Alloc((object)null);
        *(long*)handle = (long)pointer;
        return handle;
    }

    internal static unsafe void gwr(std.vf* self)
    {
        gxc(self);
    }
    internal static unsafe void gwu(std.uw* self)
    {
        gxe(self);
    }
    internal static unsafe std.uz* gxa(std.uz* self, std.uz* _Right)
    {
        // Self-assignment returns at once; otherwise gxu would run on the object gxi reads from.
        if (self == _Right)
        {
            return self;
        }

        // gxu always runs on self before gxi brings in _Right, as in fgy.
        gxu(self);
        gxi(self, _Right);
        return self;
    }
    internal static unsafe void gxh(std.vi* _Al, NativeBlock64Bytes04* _Ptr)
    {
        // Passes the 64-byte block and its size to edp; _Al is not used.
        edp((void*)_Ptr, 64ul);
    }
    internal static unsafe void gxp(std.vq** _Obj, std.vq** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gxq(std.vn* _Al, std.vq* _Ptr)
    {
        // Passes the block and its 24-byte size to edp; _Al is not used.
        edp((void*)_Ptr, 24ul);
    }
    internal static unsafe void gxs(std.vt* self)
    {
        // The stored pointer is treated as a std.vf and passed to gxc only when non-zero, while
        // gwr calls gxc directly; gxt does the same with gxb.
        ulong pointer = (ulong)(*(long*)self);
        if (pointer != 0ul)
        {
            gxc((std.vf*)pointer);
        }
    }
    internal static unsafe void gxt(std.vv* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if (pointer != 0ul)
        {
            gxb((std.va*)pointer);
        }
    }
    internal static unsafe std.ux* gxw(std.ux* self, std.vq* _Pnode, std.vw* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong gyk(std.va* self)
    {
        // The same value as the limit checked in gyu.
        return 288230376151711743ul;
    }
    internal static unsafe ulong gyo(std.vf* self)
    {
        return 768614336404564650ul;
    }
    internal static unsafe void gys(NativeBlock64Bytes04** _Obj, NativeBlock64Bytes04** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gyt(std.vq** _Obj, std.vq** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe CFavoritesData.Modifier* gyu(std.vj* _Al, ulong* _Count)
    {
        ulong count = (ulong)(*(long*)_Count);
        // The limit is the largest count whose product with 64 fits in 64 bits, so count * 64
        // cannot wrap.
        if (count > 288230376151711743ul)
        {
            edl();
        }

        return (CFavoritesData.Modifier*)AllocateRawBytes(count * 64ul);
    }
    internal static unsafe CBrowseId* gyv(std.vm* _Al, ulong* _Count)
    {
        ulong count = (ulong)(*(long*)_Count);
        // Uses the same 24-byte limit as gum, so the product stays below 2^64.
        if (count > 768614336404564650ul)
        {
            edl();
        }

        return (CBrowseId*)AllocateRawBytes(count * 24ul);
    }
    internal static unsafe NativeBlock64Bytes04* gza(std.uz* self, std.wa* value)
    {
        // Reads the head pointer and passes it with value to gze, which receives self viewed as a
        // std.vi.
        long head = *(long*)self;
        return gze((std.vi*)self, head, value);
    }
    internal static unsafe void gzb(std.vq** _Obj, std.vq** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe void gzf(NativeBlock64Bytes04** _Obj, NativeBlock64Bytes04** source)
    {
        *(long*)_Obj = *(long*)source;
    }
    internal static unsafe int gzy(CContext* pCtx, CBrowseId* brId, ATL.au* res)
    {
        // Forwards all three arguments to hip and returns its int unchanged.
        return hip(pCtx, brId, res);
    }
    internal static unsafe void hah(std.wf* self)
    {
        hba((std.wl*)self);
    }
    internal static unsafe std.wj* hay(NativeBlock8Bytes01* self)
    {
        return (std.wj*)(*(long*)self + 32L);
    }
    internal static unsafe void hbf(std.uq* self)
    {
        hbv(self);
    }
    internal static unsafe std.ct* hbi(NativeBlock8Bytes03* self)
    {
        return (std.ct*)(*(long*)self + 32L);
    }
}
