/*
 * Routes browsing requests on a native context to handlers for each browsing mode, and holds the
 * favorites-mode helpers plus small pointer and node utilities. Most entry routines reject a null
 * context with E_INVALIDARG (-2147024809), read the mode through gwd(hfg(context)), and then call
 * one family of handlers: mode 0 goes to the ha* routines, Tree to hq*, Mixed to hp*, and, where a
 * dispatcher accepts them, Search and Favorites both go to hi* routines. The hi* routines fetch
 * the favorites data with gwh before working on it. A request in a mode it does not support
 * returns E_INVALIDARG. CreateFavoritesData builds the favorites object, sets its storage path and
 * then calls hiw, in that order.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Writes the pointer that hbq finds for _Keyval into the first word of m and returns m, so the
	/// caller gets m back as a one-pointer result holding the lookup outcome.
	/// </summary>
	internal unsafe static std.us* hbj(std.bi* l, std.us* m, ATL.au* _Keyval)
	{
		*(nint*)(m) = (nint)hbq(l, _Keyval);
		return m;
	}

	/// <summary>
	/// Stores _Pnode as the only word written into l and returns l; hbt, hgg, hgh, hgj, hmh, hmi,
	/// hsi and hsj follow the same shape with other pointee types.
	/// </summary>
	internal unsafe static std.NativeBlock8Bytes30* hbr(std.NativeBlock8Bytes30* l, std.NativeBlock48Bytes09* _Pnode, std.wu* _Plist)
	{
		*(nint*)(l) = (nint)_Pnode;
		return l;
	}

	internal unsafe static std.wz* hbt(std.wz* l, JALRANIX_CMAPI.CBrowseId* _Parg, std._Container_base0* _Pvector)
	{
		*(nint*)(l) = (nint)_Parg;
		return l;
	}

	/// <summary>
	/// Hands the node to edp together with its byte size, 48, which matches the
	/// NativeBlock48Bytes09 layout; hgs, hmy, hnh, htb, htd, htf and htm pass their own sizes the
	/// same way.
	/// </summary>
	internal unsafe static void hby(std.wx* _Al, std.NativeBlock48Bytes09* _Ptr)
	{
		edp((void*)_Ptr, 48);
	}

	/// <summary>
	/// Replaces the first word of l with the pointer that hcl returns when l is viewed as std.wx;
	/// hhb, hnn, hnt, hts, htw and hua repeat this with their own getters.
	/// </summary>
	internal unsafe static void hcg(std.wl* l)
	{
		*(nint*)(l) = (nint)hcl((std.wx*)l);
	}

	internal unsafe static void hcs(std.NativeBlock16Bytes54* l)
	{
		eda((std.cv*)l);
	}

	/// <summary>
	/// Copies one pointer word from *l into *_Obj; hhi, hhj, hhk, hhx, hng, hoc, hos, hov, htk,
	/// huf, hug, huh, huk, hun and hvv do the same for other pointee types.
	/// </summary>
	internal unsafe static void hcu(std.NativeBlock48Bytes09** _Obj, std.NativeBlock48Bytes09** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	/// <summary>
	/// Returns a fixed constant whatever l holds; hhf, hhs, hhv, hnm, hoz, hpb, huz, hvd, hvg, hvk
	/// and hvo follow the same pattern with their own values.
	/// </summary>
	internal unsafe static ulong hcx(std.bi* l)
	{
		return 329406144173384850UL;
	}

	internal unsafe static void hcy(std.wj* l)
	{
		irm((ATL.au*)l);
	}

	/// <summary>
	/// Lists top-level entries for the context's browsing mode. Unlike the other dispatchers it
	/// also checks the ContextImpl from hfg and returns E_FAIL (-2147467259) when that is null.
	/// Search and Favorites share hia, and any mode outside the five handled ones yields
	/// E_INVALIDARG.
	/// </summary>
	internal unsafe static int hda(JALRANIX_CMAPI.CContext* pContext, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		ContextImpl* impl = hfg(pContext);
		if (impl == null)
		{
			return -2147467259;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(impl);
		if ((int)type == 0)
		{
			return hac(pContext, res);
		}
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
			{
				if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
				{
					if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
					{
						return -2147024809;
					}
				}
				return hia(pContext, res);
			}
			return hpg(pContext, res);
		}
		return hqj(pContext, res);
	}

	/// <summary>
	/// Routes a folder's child request like hda, but passes hfg's result straight into gwd without
	/// testing it. Mode 0 calls had with false, while hdc reaches had with true instead.
	/// </summary>
	internal unsafe static int hdb(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* folderId, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pContext));
		if ((int)type == 0)
		{
			return had(pContext, folderId, false, res);
		}
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
			{
				if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
				{
					if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
					{
						return -2147024809;
					}
				}
				return hib(pContext, folderId, res);
			}
			return hph(pContext, folderId, res);
		}
		return hqk(pContext, folderId, res);
	}

	/// <summary>
	/// Differs from hdb only in mode 0, where had receives true. Every other mode is delegated to
	/// hdb, which repeats the null check and mode lookup; for example, a Tree context goes hdc,
	/// then hdb, then hqk.
	/// </summary>
	internal unsafe static int hdc(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* folderId, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if ((int)gwd(hfg(pContext)) == 0)
		{
			return had(pContext, folderId, true, res);
		}
		return hdb(pContext, folderId, res);
	}

	/// <summary>
	/// Uses its own handler set: hae for mode 0, hql for Tree, hpi for Mixed, and hic for both
	/// Search and Favorites.
	/// </summary>
	internal unsafe static int hdd(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* folderId, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pContext));
		if ((int)type == 0)
		{
			return hae(pContext, folderId, res);
		}
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
			{
				if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
				{
					if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
					{
						return -2147024809;
					}
				}
				return hic(pContext, folderId, res);
			}
			return hpi(pContext, folderId, res);
		}
		return hql(pContext, folderId, res);
	}

	/// <summary>
	/// Routes a list of folder ids plus requested properties to hag, hqo, hpj or hid according to
	/// the mode; hid calls gua on res before filling it.
	/// </summary>
	internal unsafe static int hde(JALRANIX_CMAPI.CContext* pContext, std.vf* foldersIDs, std.eq* props, std.uq* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pContext));
		if ((int)type == 0)
		{
			return hag(pContext, foldersIDs, props, res);
		}
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
			{
				if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
				{
					if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
					{
						return -2147024809;
					}
				}
				return hid(pContext, foldersIDs, props, res);
			}
			return hpj(pContext, foldersIDs, props, res);
		}
		return hqo(pContext, foldersIDs, props, res);
	}

	/// <summary>
	/// Mode 0 and Mixed both end at hai, because the Mixed branch has no return of its own. For
	/// example, a Mixed context fails the Tree test and the Mixed inequality is false, so control
	/// leaves the block and reaches hai. Tree goes to hqp, and Search or Favorites go to hie.
	/// </summary>
	internal unsafe static int hdf(JALRANIX_CMAPI.CContext* pContext, std.vf* itemsIDs, std.eq* props, std.uq* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pContext));
		if ((int)type != 0)
		{
			if (type == JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
			{
				return hqp(pContext, itemsIDs, props, res);
			}
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
			{
				if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
				{
					if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
					{
						return -2147024809;
					}
				}
				return hie(pContext, itemsIDs, props, res);
			}
		}
		return hai(pContext, itemsIDs, props, res);
	}

	/// <summary>
	/// Serves only mode 0, Tree and Mixed; Search and Favorites return E_INVALIDARG, as unknown
	/// modes do.
	/// </summary>
	internal unsafe static int hdg(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* browseId, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pContext));
		if ((int)type == 0)
		{
			return haj(pContext, browseId, res);
		}
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
			{
				return -2147024809;
			}
			return hpk(pContext, browseId, res);
		}
		return hqr(pContext, browseId, res);
	}

	/// <summary>
	/// Needs a non-null context and an internalName for which irz is false. After that, only mode 0
	/// and Mixed reach ham, and every other mode gets E_INVALIDARG.
	/// </summary>
	internal unsafe static int hdi(JALRANIX_CMAPI.CContext* pContext, ATL.au* internalName, JALRANIX_CMAPI.CBrowseId* res)
	{
		if (pContext != null && !irz((ATL.AtlStringHolder*)internalName))
		{
			JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pContext));
			if ((int)type != 0 && type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
			{
				return -2147024809;
			}
			return ham(pContext, internalName, res);
		}
		return -2147024809;
	}

	/// <summary>
	/// Makes the same input checks as hdi, then mode 0 uses hao and Tree uses hri; any other mode
	/// is refused.
	/// </summary>
	internal unsafe static int hdj(JALRANIX_CMAPI.CContext* pContext, ATL.au* internalName, JALRANIX_CMAPI.CBrowseId* res)
	{
		if (pContext != null && !irz((ATL.AtlStringHolder*)internalName))
		{
			JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pContext));
			if ((int)type != 0)
			{
				if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
				{
					return -2147024809;
				}
				return hri(pContext, internalName, res);
			}
			return hao(pContext, internalName, res);
		}
		return -2147024809;
	}

	/// <summary>
	/// Accepts only mode 0 and passes both the name and browseId on to hap.
	/// </summary>
	internal unsafe static int hdk(JALRANIX_CMAPI.CContext* pContext, ATL.au* internalName, JALRANIX_CMAPI.CBrowseId* browseId, JALRANIX_CMAPI.CBrowseId* res)
	{
		if (pContext != null && !irz((ATL.AtlStringHolder*)internalName))
		{
			if ((int)gwd(hfg(pContext)) != 0)
			{
				return -2147024809;
			}
			return hap(pContext, internalName, browseId, res);
		}
		return -2147024809;
	}

	/// <summary>
	/// Serves mode 0 only; hds, hdw, hdx and hed gate their handlers (hau, has, hat, hav) in the
	/// same way.
	/// </summary>
	internal unsafe static int hdn(JALRANIX_CMAPI.CContext* pContext, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if ((int)gwd(hfg(pContext)) != 0)
		{
			return -2147024809;
		}
		return hal(pContext, res);
	}

	/// <summary>
	/// Serves Tree only; hdt, hdu and RenameSavedSearch apply the same gate before calling hqw, hqx
	/// and hqy.
	/// </summary>
	internal unsafe static int hdo(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CSearchQueryData* pQuery, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if (gwd(hfg(pContext)) != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			return -2147024809;
		}
		return hqt(pContext, pQuery, res);
	}

	internal unsafe static int hdp(JALRANIX_CMAPI.CContext* pContext, ATL.au* catParam, std.eq* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		// The hfg result is discarded here, so hfq runs whatever the mode is and no mode check
		// applies.
		hfg(pContext);
		return hfq(pContext, catParam, res);
	}

	/// <summary>
	/// Serves Mixed only and forwards the item id to hpm, which works on the history data.
	/// </summary>
	internal unsafe static int hdq(JALRANIX_CMAPI.CContext* pContext, char* szItemId)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if (gwd(hfg(pContext)) != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Mixed)
		{
			return -2147024809;
		}
		return hpm(pContext, szItemId);
	}

	internal unsafe static JALRANIX_CMAPI.BrowsingStructureType GetBrowsingStructureType(JALRANIX_CMAPI.CContext* pContext)
	{
		// A null context reports Search instead of an error code.
		if (pContext == null)
		{
			return JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search;
		}
		return gwd(hfg(pContext));
	}

	internal unsafe static int hds(JALRANIX_CMAPI.CContext* pContext, std.vf* brIds, std.eq* props, std.uq* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if ((int)gwd(hfg(pContext)) != 0)
		{
			return -2147024809;
		}
		return hau(pContext, brIds, props, res);
	}

	internal unsafe static int hdt(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CUserSearchData* search)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if (gwd(hfg(pContext)) != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			return -2147024809;
		}
		return hqw(pContext, search);
	}

	internal unsafe static int hdu(JALRANIX_CMAPI.CContext* pContext, char* strSearchId)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if (gwd(hfg(pContext)) != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			return -2147024809;
		}
		return hqx(pContext, strSearchId);
	}

	internal unsafe static int RenameSavedSearch(JALRANIX_CMAPI.CContext* pContext, char* strSearchId, char* newName)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		if (gwd(hfg(pContext)) != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Tree)
		{
			return -2147024809;
		}
		return hqy(pContext, strSearchId, newName);
	}

	internal unsafe static int hdw(JALRANIX_CMAPI.CContext* pCtx, JALRANIX_CMAPI.CBrowseId* brId, std.vf* res, [MarshalAs(UnmanagedType.U1)] bool bAllCategoryParameters)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		if ((int)gwd(hfg(pCtx)) != 0)
		{
			return -2147024809;
		}
		return has(pCtx, brId, res, bAllCategoryParameters);
	}

	internal unsafe static int hdx(JALRANIX_CMAPI.CContext* pCtx, JALRANIX_CMAPI.CBrowseId* brId, std.vf* res)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		if ((int)gwd(hfg(pCtx)) != 0)
		{
			return -2147024809;
		}
		return hat(pCtx, brId, res);
	}

	/// <summary>
	/// Answers false for a null context or for any mode other than Favorites and Search. For those
	/// two modes it asks hil whether the favorites file is read-only.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hea(JALRANIX_CMAPI.CContext* pCtx)
	{
		if (pCtx == null)
		{
			return false;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pCtx));
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
			{
				return false;
			}
		}
		return hil(pCtx);
	}

	/// <summary>
	/// Tests only pCtx for null; pActiveCtx is passed to hin as given.
	/// </summary>
	internal unsafe static int hec(JALRANIX_CMAPI.CContext* pActiveCtx, JALRANIX_CMAPI.CContext* pCtx, std.vf* brIds)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		return hin(pActiveCtx, pCtx, brIds);
	}

	internal unsafe static int hed(JALRANIX_CMAPI.CContext* pCtx, JALRANIX_CMAPI.CBrowseId* familyBrId, JALRANIX_CMAPI.ECategoryTreeType treeType, ATL.au* res)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		if ((int)gwd(hfg(pCtx)) != 0)
		{
			return -2147024809;
		}
		return hav(pCtx, familyBrId, treeType, res);
	}

	/// <summary>
	/// Serves only Favorites and Search; hif then copies the favorites string into strvalue.
	/// </summary>
	internal unsafe static int hee(JALRANIX_CMAPI.CContext* pCtx, ATL.au* strvalue)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pCtx));
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
			{
				return -2147024809;
			}
		}
		return hif(pCtx, strvalue);
	}

	/// <summary>
	/// Uses the same Favorites/Search gate as hee, then hih forwards the favorites data to hiu.
	/// </summary>
	internal unsafe static int heg(JALRANIX_CMAPI.CContext* pCtx)
	{
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pCtx));
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
			{
				return -2147024809;
			}
		}
		return hih(pCtx);
	}

	/// <summary>
	/// Uses the same gate as heg; hig stores the result of hiv into *bRetValue and returns 0.
	/// </summary>
	internal unsafe static int heh(JALRANIX_CMAPI.CContext* pCtx, bool* bRetValue)
	{
		JALRANIX_CMAPI.BrowsingStructureType type = gwd(hfg(pCtx));
		if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Favorites)
		{
			if (type != JALRANIX_CMAPI.BrowsingStructureType.EBrowsingStructureType_Search)
			{
				return -2147024809;
			}
		}
		return hig(pCtx, bRetValue);
	}

	internal unsafe static void hek(std.xg* l)
	{
		hes((std.xh*)l);
	}

	/// <summary>
	/// Returns the character that heo reads from the object hei gives, when hep accepts that
	/// object, and otherwise falls back to GetLocaleListSeparator. hei is called twice, once for
	/// the test and once for the read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U2)]
	internal unsafe static char GetListSeparator()
	{
		if (hep(hei()))
		{
			return heo((std.xh*)hei());
		}
		return GetLocaleListSeparator();
	}

	internal unsafe static void hen(std.xh* l)
	{
		hes(l);
	}

	internal unsafe static std.xt* hgg(std.xt* l, CBrowseIdBaseImpl** _Parg, std._Container_base0* _Pvector)
	{
		*(nint*)(l) = (nint)_Parg;
		return l;
	}

	internal unsafe static std.xu* hgh(std.xu* l, JALRANIX_CMAPI.ReturnValue* _Parg, std._Container_base0* _Pvector)
	{
		*(nint*)(l) = (nint)_Parg;
		return l;
	}

	internal unsafe static std.yf* hgj(std.yf* l, std.NativeBlock48Bytes11* _Pnode, std.xz* _Plist)
	{
		*(nint*)(l) = (nint)_Pnode;
		return l;
	}

	internal unsafe static void hgs(std.yc* _Al, std.NativeBlock48Bytes11* _Ptr)
	{
		edp((void*)_Ptr, 48);
	}

	internal unsafe static void hgx(std.yl* l)
	{
		hhm((std.yr*)l);
	}

	internal unsafe static void hgz(std.NativeBlock16Bytes27* l)
	{
		hhp((std.yo*)l);
	}

	internal unsafe static void hhb(std.xq* l)
	{
		*(nint*)(l) = (nint)hhl((std.yc*)l);
	}

	internal unsafe static ulong hhf(std.xo* l)
	{
		return 768614336404564650UL;
	}

	internal unsafe static void hhg(std.NativeBlock16Bytes60* l)
	{
		hhp((std.yo*)l);
	}

	internal unsafe static void hhh(std.NativeBlock16Bytes52* l)
	{
		hho((std.yn*)l);
	}

	internal unsafe static void hhi(std.NativeBlock48Bytes11** _Obj, std.NativeBlock48Bytes11** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void hhj(std.NativeBlock48Bytes09** _Obj, std.NativeBlock48Bytes09** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void hhk(std.yd** _Obj, std.yd** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static ulong hhs(std.xq* l)
	{
		return 384307168202282325UL;
	}

	internal unsafe static ulong hhv(std.wl* l)
	{
		return 384307168202282325UL;
	}

	internal unsafe static void hhx(std.NativeBlock48Bytes11** _Obj, std.NativeBlock48Bytes11** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	/// <summary>
	/// The placement form of delete has an empty body, so releasing placement-constructed storage
	/// through it does nothing.
	/// </summary>
	internal unsafe static void delete(void* memory, void* placement, f.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Calls hbe on res before hiz fills it from the favorites data that gwh obtains through the
	/// context's impl.
	/// </summary>
	internal unsafe static int hia(JALRANIX_CMAPI.CContext* pContext, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		hbe(res);
		return hiz(gwh(hfg(pContext)), pContext, res);
	}

	/// <summary>
	/// Unlike hia and hic, this does not call hbe on res before handing it to hja.
	/// </summary>
	internal unsafe static int hib(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* folderBrowseId, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		return hja(gwh(hfg(pContext)), pContext, folderBrowseId, res);
	}

	internal unsafe static int hic(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* folderBrowseId, std.vf* res)
	{
		hbe(res);
		return hje(gwh(hfg(pContext)), pContext, folderBrowseId, res);
	}

	/// <summary>
	/// Calls gua on res first, then hjb fills it with the properties of each folder id; hie follows
	/// the same order with hjc.
	/// </summary>
	internal unsafe static int hid(JALRANIX_CMAPI.CContext* pContext, std.vf* foldersBrowseIds, std.eq* props, std.uq* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		gua(res);
		return hjb(gwh(hfg(pContext)), pContext, foldersBrowseIds, props, res);
	}

	internal unsafe static int hie(JALRANIX_CMAPI.CContext* pContext, std.vf* itemsIDs, std.eq* props, std.uq* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		gua(res);
		return hjc(gwh(hfg(pContext)), pContext, itemsIDs, props, res);
	}

	/// <summary>
	/// Returns 0 whenever the context is non-null; irl receives strValue and the value that hkq
	/// reads from the favorites data.
	/// </summary>
	internal unsafe static int hif(JALRANIX_CMAPI.CContext* pCtx, ATL.au* strValue)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		CFavoritesData* data = gwh(hfg(pCtx));
		irl(strValue, hkq(data));
		return 0;
	}

	internal unsafe static int hig(JALRANIX_CMAPI.CContext* pCtx, bool* bRetValue)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		CFavoritesData* data = gwh(hfg(pCtx));
		*bRetValue = hiv(data);
		return 0;
	}

	internal unsafe static int hih(JALRANIX_CMAPI.CContext* pCtx)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		return hiu(gwh(hfg(pCtx)));
	}

	internal unsafe static int hii(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* folderBrowseId, JALRANIX_CMAPI.CBrowseId* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		return hjt(gwh(hfg(pContext)), pContext, folderBrowseId, res);
	}

	/// <summary>
	/// Passes the favorite-operation kind and the refresh-flag pointer through to hjj unchanged.
	/// </summary>
	internal unsafe static int hij(JALRANIX_CMAPI.CContext* pContext, std.vf* brIds, ATL.au* strItems, JALRANIX_CMAPI.EFavoriteOperation eFavOpt, bool* bNeedRefresh)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		return hjj(gwh(hfg(pContext)), pContext, brIds, strItems, eFavOpt, bNeedRefresh);
	}

	/// <summary>
	/// The non-short-circuit &amp; tests both context pointers, and either being null gives
	/// E_INVALIDARG. Only the target's favorites data is looked up; the source context goes to hji
	/// as it is.
	/// </summary>
	internal unsafe static int hik(JALRANIX_CMAPI.CContext* pTargetContext, JALRANIX_CMAPI.CContext* pSourceContext, std.vf* brIds, ATL.au* strItems, bool* bNeedRefresh)
	{
		if (!(pTargetContext != null & pSourceContext != null))
		{
			return -2147024809;
		}
		CFavoritesData* pTargetFavoritesData = gwh(hfg(pTargetContext));
		return hji(pTargetFavoritesData, pTargetContext, pSourceContext, brIds, strItems, bNeedRefresh);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool hil(JALRANIX_CMAPI.CContext* pContext)
	{
		if (pContext == null)
		{
			return false;
		}
		return IsFavoritesFileReadOnly(gwh(hfg(pContext)));
	}

	internal unsafe static int him(JALRANIX_CMAPI.CContext* pCtx, ATL.au* strItem)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		return hjh(gwh(hfg(pCtx)), strItem);
	}

	internal unsafe static int hin(JALRANIX_CMAPI.CContext* pActiveCtx, JALRANIX_CMAPI.CContext* pContext, std.vf* brIds)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		return hkl(gwh(hfg(pContext)), pActiveCtx, pContext, brIds);
	}

	internal unsafe static int hip(JALRANIX_CMAPI.CContext* pCtx, JALRANIX_CMAPI.CBrowseId* brId, ATL.au* res)
	{
		if (pCtx == null)
		{
			return -2147024809;
		}
		CFavoritesData* data = gwh(hfg(pCtx));
		return hkm(data, brId, res);
	}

	internal unsafe static CFavoritesData* CreateFavoritesData(ATL.au* strStoragePath)
	{
		CFavoritesData* result;
		CFavoritesData* obj = (CFavoritesData*)@new(224);
		bool resultOfConstructor = false;
		try
		{
			if (obj != null)
			{
				result = gvo(obj);
			}
			else
			{
				result = null;
			}
			resultOfConstructor = true;
		}
		finally
		{
			if (!resultOfConstructor)
			{
				delete((void*)obj);
			}
		}
		// The storage path is set before hiw runs, so hiw sees the resolved favorites folder. The
		// status returned by SetFavoritesStoragePath is not examined here.
		SetFavoritesStoragePath(result, strStoragePath);
		hiw(result);
		return result;
	}

	/// <summary>
	/// Requires strStoragePath to name an existing directory. If GetFileAttributesW fails
	/// (uint.MaxValue) or the FILE_ATTRIBUTE_DIRECTORY bit (0x10) is clear, it returns E_INVALIDARG
	/// and the stored path is left unchanged. On success, the string at the start of the favorites
	/// object becomes the folder path with dki appended.
	/// </summary>
	internal unsafe static int SetFavoritesStoragePath(CFavoritesData* l, ATL.au* strStoragePath)
	{
		uint attrs = GetFileAttributesW(irk((ATL.AtlStringHolder*)strStoragePath));
		if (attrs == uint.MaxValue)
		{
			return -2147024809;
		}
		if ((attrs & 0x10) == 0)
		{
			return -2147024809;
		}
		// ist returns a 520-character buffer over the string held at the start of l; wcscpy_s is
		// given the same 520 limit, and iss(-1) is called only after PathAppendW has written into
		// the buffer.
		char* fullPath = ist((ATL.AtlStringHolder*)l, 520);
		wcscpy_s(fullPath, 520UL, irk((ATL.AtlStringHolder*)strStoragePath));
		PathAppendW(fullPath, dki);
		iss((ATL.AtlStringHolder*)l, -1);
		return 0;
	}

	/// <summary>
	/// Reads the attributes of the path stored at the start of the object. A failed query returns
	/// false; otherwise the FILE_ATTRIBUTE_READONLY bit (0x1) decides, so attributes 0x21 give true
	/// and 0x20 give false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsFavoritesFileReadOnly(CFavoritesData* l)
	{
		bool bRetVal = false;
		uint attrs = GetFileAttributesW(irk((ATL.AtlStringHolder*)l));
		if (attrs != uint.MaxValue)
		{
			bRetVal = ((byte)attrs & 0x1) != 0;
		}
		return bRetVal;
	}

	internal unsafe static void hjn(std.zg* l)
	{
		hli((std.zn*)l);
	}

	internal unsafe static void hlf(std.zk* l)
	{
		hmf(l);
	}

	/// <summary>
	/// Treats the first word of l as a node address and returns the address 32 bytes past it; hlj,
	/// hrm, hrp and hru do the same with other result types.
	/// </summary>
	internal unsafe static std.zm* hlg(std.zl* l)
	{
		return (std.zm*)(*(nint*)(l) + 32);
	}

	/// <summary>
	/// Stores the node that hlz finds for _Keyval in m's first word and returns m; hlk and hrn do
	/// the same with hma and hse, and hrv does so with hsf.
	/// </summary>
	internal unsafe static std.zl* hlh(std.zn* l, std.zl* m, ATL.au* _Keyval)
	{
		*(nint*)(m) = (nint)hlz(l, _Keyval);
		return m;
	}

	internal unsafe static std.wa* hlj(std.NativeBlock8Bytes07* l)
	{
		return (std.wa*)(*(nint*)(l) + 32);
	}

	internal unsafe static std.NativeBlock8Bytes07* hlk(std.uz* l, std.NativeBlock8Bytes07* m, ATL.au* _Keyval)
	{
		*(nint*)(m) = (nint)hma(l, _Keyval);
		return m;
	}

	/// <summary>
	/// Copies the first word of l into m and returns m.
	/// </summary>
	internal unsafe static std.NativeBlock8Bytes07* hll(std.uz* l, std.NativeBlock8Bytes07* m)
	{
		*(nint*)(m) = *(nint*)(l);
		return m;
	}

	internal unsafe static std.yz* hmh(std.yz* l, CFavoritesData.Modifier* _Parg, std._Container_base0* _Pvector)
	{
		*(nint*)(l) = (nint)_Parg;
		return l;
	}

	internal unsafe static std.NativeBlock8Bytes35* hmi(std.NativeBlock8Bytes35* l, std.NativeBlock64Bytes04* _Pnode, std.vg* _Plist)
	{
		*(nint*)(l) = (nint)_Pnode;
		return l;
	}

	internal unsafe static void hmy(std.zr* _Al, std.NativeBlock56Bytes02* _Ptr)
	{
		edp((void*)_Ptr, 56);
	}

	internal unsafe static void hng(std.zo** _Obj, std.zo** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void hnh(std.zv* _Al, std.zo* _Ptr)
	{
		edp((void*)_Ptr, 32);
	}

	internal unsafe static ulong hnm(std.zk* l)
	{
		return 576460752303423487UL;
	}

	internal unsafe static void hnn(std.zn* l)
	{
		*(nint*)(l) = (nint)hod((std.zr*)l);
	}

	internal unsafe static void hnt(std.uz* l)
	{
		*(nint*)(l) = (nint)gyd((std.vi*)l);
	}

	internal unsafe static void hoc(std.zo** _Obj, std.zo** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void hoq(std.NativeBlock16Bytes58* l)
	{
		gzg((std.wc*)l);
	}

	internal unsafe static void hor(std.NativeBlock16Bytes44* l)
	{
		how((std.aac*)l);
	}

	internal unsafe static void hos(std.NativeBlock56Bytes02** _Obj, std.NativeBlock56Bytes02** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void hov(std.NativeBlock56Bytes02** _Obj, std.NativeBlock56Bytes02** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static ulong hoz(std.zn* l)
	{
		return 329406144173384850UL;
	}

	internal unsafe static ulong hpb(std.uz* l)
	{
		return 288230376151711743UL;
	}

	/// <summary>
	/// The equality check returns at once when l and _Right are the same object, so eah never runs
	/// on l while fmj would still read it as _Right.
	/// </summary>
	internal unsafe static std.bc* khc(std.bc* l, std.bc* _Right)
	{
		if (l == _Right)
		{
			return l;
		}
		eah(l);
		fmj(l, _Right);
		return l;
	}

	/// <summary>
	/// After hbe(res) it returns 0 and does no further work on res, for any folder id.
	/// </summary>
	internal unsafe static int hph(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CBrowseId* folderBrowseId, std.vf* res)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		hbe(res);
		return 0;
	}

	/// <summary>
	/// Fails with E_INVALIDARG when gwe finds no history data; otherwise evx works on the item id.
	/// </summary>
	internal unsafe static int hpm(JALRANIX_CMAPI.CContext* pContext, char* szItemId)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		CHistoryData* history = gwe(hfg(pContext));
		if (history == null)
		{
			return -2147024809;
		}
		return evx(history, szItemId);
	}

	/// <summary>
	/// Forwards unchanged to haw with no null check or mode gate; hrh is identical.
	/// </summary>
	internal unsafe static int hpo(JALRANIX_CMAPI.CContext* pCtx, ATL.au* libraryName, ATL.au* familyID, JALRANIX_CMAPI.DerivedFamilyLinkNames* dfln)
	{
		return haw(pCtx, libraryName, familyID, dfln);
	}

	internal unsafe static void hqq(std.aal* l)
	{
		hrs((std.aav*)l);
	}

	internal unsafe static void hqu(std.aam* l)
	{
		hro((std.aar*)l);
	}

	/// <summary>
	/// Fails with E_INVALIDARG when gwg gives no saved-search data; otherwise it calls hyp with
	/// false as the third argument.
	/// </summary>
	internal unsafe static int hqw(JALRANIX_CMAPI.CContext* pContext, JALRANIX_CMAPI.CUserSearchData* search)
	{
		if (pContext == null)
		{
			return -2147024809;
		}
		CSavedSearchesData* pData = gwg(hfg(pContext));
		if (pData == null)
		{
			return -2147024809;
		}
		return hyp(pData, search, false);
	}

	internal unsafe static void hra(std.aan* l)
	{
		irm((ATL.au*)l);
	}

	internal unsafe static void hrb(std.aao* l)
	{
		irm((ATL.au*)l);
	}

	internal unsafe static int hrh(JALRANIX_CMAPI.CContext* pCtx, ATL.au* libraryName, ATL.au* familyID, JALRANIX_CMAPI.DerivedFamilyLinkNames* dfln)
	{
		return haw(pCtx, libraryName, familyID, dfln);
	}

	internal unsafe static std.aan* hrm(std.aba* l)
	{
		return (std.aan*)(*(nint*)(l) + 32);
	}

	internal unsafe static std.aba* hrn(std.aar* l, std.aba* m, ATL.au* _Keyval)
	{
		*(nint*)(m) = (nint)hse(l, _Keyval);
		return m;
	}

	internal unsafe static std.aaq* hrp(std.NativeBlock8Bytes06* l)
	{
		return (std.aaq*)(*(nint*)(l) + 32);
	}

	internal unsafe static std.NativeBlock8Bytes06* hrq(std.aav* l, std.NativeBlock8Bytes06* m)
	{
		*(nint*)(m) = *(nint*)(l);
		return m;
	}

	internal unsafe static std.aao* hru(std.NativeBlock8Bytes08* l)
	{
		return (std.aao*)(*(nint*)(l) + 32);
	}

	internal unsafe static std.NativeBlock8Bytes08* hrv(std.aat* l, std.NativeBlock8Bytes08* m, ATL.au* _Keyval)
	{
		*(nint*)(m) = (nint)hsf(l, _Keyval);
		return m;
	}

	internal unsafe static void hry(std.xo* l)
	{
		hsp(l);
	}

	internal unsafe static void hrz(std.xn* l)
	{
		hsq(l);
	}

	internal unsafe static std.aax* hsi(std.aax* l, std.ax** _Parg, std._Container_base0* _Pvector)
	{
		*(nint*)(l) = (nint)_Parg;
		return l;
	}

	internal unsafe static std.abx* hsj(std.abx* l, std.yd* _Pnode, std.abp* _Plist)
	{
		*(nint*)(l) = (nint)_Pnode;
		return l;
	}

	/// <summary>
	/// Reads the node pointer from the first word of l and hands it first to htl, then to htm,
	/// which passes the same 24-byte block to edp. This order keeps the edp call last, after htl
	/// has worked on the node.
	/// </summary>
	internal unsafe static void hsp(std.xo* l)
	{
		htl((std.ym*)l, (std.yd*)*(nint*)(l));
		htm((std.ym*)l, (std.yd*)*(nint*)(l));
	}

	internal unsafe static void htb(std.abt* _Al, std.NativeBlock48Bytes04* _Ptr)
	{
		edp((void*)_Ptr, 48);
	}

	internal unsafe static void htd(std.abu* _Al, std.NativeBlock64Bytes03* _Ptr)
	{
		edp((void*)_Ptr, 64);
	}

	internal unsafe static void htf(std.abv* _Al, std.NativeBlock48Bytes10* _Ptr)
	{
		edp((void*)_Ptr, 48);
	}

	internal unsafe static void htk(std.yd** _Obj, std.yd** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void htm(std.ym* _Al, std.yd* _Ptr)
	{
		edp((void*)_Ptr, 24);
	}

	internal unsafe static void hts(std.aar* l)
	{
		*(nint*)(l) = (nint)huq((std.abt*)l);
	}

	internal unsafe static void htw(std.aav* l)
	{
		*(nint*)(l) = (nint)hur((std.abu*)l);
	}

	internal unsafe static void hua(std.aat* l)
	{
		*(nint*)(l) = (nint)hus((std.abv*)l);
	}

	internal unsafe static void huc(std.NativeBlock16Bytes42* l)
	{
		huv((std.acl*)l);
	}

	internal unsafe static void hud(std.NativeBlock16Bytes59* l)
	{
		huu((std.ack*)l);
	}

	internal unsafe static void hue(std.NativeBlock16Bytes57* l)
	{
		hut((std.acj*)l);
	}

	internal unsafe static void huf(std.NativeBlock48Bytes04** _Obj, std.NativeBlock48Bytes04** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void hug(std.NativeBlock48Bytes10** _Obj, std.NativeBlock48Bytes10** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void huh(std.NativeBlock64Bytes03** _Obj, std.NativeBlock64Bytes03** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static void huk(std.ax** _Obj, std.ax** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	/// <summary>
	/// Reads the count with a pointer-sized load and calls edl when the count exceeds the fixed
	/// bound, then asks AllocateRawBytes for eight bytes per pointer. For example, a count of 5
	/// requests 40 bytes. huo does the same for CBrowseIdBaseImpl pointers.
	/// </summary>
	internal unsafe static std.ax** hul(std.ach* _Al, ulong* _Count)
	{
		ulong _Size = (ulong)*(nint*)(_Count);
		if (_Size > 2305843009213693951)
		{
			edl();
		}
		return (std.ax**)AllocateRawBytes(_Size * 8);
	}

	internal unsafe static void hun(CBrowseIdBaseImpl** _Obj, CBrowseIdBaseImpl** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}

	internal unsafe static CBrowseIdBaseImpl** huo(std.aci* _Al, ulong* _Count)
	{
		ulong _Size = (ulong)*(nint*)(_Count);
		if (_Size > 2305843009213693951)
		{
			edl();
		}
		return (CBrowseIdBaseImpl**)AllocateRawBytes(_Size * 8);
	}

	internal unsafe static ulong huz(std.aar* l)
	{
		return 384307168202282325UL;
	}

	internal unsafe static ulong hvd(std.aav* l)
	{
		return 288230376151711743UL;
	}

	internal unsafe static ulong hvg(std.aat* l)
	{
		return 384307168202282325UL;
	}

	internal unsafe static ulong hvk(std.aap* l)
	{
		return 2305843009213693951UL;
	}

	internal unsafe static ulong hvo(std.xn* l)
	{
		return 2305843009213693951UL;
	}

	internal unsafe static void hvv(std.NativeBlock48Bytes04** _Obj, std.NativeBlock48Bytes04** l)
	{
		*(nint*)(_Obj) = *(nint*)(l);
	}
}
