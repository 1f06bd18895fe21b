/*
 * Converts data store requests from managed structs into native memory for the `...Int` calls, and
 * copies native result records back into managed structs. Each outgoing method builds a
 * native-layout struct and points its pointer fields at separately allocated blocks. It marshals
 * that struct into one more block, publishes an async id and calls the `...Int` function, then
 * frees every block before returning. Incoming conversion reads a native record and follows each
 * pointer, copying recipient ids, tags, ratings and meta bytes by their counts at fixed strides.
 * Search results are an array of such records, and each one is fed through the meta info
 * conversion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

public partial class WiiUNexPlugin : MonoBehaviour {
  /// <summary>
  /// Reads the native meta record at `pSrc` and fills `pDst` field by field. The name, both
  /// permission pointers and all four time pointers are always dereferenced, so the record must
  /// carry valid addresses for them. Counts gate only the array copies. When a count is zero, that
  /// array field of `pDst` is left as it was. In a freshly allocated result entry, that means it
  /// stays null.
  /// </summary>
  static public void DataStore_ExchangeMetaInfo( ref WUNP_DATASTOREMETAINFO pDst, IntPtr pSrc ) {
    WUNP_DATASTOREMETAINFO_INT meta = (WUNP_DATASTOREMETAINFO_INT)Marshal.PtrToStructure( pSrc, typeof( WUNP_DATASTOREMETAINFO_INT ) );
    pDst.dataId = meta.dataId;
    pDst.ownerId = meta.ownerId;
    pDst.size = meta.size;
    // Reads a fixed 64 UTF-16 characters, which is 128 bytes, from the name pointer.
    pDst.name = Marshal.PtrToStringUni( meta.pName, 64 );
    pDst.dataType = meta.dataType;
    pDst.period = meta.period;
    WUNP_DATASTOREPERMISSION_INT accessPermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure( meta.pAccessPermission, typeof( WUNP_DATASTOREPERMISSION_INT ) );
    // A new permission struct replaces any earlier one, so a previous `recipientIds` array is
    // dropped even when the new count is zero.
    pDst.accessPermission = new WUNP_DATASTOREPERMISSION();
    pDst.accessPermission.permission = accessPermission.permission;
    pDst.accessPermission.recipientIdCount = accessPermission.recipientIdCount;
    if( accessPermission.recipientIdCount > 0 ) {
      pDst.accessPermission.recipientIds = new uint[ accessPermission.recipientIdCount ];
      // Recipient ids are packed back to back, 4 bytes apart.
      IntPtr pTmp = new IntPtr( accessPermission.pRecipientIds.ToInt64() );
      for( int i = 0; i < accessPermission.recipientIdCount; i++ ) {
        // Each id is read as a `uint` through `PtrToStructure` and then the pointer steps 4 bytes.
        // For example, id 2 is read at `pRecipientIds + 8`.
        pDst.accessPermission.recipientIds[ i ] = (uint)Marshal.PtrToStructure( pTmp, typeof( uint ) );
        pTmp = new IntPtr( pTmp.ToInt64() + sizeof( uint ) );
      }
    }
    // The update permission uses the same layout and copy steps as the access permission above.
    WUNP_DATASTOREPERMISSION_INT updatePermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure( meta.pUpdatePermission, typeof( WUNP_DATASTOREPERMISSION_INT ) );
    pDst.updatePermission = new WUNP_DATASTOREPERMISSION();
    pDst.updatePermission.permission = updatePermission.permission;
    pDst.updatePermission.recipientIdCount = updatePermission.recipientIdCount;
    if( updatePermission.recipientIdCount > 0 ) {
      pDst.updatePermission.recipientIds = new uint[ updatePermission.recipientIdCount ];
      IntPtr pTmp = new IntPtr( updatePermission.pRecipientIds.ToInt64() );
      for( int i = 0; i < updatePermission.recipientIdCount; i++ ) {
        pDst.updatePermission.recipientIds[ i ] = (uint)Marshal.PtrToStructure( pTmp, typeof( uint ) );
        pTmp = new IntPtr( pTmp.ToInt64() + sizeof( uint ) );
      }
    }
    // Each time value is its own native block, read by the managed layout of `WUNP_DATETIME`, so
    // that struct must match the native one.
    pDst.createTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pCreateTime, typeof( WUNP_DATETIME ) );
    pDst.updateTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pUpdateTime, typeof( WUNP_DATETIME ) );
    pDst.dataStatus = meta.dataStatus;
    pDst.referredCount = meta.referredCount;
    pDst.referDataId = meta.referDataId;
    pDst.dataFlag = meta.dataFlag;
    pDst.referredTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pReferredTime, typeof( WUNP_DATETIME ) );
    pDst.expireTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pExpireTime, typeof( WUNP_DATETIME ) );
    pDst.tagsCount = meta.tagsCount;
    if( meta.tagsCount > 0 ) {
      pDst.tags = new string[ meta.tagsCount ];
      IntPtr pTmp = new IntPtr( meta.pTags.ToInt64() );
      for( int i = 0; i < meta.tagsCount; i++ ) {
        // Tags sit in 48-byte slots, and each is read as exactly 24 UTF-16 characters. For
        // example, tag 2 starts at `pTags + 96`.
        pDst.tags[ i ] = Marshal.PtrToStringUni( pTmp, 24 );
        pTmp = new IntPtr( pTmp.ToInt64() + 48 );
      }
    }
    pDst.ratingCount = meta.ratingCount;
    if( meta.ratingCount > 0 ) {
      pDst.rating = new WUNP_DATASTORERATINGINFO[ meta.ratingCount ];
      IntPtr pTmp = new IntPtr( meta.pRating.ToInt64() );
      for( int i = 0; i < meta.ratingCount; i++ ) {
        pDst.rating[ i ] = (WUNP_DATASTORERATINGINFO)Marshal.PtrToStructure( pTmp, typeof( WUNP_DATASTORERATINGINFO ) );
        // The stride is the marshaled size of the rating struct, so a mismatch between its managed
        // and native layout would shift every entry after the first.
        pTmp = new IntPtr( pTmp.ToInt64() + Marshal.SizeOf( typeof( WUNP_DATASTORERATINGINFO ) ) );
      }
    }
    pDst.metaCount = meta.metaCount;
    if( meta.metaCount > 0 ) {
      pDst.meta = new byte[ meta.metaCount ];
      // `metaCount` is cast to `int` for `Marshal.Copy`, and the bytes are copied in one block
      // rather than one at a time.
      Marshal.Copy( meta.pMeta, pDst.meta, 0, (int)meta.metaCount );
    }
    pDst.isValid = meta.isValid;
  }
  /// <summary>
  /// Performs the same copy as the `IntPtr` overload, but for a record that has already been read
  /// into a struct. A change to the record layout must be made in both versions.
  /// </summary>
  static private void DataStore_ExchangeMetaInfo( ref WUNP_DATASTOREMETAINFO pDst, WUNP_DATASTOREMETAINFO_INT meta ) {
    pDst.dataId = meta.dataId;
    pDst.ownerId = meta.ownerId;
    pDst.size = meta.size;
    pDst.name = Marshal.PtrToStringUni( meta.pName, 64 );
    pDst.dataType = meta.dataType;
    pDst.period = meta.period;
    WUNP_DATASTOREPERMISSION_INT accessPermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure( meta.pAccessPermission, typeof( WUNP_DATASTOREPERMISSION_INT ) );
    pDst.accessPermission = new WUNP_DATASTOREPERMISSION();
    pDst.accessPermission.permission = accessPermission.permission;
    pDst.accessPermission.recipientIdCount = accessPermission.recipientIdCount;
    if( accessPermission.recipientIdCount > 0 ) {
      pDst.accessPermission.recipientIds = new uint[ accessPermission.recipientIdCount ];
      IntPtr pTmp = new IntPtr( accessPermission.pRecipientIds.ToInt64() );
      for( int i = 0; i < accessPermission.recipientIdCount; i++ ) {
        pDst.accessPermission.recipientIds[ i ] = (uint)Marshal.PtrToStructure( pTmp, typeof( uint ) );
        pTmp = new IntPtr( pTmp.ToInt64() + sizeof( uint ) );
      }
    }
    WUNP_DATASTOREPERMISSION_INT updatePermission = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure( meta.pUpdatePermission, typeof( WUNP_DATASTOREPERMISSION_INT ) );
    pDst.updatePermission = new WUNP_DATASTOREPERMISSION();
    pDst.updatePermission.permission = updatePermission.permission;
    pDst.updatePermission.recipientIdCount = updatePermission.recipientIdCount;
    if( updatePermission.recipientIdCount > 0 ) {
      pDst.updatePermission.recipientIds = new uint[ updatePermission.recipientIdCount ];
      IntPtr pTmp = new IntPtr( updatePermission.pRecipientIds.ToInt64() );
      for( int i = 0; i < updatePermission.recipientIdCount; i++ ) {
        pDst.updatePermission.recipientIds[ i ] = (uint)Marshal.PtrToStructure( pTmp, typeof( uint ) );
        pTmp = new IntPtr( pTmp.ToInt64() + sizeof( uint ) );
      }
    }
    pDst.createTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pCreateTime, typeof( WUNP_DATETIME ) );
    pDst.updateTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pUpdateTime, typeof( WUNP_DATETIME ) );
    pDst.dataStatus = meta.dataStatus;
    pDst.referredCount = meta.referredCount;
    pDst.referDataId = meta.referDataId;
    pDst.dataFlag = meta.dataFlag;
    pDst.referredTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pReferredTime, typeof( WUNP_DATETIME ) );
    pDst.expireTime = (WUNP_DATETIME)Marshal.PtrToStructure( meta.pExpireTime, typeof( WUNP_DATETIME ) );
    pDst.tagsCount = meta.tagsCount;
    if( meta.tagsCount > 0 ) {
      pDst.tags = new string[ meta.tagsCount ];
      IntPtr pTmp = new IntPtr( meta.pTags.ToInt64() );
      for( int i = 0; i < meta.tagsCount; i++ ) {
        pDst.tags[ i ] = Marshal.PtrToStringUni( pTmp, 24 );
        pTmp = new IntPtr( pTmp.ToInt64() + 48 );
      }
    }
    pDst.ratingCount = meta.ratingCount;
    if( meta.ratingCount > 0 ) {
      pDst.rating = new WUNP_DATASTORERATINGINFO[ meta.ratingCount ];
      IntPtr pTmp = new IntPtr( meta.pRating.ToInt64() );
      for( int i = 0; i < meta.ratingCount; i++ ) {
        pDst.rating[ i ] = (WUNP_DATASTORERATINGINFO)Marshal.PtrToStructure( pTmp, typeof( WUNP_DATASTORERATINGINFO ) );
        pTmp = new IntPtr( pTmp.ToInt64() + Marshal.SizeOf( typeof( WUNP_DATASTORERATINGINFO ) ) );
      }
    }
    pDst.metaCount = meta.metaCount;
    if( meta.metaCount > 0 ) {
      pDst.meta = new byte[ meta.metaCount ];
      Marshal.Copy( meta.pMeta, pDst.meta, 0, (int)meta.metaCount );
    }
    pDst.isValid = meta.isValid;
  }
  static public void DataStore_ExchangeSearchResult( ref WUNP_DATASTORERESULTPARAM pDst, IntPtr pSrc ) {
    WUNP_DATASTORERESULTPARAM_INT result = (WUNP_DATASTORERESULTPARAM_INT)Marshal.PtrToStructure( pSrc, typeof( WUNP_DATASTORERESULTPARAM_INT ) );
    pDst.totalCount = result.totalCount;
    pDst.totalCountType = result.totalCountType;
    pDst.resultCount = result.resultCount;
    // The array is created even when `resultCount` is zero, giving an empty array rather than
    // null.
    pDst.result = new WUNP_DATASTOREMETAINFO[ result.resultCount ];
    // Records are packed at the marshaled size of the native struct, so entry i lies at `pResult +
    // i * metaSize`. For example, entry 3 starts `3 * metaSize` bytes in.
    int metaSize = Marshal.SizeOf( typeof( WUNP_DATASTOREMETAINFO_INT ) );
    for( int i = 0; i < result.resultCount; i++ ) {
      // Passing the array element by `ref` fills it in place, with no copy back.
      DataStore_ExchangeMetaInfo( ref pDst.result[ i ], new IntPtr( (long)( result.pResult ) + i * metaSize ) );
    }
  }
  /// <summary>
  /// Builds the native search struct from `pSearchParam`, placing each id list, date, result range
  /// and tag table in its own block. It marshals the struct into one more block and calls
  /// `DataStore_SearchObjectAsyncInt`. Every block is freed as soon as that call returns, so
  /// nothing here keeps them alive for the asynchronous work.
  /// </summary>
  static public bool DataStore_SearchObjectAsync( ref WUNP_DATASTORESEARCHPARAM pSearchParam, ref uint asyncId ) {
    Boolean ret;
    Int32 size;
    WUNP_DATASTORESEARCHPARAM_INT SearchParam = new WUNP_DATASTORESEARCHPARAM_INT();
    SearchParam.searchType = pSearchParam.searchType;
    SearchParam.ownerIdCount = pSearchParam.ownerIdCount;
    if( SearchParam.ownerIdCount > 0 ) {
      // Ids take 4 bytes each, so 3 owners need 12 bytes. `pSearchParam.ownerId` must hold at
      // least `ownerIdCount` entries.
      size = sizeof( uint ) * (int)SearchParam.ownerIdCount;
      SearchParam.pOwnerId = Util_UnmanagedManager.AllocHGlobal( size, true );
      IntPtr pTmp = new IntPtr( SearchParam.pOwnerId.ToInt64() );
      for( int i = 0; i < SearchParam.ownerIdCount; i++ ) {
        Marshal.StructureToPtr( pSearchParam.ownerId[ i ], pTmp, false );
        pTmp = new IntPtr( pTmp.ToInt64() + sizeof( uint ) );
      }
    }
    SearchParam.ownerType = pSearchParam.ownerType;
    SearchParam.destinationIdCount = pSearchParam.destinationIdCount;
    // Destination ids follow the same layout and rules as owner ids.
    if( SearchParam.destinationIdCount > 0 ) {
      size = sizeof( uint ) * (int)SearchParam.destinationIdCount;
      SearchParam.pDestinationId = Util_UnmanagedManager.AllocHGlobal( size, true );
      IntPtr pTmp = new IntPtr( SearchParam.pDestinationId.ToInt64() );
      for( int i = 0; i < SearchParam.destinationIdCount; i++ ) {
        Marshal.StructureToPtr( pSearchParam.destinationId[ i ], pTmp, false );
        pTmp = new IntPtr( pTmp.ToInt64() + sizeof( uint ) );
      }
    }
    SearchParam.dataType = pSearchParam.dataType;
    // All four date bounds are always allocated and copied, whatever their values, and they share
    // this one block size.
    size = Marshal.SizeOf( typeof( WUNP_DATETIME ) );
    SearchParam.pCreatedAfter = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pSearchParam.createdAfter, SearchParam.pCreatedAfter, false );
    SearchParam.pCreatedBefore = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pSearchParam.createdBefore, SearchParam.pCreatedBefore, false );
    SearchParam.pUpdatedAfter = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pSearchParam.updatedAfter, SearchParam.pUpdatedAfter, false );
    SearchParam.pUpdatedBefore = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pSearchParam.updatedBefore, SearchParam.pUpdatedBefore, false );
    SearchParam.sortOrderColumn = pSearchParam.sortOrderColumn;
    SearchParam.sortOrder = pSearchParam.sortOrder;
    size = Marshal.SizeOf( typeof( WUNP_DATASTORERESULTRANGE ) );
    SearchParam.pResultRange = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pSearchParam.resultRange, SearchParam.pResultRange, false );
    SearchParam.resultOption = pSearchParam.resultOption;
    // Each tag gets a 48-byte slot, matching the slot stride used when tags are read back.
    Int32 tagLength = 48;
    SearchParam.tagsCount = pSearchParam.tagsCount;
    Int32 tagsSize = tagLength * (int)SearchParam.tagsCount;
    if( tagsSize > 0 ) {
      SearchParam.pTags = Util_UnmanagedManager.AllocHGlobal( tagsSize, true );
    }
    else {
      // With no tags the pointer is zero, and the loop below does not run.
      SearchParam.pTags = IntPtr.Zero;
    }
    IntPtr pTagOffset = new IntPtr( SearchParam.pTags.ToInt64() );
    for( int i = 0; i < SearchParam.tagsCount; i++ ) {
      // A terminator is appended and the string is cut to at most 24 characters. For example,
      // "abc" becomes 4 characters, so 8 bytes are copied to the start of its slot and the next
      // tag begins 48 bytes later.
      String tag = pSearchParam.tags[ i ] + '\0';
      if( tag.Length > 24 ) {
        tag = tag.Remove( 24 );
      }
      char[] tagChars = tag.ToCharArray();
      Marshal.Copy( tagChars, 0, pTagOffset, tagChars.Length );
      pTagOffset = new IntPtr( pTagOffset.ToInt64() + tagLength );
    }
    SearchParam.minimalRatingFrequency =pSearchParam.minimalRatingFrequency;
    // The size is taken after every pointer field is set. `StructureToPtr` copies those addresses,
    // so the child blocks must stay allocated until the call has returned.
    size = Marshal.SizeOf( SearchParam );
    var pSearchOption = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( SearchParam, pSearchOption, false );
    // `asyncId` is assigned before the call, so the caller holds the id even when the call returns
    // false.
    asyncId = PublishAsyncId();
    ret = DataStore_SearchObjectAsyncInt( pSearchOption, asyncId );
    // The outer block is freed first and the children afterwards. Each conditional free mirrors
    // the condition its allocation used, so only allocated blocks are released.
    Util_UnmanagedManager.FreeHGlobal( pSearchOption, true );
    if( pSearchParam.tagsCount > 0 ) {
      Util_UnmanagedManager.FreeHGlobal( SearchParam.pTags, true );
    }
    Util_UnmanagedManager.FreeHGlobal( SearchParam.pResultRange, true );
    Util_UnmanagedManager.FreeHGlobal( SearchParam.pUpdatedBefore, true );
    Util_UnmanagedManager.FreeHGlobal( SearchParam.pUpdatedAfter, true );
    Util_UnmanagedManager.FreeHGlobal( SearchParam.pCreatedBefore, true );
    Util_UnmanagedManager.FreeHGlobal( SearchParam.pCreatedAfter, true );
    if( SearchParam.destinationIdCount > 0 ) {
      Util_UnmanagedManager.FreeHGlobal( SearchParam.pDestinationId, true );
    }
    if( SearchParam.ownerIdCount > 0 ) {
      Util_UnmanagedManager.FreeHGlobal( SearchParam.pOwnerId, true );
    }
    return ret;

  }
  /// <summary>
  /// The delete parameter is marshaled directly, with no pointer fields to convert, then passed to
  /// the native call and freed right after it.
  /// </summary>
  static public bool DataStore_DeleteObjectAsync( ref WUNP_DATASTOREDELETEPARAM pDelParam, ref uint asyncId ) {
    Boolean ret;
    var size = Marshal.SizeOf( typeof( WUNP_DATASTOREDELETEPARAM ) );
    var pDeleteOption = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pDelParam, pDeleteOption, false );
    asyncId = PublishAsyncId();
    ret = DataStore_DeleteObjectAsyncInt( pDeleteOption, asyncId );
    Util_UnmanagedManager.FreeHGlobal( pDeleteOption, true );
    return ret;

  }
  /// <summary>
  /// Chooses one of two encodings by `useDataId`, either a list of data ids or a list of delete
  /// params, and sets only the pointer for that choice. The caller owns the allocated list and must
  /// free the same field by the same flag.
  /// </summary>
  static private WUNP_DATASTOREDELETEDATALIST_INT MakeWUNP_DATASTOREDELETEDATALIST_INT( ref WUNP_DATASTOREDELETEDATALIST pDelParam ) {
    WUNP_DATASTOREDELETEDATALIST_INT param = new WUNP_DATASTOREDELETEDATALIST_INT();
    param.useDataId = pDelParam.useDataId ? 1 : 0;
    param.transactional = pDelParam.transactional ? 1 : 0;
    UInt64 paramCount = 0;
    if( pDelParam.useDataId == true ) {
      paramCount = param.countDataIds = pDelParam.countDataIds;
      // The converter is given `pDataIds.Length`, while `countDataIds` is copied separately, so
      // the count sent natively and the buffer length come from different sources.
      param.pDataIds = ConvertUlongArrayIntoCUlongArray( pDelParam.pDataIds, pDelParam.pDataIds.Length );
    }
    else {
      paramCount = param.countDataStoreDeleteParams = pDelParam.countDataStoreDeleteParams;
      int size = Marshal.SizeOf( typeof( WUNP_DATASTOREDELETEPARAM ) );
      // Params are written back to back. For example, 2 params take `2 * size` bytes, and the
      // second starts at offset `size`.
      var pDeleteParamOffset = param.pDataStoreDeleteParams = Util_UnmanagedManager.AllocHGlobal( size * (int)pDelParam.countDataStoreDeleteParams, true );
      // C# allows a `UInt64` to index an array, so the loop can use the same type as the count.
      for( UInt64 i = 0; i < paramCount; i++ ) {
        Marshal.StructureToPtr( pDelParam.dataStoreDeleteParams[ i ], pDeleteParamOffset, false );
        pDeleteParamOffset = new IntPtr( pDeleteParamOffset.ToInt64() + size );
      }
    }
    return param;
  }
  static public bool DataStore_DeleteObjectAsyncByDataList( ref WUNP_DATASTOREDELETEDATALIST pDelParam, ref uint asyncId ) {
    Boolean ret;
    WUNP_DATASTOREDELETEDATALIST_INT DelListParam = MakeWUNP_DATASTOREDELETEDATALIST_INT( ref pDelParam );
    var size = Marshal.SizeOf( DelListParam );
    var pDeleteOption = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( DelListParam, pDeleteOption, false );
    asyncId = PublishAsyncId();
    ret = DataStore_DeleteObjectAsyncByDataListInt( pDeleteOption, asyncId );
    // This branch tests the same `useDataId` flag as the allocation did, so the list that was
    // built is the one freed.
    if( pDelParam.useDataId == true ) {
      Util_UnmanagedManager.FreeHGlobal( DelListParam.pDataIds, true );
    }
    else {
      Util_UnmanagedManager.FreeHGlobal( DelListParam.pDataStoreDeleteParams, true );
    }
    Util_UnmanagedManager.FreeHGlobal( pDeleteOption, true );
    return ret;
  }
  /// <summary>
  /// Copies whole elements of `array` into a native buffer of `pUpdateParam.size` bytes. The buffer
  /// is passed with the marshaled update parameter to the native call, and both blocks are freed
  /// after it returns.
  /// </summary>
  static public bool DataStore_UpdateObjectAsync<T>( ref WUNP_DATASTOREUPDATEPARAM pUpdateParam, ref T[] array, ref uint asyncId )
    where T:struct{
    Boolean ret;
    int size = Marshal.SizeOf( pUpdateParam );
    var pUpdateOption = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pUpdateParam, pUpdateOption, false );
    var pUpdateData = Util_UnmanagedManager.AllocHGlobal( (int)pUpdateParam.size, true );
    size = Marshal.SizeOf( typeof( T ) );
    // Integer division drops any partial element. A size of 10 with a 4-byte `T` gives 2 elements
    // and 8 written bytes, leaving the last 2 bytes as allocated. `array` needs at least `length`
    // entries, or indexing throws.
    int length = (int)( pUpdateParam.size / size );
    IntPtr pOffset = new IntPtr( pUpdateData.ToInt64() );
    for( int i = 0; i < length; i++ ) {
      Marshal.StructureToPtr( array[ i ], pOffset, false );
      pOffset = new IntPtr( pOffset.ToInt64() + size );
    }
    asyncId = PublishAsyncId();
    ret = DataStore_UpdateObjectAsyncInt( pUpdateOption, pUpdateData, asyncId );
    Util_UnmanagedManager.FreeHGlobal( pUpdateData, true );
    Util_UnmanagedManager.FreeHGlobal( pUpdateOption, true );
    return ret;
  }
  /// <summary>
  /// Builds the native get struct with its persistence target in a separate block, then passes
  /// `getBufSize` unchanged to the native call.
  /// </summary>
  static public bool DataStore_GetObjectAsync( ref WUNP_DATASTOREGETPARAM pGetParam, uint getBufSize, ref uint asyncId ) {
    Boolean ret;
    WUNP_DATASTOREGETPARAM_INT GetParam = new WUNP_DATASTOREGETPARAM_INT();
    GetParam.dataId = pGetParam.dataId;
    GetParam.accessPassword = pGetParam.accessPassword;
    WUNP_DATASTOREPERSISTENCETARGET persistenceTarget = new WUNP_DATASTOREPERSISTENCETARGET();
    persistenceTarget.ownerId = pGetParam.persistenceTarget.ownerId;
    persistenceTarget.persistenceSlotId = pGetParam.persistenceTarget.persistenceSlotId;
    int size = Marshal.SizeOf( typeof( WUNP_DATASTOREPERSISTENCETARGET ) );
    GetParam.pPersistenceTarget = Util_UnmanagedManager.AllocHGlobal( size, true );
    // The target is written before `GetParam` is marshaled, because `GetParam` carries the
    // target's address into the outer block.
    Marshal.StructureToPtr( persistenceTarget, GetParam.pPersistenceTarget, false );
    size = Marshal.SizeOf( GetParam );
    var pGetOption = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( GetParam, pGetOption, false );
    asyncId = PublishAsyncId();
    ret = DataStore_GetObjectAsyncInt( pGetOption, getBufSize, asyncId );
    // The outer block is freed first and the target block after, once the call has returned.
    Util_UnmanagedManager.FreeHGlobal( pGetOption, true );
    Util_UnmanagedManager.FreeHGlobal( GetParam.pPersistenceTarget, true );
    return ret;

  }
  /// <summary>
  /// Marshals the touch parameter as it stands, because it has no pointer fields, and frees the
  /// block after the call.
  /// </summary>
  static public bool DataStore_TouchObjectAsync( ref WUNP_DATASTORETOUCHPARAM pTouchParam, ref uint asyncId ) {
    Boolean ret;
    int size = Marshal.SizeOf( typeof( WUNP_DATASTORETOUCHPARAM ) );
    var pTouchOption = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( pTouchParam, pTouchOption, false );
    asyncId = PublishAsyncId();
    ret = DataStore_TouchObjectAsyncInt( pTouchOption, asyncId );
    Util_UnmanagedManager.FreeHGlobal( pTouchOption, true );
    return ret;

  }
  /// <summary>
  /// Follows the same pattern as the get request: the persistence target goes in its own block and
  /// its address travels inside the outer block.
  /// </summary>
  static public bool DataStore_GetMetaAsync( ref WUNP_DATASTOREGETMETAPARAM pGetMetaParam, ref uint asyncId ) {
    Boolean ret;
    WUNP_DATASTOREGETMETAPARAM_INT GetMetaParam = new WUNP_DATASTOREGETMETAPARAM_INT();
    GetMetaParam.dataId = pGetMetaParam.dataId;
    GetMetaParam.resultOption = pGetMetaParam.resultOption;
    GetMetaParam.accessPassword = pGetMetaParam.accessPassword;
    WUNP_DATASTOREPERSISTENCETARGET persistenceTarget = new WUNP_DATASTOREPERSISTENCETARGET();
    persistenceTarget.ownerId = pGetMetaParam.persistenceTarget.ownerId;
    persistenceTarget.persistenceSlotId = pGetMetaParam.persistenceTarget.persistenceSlotId;
    int size = Marshal.SizeOf( typeof( WUNP_DATASTOREPERSISTENCETARGET ) );
    GetMetaParam.pPersistenceTarget = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( persistenceTarget, GetMetaParam.pPersistenceTarget, false );
    size = Marshal.SizeOf( GetMetaParam );
    var pGetMeta = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( GetMetaParam, pGetMeta, false );
    asyncId = PublishAsyncId();
    ret = DataStore_GetMetaAsyncInt( pGetMeta, asyncId );
    Util_UnmanagedManager.FreeHGlobal( pGetMeta, true );
    Util_UnmanagedManager.FreeHGlobal( GetMetaParam.pPersistenceTarget, true );
    return ret;
  }
  /// <summary>
  /// Builds the same native struct as `DataStore_GetMetaAsync`, but without marshaling it or making
  /// a call. The returned `pPersistenceTarget` block is owned by the caller and stays allocated
  /// until the caller frees it.
  /// </summary>
  static private WUNP_DATASTOREGETMETAPARAM_INT ConvertIntoWUNP_DATASTOREGETMETAPARAM_INT( WUNP_DATASTOREGETMETAPARAM pGetMetaParam ) {
    WUNP_DATASTOREGETMETAPARAM_INT param = new WUNP_DATASTOREGETMETAPARAM_INT();
    param.dataId = pGetMetaParam.dataId;
    param.resultOption = pGetMetaParam.resultOption;
    param.accessPassword = pGetMetaParam.accessPassword;
    WUNP_DATASTOREPERSISTENCETARGET persistenceTarget = new WUNP_DATASTOREPERSISTENCETARGET();
    persistenceTarget.ownerId = pGetMetaParam.persistenceTarget.ownerId;
    persistenceTarget.persistenceSlotId = pGetMetaParam.persistenceTarget.persistenceSlotId;
    int size = Marshal.SizeOf( typeof( WUNP_DATASTOREPERSISTENCETARGET ) );
    param.pPersistenceTarget = Util_UnmanagedManager.AllocHGlobal( size, true );
    Marshal.StructureToPtr( persistenceTarget, param.pPersistenceTarget, false );
    return param;
  }
}
