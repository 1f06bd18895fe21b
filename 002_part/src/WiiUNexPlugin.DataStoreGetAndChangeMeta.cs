/*
 * Copies managed data-store request structs into unmanaged memory, hands them to native-facing
 * calls and releases that memory afterwards. The two public methods share one pattern. Each copies
 * a managed parameter struct into its _INT counterpart, whose pointer fields point at newly
 * allocated buffers. It writes that struct into its own buffer, takes an id from PublishAsyncId
 * and passes both to the matching ...Int method. It then frees every buffer it made before
 * returning the call's result. MakeWUNP_DATASTOREMETAINFO_INT builds a metainfo struct whose
 * buffers are sized for the largest values, and FreeWUNP_DATASTORECHANGEMETAPARAM_INT tears down a
 * change-meta struct by reading its nested pointers back out of unmanaged memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
    /// <summary>
    /// Builds an empty metainfo struct whose pointer fields already point at buffers large enough
    /// for the biggest values, so the struct can be filled in place. The caller owns every buffer.
    /// The recipient-id buffers can only be reached through the permission structs stored in
    /// pAccessPermission and pUpdatePermission, so whoever frees this must read those structs back
    /// first.
    /// </summary>
    private static WUNP_DATASTOREMETAINFO_INT MakeWUNP_DATASTOREMETAINFO_INT()
    {
        var pDataStoreMetaInfoCInt = new WUNP_DATASTOREMETAINFO_INT();

        #region ポインターの最大サイズをあらかじめ算出しておく

        // One unit is the marshalled size of a single permission struct; both permission pointers
        // below get exactly one unit each.
        int accessPermissionUnit = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT)); // WUNP_DATASTOREPERMISSION_INT当たりの確保サイズ

        // 検証用アプリでは "recipientIds[100]" と指定してる
        WUNP_DATASTOREPERMISSION_INT AccessPermission = new WUNP_DATASTOREPERMISSION_INT();
        AccessPermission.permission = 0;
        // With 100 slots and 4 bytes per uint, each recipient buffer below is 400 bytes.
        AccessPermission.recipientIdCount = 100;
        AccessPermission.pRecipientIds = Util_UnmanagedManager.AllocHGlobal(sizeof(uint) * (int)AccessPermission.recipientIdCount, true);

        WUNP_DATASTOREPERMISSION_INT UpdatePermission = new WUNP_DATASTOREPERMISSION_INT();
        UpdatePermission.permission = 0;
        UpdatePermission.recipientIdCount = 100;
        UpdatePermission.pRecipientIds = Util_UnmanagedManager.AllocHGlobal(sizeof(uint) * (int)UpdatePermission.recipientIdCount, true);

        // These sizes are upper bounds, not actual lengths. The name gets 128 bytes, which holds
        // 64 two-byte chars.
        int dataStoreNameSize = 128;
        int dataTimeUnit = Marshal.SizeOf(typeof(WUNP_DATETIME)); // WUNP_DATETIME当たりの確保サイズ
        int dataStoreTagOneUnit = 48;
        // 16 tag slots of 48 bytes each come to 768 bytes, the same 48-byte stride the change-meta
        // code uses per tag.
        int dataStoreTags = dataStoreTagOneUnit * 16; // tags群の最大量
        int dataStoreRatingUnit = Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINFO)); // WUNP_DATASTORERATINGINFO当たりの確保サイズ
        // 16 rating structs are laid out back to back, so the buffer size is 16 marshalled units.
        int dataStoreRatings = dataStoreRatingUnit * 16; // rating群の最大量
        int dataStoreMeta = 1024 * 1; // meta群の最大量が1KB == 1024Byte と公開されてる！

        #endregion

        // The name buffer is filled with zeros right away so it reads as an empty, terminated
        // string until something writes to it.
        pDataStoreMetaInfoCInt.pName = Util_UnmanagedManager.AllocHGlobal(dataStoreNameSize, true);
        
        // nameは与えた直後に0クリアする(NULLで初期化する)
        char[] nameZeroArray = new char[64];
        for (int i = 0; i < 64; i++)
        {
            nameZeroArray[i] = (char)0x0;
        }
        // 64 chars at 2 bytes each fill all 128 bytes allocated for the name.
        Marshal.Copy(nameZeroArray, 0, pDataStoreMetaInfoCInt.pName, 64);

        pDataStoreMetaInfoCInt.pAccessPermission = Util_UnmanagedManager.AllocHGlobal(accessPermissionUnit, true);
        // The permission struct is copied by value into unmanaged memory, so its pRecipientIds
        // pointer now lives only in that copy. false is passed because the buffer is new and has
        // no old contents to release.
        Marshal.StructureToPtr(AccessPermission, pDataStoreMetaInfoCInt.pAccessPermission, false);

        pDataStoreMetaInfoCInt.pUpdatePermission = Util_UnmanagedManager.AllocHGlobal(accessPermissionUnit, true);
        Marshal.StructureToPtr(UpdatePermission, pDataStoreMetaInfoCInt.pUpdatePermission, false);

        // The four time fields each get room for one marshalled WUNP_DATETIME.
        pDataStoreMetaInfoCInt.pCreateTime = Util_UnmanagedManager.AllocHGlobal(dataTimeUnit, true);
        pDataStoreMetaInfoCInt.pUpdateTime = Util_UnmanagedManager.AllocHGlobal(dataTimeUnit, true);
        pDataStoreMetaInfoCInt.pReferredTime = Util_UnmanagedManager.AllocHGlobal(dataTimeUnit, true);
        pDataStoreMetaInfoCInt.pExpireTime = Util_UnmanagedManager.AllocHGlobal(dataTimeUnit, true);
        
        // Tags, ratings and meta get their maximum-size buffers. Nothing is written to them here.
        pDataStoreMetaInfoCInt.pTags = Util_UnmanagedManager.AllocHGlobal(dataStoreTags, true);
        pDataStoreMetaInfoCInt.pRating = Util_UnmanagedManager.AllocHGlobal(dataStoreRatings, true);
        pDataStoreMetaInfoCInt.pMeta = Util_UnmanagedManager.AllocHGlobal(dataStoreMeta, true);

        return pDataStoreMetaInfoCInt;
    }


    /// <summary>
    /// Marshals a get-meta request list and issues it under a newly published async id. In id mode,
    /// the id array and a single param struct built from element 0 are passed. Otherwise a packed
    /// array of countDataStoreGetMetaParams param structs is passed. After the call, each converted
    /// param is read back so its pPersistenceTarget buffer can be freed along with the arrays and
    /// the list struct.
    /// </summary>
    public static bool DataStore_GetMetaAsyncByDataList(ref WUNP_DATASTOREGETMETADATALIST pDataList,
        ref uint asyncId)
    {
        bool ret;

        var dataStoreGetMetaDataListInt = new WUNP_DATASTOREGETMETADATALIST_INT();
        IntPtr paramsPointer;
        int getMetaParamUnit;
        IntPtr paramsOffset;
        int i;

        // useDataIdは0,1で表現されている(boolではない)
        dataStoreGetMetaDataListInt.useDataId = pDataList.useDataId ? 1 : 0;

        // In id mode only pDataStoreGetMetaParams[0] is converted, so the caller must supply at
        // least one param even when it sends many ids.
        if (pDataList.useDataId)
        {
            dataStoreGetMetaDataListInt.countDataIds = pDataList.countDataIds;
            // Its result is stored as pDataIds and released with FreeHGlobal after the call.
            dataStoreGetMetaDataListInt.pDataIds = ConvertUlongArrayIntoCUlongArray(pDataList.pDataIds,
                (int)pDataList.countDataIds);

            dataStoreGetMetaDataListInt.pDataStoreGetMetaParams = Util_UnmanagedManager.AllocHGlobal(
                Marshal.SizeOf(typeof(WUNP_DATASTOREGETMETAPARAM_INT)), true);
            // The converted param is written straight into the new buffer. Its pPersistenceTarget
            // is reached again after the call by reading this buffer back.
            Marshal.StructureToPtr(
                ConvertIntoWUNP_DATASTOREGETMETAPARAM_INT(pDataList.pDataStoreGetMetaParams[0]),
                dataStoreGetMetaDataListInt.pDataStoreGetMetaParams, false);
        }
        else
        {
            dataStoreGetMetaDataListInt.countDataStoreGetMetaParams =
                pDataList.countDataStoreGetMetaParams;

            // The params are packed back to back at a stride of one marshalled unit. For example,
            // 3 params with a unit of N bytes use a 3N-byte buffer, at offsets 0, N and 2N.
            getMetaParamUnit =
                Marshal.SizeOf(typeof(WUNP_DATASTOREGETMETAPARAM_INT)); // WUNP_DATASTOREGETMETAPARAM_INT当たりの確保サイズ
            paramsPointer = dataStoreGetMetaDataListInt.pDataStoreGetMetaParams =
                Util_UnmanagedManager.AllocHGlobal(getMetaParamUnit *
                                                   (int)pDataList.countDataStoreGetMetaParams, true);
            paramsOffset = paramsPointer;

            // Each param is converted and written at the current offset, and the offset then moves
            // forward one unit. The free loop below walks the same offsets in the same order.
            for (i = 0; i < pDataList.countDataStoreGetMetaParams; i++)
            {
                Marshal.StructureToPtr(
                    ConvertIntoWUNP_DATASTOREGETMETAPARAM_INT(pDataList.pDataStoreGetMetaParams[i]),
                    paramsOffset, false);
                paramsOffset = new IntPtr(paramsOffset.ToInt64() + getMetaParamUnit);
            }
        }

        // データリスト自体をアンマネージドに配置
        var getMetaParamSize =
            Marshal.SizeOf(typeof(WUNP_DATASTOREGETMETADATALIST_INT)); // WUNP_DATASTOREGETMETADATALIST関連全体のサイズ
        // The list struct itself, whose fields hold the array pointers set above, is copied into
        // its own buffer. Only that buffer's address is passed to the call.
        var getMetaParams = Util_UnmanagedManager.AllocHGlobal(getMetaParamSize, true);
        Marshal.StructureToPtr(dataStoreGetMetaDataListInt, getMetaParams, false);

        // The id is issued and written back through asyncId before the call, so the caller
        // receives it even when the call returns false.
        asyncId = PublishAsyncId();
        // All buffers are released as soon as this returns, so nothing passed in may be used after
        // that point.
        ret = DataStore_GetMetaAsyncByDataListInt(getMetaParams, asyncId);

        // dataList部分を開放
        var ptrBufferOffset =
            dataStoreGetMetaDataListInt.pDataStoreGetMetaParams; // 走査用のオフセットとして使うためバッファのアドレスはここに持っておく
        // Teardown follows the same branch as setup, so the buffers freed match the layout that
        // was built.
        if (pDataList.useDataId)
        {
            Util_UnmanagedManager.FreeHGlobal(dataStoreGetMetaDataListInt.pDataIds, true);

            //ポインターに格納されたアドレスからデータを抽出
            var dataListChild =
                (WUNP_DATASTOREGETMETAPARAM_INT)Marshal.PtrToStructure(ptrBufferOffset,
                    typeof(WUNP_DATASTOREGETMETAPARAM_INT));
            // pPersistenceTarget is only reachable through the marshalled param, which is why the
            // struct is read back before its buffer is freed.
            Util_UnmanagedManager.FreeHGlobal(dataListChild.pPersistenceTarget, true);

            Util_UnmanagedManager.FreeHGlobal(dataStoreGetMetaDataListInt.pDataStoreGetMetaParams, true);
        }
        else
        {
            getMetaParamUnit =
                Marshal.SizeOf(
                    typeof(WUNP_DATASTOREGETMETAPARAM_INT)); // WUNP_DATASTOREGETMETAPARAM_INT当たりの確保サイズ

            // Walks the packed array at the same stride as the fill loop, freeing each param's
            // pPersistenceTarget before the array itself.
            for (i = 0; i < pDataList.countDataStoreGetMetaParams; i++)
            {
                var dataListChild =
                    (WUNP_DATASTOREGETMETAPARAM_INT)Marshal.PtrToStructure(ptrBufferOffset,
                        typeof(WUNP_DATASTOREGETMETAPARAM_INT));
                Util_UnmanagedManager.FreeHGlobal(dataListChild.pPersistenceTarget, true);
                ptrBufferOffset = ptrBufferOffset + getMetaParamUnit;
            }

            Util_UnmanagedManager.FreeHGlobal(dataStoreGetMetaDataListInt.pDataStoreGetMetaParams, true);
        }

        // The list struct's buffer is freed last, after the arrays its fields point to.
        Util_UnmanagedManager.FreeHGlobal(getMetaParams, true);

        return ret;
    }

    /// <summary>
    /// Marshals a change-meta request, including its nested compare parameters, and issues it under
    /// a newly published async id. Every unmanaged buffer is allocated here and freed before
    /// returning. Teardown uses the managed copies (changeMetaParamCInt, tmpCompareParam and the
    /// permission temporaries), which still hold the addresses, so nothing has to be read back.
    /// </summary>
    public static bool DataStore_ChangeMetaAsync(ref WUNP_DATASTORECHANGEMETAPARAM pChangeMetaParam,
        ref uint asyncId)
    {
        bool ret;

        var changeMetaParamCInt = new WUNP_DATASTORECHANGEMETAPARAM_INT();

        // dataId: 操作対象をするデータのID
        changeMetaParamCInt.dataId = pChangeMetaParam.dataId;

        // modificationFlag: 操作対象のフラグ
        changeMetaParamCInt.modificationFlag = pChangeMetaParam.modificationFlag;

        // name: 書き込むメタデータ情報の名前
        // C#の場合文字数指定できないので、終端文字('\0')の位置を指定して文字サイズを抑制する
        string targetName = pChangeMetaParam.name + '\0';
        // Caps the string, terminator included, at 64 chars. A 63-char name plus '\0' is exactly
        // 64 chars and is kept whole.
        var maxIndex = 64;
        if (targetName.Length > maxIndex)
        {
            targetName = targetName.Remove(maxIndex);
        }

        // Marshal.Copy of a char[] writes 2 bytes per char. For example, "abc" plus '\0' is 4
        // chars, so 8 bytes are allocated and all 8 are written.
        var nameLength = targetName.Length * 2; // char型は2バイトで管理してるらしい
        changeMetaParamCInt.pName = Util_UnmanagedManager.AllocHGlobal(nameLength, true);
        Marshal.Copy(targetName.ToCharArray(), 0, changeMetaParamCInt.pName, targetName.Length);

        #region pAccessPermission

        var tmpAccessPermission = new WUNP_DATASTOREPERMISSION_INT();
        tmpAccessPermission.permission = pChangeMetaParam.accessPermission.permission;
        tmpAccessPermission.recipientIdCount = pChangeMetaParam.accessPermission.recipientIdCount;

        // Recipient buffers are only allocated for a positive count. With 0 the pointer stays
        // IntPtr.Zero, and the frees below test the same count before touching it.
        if (tmpAccessPermission.recipientIdCount > 0)
        {
            tmpAccessPermission.pRecipientIds =
                Util_UnmanagedManager.AllocHGlobal((int)tmpAccessPermission.recipientIdCount * 4, true);
            var dst = new IntPtr(tmpAccessPermission.pRecipientIds.ToInt64());
            for (int i = 0; i < tmpAccessPermission.recipientIdCount; i++)
            {
                // Each id is written into a 4-byte slot, so id k sits at byte offset 4k, for
                // example the third id at offset 8.
                Marshal.StructureToPtr(pChangeMetaParam.accessPermission.recipientIds[i], dst, false);
                dst = new IntPtr(dst.ToInt64() + 4);
            }
        }
        else
        {
            tmpAccessPermission.pRecipientIds = IntPtr.Zero;
        }

        #endregion

        var dataStorePermissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        changeMetaParamCInt.pAccessPermission = Util_UnmanagedManager.AllocHGlobal(dataStorePermissionSize, true);
        // The permission struct is copied by value. The managed tmpAccessPermission still holds
        // pRecipientIds, which is how the teardown reaches it.
        Marshal.StructureToPtr(tmpAccessPermission, changeMetaParamCInt.pAccessPermission, false);

        #region pUpdatePermission

        var tmpUpdatePermission = new WUNP_DATASTOREPERMISSION_INT();
        tmpUpdatePermission.permission = pChangeMetaParam.updatePermission.permission;
        tmpUpdatePermission.recipientIdCount = pChangeMetaParam.updatePermission.recipientIdCount;

        if (tmpUpdatePermission.recipientIdCount > 0)
        {
            tmpUpdatePermission.pRecipientIds =
                Util_UnmanagedManager.AllocHGlobal((int)tmpUpdatePermission.recipientIdCount * 4, true);
            var dst = new IntPtr(tmpUpdatePermission.pRecipientIds.ToInt64());
            for (int i = 0; i < tmpUpdatePermission.recipientIdCount; i++)
            {
                Marshal.StructureToPtr(pChangeMetaParam.updatePermission.recipientIds[i], dst, false);
                dst = new IntPtr(dst.ToInt64() + 4);
            }
        }
        else
        {
            tmpUpdatePermission.pRecipientIds = IntPtr.Zero;
        }

        #endregion

        dataStorePermissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        changeMetaParamCInt.pUpdatePermission = Util_UnmanagedManager.AllocHGlobal(dataStorePermissionSize, true);
        Marshal.StructureToPtr(tmpUpdatePermission, changeMetaParamCInt.pUpdatePermission, false);

        // period: データの変更からセーブデータと同期するまでの秒数
        changeMetaParamCInt.period = pChangeMetaParam.period;

        changeMetaParamCInt.dataType = pChangeMetaParam.dataType;

        var dataStoreTagUnit = 48; // タグ1件当たりの確保サイズ

        changeMetaParamCInt.tagsCount = pChangeMetaParam.tagsCount;
        // Each tag takes a fixed 48-byte slot, so 3 tags need 144 bytes. With no tags the size is
        // 0 and pTags stays IntPtr.Zero.
        var dataStoreTagSize = dataStoreTagUnit * (int)changeMetaParamCInt.tagsCount; // tags群の確保量

        if (dataStoreTagSize > 0) changeMetaParamCInt.pTags = Util_UnmanagedManager.AllocHGlobal(dataStoreTagSize, true);
        else changeMetaParamCInt.pTags = IntPtr.Zero;
        
        // When there are no tags this starts at zero, but the loop does not run.
        var tagDst = new IntPtr(changeMetaParamCInt.pTags.ToInt64());
        for (int i = 0; i < changeMetaParamCInt.tagsCount; i++) {
            // 終端文字(\0)を追加する
            var tagWord = pChangeMetaParam.tags[i] + Convert.ToChar(0);
            // A tag plus its '\0' is capped at 24 chars, which is 48 bytes and exactly one slot.
            // For example, "abc" becomes 4 chars, 8 bytes, and a 30-char tag is cut to 24 chars,
            // filling the slot.
            if (tagWord.Length > 24) {
                tagWord = tagWord.Remove(24);
            }
            
            char[] tagChars = tagWord.ToCharArray();
            Marshal.Copy(tagChars, 0, tagDst, tagChars.Length);
            
            // The next tag always starts at the next 48-byte boundary, however short the current
            // one was.
            tagDst = new IntPtr(tagDst.ToInt64() + dataStoreTagUnit);
        }

        changeMetaParamCInt.metaCount = pChangeMetaParam.metaCount;
        int metaCount = (int)changeMetaParamCInt.metaCount;
        // meta is copied one byte per count. With a count of 0, pMeta keeps the struct default.
        if (metaCount > 0)
        {
            changeMetaParamCInt.pMeta = Util_UnmanagedManager.AllocHGlobal(metaCount, true);
            Marshal.Copy(pChangeMetaParam.meta, 0, changeMetaParamCInt.pMeta, (int)changeMetaParamCInt.metaCount);
        }

        changeMetaParamCInt.updatePassword = pChangeMetaParam.updatePassword;
        changeMetaParamCInt.dataStatus = pChangeMetaParam.dataStatus;
        changeMetaParamCInt.referredCount = pChangeMetaParam.referredCount;

        #region pCompareParam

        // The compare parameters mirror the change fields. They are built into their own nested
        // buffers and end up behind pCompareParam.
        var tmpCompareParam = new WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT();
        int compareTagsSize = 0;
        int compareMetaCount = 0;
        var compareAccessPermission = new WUNP_DATASTOREPERMISSION_INT();
        var compareUpdatePermission = new WUNP_DATASTOREPERMISSION_INT();

        tmpCompareParam.comparisonFlag = pChangeMetaParam.compareParam.comparisonFlag;

        // name
        // C#の場合文字数指定できないので、終端文字('\0')の位置を指定して文字サイズを抑制する
        string compareName = pChangeMetaParam.compareParam.name + '\0';
        // The compare name is capped and sized the same way as the change name above.
        var compareMaxIndex = 64;
        if (compareName.Length > compareMaxIndex)
        {
            compareName = compareName.Remove(compareMaxIndex);
        }

        var compareNameLength = compareName.Length * 2; // char型は2バイトで管理してるらしい
        tmpCompareParam.pName = Util_UnmanagedManager.AllocHGlobal(compareNameLength, true);
        Marshal.Copy(compareName.ToCharArray(), 0, tmpCompareParam.pName, compareName.Length);

        #region tmpCompareParam.pAccessPermission

        // The compare permissions follow the same allocation rules as the change permissions,
        // including IntPtr.Zero for a count of 0.
        compareAccessPermission.permission = pChangeMetaParam.compareParam.accessPermission.permission;
        compareAccessPermission.recipientIdCount = pChangeMetaParam.compareParam.accessPermission.recipientIdCount;

        if (compareAccessPermission.recipientIdCount > 0)
        {
            compareAccessPermission.pRecipientIds =
                Util_UnmanagedManager.AllocHGlobal((int)compareAccessPermission.recipientIdCount * 4, true);
            var dst = new IntPtr(compareAccessPermission.pRecipientIds.ToInt64());
            for (int i = 0; i < compareAccessPermission.recipientIdCount; i++)
            {
                Marshal.StructureToPtr(pChangeMetaParam.compareParam.accessPermission.recipientIds[i], dst,
                    false);
                dst = new IntPtr(dst.ToInt64() + 4);
            }
        }
        else
        {
            compareAccessPermission.pRecipientIds = IntPtr.Zero;
        }

        #endregion
        
        var compareAccessPermissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        tmpCompareParam.pAccessPermission = Util_UnmanagedManager.AllocHGlobal(compareAccessPermissionSize, true);
        Marshal.StructureToPtr(compareAccessPermission, tmpCompareParam.pAccessPermission, false);

        #region tmpCompareParam.pUpdatePermission;

        compareUpdatePermission.permission = pChangeMetaParam.compareParam.updatePermission.permission;
        compareUpdatePermission.recipientIdCount = pChangeMetaParam.compareParam.updatePermission.recipientIdCount;

        if (compareUpdatePermission.recipientIdCount > 0)
        {
            compareUpdatePermission.pRecipientIds =
                Util_UnmanagedManager.AllocHGlobal((int)compareUpdatePermission.recipientIdCount * 4, true);
            var dst = new IntPtr(compareUpdatePermission.pRecipientIds.ToInt64());
            for (int i = 0; i < compareUpdatePermission.recipientIdCount; i++)
            {
                Marshal.StructureToPtr(pChangeMetaParam.compareParam.updatePermission.recipientIds[i], dst,
                    false);
                dst = new IntPtr(dst.ToInt64() + 4);
            }
        }
        else
        {
            compareUpdatePermission.pRecipientIds = IntPtr.Zero;
        }

        #endregion
        
        var compareUpdatePermissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        tmpCompareParam.pUpdatePermission = Util_UnmanagedManager.AllocHGlobal(compareUpdatePermissionSize, true);
        Marshal.StructureToPtr(compareUpdatePermission, tmpCompareParam.pUpdatePermission, false);

        tmpCompareParam.period = pChangeMetaParam.compareParam.period;

        tmpCompareParam.dataType = pChangeMetaParam.compareParam.dataType;

        dataStoreTagUnit = 48;
        tmpCompareParam.tagsCount = pChangeMetaParam.compareParam.tagsCount;
        compareTagsSize = dataStoreTagUnit * (int)tmpCompareParam.tagsCount;
        int tagsCount = (int)tmpCompareParam.tagsCount;
        // The compare tags use the same 48-byte slots and 24-char cap as the change tags.
        if (compareTagsSize > 0) tmpCompareParam.pTags = Util_UnmanagedManager.AllocHGlobal(compareTagsSize, true);
        else tmpCompareParam.pTags = IntPtr.Zero;
        
        var compareTagDst = new IntPtr(tmpCompareParam.pTags.ToInt64());
        for (int i = 0; i < tagsCount; i++) {
            // 終端文字(\0)を追加する
            var tagWord = pChangeMetaParam.compareParam.tags[i] + Convert.ToChar(0);
            if (tagWord.Length > 24) {
                tagWord = tagWord.Remove(24);
            }
            
            char[] tagChars = tagWord.ToCharArray();
            Marshal.Copy(tagChars, 0, compareTagDst, tagChars.Length);
            
            compareTagDst = new IntPtr(compareTagDst.ToInt64() + dataStoreTagUnit);
        }

        tmpCompareParam.metaCount = pChangeMetaParam.compareParam.metaCount;
        compareMetaCount = (int)tmpCompareParam.metaCount;
        // The compare meta gets a buffer only when its count is positive, and the free below
        // checks the same count.
        if (compareMetaCount > 0)
        {
            tmpCompareParam.pMeta = Util_UnmanagedManager.AllocHGlobal(compareMetaCount, true);
            Marshal.Copy(pChangeMetaParam.compareParam.meta, 0, tmpCompareParam.pMeta,
                (int)tmpCompareParam.metaCount);
        }

        tmpCompareParam.dataStatus = pChangeMetaParam.compareParam.dataStatus;
        tmpCompareParam.referredCount = pChangeMetaParam.compareParam.referredCount;

        var compareParamSize = Marshal.SizeOf(typeof(WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT));
        changeMetaParamCInt.pCompareParam = Util_UnmanagedManager.AllocHGlobal(compareParamSize, true);
        // The compare struct is written into its own buffer only after all its pointer fields are
        // set, because StructureToPtr copies the current field values.
        Marshal.StructureToPtr(tmpCompareParam, changeMetaParamCInt.pCompareParam, false);

        #endregion

        // The outer struct is marshalled last so it captures every nested pointer assigned above.
        var changeMetaParamSize = Marshal.SizeOf(changeMetaParamCInt);
        var changeMetaParamCIntPointer = Util_UnmanagedManager.AllocHGlobal(changeMetaParamSize, true);
        Marshal.StructureToPtr(changeMetaParamCInt, changeMetaParamCIntPointer, false);

        asyncId = PublishAsyncId();
        // The id is issued before the call and returned through asyncId whatever the result.
        ret = DataStore_ChangeMetaAsyncInt(changeMetaParamCIntPointer, asyncId);

        // Freeing the outer buffer first is safe for the rest of teardown because every nested
        // address is still held in managed copies.
        Util_UnmanagedManager.FreeHGlobal(changeMetaParamCIntPointer, true);

        {
            // The compare buffers are freed under the same conditions that allocated them, so
            // IntPtr.Zero pointers are skipped.
            Util_UnmanagedManager.FreeHGlobal(changeMetaParamCInt.pCompareParam, true);

            if ( compareMetaCount > 0 ) Util_UnmanagedManager.FreeHGlobal(tmpCompareParam.pMeta, true);
            if ( compareTagsSize > 0 ) Util_UnmanagedManager.FreeHGlobal(tmpCompareParam.pTags, true);
            Util_UnmanagedManager.FreeHGlobal(tmpCompareParam.pUpdatePermission, true);
            if (compareUpdatePermission.recipientIdCount > 0)
                Util_UnmanagedManager.FreeHGlobal(compareUpdatePermission.pRecipientIds, true);
            Util_UnmanagedManager.FreeHGlobal(tmpCompareParam.pAccessPermission, true);
            if (compareAccessPermission.recipientIdCount > 0)
                Util_UnmanagedManager.FreeHGlobal(compareAccessPermission.pRecipientIds, true);

            Util_UnmanagedManager.FreeHGlobal(tmpCompareParam.pName, true);
        }

        {
            // The change-field buffers are freed using the same size and count tests as their
            // allocation.
            if (metaCount > 0)
                Util_UnmanagedManager.FreeHGlobal(changeMetaParamCInt.pMeta, true);
            if ( dataStoreTagSize > 0 ) Util_UnmanagedManager.FreeHGlobal(changeMetaParamCInt.pTags, true);
            Util_UnmanagedManager.FreeHGlobal(changeMetaParamCInt.pUpdatePermission, true);
            if (tmpUpdatePermission.recipientIdCount > 0)
                Util_UnmanagedManager.FreeHGlobal(tmpUpdatePermission.pRecipientIds, true);
            Util_UnmanagedManager.FreeHGlobal(changeMetaParamCInt.pAccessPermission, true);
            if (tmpAccessPermission.recipientIdCount > 0)
                Util_UnmanagedManager.FreeHGlobal(tmpAccessPermission.pRecipientIds, true);
            Util_UnmanagedManager.FreeHGlobal(changeMetaParamCInt.pName, true);
        }

        return ret;
    }

    /// <summary>
    /// Frees a change-meta struct and everything nested under it by reading the permission and
    /// compare structs back from unmanaged memory. It suits a struct built with the layout used in
    /// DataStore_ChangeMetaAsync.
    /// </summary>
    private static void FreeWUNP_DATASTORECHANGEMETAPARAM_INT(WUNP_DATASTORECHANGEMETAPARAM_INT changemetaparam)
    {
        
        Util_UnmanagedManager.FreeHGlobal(changemetaparam.pName, true);

        // The permission struct is read back before its buffer is freed, because its recipient-id
        // pointer is stored only there.
        var accessPermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure(changemetaparam.pAccessPermission,
            typeof(WUNP_DATASTOREPERMISSION_INT));
        if (accessPermission.recipientIdCount > 0)
            Util_UnmanagedManager.FreeHGlobal(accessPermission.pRecipientIds, true);
        Util_UnmanagedManager.FreeHGlobal(changemetaparam.pAccessPermission, true);

        var updatePermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure(changemetaparam.pUpdatePermission,
            typeof(WUNP_DATASTOREPERMISSION_INT));
        if (updatePermission.recipientIdCount > 0)
            Util_UnmanagedManager.FreeHGlobal(updatePermission.pRecipientIds, true);
        Util_UnmanagedManager.FreeHGlobal(changemetaparam.pUpdatePermission, true);

        // Tests counts where the builder tested byte sizes. The two agree, since a tag size is 48
        // times the count.
        if ( changemetaparam.tagsCount > 0 ) Util_UnmanagedManager.FreeHGlobal(changemetaparam.pTags, true);
        if ( changemetaparam.metaCount > 0 ) Util_UnmanagedManager.FreeHGlobal(changemetaparam.pMeta, true);

        
        // The compare struct is copied out first, so its nested pointers stay usable until
        // pCompareParam itself is freed at the end.
        var dataCompareParam = (WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT)Marshal.PtrToStructure(changemetaparam.pCompareParam,
            typeof(WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT));
        
        Util_UnmanagedManager.FreeHGlobal(dataCompareParam.pName, true);

        var compareAccessPermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure(dataCompareParam.pAccessPermission,
            typeof(WUNP_DATASTOREPERMISSION_INT));
        var compareUpdatePermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure(dataCompareParam.pUpdatePermission,
            typeof(WUNP_DATASTOREPERMISSION_INT));

        if (compareAccessPermission.recipientIdCount > 0)
            Util_UnmanagedManager.FreeHGlobal(compareAccessPermission.pRecipientIds, true);
        if (compareUpdatePermission.recipientIdCount > 0)
            Util_UnmanagedManager.FreeHGlobal(compareUpdatePermission.pRecipientIds, true);

        // Both compare permission buffers are freed only after their recipient-id pointers have
        // been read out and released.
        Util_UnmanagedManager.FreeHGlobal(dataCompareParam.pAccessPermission, true);
        Util_UnmanagedManager.FreeHGlobal(dataCompareParam.pUpdatePermission, true);

        if ( dataCompareParam.tagsCount > 0 ) Util_UnmanagedManager.FreeHGlobal(dataCompareParam.pTags, true);
        if ( dataCompareParam.metaCount > 0 ) Util_UnmanagedManager.FreeHGlobal(dataCompareParam.pMeta, true);
        
        // The compare struct's own buffer goes last, after every buffer its fields pointed to.
        Util_UnmanagedManager.FreeHGlobal(changemetaparam.pCompareParam, true);
    }
}
