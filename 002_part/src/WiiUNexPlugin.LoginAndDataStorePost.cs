/*
 * Converts managed DataStore post requests into unmanaged memory for the native plugin calls, and
 * copies native result and info lists back into managed arrays. Each async entry point first takes
 * a new id from PublishAsyncId and stores it in the caller's asyncId. It then calls the matching
 * native function with that id, so the caller can match the later result to its request. The Post
 * methods allocate each nested block through Util_UnmanagedManager, copy the managed fields in,
 * pass one root pointer to the native call and free the blocks once the call returns. The Exchange
 * methods go the other way: they read a native header, walk its element pointer at a fixed stride
 * and fill managed arrays.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public partial class WiiUNexPlugin : MonoBehaviour
{
	//=============================================
	// Async
	//=============================================
	private static uint PublishAsyncId()
	{
		// The shared counter m_AsyncId is advanced on every request and also keeps the returned
		// value, so ids rise by one per call across all callers of PublishAsyncId.
		m_AsyncId ++;
		// Once the incremented value reaches CONVERT_UINT_MAX, it restarts at 1 instead of
		// continuing, so the sequence after the wrap is 1, 2, 3 again.
		if( m_AsyncId >= CONVERT_UINT_MAX )
		{
			m_AsyncId = 1;
		}
		return m_AsyncId;
	}

    /// <summary>
    /// The id is written to asyncId before the native call, so the caller holds it even when the
    /// call returns false; the four wrappers below follow the same order.
    /// </summary>
    public static bool	InitializeNexAsync( uint libFlag, ref uint asyncId )
    {
		asyncId = PublishAsyncId();
        return InitializeNex( libFlag, asyncId );
    }

    public static bool	FinalizeNexAsync( uint libFlag, ref uint asyncId )
    {
		asyncId = PublishAsyncId();
        return FinalizeNex( libFlag, asyncId );
    }
    
    public static bool	NGSLoginAsync( WUNP_NGSINFO info, ref uint asyncId )
    {
		asyncId = PublishAsyncId();
        return NGSLoginAsyncInt( info, asyncId );
    }

    public static bool	GetNexUniqueIDAsync( ref uint asyncId )
    {
		asyncId = PublishAsyncId();
        return GetNexUniqueIDAsyncInt( asyncId );
    }

    public static bool	NGSLogoutAsync( ref uint asyncId )
    {
		asyncId = PublishAsyncId();
        return NGSLogoutAsyncInt( asyncId );
    }

    public static void WUNP_LOG(string str)
    {
    }

    /// <summary>
    /// Builds the unmanaged counterpart of a results struct for the native side to fill. It copies
    /// countResult and allocates two arrays of that many 4-byte entries, one for net error codes
    /// and one for return codes. It also replaces res's managed arrays with fresh ones of the same
    /// length, dropping any earlier contents. The two unmanaged blocks are not freed here, so
    /// whoever receives ret owns them. Example: countResult 3 gives two 12-byte blocks and two
    /// managed arrays of length 3.
    /// </summary>
    static WUNP_DATASTORERESULTS_INT MakeWUNP_DATASTORERESULTS_INT(ref WUNP_DATASTORERESULTS res)
    {
        WUNP_DATASTORERESULTS_INT ret = new WUNP_DATASTORERESULTS_INT();
		ret.countResult                = res.countResult;
		ret.pNetErrCodes               = Util_UnmanagedManager.AllocHGlobal(ret.countResult * Marshal.SizeOf(typeof(uint))   ,true);
		ret.pReturnErrCodes            = Util_UnmanagedManager.AllocHGlobal(ret.countResult * Marshal.SizeOf(typeof(int))    ,true);

		res.netErrCodes                = new uint[res.countResult];
		res.returnErrCodes             = new int [res.countResult];
        
		return ret;
    }

    public static void DataStore_ExchangeResults(ref WUNP_DATASTORERESULTS pDst, System.IntPtr pSrc)
    {
        // Reads the native results header at pSrc. It always allocates new managed arrays sized by
        // its count, replacing any arrays pDst already had.
        WUNP_DATASTORERESULTS_INT res = (WUNP_DATASTORERESULTS_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_DATASTORERESULTS_INT));
        pDst.countResult = res.countResult;
        pDst.netErrCodes = new uint[res.countResult];
        pDst.returnErrCodes = new int[res.countResult];
        System.IntPtr pOffsetError = res.pNetErrCodes;
        System.IntPtr pOffsetReturn = res.pReturnErrCodes;
        // Walks both unmanaged arrays in lockstep, advancing each pointer by 4 bytes, so entry i
        // of each managed array comes from byte offset 4*i of its block. A count of 0 leaves both
        // arrays empty.
        for (int i = 0 ; i < res.countResult ; ++i)
        {
            pDst.netErrCodes[i] = (uint)Marshal.PtrToStructure(pOffsetError, typeof(uint));
            pDst.returnErrCodes[i] = (int)Marshal.PtrToStructure(pOffsetReturn, typeof(int));
            pOffsetError = new System.IntPtr( pOffsetError.ToInt64() + Marshal.SizeOf(typeof(uint)) );
            pOffsetReturn = new System.IntPtr( pOffsetReturn.ToInt64() + Marshal.SizeOf(typeof(int)) );
        }
    }
    
    public static void DataStore_ExchangeMetaInfoList(ref WUNP_DATASTOREMETAINFOLIST pDst, System.IntPtr pSrc)
    {
        // Reads the native list header; its count is stored as uint in pDst, and the managed array
        // is always reallocated to that length.
        WUNP_DATASTOREMETAINFOLIST_INT infoList = (WUNP_DATASTOREMETAINFOLIST_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_DATASTOREMETAINFOLIST_INT));
        pDst.countDataStoreMetaInfo = (uint)infoList.countDataStoreMetaInfo;

        // The stride is the size of the native-layout element, because DataStore_ExchangeMetaInfo
        // converts each element itself rather than marshalling it straight into the managed type.
        // Example: if that element were 40 bytes, entry 2 would be read from offset 80.
        int sizeMetaInfo = Marshal.SizeOf(typeof(WUNP_DATASTOREMETAINFO_INT));
        System.IntPtr pMetaInfo = infoList.pDataStoreMetaInfo;
        pDst.dataStoreMetaInfo = new WUNP_DATASTOREMETAINFO[pDst.countDataStoreMetaInfo];

        for (int i = 0 ; i < (int)infoList.countDataStoreMetaInfo ; ++i)
        {
            DataStore_ExchangeMetaInfo(ref pDst.dataStoreMetaInfo[i], pMetaInfo);
            pMetaInfo = new System.IntPtr( pMetaInfo.ToInt64() + sizeMetaInfo );
        }
    }
    
    public static void DataStore_ExchangeRatingInfoList(ref WUNP_DATASTORERATINGINFOLIST pDst, System.IntPtr pSrc)
    {
        // Unlike the meta info list, an existing dataStoreRatingInfo array is reused, and only a
        // null one is allocated. A reused array must therefore already hold at least the native
        // count, or the loop throws IndexOutOfRangeException.
        WUNP_DATASTORERATINGINFOLIST_INT infoList = (WUNP_DATASTORERATINGINFOLIST_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_DATASTORERATINGINFOLIST_INT));
        pDst.countDataStoreRatingInfo = (uint)infoList.countDataStoreRatingInfo;

        System.IntPtr pRatingInfo = infoList.pDataStoreRatingInfo;
        if( pDst.dataStoreRatingInfo == null )
        {
            pDst.dataStoreRatingInfo = new WUNP_DATASTORERATINGINFO[pDst.countDataStoreRatingInfo];
        }

        for (int i = 0 ; i < (int)infoList.countDataStoreRatingInfo ; ++i)
        {
			// Each element is marshalled straight into the managed struct, so the native element
			// layout must match WUNP_DATASTORERATINGINFO; the stride uses that same managed size.
			pDst.dataStoreRatingInfo[i] = (WUNP_DATASTORERATINGINFO)Marshal.PtrToStructure(pRatingInfo, typeof(WUNP_DATASTORERATINGINFO));
			pRatingInfo = new System.IntPtr( pRatingInfo.ToInt64() + Marshal.SizeOf( typeof(WUNP_DATASTORERATINGINFO) ) );
        }
    }

    public static void DataStore_ExchangePersistenceInfoList(ref WUNP_DATASTOREPERSISTENCEINFOLIST pDst, System.IntPtr pSrc)
    {
        // Follows the rating list's pattern: the count is copied, the array is allocated only when
        // null, and elements are marshalled directly with the managed struct's size as the stride.
        WUNP_DATASTOREPERSISTENCEINFOLIST_INT infoList = (WUNP_DATASTOREPERSISTENCEINFOLIST_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_DATASTOREPERSISTENCEINFOLIST_INT));
        pDst.countDataStorePersistenceInfo = (uint)infoList.countDataStorePersistenceInfo;
        WUNP_LOG("pDst.countDataStorePersistenceInfo " + pDst.countDataStorePersistenceInfo);
        WUNP_LOG("res.countDataStorePersistenceInfo " + infoList.countDataStorePersistenceInfo);

        System.IntPtr pPersistenceInfo = infoList.pDataStorePersistenceInfo;
        if( pDst.dataStorePersistenceInfo == null )
        {
            pDst.dataStorePersistenceInfo = new WUNP_DATASTOREPERSISTENCEINFO[pDst.countDataStorePersistenceInfo];
        }

        for (int i = 0 ; i < (int)infoList.countDataStorePersistenceInfo ; ++i)
        {
            pDst.dataStorePersistenceInfo[i] = (WUNP_DATASTOREPERSISTENCEINFO)Marshal.PtrToStructure(pPersistenceInfo, typeof(WUNP_DATASTOREPERSISTENCEINFO));
            // Trace is called on every copied element right after it is read.
            pDst.dataStorePersistenceInfo[i].Trace();
            pPersistenceInfo = new System.IntPtr( pPersistenceInfo.ToInt64() + Marshal.SizeOf( typeof(WUNP_DATASTOREPERSISTENCEINFO) ) );
        }
    }
    
    public static void DataStore_ExchangePasswordInfoList(ref WUNP_DATASTOREPASSWORDINFOLIST pDst, System.IntPtr pSrc)
    {
        // The count is assigned without a cast here. The array is again created only when null,
        // and otherwise must already be long enough for the native count.
        WUNP_DATASTOREPASSWORDINFOLIST_INT infoList = (WUNP_DATASTOREPASSWORDINFOLIST_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_DATASTOREPASSWORDINFOLIST_INT));
        pDst.countDataStorePasswordInfo = infoList.countDataStorePasswordInfo;

        System.IntPtr pPasswordInfo = infoList.pDataStorePasswordInfo;
        if( pDst.dataStorePasswordInfo == null )
        {
            pDst.dataStorePasswordInfo = new WUNP_DATASTOREPASSWORDINFO[pDst.countDataStorePasswordInfo];
        }

        for (int i = 0 ; i < (int)infoList.countDataStorePasswordInfo ; ++i)
        {
            pDst.dataStorePasswordInfo[i] = (WUNP_DATASTOREPASSWORDINFO)Marshal.PtrToStructure(pPasswordInfo, typeof(WUNP_DATASTOREPASSWORDINFO));
            pPasswordInfo = new System.IntPtr( pPasswordInfo.ToInt64() + Marshal.SizeOf( typeof(WUNP_DATASTOREPASSWORDINFO) ) );
        }
    }

	//=============================================
	// DataStore
	//=============================================
	
	//---------------------------------------------
	// Post
	
	public static bool	DataStore_PostMetaAsync( ref WUNP_DATASTOREPOSTPARAM pUpParam, ref uint asyncId )
	{
        // Flattens a managed post parameter into nested unmanaged blocks: the name, two permission
        // structs each with an optional recipient id array, tag slots, rating init entries, meta
        // bytes and persistence. All of these are pointed to from one WUNP_DATASTOREPOSTPARAM_INT,
        // which is itself copied to unmanaged memory. Every block is freed once the native call
        // returns, so the native side may use these pointers only during the call. size is set to
        // 0, and this path passes no payload buffer.
        bool ret;
        
		//-----------------------------
		// パラメータの整形
		//-----------------------------
		WUNP_DATASTOREPOSTPARAM_INT pUpParamInt = new WUNP_DATASTOREPOSTPARAM_INT();
		
		//--- pUpParam.size は Unityでは 0を代入
		pUpParamInt.size = 0;

		//--- pUpParam.pName
		string convertName = pUpParam.name + '\0';
		// The name gets a terminating '\0' and is capped at 64 characters. A 10-character name
		// becomes 11 characters, while a name of 64 or more characters is cut to its first 64
		// characters.
		if (convertName.Length > 64)
		{
			convertName = convertName.Remove( 64 );
		}
		
		// The byte size is two per character because a C# char is UTF-16, so the 11-character
		// example needs 22 bytes; Marshal.Copy of the char array writes exactly that many.
		int convertNameSize = sizeof(char) * convertName.Length;
		pUpParamInt.pName = Util_UnmanagedManager.AllocHGlobal( convertNameSize ,true);
		char[] convertNameCharArray = convertName.ToCharArray();
		Marshal.Copy(convertNameCharArray, 0, pUpParamInt.pName, convertNameCharArray.Length);

		pUpParamInt.dataType = pUpParam.dataType;
		pUpParamInt.period   = pUpParam.period;
		
		//--- PermParam(Access)
		WUNP_DATASTOREPERMISSION_INT accessPerm = new WUNP_DATASTOREPERMISSION_INT();
		accessPerm.permission       = pUpParam.accessPermission.permission;
		accessPerm.recipientIdCount = pUpParam.accessPermission.recipientIdCount;

		// With recipients, their uint ids are packed into a new unmanaged array of 4 bytes each.
		// With none, the pointer stays Zero, so no block is allocated or freed later.
		if ( accessPerm.recipientIdCount > 0 ) {	//If a NULL is specified for pRecipientIds and 0 isspecified for recipientIdCount, no users specified.
			accessPerm.pRecipientIds    = Util_UnmanagedManager.AllocHGlobal(sizeof(uint) * (int)accessPerm.recipientIdCount ,true);

			System.IntPtr pOffset = new System.IntPtr(accessPerm.pRecipientIds.ToInt64());
			for (int i = 0 ; i < accessPerm.recipientIdCount ; ++i)
			{
				Marshal.StructureToPtr(pUpParam.accessPermission.recipientIds[i], pOffset, false);
				pOffset = new System.IntPtr(pOffset.ToInt64() + sizeof(uint));
			}
		} else {
			accessPerm.pRecipientIds = System.IntPtr.Zero;
		}
		
		// The permission struct goes into its own block, and pUpParamInt stores that block's
		// address rather than the struct. The same size is reused for the update permission below.
		int sizePermission = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		pUpParamInt.pAccessPermission = Util_UnmanagedManager.AllocHGlobal(sizePermission ,true);
		Marshal.StructureToPtr(accessPerm, pUpParamInt.pAccessPermission, false);

		//--- PermParam(Update)
		WUNP_DATASTOREPERMISSION_INT updatePerm = new WUNP_DATASTOREPERMISSION_INT();
		updatePerm.permission       = pUpParam.updatePermission.permission;
		updatePerm.recipientIdCount = pUpParam.updatePermission.recipientIdCount;

		// Packs the ids the same way as the access permission: a recipientIdCount of 2 gives an
		// 8-byte block with the ids at offsets 0 and 4.
		if ( updatePerm.recipientIdCount > 0 ) {		//If a NULL is specified for pRecipientIds and 0 is specified for recipientIdCount, no users specified.
			updatePerm.pRecipientIds    = Util_UnmanagedManager.AllocHGlobal(sizeof(uint) * (int)updatePerm.recipientIdCount ,true);
			
			System.IntPtr pOffset = new System.IntPtr(updatePerm.pRecipientIds.ToInt64());
			for (int i = 0 ; i < updatePerm.recipientIdCount ; ++i)
			{
				Marshal.StructureToPtr(pUpParam.updatePermission.recipientIds[i], pOffset, false);
				pOffset = new System.IntPtr(pOffset.ToInt64() + sizeof(uint));
			}
		} else {
			updatePerm.pRecipientIds = System.IntPtr.Zero;
		}

		pUpParamInt.pUpdatePermission = Util_UnmanagedManager.AllocHGlobal(sizePermission ,true);
		Marshal.StructureToPtr(updatePerm, pUpParamInt.pUpdatePermission, false);

		pUpParamInt.dataFlag      = pUpParam.dataFlag;

		//--- pUpParam.tags
		int convertTagCharArraySize = sizeof(char) * 24;
		// Tags are laid out one after another as fixed slots of 24 characters (48 bytes) each. A
		// tagsCount of 3 needs a 144-byte block, and tag i starts at byte 48*i.
		pUpParamInt.tagsCount = pUpParam.tagsCount;

		int tagArraySize = convertTagCharArraySize * (int)pUpParamInt.tagsCount;

		if (tagArraySize > 0) {
			pUpParamInt.pTags         = Util_UnmanagedManager.AllocHGlobal(tagArraySize ,true);
		} else {
			pUpParamInt.pTags         = System.IntPtr.Zero;
		}
		
		// When tagsCount is 0, the base pointer is Zero and the loop does not run, so nothing is
		// written.
		System.IntPtr pTagOffset = new System.IntPtr(pUpParamInt.pTags.ToInt64());
		for (int i = 0 ; i < (int)pUpParamInt.tagsCount ; ++i)
		{
			// Each tag gets a '\0' and is cut to 24 characters. A shorter tag writes only its own
			// characters plus the terminator, leaving the rest of its slot as allocated.
			string buffOrigin = pUpParam.tags[i] + '\0';
			string buff = buffOrigin;
			if (buffOrigin.Length > 24)
			{
				buff = buffOrigin.Remove(24);
			}

			char[] tagCharArray = buff.ToCharArray();
			Marshal.Copy(tagCharArray, 0, pTagOffset, tagCharArray.Length);
			pTagOffset = new System.IntPtr(pTagOffset.ToInt64() + convertTagCharArraySize);
		}

		//--- pUpParam.ratingInit
		int sizeRatingInit = Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINIT));
		// Rating init entries are copied one by one into a contiguous block sized count times the
		// struct size. A count of 0 stores Zero and skips both the copy and the later free.
		pUpParamInt.ratingInitCount   = pUpParam.ratingInitCount;

		if (pUpParamInt.ratingInitCount > 0) {
			pUpParamInt.pRatingInit   = Util_UnmanagedManager.AllocHGlobal(sizeRatingInit * (int)pUpParamInt.ratingInitCount ,true);
		} else {
			pUpParamInt.pRatingInit   = System.IntPtr.Zero;
		}

		System.IntPtr pRatingInitOffset = new System.IntPtr(pUpParamInt.pRatingInit.ToInt64());
		for (int i = 0 ; i < (int)pUpParamInt.ratingInitCount ; ++i)
		{
			Marshal.StructureToPtr(pUpParam.ratingInit[i], pRatingInitOffset, false);
			pRatingInitOffset = new System.IntPtr(pRatingInitOffset.ToInt64() + sizeRatingInit);
		}

		//--- pUpParam.meta
		pUpParamInt.metaCount  = pUpParam.metaCount;
		int metaCount = (int)pUpParamInt.metaCount;
		// Meta is copied as raw bytes, metaCount of them, from the managed array. With a metaCount
		// of 0, pMeta keeps the default value of the new struct and is not freed later.
		if (metaCount > 0) {
			pUpParamInt.pMeta         = Util_UnmanagedManager.AllocHGlobal(metaCount ,true);
			Marshal.Copy(pUpParam.meta, 0,pUpParamInt.pMeta, (int)pUpParamInt.metaCount);
		}

		//--- PersistenceInit
		int sizePersistence = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCE));
		// Persistence is always copied into its own block, whatever the other fields hold, and is
		// always freed after the call.
		pUpParamInt.pPersistence  = Util_UnmanagedManager.AllocHGlobal(sizePersistence ,true);
		Marshal.StructureToPtr(pUpParam.persistence, pUpParamInt.pPersistence, false);
		
		//-----------------------------

        int sizeParam = Marshal.SizeOf(pUpParamInt);
        // The whole parameter struct, now holding only pointers and scalars, is marshalled into
        // one block whose address is the native call's parameter argument.
        System.IntPtr pParam = Util_UnmanagedManager.AllocHGlobal(sizeParam ,true);
		Marshal.StructureToPtr(pUpParamInt, pParam, false);
        
		// The id is published only after all conversion is done, just before the native call, and
		// is written to asyncId whatever the call returns.
		asyncId = PublishAsyncId();
        ret = DataStore_PostMetaAsyncInt( pParam, asyncId );

		// The frees mirror the allocations. First go the root block and persistence, then meta,
		// rating init and tags under the same checks that allocated them. Each permission struct
		// and its recipient array follow when the count was positive, and the name is freed last.
		Util_UnmanagedManager.FreeHGlobal(pParam                   ,true);
		
		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pPersistence  ,true);
		if (metaCount > 0) {
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pMeta    ,true);
		}
		if (pUpParamInt.ratingInitCount > 0) {
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pRatingInit  ,true);
		}
		if (tagArraySize > 0) {
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pTags        ,true);
		}
		
		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pUpdatePermission,true);
		if ( updatePerm.recipientIdCount > 0 ) {
			Util_UnmanagedManager.FreeHGlobal(updatePerm.pRecipientIds ,true);
		}

		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pAccessPermission,true);
		if ( accessPerm.recipientIdCount > 0 ) {
			Util_UnmanagedManager.FreeHGlobal(accessPerm.pRecipientIds ,true);
		}
		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pName            ,true);
		
        return ret;
	}
	
	/// <summary>
	/// Repeats the conversion of DataStore_PostMetaAsync, but takes size from the caller and adds a
	/// second unmanaged buffer carrying the object payload from array. T must be a struct so each
	/// element can be marshalled with StructureToPtr at a fixed size.
	/// </summary>
	public static bool	DataStore_PostObjectAsync<T>( ref WUNP_DATASTOREPOSTPARAM pUpParam, ref T[] array, ref uint asyncId) where T : struct
	{
        bool ret;
        
		//-----------------------------
		// パラメータの整形
		//-----------------------------
		WUNP_DATASTOREPOSTPARAM_INT pUpParamInt = new WUNP_DATASTOREPOSTPARAM_INT();
		
		// Here size is the payload length in bytes and also sets the size of the payload buffer
		// allocated below.
		pUpParamInt.size = pUpParam.size;

		string convertName = pUpParam.name + '\0';
		if (convertName.Length > 64)
		{
			convertName = convertName.Remove( 64 );
		}
		
		int convertNameSize = sizeof(char) * convertName.Length;
		pUpParamInt.pName = Util_UnmanagedManager.AllocHGlobal( convertNameSize ,true);
		char[] convertNameCharArray = convertName.ToCharArray();
		Marshal.Copy(convertNameCharArray, 0, pUpParamInt.pName, convertNameCharArray.Length);

		pUpParamInt.dataType      = pUpParam.dataType;
		pUpParamInt.period        = pUpParam.period;
		
		WUNP_DATASTOREPERMISSION_INT accessPerm = new WUNP_DATASTOREPERMISSION_INT();
		accessPerm.permission     = pUpParam.accessPermission.permission;
		accessPerm.recipientIdCount = pUpParam.accessPermission.recipientIdCount;
		if ( accessPerm.recipientIdCount > 0 ) {		//If a NULL is specified for pRecipientIds and 0 is specified for recipientIdCount, no users specified.
			accessPerm.pRecipientIds    = Util_UnmanagedManager.AllocHGlobal(sizeof(uint) * (int)accessPerm.recipientIdCount ,true);

			System.IntPtr pOffset = new System.IntPtr(accessPerm.pRecipientIds.ToInt64());
			for (int i = 0 ; i < accessPerm.recipientIdCount ; ++i)
			{
				Marshal.StructureToPtr(pUpParam.accessPermission.recipientIds[i], pOffset, false);
				pOffset = new System.IntPtr(pOffset.ToInt64() + sizeof(uint));
			}
		} else {
			accessPerm.pRecipientIds = System.IntPtr.Zero;
		}
		int sizePermission = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		pUpParamInt.pAccessPermission = Util_UnmanagedManager.AllocHGlobal(sizePermission ,true);
		Marshal.StructureToPtr(accessPerm, pUpParamInt.pAccessPermission, false);

		WUNP_DATASTOREPERMISSION_INT updatePerm = new WUNP_DATASTOREPERMISSION_INT();
		updatePerm.permission     = pUpParam.updatePermission.permission;
		updatePerm.recipientIdCount = pUpParam.updatePermission.recipientIdCount;
		if ( updatePerm.recipientIdCount > 0 ) {		//If a NULL is specified for pRecipientIds and 0 is specified for recipientIdCount, no users specified.
			updatePerm.pRecipientIds    = Util_UnmanagedManager.AllocHGlobal(sizeof(uint) * (int)updatePerm.recipientIdCount ,true);
			
			System.IntPtr pOffset = new System.IntPtr(updatePerm.pRecipientIds.ToInt64());
			for (int i = 0 ; i < updatePerm.recipientIdCount ; ++i)
			{
				Marshal.StructureToPtr(pUpParam.updatePermission.recipientIds[i], pOffset, false);
				pOffset = new System.IntPtr(pOffset.ToInt64() + sizeof(uint));
			}
		} else {
			updatePerm.pRecipientIds = System.IntPtr.Zero;
		}
		pUpParamInt.pUpdatePermission = Util_UnmanagedManager.AllocHGlobal(sizePermission ,true);
		Marshal.StructureToPtr(updatePerm, pUpParamInt.pUpdatePermission, false);

		pUpParamInt.dataFlag      = pUpParam.dataFlag;

		//--- pUpParam.tags
		int convertTagCharArraySize = sizeof(char) * 24;
		pUpParamInt.tagsCount = pUpParam.tagsCount;

		int tagArraySize = convertTagCharArraySize * (int)pUpParamInt.tagsCount;

		if (tagArraySize > 0) {
			pUpParamInt.pTags         = Util_UnmanagedManager.AllocHGlobal(tagArraySize ,true);
		} else {
			pUpParamInt.pTags         = System.IntPtr.Zero;
		}
		
		System.IntPtr pTagOffset = new System.IntPtr(pUpParamInt.pTags.ToInt64());
		for (int i = 0 ; i < (int)pUpParamInt.tagsCount ; ++i)
		{
			string buffOrigin = pUpParam.tags[i] + '\0';
			string buff = buffOrigin;
			if (buffOrigin.Length > 24)
			{
				buff = buffOrigin.Remove(24);
			}

			char[] tagCharArray = buff.ToCharArray();
			Marshal.Copy(tagCharArray, 0, pTagOffset, tagCharArray.Length);
			pTagOffset = new System.IntPtr(pTagOffset.ToInt64() + convertTagCharArraySize);
		}

		int sizeRatingInit = Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINIT));
		pUpParamInt.ratingInitCount   = pUpParam.ratingInitCount;

		if (pUpParamInt.ratingInitCount > 0) {
			pUpParamInt.pRatingInit   = Util_UnmanagedManager.AllocHGlobal(sizeRatingInit * (int)pUpParamInt.ratingInitCount ,true);
		} else {
			pUpParamInt.pRatingInit   = System.IntPtr.Zero;
		}

		System.IntPtr pRatingInitOffset = new System.IntPtr(pUpParamInt.pRatingInit.ToInt64());
		for (int i = 0 ; i < (int)pUpParamInt.ratingInitCount ; ++i)
		{
			Marshal.StructureToPtr(pUpParam.ratingInit[i], pRatingInitOffset, false);
			pRatingInitOffset = new System.IntPtr(pRatingInitOffset.ToInt64() + sizeRatingInit);
		}

		pUpParamInt.metaCount     = pUpParam.metaCount;
		int metaCount = (int)pUpParamInt.metaCount;
		if (metaCount > 0) {
			pUpParamInt.pMeta         = Util_UnmanagedManager.AllocHGlobal(metaCount ,true);
			Marshal.Copy(pUpParam.meta, 0,pUpParamInt.pMeta, (int)pUpParamInt.metaCount);
		}
		int sizePersistence = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCE));
		pUpParamInt.pPersistence  = Util_UnmanagedManager.AllocHGlobal(sizePersistence ,true);
		Marshal.StructureToPtr(pUpParam.persistence, pUpParamInt.pPersistence, false);
		
		//-----------------------------

        int sizeParam = Marshal.SizeOf(pUpParamInt);
        System.IntPtr pParam = Util_UnmanagedManager.AllocHGlobal(sizeParam ,true);
		Marshal.StructureToPtr(pUpParamInt, pParam, false);

		//-----------------------------
		System.IntPtr pBuf = Util_UnmanagedManager.AllocHGlobal((int)pUpParam.size, true);
		// sizeParam is reused to hold the size of one T, and the element count is size divided by
		// it with integer division. Example: size 100 with an 8-byte T copies 12 elements (96
		// bytes), leaving the last 4 bytes unwritten. array must hold at least that many elements.
		sizeParam = Marshal.SizeOf(typeof(T));
		int count = (int)pUpParam.size / sizeParam;//pDataStorePostObjectParam->size
		
		System.IntPtr pBufOffset = new System.IntPtr(pBuf.ToInt64());
		// Elements are written back to back from the buffer's base at a stride of one T.
		for (int i = 0 ; i < count ; ++i)
		{
			Marshal.StructureToPtr(array[i], pBufOffset, false);
			pBufOffset = new System.IntPtr(pBufOffset.ToInt64() + sizeParam);
		}

		asyncId = PublishAsyncId();
        // The native call receives both the parameter block and the payload buffer; both are
        // released right after it returns, the buffer first.
        ret = DataStore_PostObjectAsyncInt( pParam, pBuf, asyncId );

		Util_UnmanagedManager.FreeHGlobal(pBuf ,true);
		
		Util_UnmanagedManager.FreeHGlobal(pParam ,true);
		
		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pPersistence  ,true);
		if (metaCount > 0) {
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pMeta    ,true);
		}
		if (pUpParamInt.ratingInitCount > 0) {
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pRatingInit  ,true);
		}
		if (tagArraySize > 0) {
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pTags        ,true);
		}
		
		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pUpdatePermission,true);
		if ( updatePerm.recipientIdCount > 0 ) {
			Util_UnmanagedManager.FreeHGlobal(updatePerm.pRecipientIds ,true);
		}

		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pAccessPermission,true);
		if ( accessPerm.recipientIdCount > 0 ) {
			Util_UnmanagedManager.FreeHGlobal(accessPerm.pRecipientIds ,true);
		}
		Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pName            ,true);
		
        return ret;
	}

	/// <summary>
	/// Posts several parameter sets at once by placing the data ids and an array of converted post
	/// params in unmanaged memory under one WUNP_DATASTOREDATALIST_INT. dataStorePostParams must
	/// not be null, since its Length sizes both the block and the loops.
	/// </summary>
	public static bool DataStore_PostMetaAsyncByDataList(ref WUNP_DATASTOREDATALIST pUpParam, ref uint asyncId)
	{
		bool ret;

		//-----------------------------
		// パラメータの整形
		//-----------------------------
		WUNP_DATASTOREDATALIST_INT pUpParamInt = new WUNP_DATASTOREDATALIST_INT();

		// countDataIds is copied as given, separately from the ulong array passed to
		// ConvertUlongArrayIntoCUlongArray, which receives a length of 0 when pDataIds is null.
		pUpParamInt.countDataIds = pUpParam.countDataIds;
		// The bool flags are passed to the native struct as the integers 1 or 0.
		pUpParamInt.useOneDataStorePostParam = pUpParam.useOneDataStorePostParam ? 1 : 0;
		pUpParamInt.transactional = pUpParam.transactional ? 1 : 0;

		//--- pUpParam.pDataIds
		pUpParamInt.pDataIds = ConvertUlongArrayIntoCUlongArray(pUpParam.pDataIds, pUpParam.pDataIds == null ? 0 : pUpParam.pDataIds.Length);

		//--- pUpParam.dataStorePostParams
		pUpParamInt.countdataStorePostParam = pUpParam.countdataStorePostParam;
		// countdataStorePostParam is copied as given, while the block and loop use
		// dataStorePostParams.Length. For example, 3 params take 3 times the struct size, written
		// back to back.
		int sizeParamInt = Marshal.SizeOf(typeof(WUNP_DATASTOREPOSTPARAM_INT));
		System.IntPtr pParamBase = pUpParamInt.pDataStorePostParams = Util_UnmanagedManager.AllocHGlobal(sizeParamInt * pUpParam.dataStorePostParams.Length ,true);

		for (int i = 0; i < pUpParam.dataStorePostParams.Length; ++i)
		{
			WUNP_DATASTOREPOSTPARAM param = pUpParam.dataStorePostParams[i];
			// ConvertIntoWUNP_DATASTOREPOSTPARAM_INT produces each element with its nested
			// pointers, and only the flat struct is copied here. Those nested blocks stay
			// reachable only through the copied pointers until the cleanup below.
			WUNP_DATASTOREPOSTPARAM_INT paramInt = ConvertIntoWUNP_DATASTOREPOSTPARAM_INT(param);

			//--- set into DataStoreDataList
			Marshal.StructureToPtr(paramInt, pParamBase ,false);
			pParamBase = new System.IntPtr(pParamBase.ToInt64() + sizeParamInt);
		}

		//-----------------------------
		int sizeParam = Marshal.SizeOf(pUpParamInt);
		System.IntPtr pParam = Util_UnmanagedManager.AllocHGlobal(sizeParam ,true);
		Marshal.StructureToPtr(pUpParamInt, pParam, false);

		asyncId = PublishAsyncId();
		ret = DataStore_PostObjectAsyncByDataListInt(pParam, asyncId);

		// The root block is freed right after the call. The nested blocks are then found by
		// reading each copied struct back from unmanaged memory.
		Util_UnmanagedManager.FreeHGlobal(pParam ,true);

		//-----------------------------
		if (pUpParamInt.pDataStorePostParams != System.IntPtr.Zero)
		{
			// pDataIds is released only inside this check, so it is freed only when the post
			// params block was allocated.
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pDataIds ,true);

			pParamBase = pUpParamInt.pDataStorePostParams;
			sizeParamInt = Marshal.SizeOf(typeof(WUNP_DATASTOREPOSTPARAM_INT));
			for (int i = 0; i < pUpParam.dataStorePostParams.Length; ++i)
			{
				//--- 展開し、使用用のメモリを開放
				WUNP_DATASTOREPOSTPARAM_INT paramInt = (WUNP_DATASTOREPOSTPARAM_INT)Marshal.PtrToStructure(pParamBase, typeof(WUNP_DATASTOREPOSTPARAM_INT));
				// For each element, pName and pPersistence are freed unconditionally. The
				// permission blocks, tags and rating init are freed only when their pointer is
				// non-zero, and meta only when metaCount is positive.
				Util_UnmanagedManager.FreeHGlobal(paramInt.pName            ,true);

				if(paramInt.pAccessPermission != System.IntPtr.Zero)
				{
					// The permission struct is read back first because its recipient array pointer
					// lives inside it and must be freed before the struct's own block.
					WUNP_DATASTOREPERMISSION_INT accessPerm = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure(paramInt.pAccessPermission, typeof(WUNP_DATASTOREPERMISSION_INT));
					if (accessPerm.recipientIdCount > 0)
					{
						Util_UnmanagedManager.FreeHGlobal(accessPerm.pRecipientIds ,true);
					}
					Util_UnmanagedManager.FreeHGlobal(paramInt.pAccessPermission,true);
				}
				if(paramInt.pUpdatePermission != System.IntPtr.Zero)
				{
					WUNP_DATASTOREPERMISSION_INT updatePerm = (WUNP_DATASTOREPERMISSION_INT)Marshal.PtrToStructure(paramInt.pUpdatePermission, typeof(WUNP_DATASTOREPERMISSION_INT));
					if (updatePerm.recipientIdCount > 0)
					{
						Util_UnmanagedManager.FreeHGlobal(updatePerm.pRecipientIds ,true);
					}
					Util_UnmanagedManager.FreeHGlobal(paramInt.pUpdatePermission,true);
				}
				if(paramInt.pTags != System.IntPtr.Zero)
				{
					Util_UnmanagedManager.FreeHGlobal(paramInt.pTags, true);
				}
				if(paramInt.pRatingInit != System.IntPtr.Zero)
				{
					Util_UnmanagedManager.FreeHGlobal(paramInt.pRatingInit, true);
				}
				if (paramInt.metaCount > 0)
				{
					Util_UnmanagedManager.FreeHGlobal(paramInt.pMeta, true);
				}
				Util_UnmanagedManager.FreeHGlobal(paramInt.pPersistence  ,true);

				pParamBase = new System.IntPtr(pParamBase.ToInt64() + sizeParamInt);
			}
			
			// The post params array is freed last, after every block it points to.
			Util_UnmanagedManager.FreeHGlobal(pUpParamInt.pDataStorePostParams ,true);
		}
		return ret;
	}

	/// <summary>
	/// Packs the ids as consecutive 8-byte values and passes the block together with its count.
	/// pDataIdList must not be null, since its Length is read. Example: 3 ids need 24 bytes, with
	/// id i at byte 8*i.
	/// </summary>
	public static bool	DataStore_CompleteSuspendedPostObjectAsync(ulong[] pDataIdList, ref uint asyncId)
	{
		bool ret;
		
		uint dataIdListCount = (uint)pDataIdList.Length;
		int sizeDataId = 8 * (int)dataIdListCount;
		System.IntPtr pDataId = Util_UnmanagedManager.AllocHGlobal(sizeDataId ,true);
		System.IntPtr pOffsetDataId = new System.IntPtr(pDataId.ToInt64());
		for (int i = 0 ; i < (int)dataIdListCount ; ++i)
		{
			Marshal.StructureToPtr(pDataIdList[i], pOffsetDataId, false);
			pOffsetDataId = new System.IntPtr(pOffsetDataId.ToInt64() + sizeof(ulong));
		}

		asyncId = PublishAsyncId();
		// The id block is freed as soon as the native call returns, so it only needs to live for
		// that call.
		ret = DataStore_CompleteSuspendedPostObjectAsyncInt(pDataId, dataIdListCount, asyncId);

		Util_UnmanagedManager.FreeHGlobal(pDataId, true);
		
		return ret;
	}
	
}
