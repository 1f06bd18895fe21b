/*
 * Moves ranking requests and results between managed structs and unmanaged memory for the native
 * plugin calls, and runs a per-frame update that gathers transport, sync and clone data. Each
 * async wrapper copies its managed arguments into blocks from Util_UnmanagedManager.AllocHGlobal,
 * takes a fresh id from PublishAsyncId, calls the matching *Int entry point, and frees its
 * temporary blocks before returning that call's bool. The Exchange methods go the other way: they
 * read native structs at a pointer and deep-copy nested byte arrays, rank entries and times into
 * managed structs. UpdateNexPiaPlugin returns early when the plugin update fails; otherwise it
 * adds a received transport packet, per-station sync buffers and each pending clone element to the
 * caller's ref arguments. The clone methods stage elements with a Set call first, and only then
 * issue the async id and commit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

public partial class WiiUNexPlugin : MonoBehaviour
{
    //---------------------------------------------------------------------
    #region プラグイン内部で使っているメソッド

    //---------------------------------------------------------------------
    #region プラグインと受け渡しをするデータタイプの定義

    private static IntPtr ConvertBoolArrayIntoCBoolArray(bool[] src, int count)
    {
        // With count of zero or less, no memory is allocated and IntPtr.Zero is returned, so the
        // receiving side must accept a null pointer for an empty array. The same rule holds for
        // the other Convert helpers below.
        if (count > 0)
        {
            // One byte per element, with true written as 1 and false as 0. For example, {true,
            // false, true} becomes the bytes 01 00 01. The returned block belongs to the caller,
            // who releases it through Util_UnmanagedManager.FreeHGlobal.
            IntPtr ret = Util_UnmanagedManager.AllocHGlobal(count, true);
            // p is a separate cursor so that ret still points at the start of the block when it is
            // returned.
            IntPtr p = new IntPtr(ret.ToInt64());
            for (int i = 0; i < count; i++)
            {
                Marshal.WriteByte(p, (byte)(src[i] ? 1 : 0));
                p = new IntPtr(p.ToInt64() + 1);
            }
            return ret;
        }
        else
            return IntPtr.Zero;
    }

    private static IntPtr ConvertIntArrayIntoCIntArray(int[] src, int count)
    {
        if (count > 0)
        {
            // Four bytes per int: count 3 gives a 12-byte block with elements at offsets 0, 4 and
            // 8. src must hold at least count elements, or the indexing below throws.
            IntPtr ret = Util_UnmanagedManager.AllocHGlobal(4*count, true);
            IntPtr p = new IntPtr(ret.ToInt64());
            for (int i = 0; i < count; i++)
            {
                // StructureToPtr boxes the int and writes its four bytes at the cursor, which then
                // advances by exactly that width.
                Marshal.StructureToPtr(src[i], p, false);
                p = new IntPtr(p.ToInt64() + 4);
            }
            return ret;
        }
        else
            return IntPtr.Zero;
    }
    private static IntPtr ConvertUintArrayIntoCUintArray(uint[] src, int count)
    {
        if (count > 0)
        {
            // Same 4-byte layout as the int version. Ranking_GetCachedTopXRankingsAsync uses it to
            // build its category list, so three categories become 12 bytes.
            IntPtr ret = Util_UnmanagedManager.AllocHGlobal(4 * count, true);
            IntPtr p = new IntPtr(ret.ToInt64());
            for (int i = 0; i < count; i++)
            {
                Marshal.StructureToPtr(src[i], p, false);
                p = new IntPtr(p.ToInt64() + 4);
            }
            return ret;
        }
        else
            return IntPtr.Zero;
    }
    private static IntPtr ConvertUshortArrayIntoCUshortArray(ushort[] src, int count)
    {
        if (count > 0)
        {
            // Two bytes per element: count 5 gives a 10-byte block with the cursor stepping 0, 2,
            // 4, 6, 8.
            IntPtr ret = Util_UnmanagedManager.AllocHGlobal(2 * count, true);
            IntPtr p = new IntPtr(ret.ToInt64());
            for (int i = 0; i < count; i++)
            {
                Marshal.StructureToPtr(src[i], p, false);
                p = new IntPtr(p.ToInt64() + 2);
            }
            return ret;
        }
        else
            return IntPtr.Zero;
    }
    private static IntPtr ConvertUlongArrayIntoCUlongArray(ulong[] src, int count)
    {
        if (count > 0)
        {
            // Eight bytes per element: count 2 gives 16 bytes with elements at offsets 0 and 8.
            IntPtr ret = Util_UnmanagedManager.AllocHGlobal(8 * count, true);
            IntPtr p = new IntPtr(ret.ToInt64());
            for (int i = 0; i < count; i++)
            {
                Marshal.StructureToPtr(src[i], p, false);
                p = new IntPtr(p.ToInt64() + 8);
            }
            return ret;
        }
        else
            return IntPtr.Zero;
    }

    /// <summary>
    /// Reads the native common-data struct at pSrc and copies size bytes from its pData into a new
    /// managed array. When size is not positive, pDst.size is forced to 0 and pDst.data is left
    /// untouched.
    /// </summary>
    public static void Ranking_ExchangeCommonData(ref WUNP_RANKINGCOMMON pDst, IntPtr pSrc)
    {
        WUNP_RANKINGCOMMON_INT commonData_int = (WUNP_RANKINGCOMMON_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_RANKINGCOMMON_INT));
        pDst.size = commonData_int.size;
        if (pDst.size > 0)
        {
            pDst.data = new byte[(int)commonData_int.size];
            // The copy length is the native size, so pData must point at that many readable bytes.
            // For example, size 16 copies 16 bytes into a 16-element array.
            Marshal.Copy(commonData_int.pData, pDst.data, 0, commonData_int.size * 1);
        }
        else
            pDst.size = 0;
    }


    /// <summary>
    /// Wraps the managed bytes in two unmanaged blocks: a data buffer, and the _INT struct that
    /// holds its size and pointer. Both are freed as soon as the native call returns, so the native
    /// side must finish with them within the call.
    /// </summary>
    public static bool Ranking_UploadCommonDataAsync(ref WUNP_RANKINGCOMMON pCommonData ,ulong nexUniqueId, ref UInt32 asyncId)
    {
        Boolean result;
        WUNP_RANKINGCOMMON_INT commonData = new WUNP_RANKINGCOMMON_INT();

        commonData.size = pCommonData.size;
        commonData.pData = Util_UnmanagedManager.AllocHGlobal(commonData.size, true);
        // pCommonData.data must hold at least size bytes, or Marshal.Copy throws before any async
        // id is issued.
        Marshal.Copy(pCommonData.data, 0, commonData.pData, commonData.size * 1);
        // SizeOf is taken on the instance, so it measures the marshaled struct including its
        // pointer field, not the data it points at.
        int rankingCommonSize = Marshal.SizeOf(commonData);
        IntPtr pCommon = Util_UnmanagedManager.AllocHGlobal(rankingCommonSize, true);
        Marshal.StructureToPtr(commonData, pCommon, false);
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        // asyncId is assigned before the native call, so the caller receives an id even when the
        // call returns false.
        result = Ranking_UploadCommonDataAsyncInt(pCommon, nexUniqueId, asyncId);
        // メモリ解放
        Util_UnmanagedManager.FreeHGlobal(commonData.pData, true);
        Util_UnmanagedManager.FreeHGlobal(pCommon, true);
        return result;
    }

    /// <summary>
    /// Delete and Get of common data pass only scalar ids, so nothing needs to be marshaled or
    /// freed.
    /// </summary>
    public static bool Ranking_DeleteCommonDataAsync(ulong nexUniqueId, ref UInt32 asyncId)
    {
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        return Ranking_DeleteCommonDataAsyncInt(nexUniqueId, asyncId);
    }


    public static bool Ranking_GetCommonDataAsync(ulong nexUniqueId, ref UInt32 asyncId)
    {
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        return Ranking_GetCommonDataAsyncInt(nexUniqueId, asyncId);
    }

    public static bool Ranking_UploadScoreAsync(ref WUNP_RANKINGSCORE pScoreParam, ulong nexUniqueId, ref UInt32 asyncId)
    {
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        // The score struct goes by ref straight to the native entry point, so its managed layout
        // must match the native one.
        return Ranking_UploadScoreAsyncInt(ref pScoreParam, nexUniqueId, asyncId);
    }

    public static bool Ranking_DeleteScoreAsync(ulong nexUniqueId, ref UInt32 asyncId)
    {
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        return Ranking_DeleteScoreAsyncInt(nexUniqueId, asyncId);
    }

    /// <summary>
    /// Deep-copies a native ranking result. It reads the header, then walks rankDataCount entries
    /// stored one after another at pRankData, and follows each entry's own common-data pointer. The
    /// since-time is read last through pSinceTime, which must be valid even when there are no
    /// entries.
    /// </summary>
    public static void Ranking_ExchangeRankingResult(ref WUNP_RANKINGRESULT pDst, IntPtr pSrc)
    {
        WUNP_RANKINGRESULT_INT rankingResult_int = (WUNP_RANKINGRESULT_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_RANKINGRESULT_INT));
        pDst.totalCount = rankingResult_int.totalCount;
        pDst.rankDataCount = rankingResult_int.rankDataCount;
        if (pDst.rankDataCount > 0)
        {
            int sizeOfRankingRankData_int = Marshal.SizeOf(typeof(WUNP_RANKINGRANKDATA_INT));
            WUNP_RANKINGRANKDATA_INT rankData_int = new WUNP_RANKINGRANKDATA_INT();
            WUNP_RANKINGCOMMON_INT commonData_int = new WUNP_RANKINGCOMMON_INT();

            pDst.rankData = new WUNP_RANKINGRANKDATA[pDst.rankDataCount];
            // The loop bound is the native count cast to int, matching the length of the managed
            // array just created.
            for (int datacount = 0; datacount < (int)rankingResult_int.rankDataCount; datacount++)
            {
                // Entry i sits at pRankData plus i times the entry stride. With a 40-byte stride,
                // for example, entry 2 starts 80 bytes in.
                rankData_int = (WUNP_RANKINGRANKDATA_INT)Marshal.PtrToStructure(rankingResult_int.pRankData + (datacount * sizeOfRankingRankData_int), typeof(WUNP_RANKINGRANKDATA_INT));
                pDst.rankData[datacount].principalId = rankData_int.principalId;
                pDst.rankData[datacount].nexUniqueId = rankData_int.nexUniqueId;
                pDst.rankData[datacount].order = rankData_int.order;
                pDst.rankData[datacount].category = rankData_int.category;
                pDst.rankData[datacount].score = rankData_int.score;
                pDst.rankData[datacount].group0 = rankData_int.group0;
                pDst.rankData[datacount].group1 = rankData_int.group1;
                pDst.rankData[datacount].param = rankData_int.param;
                // Every entry must carry a readable pCommonData, because it is dereferenced
                // whether or not that entry has any data.
                commonData_int = (WUNP_RANKINGCOMMON_INT)Marshal.PtrToStructure(rankData_int.pCommonData, typeof(WUNP_RANKINGCOMMON_INT));
                // A fresh common struct per entry means a zero-size entry ends with data still
                // null, not sharing another entry's array.
                pDst.rankData[datacount].commonData = new WUNP_RANKINGCOMMON();
                pDst.rankData[datacount].commonData.size = commonData_int.size;
                if (pDst.rankData[datacount].commonData.size > 0)
                {
                    pDst.rankData[datacount].commonData.data = new byte[(int)pDst.rankData[datacount].commonData.size];
                    Marshal.Copy(commonData_int.pData, pDst.rankData[datacount].commonData.data, 0, commonData_int.size * 1);
                }
            }
        }
        // The date-time struct is copied by value, so the managed result no longer depends on the
        // native block afterwards.
        pDst.sinceTime = (WUNP_DATETIME)Marshal.PtrToStructure(rankingResult_int.pSinceTime, typeof(WUNP_DATETIME));
    }

    /// <summary>
    /// Builds a native-shaped ranking result with count entries, each pointing to its own
    /// MAX_COMMON_DATA_SIZE data buffer, plus a since-time block. The header block is returned
    /// through pDst, in the layout that Ranking_ExchangeRankingResult reads. The blocks are linked
    /// only by pointers inside the structs, so releasing them all needs every nested pointer, not
    /// only pDst.
    /// </summary>
    private static void Ranking_MakeRankingResult(ref IntPtr pDst, Int32 count)
    {
        WUNP_RANKINGRESULT_INT rankingResult_int = new WUNP_RANKINGRESULT_INT();
        WUNP_RANKINGRANKDATA_INT rankingRankData_int = new WUNP_RANKINGRANKDATA_INT();
        WUNP_RANKINGCOMMON_INT rankingCommon_int = new WUNP_RANKINGCOMMON_INT();
        WUNP_DATETIME dateTime = new WUNP_DATETIME();
        int sizeOfcommon = Marshal.SizeOf(typeof(WUNP_RANKINGCOMMON_INT));
        int sizeOfRankingRankData_int = Marshal.SizeOf(typeof(WUNP_RANKINGRANKDATA_INT));
        int sizeofDateTime = Marshal.SizeOf(typeof(WUNP_DATETIME));
        // One contiguous block of count entries; ptr walks it while pRankData keeps the start.
        rankingResult_int.pRankData = Util_UnmanagedManager.AllocHGlobal(sizeOfRankingRankData_int * count, true);
        IntPtr ptr = new IntPtr(rankingResult_int.pRankData.ToInt64());
        for (int i = 0; i < count; i++)
        {
            // The header's totalCount and rankDataCount are never set here, so they keep their
            // default values; only the pointers are filled in.
            rankingCommon_int.size = MAX_COMMON_DATA_SIZE;
            rankingCommon_int.pData = Util_UnmanagedManager.AllocHGlobal(rankingCommon_int.size, true);

            rankingRankData_int.pCommonData = Util_UnmanagedManager.AllocHGlobal(sizeOfcommon, true);

            // rankingRankData_int is reused on every pass. Only pCommonData changes, so each
            // written entry gets its own common block while its other fields stay at their
            // defaults.
            Marshal.StructureToPtr(rankingCommon_int, rankingRankData_int.pCommonData, false);
            Marshal.StructureToPtr(rankingRankData_int, ptr, false);
            ptr = new IntPtr(ptr.ToInt64() + sizeOfRankingRankData_int);
        }
        // The since-time block holds a default WUNP_DATETIME, giving later readers a valid address
        // to dereference.
        rankingResult_int.pSinceTime = Util_UnmanagedManager.AllocHGlobal(sizeofDateTime, true);
        Marshal.StructureToPtr(dateTime, rankingResult_int.pSinceTime, false);
        int sizeOfRankingResult = Marshal.SizeOf(rankingResult_int);

        pDst = Util_UnmanagedManager.AllocHGlobal(sizeOfRankingResult, true);

        Marshal.StructureToPtr(rankingResult_int, pDst, false);
    }

    public static bool Ranking_GetRankingAsync(ref WUNP_RANKINGORDER pOrder, ulong nexUniqueId, UInt32 principalId, ref UInt32 asyncId)
    {
        Boolean result;
        int orderSize = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        // The order struct is copied into a temporary block that lives only for the duration of
        // the native call.
        IntPtr pOrderInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);
        Marshal.StructureToPtr(pOrder, pOrderInt, false);
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        result = Ranking_GetRankingAsyncInt(pOrderInt, nexUniqueId, principalId, asyncId);
        Util_UnmanagedManager.FreeHGlobal(pOrderInt, true);
        return result;
    }

    /// <summary>
    /// Builds a native id list: a count plus a pointer to count 32-bit principal ids. Three
    /// temporary blocks (order, id array, list struct) are created, and all are freed after the
    /// native call.
    /// </summary>
    public static bool Ranking_GetRankingByPIDListAsync(ref WUNP_RANKINGORDER pOrder,ref WUNP_RANKINGPIDLIST pPrincipalIdList,ulong nexUniqueId,ref UInt32 asyncId)
    {
        Boolean result;
        int orderSize = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr pOrderInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);

        Marshal.StructureToPtr(pOrder, pOrderInt, false);

        WUNP_RANKINGPIDLIST_INT pPrincipalIdList_int = new WUNP_RANKINGPIDLIST_INT();

        pPrincipalIdList_int.count = pPrincipalIdList.count;
        // orderSize is reused for three different sizes: the order struct, the id array (4 ×
        // count, so 5 ids give 20 bytes), and the list struct.
        orderSize = Marshal.SizeOf(typeof(UInt32)) * (int)pPrincipalIdList_int.count;
        pPrincipalIdList_int.pPrincipalId = Util_UnmanagedManager.AllocHGlobal(orderSize, true);

        Int32[] data = new Int32[pPrincipalIdList_int.count + 1];
        for (int i = 0; i < pPrincipalIdList_int.count; i++)
        {
            // Each uint is cast to Int32 because Marshal.Copy has an int[] overload but no uint[]
            // one. The bit pattern is unchanged: 0xFFFFFFFF becomes -1 but writes the same four
            // bytes.
            data[i] = (Int32)pPrincipalIdList.principalId[i];
        }
        // Exactly count values are written, filling the block allocated for them.
        Marshal.Copy(data, 0, pPrincipalIdList_int.pPrincipalId, (Int32)pPrincipalIdList_int.count);

        orderSize = Marshal.SizeOf(pPrincipalIdList_int);
        IntPtr pPrincipalIdListInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);

        Marshal.StructureToPtr(pPrincipalIdList_int, pPrincipalIdListInt, false);

        // AsyncIdを発行
        asyncId = PublishAsyncId();
        // The list struct passed here holds the pointer to the id array, so both must stay
        // allocated until this call returns.
        result = Ranking_GetRankingByPIDListAsyncInt(pOrderInt, pPrincipalIdListInt, nexUniqueId, asyncId);

        Util_UnmanagedManager.FreeHGlobal(pPrincipalIdListInt, true);
        Util_UnmanagedManager.FreeHGlobal(pPrincipalIdList_int.pPrincipalId, true);
        Util_UnmanagedManager.FreeHGlobal(pOrderInt, true);
        return result;
    }

    /// <summary>
    /// Same flow as the principal-id variant, but with 64-bit ids. Each element takes 8 bytes, so 3
    /// ids need 24 bytes.
    /// </summary>
    public static bool Ranking_GetRankingByUIDListAsync(ref WUNP_RANKINGORDER pOrder, ref WUNP_RANKINGUIDLIST pNexUniqueIdList, ulong nexUniqueId, ref UInt32 asyncId)
    {
        Boolean result;
        int orderSize = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr pOrderInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);
        Marshal.StructureToPtr(pOrder, pOrderInt, false);

        WUNP_RANKINGUIDLIST_INT pNexUniqueIdList_int = new WUNP_RANKINGUIDLIST_INT();
        pNexUniqueIdList_int.count = pNexUniqueIdList.count;
        orderSize = Marshal.SizeOf(typeof(UInt64)) * (int)pNexUniqueIdList_int.count;
        pNexUniqueIdList_int.pNexUniqueId = Util_UnmanagedManager.AllocHGlobal(orderSize, true);
        Int64[] data = new Int64[pNexUniqueIdList_int.count + 1];
        for (int i = 0; i < pNexUniqueIdList_int.count; i++)
        {
            // ulong ids are cast to Int64 so the long[] overload of Marshal.Copy can write them;
            // the bit patterns are preserved.
            data[i] = (Int64)pNexUniqueIdList.nexUniqueId[i];
        }
        Marshal.Copy(data, 0, pNexUniqueIdList_int.pNexUniqueId, (Int32)pNexUniqueIdList_int.count); 

        orderSize = Marshal.SizeOf(pNexUniqueIdList_int);
        IntPtr pNexUniqueIdListInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);

        Marshal.StructureToPtr(pNexUniqueIdList_int, pNexUniqueIdListInt, false);

        // AsyncIdを発行
        asyncId = PublishAsyncId();
        result = Ranking_GetRankingByUIDListAsyncInt(pOrderInt, pNexUniqueIdListInt, nexUniqueId, asyncId);

        Util_UnmanagedManager.FreeHGlobal(pNexUniqueIdListInt, true);
        Util_UnmanagedManager.FreeHGlobal(pNexUniqueIdList_int.pNexUniqueId, true);
        Util_UnmanagedManager.FreeHGlobal(pOrderInt, true);
        return result;
    }

    /// <summary>
    /// Same marshal, call and free sequence as Ranking_GetRankingAsync, with only the order struct
    /// copied to unmanaged memory.
    /// </summary>
    public static bool Ranking_GetApproxOrderAsync(ref WUNP_RANKINGORDER pOrder,ulong nexUniqueId, UInt32 principalId,ref UInt32 asyncId)
    {
        Boolean result;
        int orderSize = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr pOrderInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);
        Marshal.StructureToPtr(pOrder, pOrderInt, false);
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        result = Ranking_GetApproxOrderAsyncInt(pOrderInt, nexUniqueId, principalId, asyncId); 
        Util_UnmanagedManager.FreeHGlobal(pOrderInt, true);
        return result;
    }

    public static bool Ranking_GetStatsAsync(ref WUNP_RANKINGORDER pOrder,ref UInt32 asyncId)
    {
        Boolean result;
        // Stats need only the order struct; no user or principal id is passed.
        int orderSize = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr pOrderInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);
        Marshal.StructureToPtr(pOrder, pOrderInt, false);
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        result = Ranking_GetStatsAsyncInt(pOrderInt, asyncId);
        Util_UnmanagedManager.FreeHGlobal(pOrderInt, true);
        return result;
    }

    /// <summary>
    /// A null category is passed to native code as IntPtr.Zero. A value is boxed into its own
    /// 4-byte block, so the native side can tell "no category" apart from any category number,
    /// including 0.
    /// </summary>
    public static bool Ranking_ChangeAttributesAsync(ref WUNP_RANKINGCHANGEATTRB pChangeAttrParam, UInt32? category, ulong nexUniqueId, ref UInt32 asyncId)
    {
        Boolean result;

        int orderSize = Marshal.SizeOf(typeof(WUNP_RANKINGCHANGEATTRB));
        IntPtr pChangeAttrParamInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);
        Marshal.StructureToPtr(pChangeAttrParam, pChangeAttrParamInt, false);

        // The pointer starts as Zero so the null-category path needs no allocation and nothing to
        // free.
        IntPtr pCategoryInt = IntPtr.Zero;
        if (category != null)
        {
            orderSize = Marshal.SizeOf(typeof(UInt32));
            pCategoryInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);
            Marshal.StructureToPtr(category, pCategoryInt, false);
        }
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        result = Ranking_ChangeAttributesAsyncInt(pChangeAttrParamInt, pCategoryInt, nexUniqueId, asyncId);
        //category が優先されるので、pCategoryInt を先に破棄する。
        if (category != null)
        {
            Util_UnmanagedManager.FreeHGlobal(pCategoryInt, true);
        }
        Util_UnmanagedManager.FreeHGlobal(pChangeAttrParamInt, true);
        return result;
    }

    public static bool Ranking_ChangeAttributesOfAllCategoriesAsync(ref WUNP_RANKINGCHANGEATTRB pChangeAttrParam,ulong nexUniqueId, ref UInt32 asyncId)
    {
        Boolean result;

        // Same as the category variant, but with no category pointer, so only the attribute struct
        // is marshaled.
        int orderSize = Marshal.SizeOf(typeof(WUNP_RANKINGCHANGEATTRB));
        IntPtr pChangeAttrParamInt = Util_UnmanagedManager.AllocHGlobal(orderSize, true);

        Marshal.StructureToPtr(pChangeAttrParam, pChangeAttrParamInt, false);
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        result = Ranking_ChangeAttributesOfAllCategoriesAsyncInt(pChangeAttrParamInt,nexUniqueId, asyncId);
        Util_UnmanagedManager.FreeHGlobal(pChangeAttrParamInt, true);
        return result;
    }

    /// <summary>
    /// Flattens the cached top-X request into one native struct. The bool becomes 1 or 0, the
    /// categories become a uint array, and the order params become either a single struct or
    /// countRankingOrderParams consecutive structs. Each block is freed after the call.
    /// </summary>
    public static bool Ranking_GetCachedTopXRankingsAsync(ref WUNP_GETCACHEDTOPXRANKINGS pRankings, ref UInt32 asyncId)
    {
        Boolean result;
        int sizeOfRankingOrder;
        IntPtr pRankingOrderParamInt;

        WUNP_GETCACHEDTOPXRANKINGS_INT rankings = new WUNP_GETCACHEDTOPXRANKINGS_INT();
        
        // The flag is stored as an int field. For example, true is written as 1.
        rankings.useOneRankingOrderParam = pRankings.useOneRankingOrderParam ? 1 : 0;
        rankings.countCategories = pRankings.countCategories;
        rankings.countRankingOrderParams = pRankings.countRankingOrderParams;
        WUNP_LOG("rankings.countCategories " + rankings.countCategories);
        WUNP_LOG("rankings.countRankingOrderParams " + rankings.countRankingOrderParams);

        // With countCategories 0, pCategories is IntPtr.Zero and no block is allocated for it.
        rankings.pCategories = ConvertUintArrayIntoCUintArray(pRankings.pCategories, (int)rankings.countCategories);
        // With the flag set, only element 0 of pRankingOrderParams is marshaled, whatever
        // countRankingOrderParams says. The array must still hold at least one element.
        if (pRankings.useOneRankingOrderParam) // use 1 param
        {
            WUNP_LOG("pRankings.useOneRankingOrderParam " + pRankings.useOneRankingOrderParam);
            sizeOfRankingOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
            rankings.pRankingOrderParams = Util_UnmanagedManager.AllocHGlobal(sizeOfRankingOrder, true);

            Marshal.StructureToPtr(pRankings.pRankingOrderParams[0], rankings.pRankingOrderParams, false);
        }
        else // use more than 2 params
        {
            sizeOfRankingOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
            // The same address goes to both variables. The local one becomes a cursor, while
            // rankings.pRankingOrderParams keeps the start for the struct and for freeing. For
            // example, 3 params take 3 strides.
            pRankingOrderParamInt = rankings.pRankingOrderParams = Util_UnmanagedManager.AllocHGlobal(sizeOfRankingOrder * (int)rankings.countRankingOrderParams, true);

            for (int i = 0; i < rankings.countRankingOrderParams; i++)
            {
                Marshal.StructureToPtr(pRankings.pRankingOrderParams[i], pRankingOrderParamInt, false);
                pRankingOrderParamInt = new IntPtr(pRankingOrderParamInt.ToInt64() + sizeOfRankingOrder);
            }
        }

        int sizeOfRankings = Marshal.SizeOf(rankings);
        IntPtr pRankingsInt = Util_UnmanagedManager.AllocHGlobal(sizeOfRankings, true);

        // The struct is written only after both arrays exist, because it carries their pointers
        // into native code.
        Marshal.StructureToPtr(rankings, pRankingsInt, false);
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        result = Ranking_GetCachedTopXRankingsAsyncInt(pRankingsInt, asyncId);
        //メモリ破棄。
        Util_UnmanagedManager.FreeHGlobal(rankings.pCategories, true);
        // The order-param block is freed through the saved start address, not the advanced cursor,
        // which would point past the end.
        Util_UnmanagedManager.FreeHGlobal(rankings.pRankingOrderParams, true);

        Util_UnmanagedManager.FreeHGlobal(pRankingsInt, true);
        return result;
    }

    /// <summary>
    /// Reads the cached-results header and walks countResults entries at a stride of the
    /// cached-result _INT size. For each entry it copies maxLength, dereferences the created and
    /// expired time pointers, and hands the nested result pointer to Ranking_ExchangeRankingResult,
    /// so every nested pointer must be readable. When the count is 0, pDst.pResults is left as it
    /// was.
    /// </summary>
    public static void Ranking_ExchangeRankingCacheResult(ref WUNP_RANKINGCACHEDRESULTS pDst, IntPtr pSrc)
    {
        int sizeRankingCachedResult = Marshal.SizeOf(typeof(WUNP_RANKINGCACHEDRESULT_INT));

        WUNP_RANKINGCACHEDRESULTS_INT results = (WUNP_RANKINGCACHEDRESULTS_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_RANKINGCACHEDRESULTS_INT));

        pDst.countResults = results.countResults;
        if (pDst.countResults > 0)
        {
            WUNP_RANKINGCACHEDRESULT_INT result_int = new WUNP_RANKINGCACHEDRESULT_INT();
            pDst.pResults = new WUNP_RANKINGCACHEDRESULT[pDst.countResults];
            for (int datacount = 0; datacount < (int)pDst.countResults; datacount++)
            {
                // Entry i sits at pResults plus i times the entry size, mirroring the stride walk
                // in Ranking_ExchangeRankingResult.
                result_int = (WUNP_RANKINGCACHEDRESULT_INT)Marshal.PtrToStructure(results.pResults + (datacount * sizeRankingCachedResult), typeof(WUNP_RANKINGCACHEDRESULT_INT));
                pDst.pResults[datacount].maxLength = result_int.maxLength;
                pDst.pResults[datacount].pCreatedTime = (WUNP_DATETIME)Marshal.PtrToStructure(result_int.pCreatedTime, typeof(WUNP_DATETIME));
                pDst.pResults[datacount].pExpiredTime = (WUNP_DATETIME)Marshal.PtrToStructure(result_int.pExpiredTime, typeof(WUNP_DATETIME));
                pDst.pResults[datacount].pRankingResult = new WUNP_RANKINGRESULT();
                Ranking_ExchangeRankingResult(ref pDst.pResults[datacount].pRankingResult, result_int.pRankingResult);
            }
        }
    }
    #endregion // プラグインと受け渡しをするデータタイプの定義


    //=============================================================
    // 定期処理
    //=============================================================
    public static bool UpdateNexPiaPlugin(ref WUNP_ASYNCRESULT_INT pAsyncResult,
        ref WUPP_TRANSPORT_UPDATEDATA_LIST_INT pTransportData,
        ref UInt32 pNetErrCode,
        ref Int32 pReturnCode,
        ref List<List<PIA_SYNC_DATA>> pSyncDataArray,
        ref List<WUPP_CLONE_ELEMENTVALUE> pCloneElementList)
    {
        // The return value comes only from the plugin update step. The sync and clone stages below
        // never change it.
        bool bResult = false;
        // NEX & PIA通信部
        // NEXプラグインの更新
        bResult = UpdateNexPiaPluginInt(ref pAsyncResult, ref pNetErrCode, ref pReturnCode);
        if (!bResult)
        {
            return bResult;
        }

        // 受信データチェック
        bool isRecieve = CheckReceiveData();
        if (isRecieve)
        {
            // 取得する size = 1、バッファそのものをコピーするため
            // remoteId,returnCode は対応した宛先に設定するため、ここでは使用しない
            List<WUPP_TRANSPORT_UPDATEDATA_INT> transportData_int = new List<WUPP_TRANSPORT_UPDATEDATA_INT>();
            WUPP_TRANSPORT_UPDATEDATA_INT transporyData = new WUPP_TRANSPORT_UPDATEDATA_INT();

            // A zeroed managed buffer of PROTOCOL_MESSGAE_PAYLOAD_SIZE_MAX bytes is copied in, so
            // the unmanaged receive buffer starts out all zero.
            byte[] buffer = new byte[PROTOCOL_MESSGAE_PAYLOAD_SIZE_MAX];
            IntPtr pBuffer = Util_UnmanagedManager.AllocHGlobal(buffer.Length, true);
            Marshal.Copy(buffer, 0, pBuffer, buffer.Length);

            // size starts at -1 and is stored exactly as Transport_ReceiveDataInt leaves it.
            Int32 size = -1;
            UInt64 sId = 0;
            Transport_ReceiveDataInt(pBuffer, ref size, ref sId, ref transporyData.netErrCode, ref transporyData.returnCode, ref transporyData.reliable);
            transporyData.size = size;
            transporyData.sId = sId;

            // The receive buffer is not freed here. It stays reachable only through the struct
            // written into pDataList.
            transporyData.pBuffer = pBuffer;

            // count is increased for each packet received in this call, before the list block is
            // built.
            pTransportData.count++;
            transportData_int.Add(transporyData);
            WUNP_LOG("UpdateNexPiaPlugin reliable " + transporyData.reliable);
            if (transportData_int.Count > 0)
            {
                // The list block is built only while pDataList is still IntPtr.Zero. With count
                // starting at 0, one packet gives a one-entry block holding that packet's struct.
                if (pTransportData.pDataList == System.IntPtr.Zero)
                {
                    pTransportData.pDataList = Util_UnmanagedManager.AllocHGlobal((pTransportData.count) * Marshal.SizeOf(typeof(WUPP_TRANSPORT_UPDATEDATA_INT)), true);
                    System.IntPtr ptr = pTransportData.pDataList;

                    for (int i = 0; i < pTransportData.count; i++)
                    {
                        Marshal.StructureToPtr(transportData_int[i], ptr, false);
                        ptr = new System.IntPtr(ptr.ToInt64() + Marshal.SizeOf(typeof(WUPP_TRANSPORT_UPDATEDATA_INT)));
                    }
                }
            }
        }
        
        // 同期処理部
        Session_Update();
        // Polls each station up to MAX_STATION_NUM and each data format listed in
        // s_Sync_Setting.pDataUnitSize, asking for data of that format's unit size. pSyncDataArray
        // must already hold that many lists and entries, or the indexing throws. Slots with no new
        // data keep their previous contents, including isUsed.
        if (IsInitializedPiaSync())
        {
            // 受け取ったデータを返却用変数に追加
            for (int countStation = 0; countStation < MAX_STATION_NUM; countStation++)
            {
                for (uint countDataFormat = 0; countDataFormat < s_Sync_Setting.pDataUnitSize.Length; countDataFormat++)
                {
                    int size = (int)s_Sync_Setting.pDataUnitSize[countDataFormat];
                    byte[] pBuffer = null;
                    UInt64 sid = 0;
                    if (Sync_GetSyncData(size, (uint)countStation, ref pBuffer, countDataFormat, ref sid))
                    {
                        // The element is read, changed and written back. This is required when
                        // PIA_SYNC_DATA is a value type, because the list indexer returns a copy.
                        PIA_SYNC_DATA syncData = pSyncDataArray[countStation][(int)countDataFormat];
                        syncData.pBuffer = pBuffer;
                        syncData.isUsed = true;
                        syncData.stationIdIndex = countStation;
                        syncData.stationId = sid;
                        pSyncDataArray[countStation][(int)countDataFormat] = syncData;
                    }
                }
            }
        }

        // クローン処理部
        if (IsInitializedPiaClone())
        {
            uint id = 0;
            uint cid = 0;
            uint sid = 0;
            uint clone_type = 0;
            uint element_type = 0;
            uint element_num = 0;
            // Drains pending clone elements until Clone_GetElementData returns false, appending
            // one entry per element. pCloneElementList is never cleared here, so it keeps growing
            // across calls unless the caller empties it.
            while (Clone_GetElementData(ref id, ref cid, ref sid, ref clone_type, ref element_type, ref element_num))
            {
                WUPP_CLONE_ELEMENTVALUE elementValue = new WUPP_CLONE_ELEMENTVALUE();
                elementValue.id = id;
                elementValue.clone_type = clone_type;
                elementValue.element_type = element_type;
                elementValue.element_typenum = element_num;
                elementValue.cid = cid;
                elementValue.sid = sid;
                // Storage for element_num values is allocated before Clone_GetElementValue writes
                // into pVal, using the same count and type that were just read.
                elementValue.Alloc(element_num);
                Clone_GetElementValue(elementValue.pVal, element_num, element_type);
                pCloneElementList.Add(elementValue);
            }
        }
        return bResult;
    }

    //=============================================================
    //各種設定・同期・クローン
    //=============================================================

    // クローンの登録
    public static bool Clone_RegisterElement(ref UInt32 asyncId, Int32 cloneType, Int32 elementType, UInt32 elementTypeNum, UInt32 cid, UInt32 elementId, UInt32 sid = MAX_STATION_NUM)
    {
        // 本体側の引数チェック
        const int CLONE_TYPE_CHARACTER        = 1;
        // Only the character clone type (1) requires a real station, sid < MAX_STATION_NUM.
        // Because sid defaults to MAX_STATION_NUM, character clones must pass an explicit sid,
        // while other types may keep the default.
        if( CLONE_TYPE_CHARACTER == cloneType )
        {
            if( sid >= MAX_STATION_NUM)
            {
                return false;
            }
        }

        // セットしてみる・・・
        if (true != Clone_SetRegisterElementInt(cloneType, elementType, elementTypeNum, cid, sid, elementId))
        {
            // A failed Set returns before PublishAsyncId, so asyncId keeps its earlier value.
            return false;
        }
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        return Clone_RegisterElementInt(asyncId);
    }

    /// <summary>
    /// Stages each element in index order; every array must be at least as long as cloneType. The
    /// first failure returns false without issuing an id, and elements staged before it stay set.
    /// With empty arrays, nothing is staged and the commit still runs.
    /// </summary>
    public static bool Clone_RegisterElement(ref UInt32 asyncId, Int32[] cloneType, Int32[] elementType, UInt32[] elementTypeNum, UInt32[] cid, UInt32[] elementId, UInt32[] sid)
    {
        // 本体側の引数チェック及び、セットしてみる・・・
        bool registerResult = true;
        for( int ii=0; ii<cloneType.Length; ++ii)
        {
            registerResult = registerResult && Clone_SetRegisterElementInt(cloneType[ii], elementType[ii], elementTypeNum[ii], cid[ii], sid[ii], elementId[ii]);
            if( !registerResult )
            {
                // セットするに失敗した場合
                return false;
            }
        }

        // セットしてみて成功したら、
        // AsyncIdを発行
        if( registerResult )
        {
            // Reached only after every element has been staged, so one async id covers the whole
            // batch.
            asyncId = PublishAsyncId();
            registerResult = Clone_RegisterElementInt(asyncId);
        }
        return registerResult;
    }

    // クローンの登録解除
    public static bool Clone_UnregisterElement(ref UInt32 asyncId, UInt32 cid, UInt32 elementId, Int32 cloneType, UInt32 sid = MAX_STATION_NUM)
    {
        // 本体側の引数チェック
        const int CLONE_TYPE_CHARACTER        = 1;
        // Same station rule as for registration: character clones need sid below MAX_STATION_NUM,
        // and the default sid is rejected for them.
        if( CLONE_TYPE_CHARACTER == cloneType )
        {
            if( sid >= MAX_STATION_NUM)
            {
                return false;
            }
        }

        // APIにセットしてみる・・・
        if (true != Clone_SetUnregisterElementInt(cid, sid, elementId, cloneType))
        {
            // On failure no async id is issued and no commit is made.
            return false;
        }
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        return Clone_UnregisterElementInt(asyncId);
    }

    /// <summary>
    /// Stages each unregistration in index order and stops at the first failure. One async id is
    /// issued for the batch only when all of them succeed.
    /// </summary>
    public static bool Clone_UnregisterElement(ref UInt32 asyncId, UInt32[] cid, UInt32[] elementId, Int32[] cloneType, UInt32[] sid)
    {
        // 本体側の引数チェック及び、セットしてみる・・・
        bool unregisterResult = true;
        for( int ii=0; ii<cloneType.Length; ++ii)
        {
            unregisterResult = unregisterResult && Clone_SetUnregisterElementInt(cid[ii], sid[ii], elementId[ii], cloneType[ii]);
            if( !unregisterResult )
            {
                // セットするに失敗した場合
                return false;
            }
        }

        // セットしてみて成功したら、
        // AsyncIdを発行
        if( unregisterResult )
        {
            asyncId = PublishAsyncId();
            // The commit runs only when staging fully succeeded, so its result becomes the
            // method's result.
            unregisterResult = Clone_UnregisterElementInt(asyncId);
        }
        return unregisterResult;
    }

    //-------------------------------------------------------------
    // クローンの終了
    public static bool Clone_Finalize(ref UInt32 asyncId)
    {
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        // No staging step is needed here; the id is issued and the finalize request is sent
        // directly.
        return Clone_FinalizeInt(asyncId);
    }

    // クローンの初期化
    public static bool Clone_Initialize(WUPP_CLONE_SETTING setting, ref UInt32 asyncId)
    {
        // Copies the six clock and compression settings into the native struct. The struct is
        // written to a temporary block that is freed right after the native call, so the native
        // side must read it during the call.
        int sizeofSetting;
        //プラグインに渡す設定値
        WUPP_CLONE_SETTING_INT setting_int = new WUPP_CLONE_SETTING_INT();
        setting_int.clockPerFrame = setting.clockPerFrame;
        setting_int.clockPerSec = setting.clockPerSec;
        setting_int.clockRegulationRate = setting.clockRegulationRate;
        setting_int.clockType = setting.clockType;
        setting_int.dataCompressionLevel = setting.dataCompressionLevel;
        setting_int.clockPriorityJudgeMethod = setting.clockPriorityJudgeMethod;
        // 構造体のポインタ化
        sizeofSetting = Marshal.SizeOf(setting_int);
        IntPtr pSetting = Util_UnmanagedManager.AllocHGlobal(sizeofSetting, true);
        Marshal.StructureToPtr(setting_int, pSetting, false);
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        bool res = Clone_InitializeInt(pSetting, asyncId);
        Util_UnmanagedManager.FreeHGlobal(pSetting, true);
        return res;
    }

    //--------------------------------------------------------
    /// クローンのStart同期処理
    public static bool Clone_Start(ref UInt32 asyncId)
    {
        // AsyncIdを発行
        asyncId = PublishAsyncId();
        // Issues a fresh async id for the start request; its completion is reported under that id.
        return Clone_StartCloneInt(asyncId);
    }
    #endregion // プラグイン内部で使っているメソッド
}
