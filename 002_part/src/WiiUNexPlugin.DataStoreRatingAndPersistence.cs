/*
 * Converts managed DataStore request structs into their unmanaged "_INT" layouts in HGlobal
 * memory, hands the resulting pointers to the matching "…Int" entry points together with a freshly
 * published async id, and releases the buffers again once the call returns. The two converter
 * methods flatten the nested parts of change-meta and post parameters: names, recipient-id lists,
 * tag tables, meta bytes, rating-init entries and sub-structs. Each goes into its own allocation,
 * and the parent "_INT" struct records the pointer. The list-based wrappers pack whole arrays of
 * structs back to back, one marshalled size apart, and then marshal the list header that points at
 * them. In every wrapper the order is the same: allocate and marshal, publish the async id, call,
 * free. The unmanaged buffers therefore only need to stay valid for the duration of the call.
 */
using System.Runtime.InteropServices;
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class WiiUNexPlugin : MonoBehaviour
{
    /// <summary>
    /// Builds a WUNP_DATASTORECHANGEMETAPARAM_INT whose pointer fields own freshly allocated
    /// unmanaged buffers, and nests a fully built compare-param struct behind pCompareParam.
    /// Nothing here frees those buffers. The struct returned, or a copy marshalled from it, must
    /// later go to FreeWUNP_DATASTORECHANGEMETAPARAM_INT, as DataStore_ChangeMetaAsyncByDataList
    /// does after its native call.
    /// </summary>
    private static WUNP_DATASTORECHANGEMETAPARAM_INT ConvertIntoWUNP_DATASTORECHANGEMETAPARAM_INT(WUNP_DATASTORECHANGEMETAPARAM pChangeMetaParam)
    {
        WUNP_DATASTORECHANGEMETAPARAM_INT changeMetaParam = new WUNP_DATASTORECHANGEMETAPARAM_INT();

        changeMetaParam.dataId = pChangeMetaParam.dataId;
        changeMetaParam.modificationFlag = pChangeMetaParam.modificationFlag;

        // The terminator is appended before any truncation. For "abc" the string becomes "abc\0"
        // with Length 4. A 70-character name becomes 71 characters and is then cut to its first
        // 64.
        string name = pChangeMetaParam.name + '\0';
        if (name.Length > 64)
        {
            name = name.Remove(64);
        }
        // Marshal.Copy of a char array writes two bytes per char (UTF-16), so the buffer is sized
        // in bytes as twice the char count. "abc\0" needs 8 bytes, and the 64-char cap gives at
        // most 128.
        int nameSize = 2 * name.Length;
        changeMetaParam.pName = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(nameSize,true);
        char[] TempArray = name.ToCharArray();
        // Copies TempArray.Length chars, which is exactly what nameSize was computed from, so the
        // copy fills the allocation with nothing left over.
        System.Runtime.InteropServices.Marshal.Copy(TempArray, 0, changeMetaParam.pName, TempArray.Length);

        // AccessPermission struct
        WUNP_DATASTOREPERMISSION_INT accessPermission = new WUNP_DATASTOREPERMISSION_INT();
        accessPermission.permission = pChangeMetaParam.accessPermission.permission;
        accessPermission.recipientIdCount = pChangeMetaParam.accessPermission.recipientIdCount;

        IntPtr currentPtr;
        int i;
        // A recipient count of zero leaves pRecipientIds as IntPtr.Zero and allocates nothing.
        // Otherwise each id takes a 4-byte slot, so 3 recipients need 12 bytes written at offsets
        // 0, 4 and 8.
        if (accessPermission.recipientIdCount > 0)
        {
            accessPermission.pRecipientIds = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)(accessPermission.recipientIdCount))*4,true);
            currentPtr = new System.IntPtr(accessPermission.pRecipientIds.ToInt64());
            for (i = 0; i < accessPermission.recipientIdCount; i++)
            {
                // The loop bound is recipientIdCount, not the array's length. The managed
                // recipientIds array must hold at least that many entries.
                System.Runtime.InteropServices.Marshal.StructureToPtr(pChangeMetaParam.accessPermission.recipientIds[i], currentPtr, false);
                // Advances by a fixed 4 bytes. This matches the 4-bytes-per-id size used for the
                // allocation above.
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + 4);
            }
        }
        else
        {
            accessPermission.pRecipientIds = System.IntPtr.Zero;
        }
        // The permission struct is not embedded by value. It is marshalled into its own buffer,
        // and only its address is stored in pAccessPermission, so the ids buffer it points to now
        // hangs two levels below changeMetaParam.
        int accessSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        changeMetaParam.pAccessPermission = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(accessSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(accessPermission, changeMetaParam.pAccessPermission, false);

        //Update permession
        WUNP_DATASTOREPERMISSION_INT updatePermission = new WUNP_DATASTOREPERMISSION_INT();
        // Update permission repeats the access-permission steps with its own recipient buffer and
        // its own struct allocation, so the two permissions never share memory.
        updatePermission.permission = pChangeMetaParam.updatePermission.permission;
        updatePermission.recipientIdCount = pChangeMetaParam.updatePermission.recipientIdCount;
        if (updatePermission.recipientIdCount > 0)
        {
            updatePermission.pRecipientIds = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)((updatePermission.recipientIdCount) * 4)),true);
            currentPtr = new System.IntPtr(updatePermission.pRecipientIds.ToInt64());
            for (i = 0; i < updatePermission.recipientIdCount; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pChangeMetaParam.updatePermission.recipientIds[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + 4);
            }
        }
        else
        {
            updatePermission.pRecipientIds = System.IntPtr.Zero;
        }
        accessSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        changeMetaParam.pUpdatePermission = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(accessSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(updatePermission, changeMetaParam.pUpdatePermission, false);


        changeMetaParam.period = pChangeMetaParam.period;
        changeMetaParam.dataType = pChangeMetaParam.dataType;

        // Each tag gets a fixed 48-byte slot. That is exactly 24 UTF-16 chars, which is why tags
        // are capped at 24 chars below.
        int TAG_NAME_SIZE_MAX = 48;
        changeMetaParam.tagsCount = pChangeMetaParam.tagsCount;
        // With tagsCount 3 the table is 144 bytes, and tags land at offsets 0, 48 and 96. A count
        // of 0 gives size 0, so no table is allocated.
        int TagsSize = TAG_NAME_SIZE_MAX * ((int)changeMetaParam.tagsCount);
        if (TagsSize > 0)
        {
            changeMetaParam.pTags = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(TagsSize,true);
        }
        else
        {
            changeMetaParam.pTags = System.IntPtr.Zero;
        }
        // When pTags is IntPtr.Zero, currentPtr starts at zero too, but the loop then runs zero
        // times, so no write happens through it.
        currentPtr = new System.IntPtr(changeMetaParam.pTags.ToInt64());
        string TempTag;
        for (i = 0; i < changeMetaParam.tagsCount; i++)
        {
            // Appending the terminator before truncating means a tag of up to 23 chars keeps its
            // terminator. A longer tag is cut to exactly 24 chars and fills the whole 48-byte
            // slot.
            TempTag= pChangeMetaParam.tags[i] + '\0';
            if (TempTag.Length > 24)
            {
                TempTag = TempTag.Remove(24);
            }
            TempArray = TempTag.ToCharArray();            
            // Only TempArray.Length chars are written, so a short tag leaves the rest of its
            // 48-byte slot as it was after allocation.
            System.Runtime.InteropServices.Marshal.Copy(TempArray, 0, currentPtr, TempArray.Length);
            // The stride is always the full slot width, not the tag's own length, so the native
            // side can index tag n at n * 48 bytes.
            currentPtr = new System.IntPtr(currentPtr.ToInt64() + TAG_NAME_SIZE_MAX);
        }

        changeMetaParam.metaCount = pChangeMetaParam.metaCount;
        // metaCount is used directly as a byte count. metaCount elements of the managed meta array
        // are copied into a buffer of that many bytes. When it is zero, pMeta keeps the struct's
        // default IntPtr.Zero.
        int Buffer_Size = (int)changeMetaParam.metaCount;
        if (Buffer_Size > 0)
        {
            changeMetaParam.pMeta = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(Buffer_Size,true);
            System.Runtime.InteropServices.Marshal.Copy(pChangeMetaParam.meta, 0, changeMetaParam.pMeta, (int)changeMetaParam.metaCount);
        }
        // Plain value fields are copied straight across, because they need no separate allocation.
        changeMetaParam.updatePassword = pChangeMetaParam.updatePassword;
        changeMetaParam.dataStatus = pChangeMetaParam.dataStatus;
        changeMetaParam.referredCount = pChangeMetaParam.referredCount;

        // The compare block mirrors the main block field by field, for name, both permissions,
        // tags and meta. It is filled into a separate struct that ends up behind
        // changeMetaParam.pCompareParam.
        WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT CompareParam = new WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT();
        int tempTagsSize = 0;
        int tempMetaCount = 0;
        WUNP_DATASTOREPERMISSION_INT compAccessPermission = new WUNP_DATASTOREPERMISSION_INT();
        WUNP_DATASTOREPERMISSION_INT compUpdatePermission = new WUNP_DATASTOREPERMISSION_INT();

        CompareParam.comparisonFlag = pChangeMetaParam.compareParam.comparisonFlag;

        // Reuses name, nameSize and TempArray from the main block. These were already copied out,
        // so overwriting them does not disturb the first name buffer.
        name = pChangeMetaParam.compareParam.name + '\0';
        if (name.Length > 64)
        {
            name = name.Remove(64);
        }
        nameSize = 2 * name.Length;
        CompareParam.pName = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(nameSize,true);
        TempArray = name.ToCharArray();
        System.Runtime.InteropServices.Marshal.Copy(TempArray, 0, CompareParam.pName, TempArray.Length);

        // The compare access permission gets its own recipient-id buffer and its own struct
        // allocation. The layout is the same: 4 bytes per id, and IntPtr.Zero when the count is
        // zero.
        compAccessPermission.permission = pChangeMetaParam.compareParam.accessPermission.permission;
        compAccessPermission.recipientIdCount = pChangeMetaParam.compareParam.accessPermission.recipientIdCount;
        if (compAccessPermission.recipientIdCount > 0)
        {
            compAccessPermission.pRecipientIds = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)((compAccessPermission.recipientIdCount) * 4)),true);
            currentPtr = new System.IntPtr(compAccessPermission.pRecipientIds.ToInt64());
            for (i = 0; i < compAccessPermission.recipientIdCount; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pChangeMetaParam.compareParam.accessPermission.recipientIds[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + 4);
            }
        }
        else
        {
            compAccessPermission.pRecipientIds = System.IntPtr.Zero;
        }
        accessSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        CompareParam.pAccessPermission = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(accessSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(compAccessPermission, CompareParam.pAccessPermission, false);

        //Update permession
        compUpdatePermission.permission = pChangeMetaParam.compareParam.updatePermission.permission;
        // Same pattern again for the compare update permission. The result is four independent
        // recipient buffers in total across the main and compare params.
        compUpdatePermission.recipientIdCount = pChangeMetaParam.compareParam.updatePermission.recipientIdCount;
        if (compUpdatePermission.recipientIdCount > 0)
        {
            compUpdatePermission.pRecipientIds = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)((compUpdatePermission.recipientIdCount) * 4)),true);
            currentPtr = new System.IntPtr(compUpdatePermission.pRecipientIds.ToInt64());
            for (i = 0; i < compUpdatePermission.recipientIdCount; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pChangeMetaParam.compareParam.updatePermission.recipientIds[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + 4);
            }
        }
        else
        {
            compUpdatePermission.pRecipientIds = System.IntPtr.Zero;
        }
        accessSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        CompareParam.pUpdatePermission = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(accessSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(compUpdatePermission, CompareParam.pUpdatePermission, false);


        CompareParam.period = pChangeMetaParam.compareParam.period;
        CompareParam.dataType = pChangeMetaParam.compareParam.dataType;

        // Reassigned to the same 48, so the compare tag table uses the same 48-byte slots and
        // 24-char cap as the main one.
        TAG_NAME_SIZE_MAX = 48;
        CompareParam.tagsCount = pChangeMetaParam.compareParam.tagsCount;
        tempTagsSize = TAG_NAME_SIZE_MAX * ((int)CompareParam.tagsCount);
        if (tempTagsSize > 0)
        {
            CompareParam.pTags = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(tempTagsSize,true);
        }
        else
        {
            CompareParam.pTags = System.IntPtr.Zero;
        }
        // As in the main block, a zero tag count makes currentPtr zero, but the loop body then
        // never runs.
        currentPtr = new System.IntPtr(CompareParam.pTags.ToInt64());
        for (i = 0; i < CompareParam.tagsCount; i++)
        {
            TempTag = pChangeMetaParam.compareParam.tags[i] + '\0';
            if (TempTag.Length > 24)
            {
                TempTag = TempTag.Remove(24);
            }
            TempArray = TempTag.ToCharArray();
            System.Runtime.InteropServices.Marshal.Copy(TempArray, 0, currentPtr, TempArray.Length);
            currentPtr = new System.IntPtr(currentPtr.ToInt64() + TAG_NAME_SIZE_MAX);
        }

        CompareParam.metaCount = pChangeMetaParam.compareParam.metaCount;
        // As with the main meta, a count of zero skips allocation, and pMeta stays at its default
        // zero value.
        tempMetaCount = (int)CompareParam.metaCount;
        if (tempMetaCount > 0)
        {
            CompareParam.pMeta = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(tempMetaCount,true);
            System.Runtime.InteropServices.Marshal.Copy(pChangeMetaParam.compareParam.meta, 0, CompareParam.pMeta, (int)CompareParam.metaCount);
        }

        CompareParam.dataStatus = pChangeMetaParam.compareParam.dataStatus;
        CompareParam.referredCount = pChangeMetaParam.compareParam.referredCount;

        // The compare struct is marshalled last, after all its pointer fields are set. This
        // matters because StructureToPtr snapshots the field values at this point.
        accessSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT));
        changeMetaParam.pCompareParam = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(accessSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(CompareParam, changeMetaParam.pCompareParam, false);
        // Returned by value. The caller receives the pointer fields, and through them becomes
        // responsible for every buffer allocated above.
        return changeMetaParam;
    }

    /// <summary>
    /// Turns a managed change-meta list into a WUNP_DATASTORECHANGEMETADATALIST_INT in unmanaged
    /// memory and starts the native request under a new asyncId. It then releases every buffer,
    /// including those built by ConvertIntoWUNP_DATASTORECHANGEMETAPARAM_INT, before returning the
    /// native call's result.
    /// </summary>
    public static bool DataStore_ChangeMetaAsyncByDataList(ref WUNP_DATASTORECHANGEMETADATALIST pDataList, ref uint asyncId)
    {
        bool ret;

        WUNP_DATASTORECHANGEMETADATALIST_INT pDataList_INT = new WUNP_DATASTORECHANGEMETADATALIST_INT();
        // The flags cross the boundary as ints, with true as 1 and false as 0, because the "_INT"
        // struct stores them as integers.
        pDataList_INT.useOneDataStoreChangeMetaParam = pDataList.useOneDataStoreChangeMetaParam? 1 : 0;
        pDataList_INT.transactional = pDataList.transactional? 1 : 0;

        int Wunp_datastorechangemetaparam_Int_Size;
        IntPtr currentPtr;
        int i;

        // In single-param mode a list of data ids shares one change-meta param. Only the ids array
        // and element [0] of the managed params are used.
        if (pDataList.useOneDataStoreChangeMetaParam == true)
        {
            pDataList_INT.countDataIds = pDataList.countDataIds;
            // Converts countDataIds entries of pDataIds into an unmanaged array, which is freed
            // after the call.
            pDataList_INT.pDataIds = WiiUNexPlugin.ConvertUlongArrayIntoCUlongArray(pDataList.pDataIds, (int)pDataList.countDataIds);
            Wunp_datastorechangemetaparam_Int_Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORECHANGEMETAPARAM_INT));
            pDataList_INT.pDataStoreChangeMetaParams = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(Wunp_datastorechangemetaparam_Int_Size,true);
            // The converted struct is marshalled straight into its buffer. Its nested pointers are
            // recovered later by reading this buffer back.
            System.Runtime.InteropServices.Marshal.StructureToPtr(ConvertIntoWUNP_DATASTORECHANGEMETAPARAM_INT(pDataList.pDataStoreChangeMetaParams[0]), pDataList_INT.pDataStoreChangeMetaParams, false);
        }
        else
        {
            // In per-item mode there is one param per entry, and countDataStoreChangeMetaParams
            // tells how many are packed.
            pDataList_INT.countDataStoreChangeMetaParams = pDataList.countDataStoreChangeMetaParams;
            Wunp_datastorechangemetaparam_Int_Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORECHANGEMETAPARAM_INT));

            // The params are packed back to back. With count 3 and marshalled size S, the buffer
            // is 3*S bytes, and entries sit at 0, S and 2S.
            currentPtr = pDataList_INT.pDataStoreChangeMetaParams = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(Wunp_datastorechangemetaparam_Int_Size * (int)pDataList.countDataStoreChangeMetaParams,true);
            for (i = 0; i < pDataList.countDataStoreChangeMetaParams; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(ConvertIntoWUNP_DATASTORECHANGEMETAPARAM_INT(pDataList.pDataStoreChangeMetaParams[i]), currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + Wunp_datastorechangemetaparam_Int_Size);

            }
        }
        // Marshal.SizeOf on the instance gives the same size as on its type. The variable is
        // reused here to hold the list header's size.
        Wunp_datastorechangemetaparam_Int_Size = System.Runtime.InteropServices.Marshal.SizeOf(pDataList_INT);
        System.IntPtr pDataList_pointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(Wunp_datastorechangemetaparam_Int_Size,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList_INT, pDataList_pointer, false);

        // The id is published and written to the caller's ref before the native call. The caller
        // therefore has it even when the call returns false.
        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_ChangeMetaAsyncByDataListInt(pDataList_pointer, asyncId);

        // Cleanup takes the same mode branch as setup, so it reads back exactly the entries that
        // were written.
        if (pDataList.useOneDataStoreChangeMetaParam == true)
        {
            WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_INT.pDataIds,true);

            currentPtr = pDataList_INT.pDataStoreChangeMetaParams;
            WUNP_DATASTORECHANGEMETAPARAM_INT changeMetaParam;
            // PtrToStructure recovers the converted struct, including its nested pointers, so that
            // FreeWUNP_DATASTORECHANGEMETAPARAM_INT receives the same addresses that the converter
            // allocated.
            changeMetaParam = (WUNP_DATASTORECHANGEMETAPARAM_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(currentPtr, typeof(WUNP_DATASTORECHANGEMETAPARAM_INT));
            WiiUNexPlugin.FreeWUNP_DATASTORECHANGEMETAPARAM_INT(changeMetaParam);
            // The outer buffer is freed only after its contents were read back. Freeing it first
            // would lose the nested pointers.
            WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_INT.pDataStoreChangeMetaParams,true);
        }
        else
        {
            currentPtr = pDataList_INT.pDataStoreChangeMetaParams;
            Wunp_datastorechangemetaparam_Int_Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORECHANGEMETAPARAM_INT));
            WUNP_DATASTORECHANGEMETAPARAM_INT changeMetaParam;
            for (i = 0; i < pDataList.countDataStoreChangeMetaParams; i++)
            {
                // Walks the packed array with the same stride used to write it, reading each entry
                // and handing it to the free routine in turn.
                changeMetaParam = (WUNP_DATASTORECHANGEMETAPARAM_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(currentPtr, typeof(WUNP_DATASTORECHANGEMETAPARAM_INT));
                WiiUNexPlugin.FreeWUNP_DATASTORECHANGEMETAPARAM_INT(changeMetaParam);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + Wunp_datastorechangemetaparam_Int_Size);
            }
            WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_INT.pDataStoreChangeMetaParams,true);
        }
        
        // The list header goes last, after everything it points to has been released.
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_pointer,true);

        return ret;
    }
    /// <summary>
    /// Copies the rating target and the rate param into separate unmanaged buffers with no field
    /// conversion, starts the native rate request under a new async id, and then frees both
    /// buffers.
    /// </summary>
    public static bool DataStore_RateObjectAsync(ref WUNP_DATASTORERATINGTARGET pTarget, ref WUNP_DATASTORERATOBJECTPARAM  pRateParam, ref uint asyncId)
    {
        bool ret;

        int WUNP_DATASTORERATINGTARGET_Int_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET));
        System.IntPtr targetPointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(WUNP_DATASTORERATINGTARGET_Int_size,true);
        // fDeleteOld is false because the buffer is freshly allocated and holds no previous
        // structure to release.
        Marshal.StructureToPtr(pTarget, targetPointer, false);

        int WUNP_DATASTORERATOBJECTPARAM_Int_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATOBJECTPARAM));
        System.IntPtr rateParamPointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(WUNP_DATASTORERATOBJECTPARAM_Int_size,true);
        Marshal.StructureToPtr(pRateParam, rateParamPointer, false);

        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_RateObjectAsyncInt(targetPointer, rateParamPointer, asyncId);

        // Both buffers are released right after the call. The native side must therefore not keep
        // these pointers past its return.
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(rateParamPointer,true);
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(targetPointer,true);

        return ret;
    }

    /// <summary>
    /// Packs the rating targets, plus either one shared rate param or one param per entry, into
    /// unmanaged arrays. It then points a list header at them, calls the native routine under a new
    /// async id, and frees all three buffers.
    /// </summary>
    public static bool DataStore_RateObjectAsyncByDataList(ref WUNP_DATASTORERATEOBJECTDATALIST pDataList, ref uint asyncId)
    {
        bool ret;
        int WUNP_DATASTORERATINGTARGET_Int_size;
        IntPtr currentPtr;
        int i;
        int WUNP_DATASTORERATOBJECTPARAM_Size;


        WUNP_DATASTORERATEOBJECTDATALIST_INT pDataList_INT = new WUNP_DATASTORERATEOBJECTDATALIST_INT();
        pDataList_INT.useOneDataStoreRateObjectParam = pDataList.useOneDataStoreRateObjectParam? 1 : 0;
        pDataList_INT.transactional = pDataList.transactional? 1 : 0;
        // The target count is set in both modes, because each target is always sent individually.
        pDataList_INT.countDataStoreRatingTargets = pDataList.countDataStoreRatingTargets;


        // With a single shared param, every target is packed but only element [0] of the param
        // array is sent. countDataStoreRateObjectParams is left at its default zero.
        if (pDataList.useOneDataStoreRateObjectParam == true)
        {
            WUNP_DATASTORERATINGTARGET_Int_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET));

            // The targets are packed at a stride of one marshalled target size. For count 2 and
            // size T, they sit at 0 and T.
            currentPtr = pDataList_INT.pDataStoreRatingTargets = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)(WUNP_DATASTORERATINGTARGET_Int_size * pDataList.countDataStoreRatingTargets)),true);
            for (i = 0; i < pDataList.countDataStoreRatingTargets; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList.pDataStoreRatingTargets[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + WUNP_DATASTORERATINGTARGET_Int_size);
            }

            WUNP_DATASTORERATOBJECTPARAM_Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATOBJECTPARAM));
            pDataList_INT.pDataStoreRateObjectParams = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(WUNP_DATASTORERATOBJECTPARAM_Size,true);
            System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList.pDataStoreRateObjectParams[0], pDataList_INT.pDataStoreRateObjectParams, false);
        }
        else
        {
            // In per-item mode the param count is passed on, and that many params are packed
            // alongside the targets.
            pDataList_INT.countDataStoreRateObjectParams = pDataList.countDataStoreRateObjectParams; 
            WUNP_DATASTORERATINGTARGET_Int_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET));

            currentPtr = pDataList_INT.pDataStoreRatingTargets = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)(WUNP_DATASTORERATINGTARGET_Int_size * pDataList.countDataStoreRatingTargets)),true);
            for (i = 0; i < pDataList.countDataStoreRatingTargets; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList.pDataStoreRatingTargets[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + WUNP_DATASTORERATINGTARGET_Int_size);
            }

            WUNP_DATASTORERATOBJECTPARAM_Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATOBJECTPARAM));
            // The params use their own stride, the marshalled size of
            // WUNP_DATASTORERATOBJECTPARAM, independent of the target stride.
            currentPtr = pDataList_INT.pDataStoreRateObjectParams = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)(WUNP_DATASTORERATOBJECTPARAM_Size * pDataList.countDataStoreRateObjectParams)),true);
            for (i = 0; i < pDataList.countDataStoreRateObjectParams; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList.pDataStoreRateObjectParams[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + WUNP_DATASTORERATOBJECTPARAM_Size);
            }
        }

        // The size variable is reused for the list header. Here it holds the size of
        // WUNP_DATASTORERATEOBJECTDATALIST_INT, not of a target.
        WUNP_DATASTORERATINGTARGET_Int_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATEOBJECTDATALIST_INT));
        System.IntPtr pDataList_pointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(WUNP_DATASTORERATINGTARGET_Int_size,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList_INT, pDataList_pointer, false);

        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_RateObjectAsyncByDataListInt(pDataList_pointer, asyncId);

        // These structs carry no nested allocations, so freeing the two arrays and the header
        // releases everything this method allocated.
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_INT.pDataStoreRatingTargets,true);
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_INT.pDataStoreRateObjectParams,true);
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_pointer,true);
        return ret;
    }
    /// <summary>
    /// Marshals only the rating target. The access password is passed by value beside it, and the
    /// target buffer is freed as soon as the call returns.
    /// </summary>
    public static bool DataStore_GetRatingAsync(ref WUNP_DATASTORERATINGTARGET pTarget, UInt64 accessPassword, ref uint asyncId)
    {
        bool ret;

        int WUNP_DATASTORERATINGTARGET_Int_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET));
        System.IntPtr targetPointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(WUNP_DATASTORERATINGTARGET_Int_size,true);
        Marshal.StructureToPtr(pTarget, targetPointer, false);

        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_GetRatingAsyncInt(targetPointer, accessPassword, asyncId);

        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(targetPointer,true);

        return ret;
    }
    
    /// <summary>
    /// Follows the same shape as DataStore_GetRatingAsync: target buffer, value password, new async
    /// id and immediate free, but it calls the reset routine.
    /// </summary>
    public static bool DataStore_ResetRatingAsync(ref WUNP_DATASTORERATINGTARGET pTarget, UInt64 accessPassword, ref uint asyncId)
    {
        bool ret;

        int WUNP_DATASTORERATINGTARGET_Int_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET));
        System.IntPtr targetPointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(WUNP_DATASTORERATINGTARGET_Int_size,true);
        Marshal.StructureToPtr(pTarget, targetPointer, false);

        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_ResetRatingAsyncInt(targetPointer, accessPassword, asyncId);

        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(targetPointer,true);

        return ret;
    }

    /// <summary>
    /// Converts the data-id list to an unmanaged array, places it in the "_INT" list header, and
    /// issues the reset under a new async id. Both buffers are freed after the call.
    /// </summary>
    public static bool DataStore_ResetRatingAsyncByDataList(ref WUNP_DATASTORERESETRATINGDATALIST pTarget, ref uint asyncId)
    {
        bool ret;
        WUNP_DATASTORERESETRATINGDATALIST_INT pTarget_INT = new WUNP_DATASTORERESETRATINGDATALIST_INT();
        pTarget_INT.transactional = pTarget.transactional? 1 : 0;
        pTarget_INT.countDataIds = pTarget.countDataIds;
        // The array is converted by its actual Length, while countDataIds is copied separately
        // from the managed struct. The two values are not checked against each other.
        pTarget_INT.pDataIds = ConvertUlongArrayIntoCUlongArray(pTarget.pDataIds, pTarget.pDataIds.Length);
        int size = System.Runtime.InteropServices.Marshal.SizeOf(pTarget_INT);
        System.IntPtr target_INT_Ptr = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(size,true);
        Marshal.StructureToPtr(pTarget_INT, target_INT_Ptr, false);

        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_ResetRatingAsyncByDataListInt(target_INT_Ptr, asyncId);

        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pTarget_INT.pDataIds,true);
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(target_INT_Ptr,true);

        return ret;
    }

    /// <summary>
    /// Takes only value arguments, so nothing is marshalled. It just publishes an id and forwards
    /// the call.
    /// </summary>
    public static bool DataStore_GetPersistenceInfoAsync(uint principalId, ushort slotId, ref uint asyncId)
    {
        bool ret;        
        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_GetPersistenceInfoAsyncInt(principalId, slotId, asyncId);

        return ret;
    }


    /// <summary>
    /// Sends one principal id and a list of persistence slot ids. The slot array and the list
    /// header are the only allocations, and both are freed after the call.
    /// </summary>
    public static bool DataStore_GetPersistenceInfoAsyncByDataList(WUNP_DATASTOREGETPERSISTENCEINFODATALIST pDataList, ref uint asyncId)
    {
        bool ret;

        WUNP_DATASTOREGETPERSISTENCEINFODATALIST_INT pDataList_INT = new WUNP_DATASTOREGETPERSISTENCEINFODATALIST_INT();
        pDataList_INT.countPersistenceSlotIds = pDataList.countPersistenceSlotIds;
        pDataList_INT.pid = pDataList.pid;
        // As in the reset list, the conversion uses the array's Length, while the count field is
        // copied as given.
        pDataList_INT.pPersistenceSlotIds = ConvertUshortArrayIntoCUshortArray(pDataList.pPersistenceSlotIds, pDataList.pPersistenceSlotIds.Length);
        int Wunp_listdataparam_Int_Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREGETPERSISTENCEINFODATALIST_INT));
        System.IntPtr pDataList_pointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(Wunp_listdataparam_Int_Size,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList_INT, pDataList_pointer, false);

        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_GetPersistenceInfoAsyncByDataListInt(pDataList_pointer, asyncId);
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_INT.pPersistenceSlotIds,true);
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_pointer,true);

        return ret;      
    }

    /// <summary>
    /// This is a pass-through. The bool deleteFlag is handed directly to the Int routine, with no
    /// conversion to 0/1 here.
    /// </summary>
    public static bool DataStore_PerpetuateObjectAsync(ushort slotId, UInt64 dataId, bool deleteFlag, ref uint asyncId)
    {
        bool ret;        
        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_PerpetuateObjectAsyncInt(slotId, dataId, deleteFlag, asyncId);

        return ret;       
    }

    /// <summary>
    /// This is a pass-through like DataStore_PerpetuateObjectAsync, without a data id.
    /// </summary>
    public static bool DataStore_UnperpetuateObjectAsync(ushort slotId, bool deleteFlag, ref uint asyncId)
    {
        bool ret;        
        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_UnperpetuateObjectAsyncInt(slotId, deleteFlag, asyncId);

        return ret;       
    }


    /// <summary>
    /// This is a pass-through with just a data id and the newly published async id.
    /// </summary>
    public static bool DataStore_GetPasswordInfoAsync(UInt64 dataId, ref uint asyncId)
    {
        bool ret;        
        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_GetPasswordInfoAsyncInt(dataId, asyncId);

        return ret;       
    }


    /// <summary>
    /// Converts the data-id array to an unmanaged array by its Length, points the list header at
    /// it, calls the native routine, and frees both buffers.
    /// </summary>
    public static bool DataStore_GetPasswordInfoAsyncByDataList(WUNP_DATASTOREGETPASSWORDINFODATALIST pDataList, ref uint asyncId)
    {
        bool ret;

        WUNP_DATASTOREGETPASSWORDINFODATALIST_INT pDataList_INT = new WUNP_DATASTOREGETPASSWORDINFODATALIST_INT();
        pDataList_INT.countDataIds = pDataList.countDataIds;
        pDataList_INT.pDataIds = ConvertUlongArrayIntoCUlongArray(pDataList.pDataIds, pDataList.pDataIds.Length);
        int Wunp_listdataparam_Int_Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREGETPASSWORDINFODATALIST_INT));
        System.IntPtr pDataList_pointer = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(Wunp_listdataparam_Int_Size,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(pDataList_INT, pDataList_pointer, false);

        asyncId = WiiUNexPlugin.PublishAsyncId();
        ret = WiiUNexPlugin.DataStore_GetPasswordInfoAsyncByDataListInt(pDataList_pointer, asyncId);

        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_INT.pDataIds,true);
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(pDataList_pointer,true);

        return ret;      
    }

    /// <summary>
    /// Builds a WUNP_DATASTOREPOSTPARAM_INT whose pointer fields own new unmanaged buffers. These
    /// cover the name, both permission structs with their recipient lists, the tag table,
    /// rating-init entries, meta bytes and the persistence struct. It frees none of them, so the
    /// caller is responsible for them.
    /// </summary>
    private static WUNP_DATASTOREPOSTPARAM_INT ConvertIntoWUNP_DATASTOREPOSTPARAM_INT(WUNP_DATASTOREPOSTPARAM pUpParam)
    {
        WUNP_DATASTOREPOSTPARAM_INT upParam = new WUNP_DATASTOREPOSTPARAM_INT();
        upParam.size = pUpParam.size;

        // The name follows the same rule as in the change-meta converter: a terminator is
        // appended, the name is cut to 64 chars, and the buffer is sized at 2 bytes per char.
        string name = pUpParam.name + '\0';
        if (name.Length > 64)
        {
            name = name.Remove(64);
        }
        int nameSize = 2 * name.Length;
        upParam.pName = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(nameSize,true);
        char[] TempArray = name.ToCharArray();
        System.Runtime.InteropServices.Marshal.Copy(TempArray, 0, upParam.pName, TempArray.Length);

        upParam.dataType = pUpParam.dataType;
        upParam.period = pUpParam.period;

        // AccessPermission struct
        WUNP_DATASTOREPERMISSION_INT accessPermission = new WUNP_DATASTOREPERMISSION_INT();
        // The access permission is flattened into a 4-bytes-per-id recipient buffer plus its own
        // struct buffer, exactly as in the change-meta converter.
        accessPermission.permission = pUpParam.accessPermission.permission;
        accessPermission.recipientIdCount = pUpParam.accessPermission.recipientIdCount;

        IntPtr currentPtr;
        int i;
        if (accessPermission.recipientIdCount > 0)
        {
            accessPermission.pRecipientIds = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)(accessPermission.recipientIdCount))*4,true);
            currentPtr = new System.IntPtr(accessPermission.pRecipientIds.ToInt64());
            for (i = 0; i < accessPermission.recipientIdCount; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.accessPermission.recipientIds[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + 4);
            }
        }
        else
        {
            accessPermission.pRecipientIds = System.IntPtr.Zero;
        }
        int accessSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        upParam.pAccessPermission = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(accessSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(accessPermission, upParam.pAccessPermission, false);

        //Update permession
        WUNP_DATASTOREPERMISSION_INT updatePermission = new WUNP_DATASTOREPERMISSION_INT();
        // The update permission gets separate recipient and struct buffers, so it shares no memory
        // with the access permission.
        updatePermission.permission = pUpParam.updatePermission.permission;
        updatePermission.recipientIdCount = pUpParam.updatePermission.recipientIdCount;
        if (updatePermission.recipientIdCount > 0)
        {
            updatePermission.pRecipientIds = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(((int)((updatePermission.recipientIdCount) * 4)),true);
            currentPtr = new System.IntPtr(updatePermission.pRecipientIds.ToInt64());
            for (i = 0; i < updatePermission.recipientIdCount; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.updatePermission.recipientIds[i], currentPtr, false);
                currentPtr = new System.IntPtr(currentPtr.ToInt64() + 4);
            }
        }
        else
        {
            updatePermission.pRecipientIds = System.IntPtr.Zero;
        }
        // accessSize is reused without recomputation because both permissions are the same
        // WUNP_DATASTOREPERMISSION_INT type.
        upParam.pUpdatePermission = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(accessSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(updatePermission, upParam.pUpdatePermission, false);



        upParam.dataFlag = pUpParam.dataFlag;

        // Tags use 48-byte slots and a 24-char cap. Three tags give a 144-byte table, and zero
        // tags leave pTags at IntPtr.Zero.
        int TAG_NAME_SIZE_MAX = 48;
        upParam.tagsCount = pUpParam.tagsCount;
        int TagsSize = TAG_NAME_SIZE_MAX * ((int)upParam.tagsCount);
        if (TagsSize > 0)
        {
            upParam.pTags = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(TagsSize,true);
        }
        else
        {
            upParam.pTags = System.IntPtr.Zero;
        }
        currentPtr = new System.IntPtr(upParam.pTags.ToInt64());
        string TempTag;
        for (i = 0; i < upParam.tagsCount; i++)
        {
            TempTag= pUpParam.tags[i] + '\0';
            if (TempTag.Length > 24)
            {
                TempTag = TempTag.Remove(24);
            }
            TempArray = TempTag.ToCharArray();

            
            System.Runtime.InteropServices.Marshal.Copy(TempArray, 0, currentPtr, TempArray.Length);
            currentPtr = new System.IntPtr(currentPtr.ToInt64() + TAG_NAME_SIZE_MAX);
        }

        // This holds the marshalled size of one rating init entry, which serves as the stride
        // between entries.
        int structSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINIT));
        // Rating-init entries are packed at structSize apart. With two entries of size R, they sit
        // at 0 and R. A count of zero leaves pRatingInit at IntPtr.Zero, and the loop does not
        // run.
        upParam.ratingInitCount = pUpParam.ratingInitCount;
        if (upParam.ratingInitCount > 0)
        {
            upParam.pRatingInit = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(structSize * ((int)upParam.ratingInitCount),true);
        }
        else
        {
            upParam.pRatingInit = System.IntPtr.Zero;
        }
        currentPtr = new System.IntPtr(upParam.pRatingInit.ToInt64());
        for (i = 0; i < upParam.ratingInitCount; i++)
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.ratingInit[i], currentPtr, false);
            currentPtr = new System.IntPtr(currentPtr.ToInt64() + structSize);
        }


        
        // metaCount is treated as a byte count. When it is zero, no buffer is allocated and pMeta
        // keeps its default zero.
        upParam.metaCount = pUpParam.metaCount;
        int Buffer_Size = (int)upParam.metaCount;
        if (Buffer_Size > 0)
        {
            upParam.pMeta = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(Buffer_Size,true);
            System.Runtime.InteropServices.Marshal.Copy(pUpParam.meta, 0, upParam.pMeta, (int)upParam.metaCount);
        }

        // structSize is reused for the persistence struct. Unlike the other parts, this struct is
        // always allocated, even when the list parts are empty.
        structSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCE));
        upParam.pPersistence = WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(structSize,true);
        System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.persistence, upParam.pPersistence, false);

        // The returned struct carries every pointer allocated above, so whoever receives it must
        // release them.
        return upParam;
    }

}
