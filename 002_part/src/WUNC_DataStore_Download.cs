/*
 * Wraps a native data-store plugin for a Unity component. Each public *Async method takes an
 * argument struct that holds a callback, makes sure the plugin's initialization chain and login
 * are done, starts the native request, and parks the argument in a pending list for that kind,
 * keyed by async id. Every frame, Update walks the inherited async result list and matches each
 * finished result by kind number and async id. It converts the native payload into shared result
 * fields, invokes the callback and drops the entry. When a prerequisite must run first, the three
 * init callbacks re-issue the parked request once the step succeeds, or fail it with that step's
 * codes. Inspector fields feed GetSearchParam and the meta-list builders, and each accepted
 * request adds an entry to a static one-minute access-frequency list.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;
using System.Collections.Generic;


// ダウンロードデータ
public class WUNC_DataStore_Download : WUNC_Core
{
	// データ取得時に受け取る結果の情報のフラグ
	public enum RESULT_FLAG
	{
		/// <summary>
		/// Each flag is a single bit so the flags can be OR-ed together. GetSearchParam and
		/// GetGetMetaParam test the bits one at a time and rebuild a uint mask from them, so a bit
		/// not listed here never reaches the plugin.
		/// </summary>
		TAGS			= 0x0001, // タグ
		RATINGS			= 0x0002, // レーティング情報
		METABINARY		= 0x0004, // バイナリ形式のメタ情報
		PERMITTED_IDS	= 0x0008, // 許可ユーザーID一覧
	}

	/// <summary>
	/// Union of the four bits: 0x0001 | 0x0002 | 0x0004 | 0x0008 gives 0x000F.
	/// </summary>
	public const RESULT_FLAG RESULT_FLAG_ALL   = ( RESULT_FLAG.TAGS | RESULT_FLAG.RATINGS | RESULT_FLAG.METABINARY | RESULT_FLAG.PERMITTED_IDS ); // 取得時に受け取る結果の情報の全フラグ

    // ダウンロードデータ検索時の種類
	public enum SEARCH_TYPE
	{
	    /// <summary>
	    /// GetSearchParam casts the chosen value to uint for searchType. It also compares the value
	    /// against PUBLIC and FRIEND to decide whether destinationIdCount is sent, so changing
	    /// those two numbers changes that decision.
	    /// </summary>
	    PUBLIC              =  1,  // 公開
	    SEND_FRIEND         =	2,  // 「送信」親友宛
	    SPECIFIED           =	3,  // 「送信」対象ユーザー指定
	    SPECIFIED_FRIEND    =	4,  // 「送信」親友宛、かつ対象ユーザー指定
	    SEND                =	5,  // 「送信」
	    FRIEND              =	6,  // 友だちスクープ（NEX専用検索タイプ）
	    RECEIVED_SPECIFIED  =	7,  // 「受信済み」対象ユーザー指定
	    RECEIVED            =	8,  // 「受信箱」
	    PRIVATE             =	9,  // 限定公開
	    OWN                 =  10,  // 自分のデータ
		PUBLIC_EXCLUDE_FRIEND = 11,	// 公開-友だち除外
		OWN_PENDING			=	12,	// 未承認データ
		OWN_REJECTED		=	13,	// 非承認データ
		OWN_ALL             =	14,	// 全データ
	}

	// ダウンロードデータ検索時の並び替えの指標
	public enum SORT_ORDER_COLUMN
	{
        /// <summary>
        /// GetSearchParam passes these numbers unchanged to sortOrderColumn through a uint cast, so
        /// renumbering an entry changes the column the plugin receives. That is why the values keep
        /// their gaps (0, 5, 6, then 64 and up, then 96 and up).
        /// </summary>
        DATA_ID                 =  0,   // コンテンツID順
        CREATED_TIME            =  5,   // データ作成日
        UPDATED_TIME            =  6,   // データ更新日
        /// <summary>
        /// Each count column is 64 plus the rating slot, for example COLUMN_RATING3 is 64 + 3 = 67
        /// and COLUMN_RATING15 is 79.
        /// </summary>
        COLUMN_RATING0          = 64,   // レーティング0のデータ総数
        COLUMN_RATING1          = 65,   // レーティング1のデータ総数
        COLUMN_RATING2          = 66,   // レーティング2のデータ総数
        COLUMN_RATING3          = 67,   // レーティング3のデータ総数
        COLUMN_RATING4          = 68,   // レーティング4のデータ総数
        COLUMN_RATING5          = 69,   // レーティング5のデータ総数
        COLUMN_RATING6          = 70,   // レーティング6のデータ総数
        COLUMN_RATING7          = 71,   // レーティング7のデータ総数
        COLUMN_RATING8          = 72,   // レーティング8のデータ総数
        COLUMN_RATING9          = 73,   // レーティング9のデータ総数
        COLUMN_RATING10         = 74,   // レーティング10のデータ総数
        COLUMN_RATING11         = 75,   // レーティング11のデータ総数
        COLUMN_RATING12         = 76,   // レーティング12のデータ総数
        COLUMN_RATING13         = 77,   // レーティング13のデータ総数
        COLUMN_RATING14         = 78,   // レーティング14のデータ総数
        COLUMN_RATING15         = 79,   // レーティング15のデータ総数
        /// <summary>
        /// Each average column is 96 plus the rating slot, for example RATING_AVERAGE0 is 96 and
        /// RATING_AVERAGE15 is 96 + 15 = 111.
        /// </summary>
        RATING_AVERAGE0         = 96,   // レーティング0の平均
        RATING_AVERAGE1         = 97,   // レーティング1の平均
        RATING_AVERAGE2         = 98,   // レーティング2の平均
        RATING_AVERAGE3         = 99,   // レーティング3の平均
        RATING_AVERAGE4         = 100,  // レーティング4の平均
        RATING_AVERAGE5         = 101,  // レーティング5の平均
        RATING_AVERAGE6         = 102,  // レーティング6の平均
        RATING_AVERAGE7         = 103,  // レーティング7の平均
        RATING_AVERAGE8         = 104,  // レーティング8の平均
        RATING_AVERAGE9         = 105,  // レーティング9の平均
        RATING_AVERAGE10        = 106,  // レーティング10の平均
        RATING_AVERAGE11        = 107,  // レーティング11の平均
        RATING_AVERAGE12        = 108,  // レーティング12の平均
        RATING_AVERAGE13        = 109,  // レーティング13の平均
        RATING_AVERAGE14        = 110,  // レーティング14の平均
        RATING_AVERAGE15        = 111,  // レーティング15の平均
	}

	// ダウンロードデータ並び替えの方向
	public enum SORT_ORDER
	{
		/// <summary>
		/// GetSearchParam sends this as sortOrder after a uint cast, and m_SortOrder starts at
		/// DESC.
		/// </summary>
		ASC  = 0, // 昇順
		DESC = 1, // 降順
	}

    // ダウンロードデータ対象オーナー種別
	public enum OWNER_TYPE
	{
	    /// <summary>
	    /// GetSearchParam casts this value to uint for ownerType without checking it, so any
	    /// OWNER_TYPE value is passed through.
	    /// </summary>
	    ANYBODY               = 0,  // 全てのユーザー
	    FRIEND                = 1,  // 親友
	    EXCLUDE_SPECIFIED_IDS = 2,  // 指定ユーザーIDを除く全てのユーザー
	}

	// コールバック
	public delegate void SearchDataCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTPARAM result, uint netErrCode, int returnCode );
	/// <summary>
	/// The buffer handed to this callback is m_GetRealBuffer. It holds a fresh managed copy only
	/// after a successful completion with a nonzero native size. On every other path it is the
	/// value cleared when the request started, null with bufSize 0.
	/// </summary>
	public delegate void GetDataCB( bool ret, byte[] buf, uint bufSize, uint netErrCode, int returnCode );
	public delegate void DeleteDataCB( bool ret, uint netErrCode, int returnCode );
	/// <summary>
	/// By-list callbacks receive m_Results as it stands when they run. That one field is reset by
	/// every by-list request method and overwritten by every by-list completion, whatever its kind.
	/// </summary>
	public delegate void DeleteDataByListCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, uint netErrCode, int returnCode );
	/// <summary>
	/// The meta result passed here is m_GetMetaResult. It is reset when GetMetaAsync starts and is
	/// only overwritten by a successful completion, so a failure normally reports the reset values
	/// such as an empty name and isValid false.
	/// </summary>
	public delegate void GetMetaCB( bool ret, WiiUNexPlugin.WUNP_DATASTOREMETAINFO result, uint netErrCode, int returnCode );
	/// <summary>
	/// The info list passed to by-list callbacks is created fresh on each path. On any failure the
	/// callback therefore gets an empty list, and on success it gets the list converted from the
	/// native payload.
	/// </summary>
	public delegate void GetMetaByListCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST infoList, uint netErrCode, int returnCode );
	/// <summary>
	/// The persistence result comes from m_GetPersistenceResult, which is reset at the start of
	/// GetPersistenceAsync and replaced wholesale on a successful completion.
	/// </summary>
	public delegate void GetPersistenceCB( bool ret, WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO result, uint netErrCode, int returnCode );
	public delegate void GetPersistenceByListCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST infoList, uint netErrCode, int returnCode );
	/// <summary>
	/// GetRating and Rating completions both write m_RatingResult, so this callback and RatingCB
	/// receive the same shared field.
	/// </summary>
	public delegate void GetRatingCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERATINGINFO result, uint netErrCode, int returnCode );
	public delegate void ResetRatingCB( bool ret, uint netErrCode, int returnCode );
	public delegate void ResetRatingByListCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, uint netErrCode, int returnCode );
	/// <summary>
	/// This callback gets m_RatingResult, the same field GetRatingAsync uses, so starting either
	/// request resets what the other last produced.
	/// </summary>
	public delegate void RatingCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERATINGINFO result, uint netErrCode, int returnCode );
	public delegate void RatingByListCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST infoList, uint netErrCode, int returnCode );
	/// <summary>
	/// The password result comes from m_GetPassResult, which is reset when GetPassAsync starts and
	/// replaced on a successful completion.
	/// </summary>
	public delegate void GetPassCB( bool ret, WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO result, uint netErrCode, int returnCode );
	public delegate void GetPassByListCB( bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST infoList, uint netErrCode, int returnCode );

	// 引数
	public struct SEARCHDATA_ARG
	{
		/// <summary>
		/// The value the caller sets is not what is matched later. When a prerequisite step starts,
		/// InitializeNexs's step id overwrites it. Otherwise it is passed by ref to the native
		/// start call, and the entry is matched by whatever it holds after that call.
		/// </summary>
		public uint asyncId;
		/// <summary>
		/// This is passed by ref to DataStore_SearchObjectAsync. GetSearchParam is the helper here
		/// that fills it from the inspector fields.
		/// </summary>
		public WiiUNexPlugin.WUNP_DATASTORESEARCHPARAM param;
		public SearchDataCB callback;
	}

	/// <summary>
	/// Carries only the target and password fields. The buffer size for the native get comes from
	/// m_GetBufferSize on the component, not from this struct.
	/// </summary>
	public struct GETDATA_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREGETPARAM param;
		public GetDataCB callback;
	}

	/// <summary>
	/// InitDeleteParam zeroes the param's content id and update password, so the caller must set
	/// the target before sending.
	/// </summary>
	public struct DELETEDATA_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREDELETEPARAM param;
		public DeleteDataCB callback;
	}

	/// <summary>
	/// The count inside param is checked against BATCH_PROCESSING_CAPACITY before anything else in
	/// DeleteDataByDataListAsync, and an oversized list is dropped without a callback.
	/// </summary>
	public struct DELETEDATA_BYLIST_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREDELETEDATALIST param;
		public DeleteDataByListCB callback;
	}

	/// <summary>
	/// GetGetMetaParam fills this param with defaults plus the component's m_ResultOption mask.
	/// </summary>
	public struct GETMETA_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM param;
		public GetMetaCB callback;
	}

	/// <summary>
	/// The four GetGetMetaListParam builders fill this param from child components, with its count
	/// capped at BATCH_PROCESSING_CAPACITY or 100.
	/// </summary>
	public struct GETMETA_BYLIST_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREGETMETADATALIST param;
		public GetMetaByListCB callback;
	}

	/// <summary>
	/// Unlike the other argument structs, the target here is two plain values passed by value to
	/// DataStore_GetPersistenceInfoAsync.
	/// </summary>
	public struct GETPERSISTENCE_ARG
	{
		public uint asyncId;
		public uint principalId;
		public ushort slotId;
		public GetPersistenceCB callback;
	}

	/// <summary>
	/// This param is passed by value rather than by ref to
	/// DataStore_GetPersistenceInfoAsyncByDataList, and its countPersistenceSlotIds is the field
	/// checked against capacity.
	/// </summary>
	public struct GETPERSISTENCE_BYLIST_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREGETPERSISTENCEINFODATALIST param;
		public GetPersistenceByListCB callback;
	}

	/// <summary>
	/// The target goes to the plugin by ref and the access password by value, and the result
	/// arrives in m_RatingResult.
	/// </summary>
	public struct GETRATING_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORERATINGTARGET param;
		public ulong accessPassword;
		public GetRatingCB callback;
	}

	/// <summary>
	/// Has the same layout as GETRATING_ARG. ResetRatingAsync sends the target and password the
	/// same way, but its callback carries no result struct.
	/// </summary>
	public struct RESETRATING_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORERATINGTARGET param;
		public ulong accessPassword;
		public ResetRatingCB callback;
	}

	/// <summary>
	/// countDataIds inside param is checked against BATCH_PROCESSING_CAPACITY before the request is
	/// accepted.
	/// </summary>
	public struct RESETRATING_BYLIST_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORERESETRATINGDATALIST param;
		public ResetRatingByListCB callback;
	}

	/// <summary>
	/// Both target and param are passed by ref to DataStore_RateObjectAsync, and the updated rating
	/// is read back into the shared m_RatingResult.
	/// </summary>
	public struct RATING_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORERATINGTARGET target;
		public WiiUNexPlugin.WUNP_DATASTORERATOBJECTPARAM param;
		public RatingCB callback;
	}

	/// <summary>
	/// countDataStoreRatingTargets inside param is the count limited by BATCH_PROCESSING_CAPACITY.
	/// </summary>
	public struct RATING_BYLIST_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORERATEOBJECTDATALIST param;
		public RatingByListCB callback;
	}

	/// <summary>
	/// Only dataId is sent to DataStore_GetPasswordInfoAsync.
	/// </summary>
	public struct GETPASS_ARG
	{
		public uint asyncId;
		public ulong dataId;
		public GetPassCB callback;
	}

	/// <summary>
	/// countDataIds inside param is checked against BATCH_PROCESSING_CAPACITY, and param is passed
	/// by value to the native call.
	/// </summary>
	public struct GETPASS_BYLIST_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREGETPASSWORDINFODATALIST param;
		public GetPassByListCB callback;
	}

	// 非同期処理の種類
	private const int DATASTORESEARCH                   = 303;
	/// <summary>
	/// These kind numbers tag every request. InitializeNexs hands them to each prerequisite step as
	/// async_num, the step callbacks get them back as asyncNum, and Update compares them with
	/// res.num. A number that differs from what the plugin reports for that operation leaves its
	/// results undispatched.
	/// </summary>
	private const int DATASTOREDELETE                   = 304;
	private const int DATASTOREGET                      = 306;
	private const int DATASTOREGETMETA                  = 308;
	private const int DATASTORERATING                   = 310;
	private const int DATASTOREGETRATING                = 311;
	private const int DATASTORERESETRATING              = 312;
	private const int DATASTOREGETPERSISTENCEINFO       = 313;
	private const int DATASTOREGETPASSWORD              = 316;
	/// <summary>
	/// The by-list kinds use their own numbers, each paired with its own pending list, so a single
	/// request and a list request of the same operation never match each other's results.
	/// </summary>
	private const int DATASTOREDELETEBYLIST             = 605;
	private const int DATASTOREGETMETABYLIST            = 606;
	private const int DATASTORERATEOBJECT               = 608;
	private const int DATASTORERESETRATINGBYLIST        = 609;
	private const int DATASTOREGETPERSISTENCEINFOBYLIST = 610;
	private const int DATASTOREGETPASSWORDINFOBYLIST    = 611;


	/// <summary>
	/// Shared by all six by-list operations. Each of those request methods zeroes countResult when
	/// it starts, and each completion converts its native results into it: pParam2 for meta, rate,
	/// persistence and password lists, pParam1 for delete and reset-rating lists.
	/// </summary>
	private WiiUNexPlugin.WUNP_DATASTORERESULTS m_Results = new WiiUNexPlugin.WUNP_DATASTORERESULTS() ;

    // メンバー変数
	// 検索パラメータ
	[SerializeField] public SEARCH_TYPE m_SearchType = SEARCH_TYPE.PUBLIC;			// 検索の種類
	/// <summary>
	/// GetSearchParam parses each entry as uint, so "1234" becomes 1234 while "12ab" or "-5"
	/// becomes 0.
	/// </summary>
	[SerializeField] public List<string> m_OwnerIdList = new List<string>();		// オーナー情報のIDリスト
	public bool m_DataListObject = false;
	public int m_DataListObjectCount = 0;
	[SerializeField] public OWNER_TYPE m_OwnerType = OWNER_TYPE.ANYBODY;				// 検索するデータの所有者を指定するパラメータ
	/// <summary>
	/// These entries are parsed the same way into destinationId, but their count is only sent when
	/// the search type is PUBLIC or FRIEND.
	/// </summary>
	[SerializeField] public List<string> m_DestIDList = new List<string>();			// 送付先情報のIDリスト	
	[SerializeField] public bool m_DataTypeEnable = false;							// データタイプ指定有効かどうか
	/// <summary>
	/// GetSearchParam casts this value to ushort when m_DataTypeEnable is set, so out-of-range ints
	/// wrap, for example 70000 becomes 70000 - 65536 = 4464.
	/// </summary>
	[SerializeField] public int m_DataType = 0;										// 所望のデータのデータタイプ（任意指定）
	/// <summary>
	/// When the flag is set, GetSearchParam builds the date from the six fields below, with the
	/// year cast to short and the other parts to byte.
	/// </summary>
	[SerializeField] public bool m_CreatedAfter = false;							// 指定日時以降
	[SerializeField] public int m_CreatedAfterYear = 0;								// 指定日時以降 年
	[SerializeField] public int m_CreatedAfterMonth = 0;							// 指定日時以降 月
	[SerializeField] public int m_CreatedAfterDay = 0;								// 指定日時以降 日
	[SerializeField] public int m_CreatedAfterHour = 0;								// 指定日時以降 時
	[SerializeField] public int m_CreatedAfterMinute = 0;							// 指定日時以降 分
	[SerializeField] public int m_CreatedAfterSecond = 0;							// 指定日時以降 秒
	[SerializeField] public bool m_CreatedBefore = false;							// 指定日時以前
	[SerializeField] public int m_CreatedBeforeYear = 0;							// 指定日時以前 年
	[SerializeField] public int m_CreatedBeforeMonth = 0;							// 指定日時以前 月
	[SerializeField] public int m_CreatedBeforeDay = 0;								// 指定日時以前 日
	[SerializeField] public int m_CreatedBeforeHour = 0;							// 指定日時以前 時
	[SerializeField] public int m_CreatedBeforeMinute = 0;							// 指定日時以前 分
	[SerializeField] public int m_CreatedBeforeSecond = 0;							// 指定日時以前 秒
	/// <summary>
	/// The updated-after window works like the created windows: nothing is sent but InitialInvalid
	/// unless this flag is true.
	/// </summary>
	[SerializeField] public bool m_UpdatedAfter = false;							// 日時更新指定（以降）を有効にする
	[SerializeField] public int m_UpdatedAfterYear = 0;								// 日時 年（以降）
	[SerializeField] public int m_UpdatedAfterMonth = 0;							// 日時 月（以降）
	[SerializeField] public int m_UpdatedAfterDay = 0;								// 日時 日（以降）
	[SerializeField] public int m_UpdatedAfterHour = 0;								// 日時 時（以降）
	[SerializeField] public int m_UpdatedAfterMinute = 0;							// 日時 分（以降）
	[SerializeField] public int m_UpdatedAfterSecond = 0;							// 日時 秒（以降）
	[SerializeField] public bool m_UpdatedBefore = false;							// 日時更新指定（以前）を有効にする
	[SerializeField] public int m_UpdatedBeforeYear = 0;							// 日時 年（以前）
	[SerializeField] public int m_UpdatedBeforeMonth = 0;							// 日時 月（以前）
	[SerializeField] public int m_UpdatedBeforeDay = 0;								// 日時 日（以前）
	[SerializeField] public int m_UpdatedBeforeHour = 0;							// 日時 時（以前）
	[SerializeField] public int m_UpdatedBeforeMinute = 0;							// 日時 分（以前）
	[SerializeField] public int m_UpdatedBeforeSecond = 0;							// 日時 秒（以前）
	[SerializeField] public SORT_ORDER_COLUMN m_SortOrderColumn = SORT_ORDER_COLUMN.DATA_ID;	// 検索結果の「並び替え」を基準となる値
	[SerializeField] public SORT_ORDER m_SortOrder = SORT_ORDER.DESC;				// 検索結果の「並び替え」を指示する値
	/// <summary>
	/// When true, GetSearchParam sends UInt32.MaxValue as the offset and m_ResultOffset is not read
	/// at all.
	/// </summary>
	[SerializeField] public bool m_ResultAnyOffset = false;							// 検索結果のオフセットの位置を指定するオフセットを無視して最新版をダウンロード
	/// <summary>
	/// Parsed with uint.TryParse, so text that is empty, negative or non-numeric gives offset 0.
	/// </summary>
	[SerializeField] public string m_ResultOffset = "0";							// 検索結果のオフセットの位置を指定するオフセット
	/// <summary>
	/// Cast to uint for resultRange.size, so a negative value wraps, for example -1 becomes
	/// 4294967295.
	/// </summary>
	[SerializeField] public int m_ResultSize = 20;									// ダウンロードデータ検索で取得する最大件数
	/// <summary>
	/// GetSearchParam shortens any entry longer than 24 characters in this list itself, so the
	/// change stays on the component after the call.
	/// </summary>
	[SerializeField] public List<string> m_TagTextList = new List<string>();		// 検索時に対象とするタグリスト
	[SerializeField] public RESULT_FLAG m_ResultOption = RESULT_FLAG.TAGS;			// 結果として受け取る情報の種類
	/// <summary>
	/// Parsed as uint into minimalRatingFrequency, and anything that does not parse becomes 0.
	/// </summary>
	[SerializeField] public string m_MinimalratingFrequency = "0";					// 最低レーティング回数
	/// <summary>
	/// Parsed again on every GetDataAsync call that reaches the native request. "204800" gives
	/// 204800, and unparsable text gives 0, which is still passed as the buffer size.
	/// </summary>
	[SerializeField] public string m_GetBufferSize = "204800";						// ダウンロードデータ取得時のバッファサイズ

    // ローカル変数
	private WiiUNexPlugin.WUNP_DATASTORERESULTPARAM m_SearchResult		= new WiiUNexPlugin.WUNP_DATASTORERESULTPARAM(); // ダウンロードデータの検索結果
	/// <summary>
	/// GetDataAsync clears both fields when it starts, and Update clears them again before a get
	/// result is read. The size is then taken from the native result, and the buffer is allocated
	/// only when that size is above zero.
	/// </summary>
	private uint   m_GetRealBufferSize = 0;											// 取得したデータのサイズ
	private byte[] m_GetRealBuffer     = null;										// 取得したデータ
	/// <summary>
	/// Each single-result field is shared by every request of its kind. The request method resets
	/// it, a successful completion overwrites it, and the Get*Result methods below copy it out for
	/// callers.
	/// </summary>
	private WiiUNexPlugin.WUNP_DATASTOREMETAINFO        m_GetMetaResult        = new WiiUNexPlugin.WUNP_DATASTOREMETAINFO();        // メタ情報の取得結果
	private WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO m_GetPersistenceResult = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO(); // 永続化情報の取得結果
	/// <summary>
	/// GetRatingAsync, RatingAsync and both of their completions use this one field.
	/// </summary>
	private WiiUNexPlugin.WUNP_DATASTORERATINGINFO      m_RatingResult         = new WiiUNexPlugin.WUNP_DATASTORERATINGINFO();      // レーティングの結果
	private WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO    m_GetPassResult        = new WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO();    // パスワード情報の取得結果

	// 非同期処理の引数リスト
	private List<SEARCHDATA_ARG>            m_SearchDataAsyncArgList            = new List<SEARCHDATA_ARG>();
	/// <summary>
	/// Each operation kind has its own pending list. An entry lives from the moment its request is
	/// parked, whether waiting on a prerequisite step or on the native call, until Update or an
	/// init callback consumes it, and entries are matched only by asyncId within their own list.
	/// </summary>
	private List<GETDATA_ARG>               m_GetDataAsyncArgList               = new List<GETDATA_ARG>();
	private List<DELETEDATA_ARG>            m_DeleteDataAsyncArgList            = new List<DELETEDATA_ARG>();
	private List<DELETEDATA_BYLIST_ARG>     m_DeleteDataByDataListAsyncArgList  = new List<DELETEDATA_BYLIST_ARG>();
	private List<GETMETA_ARG>               m_GetMetaAsyncArgList               = new List<GETMETA_ARG>();
	private List<GETMETA_BYLIST_ARG>        m_GetMetaByListAsyncArgList         = new List<GETMETA_BYLIST_ARG>();
	private List<GETPERSISTENCE_ARG>        m_GetPersistenceAsyncArgList        = new List<GETPERSISTENCE_ARG>();
	private List<GETPERSISTENCE_BYLIST_ARG> m_GetPersistenceByListAsyncArgList  = new List<GETPERSISTENCE_BYLIST_ARG>();
	private List<GETRATING_ARG>             m_GetRatingAsyncArgList             = new List<GETRATING_ARG>();
	private List<RESETRATING_ARG>           m_ResetRatingAsyncArgList           = new List<RESETRATING_ARG>();
	private List<RESETRATING_BYLIST_ARG>    m_ResetRatingByListAsyncArgList     = new List<RESETRATING_BYLIST_ARG>();
	private List<RATING_ARG>                m_RatingAsyncArgList                = new List<RATING_ARG>();
	private List<RATING_BYLIST_ARG>         m_RatingByListAsyncArgList          = new List<RATING_BYLIST_ARG>();
	private List<GETPASS_ARG>               m_GetPassAsyncArgList               = new List<GETPASS_ARG>();
	private List<GETPASS_BYLIST_ARG>        m_GetPassByListAsyncArgList         = new List<GETPASS_BYLIST_ARG>();


    // public関数
	public override void Awake()
	{
		// 親のAwakeを呼ぶ
		base.Awake();

		// 結果のリセット
		ResetSearchResult( ref m_SearchResult );
		// Puts each single-result field into its reset state before any request runs. m_Results is
		// left alone here and is only reset by the by-list request methods.
		m_GetRealBufferSize = 0;
		m_GetRealBuffer     = null;
		ResetGetMetaResult( ref m_GetMetaResult );
		ResetGetPersistenceResult( ref m_GetPersistenceResult );
		ResetRatingResult( ref m_RatingResult );
		ResetGetPassResult( ref m_GetPassResult );
	}

	/// <summary>
	/// Only forwards to the base class; this component adds no start-up work of its own.
	/// </summary>
	public override void Start()
	{
		// 親のStartを呼ぶ
		base.Start();

	}

	/// <summary>
	/// Only forwards to the base class; pending lists are not flushed and their callbacks are not
	/// called on quit.
	/// </summary>
	public override void OnApplicationQuit()
	{
		// 親のOnApplicationQuitを呼ぶ
		base.OnApplicationQuit();
	}

	/// <summary>
	/// Completion dispatcher. After base.Update it walks the inherited s_AsyncResultList and
	/// chooses a case by res.num. In each case it scans that kind's pending list from the end, so
	/// removing a match never shifts the indexes still to be visited. A result whose asyncId
	/// matches no pending entry is neither released nor reported here.
	/// </summary>
	public override void Update()
	{
        // 親のUpdateを呼ぶ
        base.Update();

		// 非同期処理の共通の処理
		foreach ( WUNC_ASYNCRESULT res in s_AsyncResultList )
		{
			// ret is set again for each result before any callback reads it; false is only the
			// starting value.
			bool ret = false;
			switch ( res.num )
			{
			// Results with these kind numbers are passed over with no action in this component.
			case 305 :
			case 307 :
			case 309 :
			case 314 :
			case 315 :
			case 607 :
				break;
			case DATASTORESEARCH :
				// ダウンロードデータ検索
				WUNC_LOG( string.Format( "WUNC:: SearchDataAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_SearchDataAsyncArgList.Count:{0}",  m_SearchDataAsyncArgList.Count ) ) ;
				// More than one entry could share the same asyncId, and the loop handles every
				// match rather than stopping at the first.
				for ( int i = m_SearchDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_SearchDataAsyncArgList[i].asyncId == res.asyncId )
					{
						// The codes are copied into the inherited fields before the test. Success
						// needs all three: netErrCode must be 0, and both returnCode and errCode
						// must pass QSUCCEEDED. For example, netErr 0 with a passing returnCode
						// but a failing errCode still gives ret false.
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// Only a successful completion converts pParam1 into m_SearchResult.
							// On failure the field keeps the values reset when SearchDataAsync
							// started.
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangeSearchResult( ref m_SearchResult, res.pParam1 ) ;
						}

						if ( m_SearchDataAsyncArgList[i].callback != null )
						{
							// The callback receives the shared m_SearchResult. A caller that needs
							// its own copy can use GetSearchResult, which rebuilds every array.
							m_SearchDataAsyncArgList[i].callback.Invoke( ret, m_SearchResult, m_NetErrCode, m_ReturnCode ) ;
						}

						// Releases the plugin's record for this async id before the entry is
						// dropped, so the same completion is matched at most once.
						WiiUNexPlugin.InitAsyncResultByAsyncId( m_SearchDataAsyncArgList[i].asyncId ) ;
						// List.Remove takes out the first entry equal to this struct value.
						// Because the scan runs from the end, the entries below i keep their
						// indexes.
						m_SearchDataAsyncArgList.Remove( m_SearchDataAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_SearchDataAsyncArgList Remove Count:{0}", m_SearchDataAsyncArgList.Count ) ) ;
					}
				}

				break;
			// The native get result carries two pointers: pParam2 points at a 32-bit byte count,
			// and pParam1 points at the data itself.
			case DATASTOREGET :
				// ダウンロードデータ取得
				WUNC_LOG( string.Format( "WUNC:: GetDataAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetDataAsyncArgList.Count:{0}",  m_GetDataAsyncArgList.Count ) ) ;
				for ( int i = m_GetDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetDataAsyncArgList[i].asyncId == res.asyncId )
					{
						// The buffer is cleared before the codes are read, so a failed completion
						// reports null and 0 even if an earlier get had filled them.
						m_GetRealBufferSize = 0 ;
						m_GetRealBuffer     = null ;

						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							ret = true ;

                            // A null size pointer leaves the size at 0, so no buffer is allocated.
                            // Otherwise the count is read as an int and cast to uint.
                            if( res.pParam2 != System.IntPtr.Zero )
                            {
							    m_GetRealBufferSize = ( uint )Marshal.ReadInt32( res.pParam2 ) ;
                            }

							// For example, a size of 1024 allocates a 1024-byte array and copies
							// 1024 bytes from pParam1 into it. A size of 0 leaves m_GetRealBuffer
							// null.
							if ( 0 < m_GetRealBufferSize )
							{
								m_GetRealBuffer = new byte[m_GetRealBufferSize];
								Marshal.Copy( res.pParam1, m_GetRealBuffer, 0, ( int )m_GetRealBufferSize );
							}
						}

						if ( m_GetDataAsyncArgList[i].callback != null )
						{
							// The callback gets the component's buffer array itself. The next get
							// result replaces the field with a new array instead of writing into
							// this one.
							m_GetDataAsyncArgList[i].callback.Invoke( ret, m_GetRealBuffer, m_GetRealBufferSize, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetDataAsyncArgList[i].asyncId ) ;
						m_GetDataAsyncArgList.Remove( m_GetDataAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetDataAsyncArgList Remove Count:{0}", m_GetDataAsyncArgList.Count ) ) ;
					}
				}
				break;
			// A delete completion carries no payload, so only ret and the two codes reach the
			// callback.
			case DATASTOREDELETE :
				// データ削除
				WUNC_LOG( string.Format( "WUNC:: DeleteDataAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_DeleteDataAsyncArgList.Count:{0}",  m_DeleteDataAsyncArgList.Count ) ) ;
				for ( int i = m_DeleteDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_DeleteDataAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							ret = true ;
						}

						if ( m_DeleteDataAsyncArgList[i].callback != null )
						{
							m_DeleteDataAsyncArgList[i].callback.Invoke( ret, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_DeleteDataAsyncArgList[i].asyncId ) ;
						m_DeleteDataAsyncArgList.Remove( m_DeleteDataAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_DeleteDataAsyncArgList Remove Count:{0}", m_DeleteDataAsyncArgList.Count ) ) ;
					}
				}
				break;
			// On success DataStore_ExchangeMetaInfo fills m_GetMetaResult from pParam1.
			case DATASTOREGETMETA :
				// メタデータ取得
				WUNC_LOG( string.Format( "WUNC:: GetMetaAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetMetaAsyncArgList.Count:{0}",  m_GetMetaAsyncArgList.Count ) ) ;
				for ( int i = m_GetMetaAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetMetaAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// The conversion below writes into the shared m_GetMetaResult, which
							// the callback then receives.
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangeMetaInfo( ref m_GetMetaResult, res.pParam1 ) ;
						}

						if ( m_GetMetaAsyncArgList[i].callback != null )
						{
							m_GetMetaAsyncArgList[i].callback.Invoke( ret, m_GetMetaResult, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetMetaAsyncArgList[i].asyncId ) ;
						m_GetMetaAsyncArgList.Remove( m_GetMetaAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetMetaAsyncArgList Remove Count:{0}", m_GetMetaAsyncArgList.Count ) ) ;
					}
				}
				break;
			// A persistence completion is read straight from unmanaged memory, not through a
			// plugin exchange helper.
			case DATASTOREGETPERSISTENCEINFO :
				// 永続化情報取得
				WUNC_LOG( string.Format( "WUNC:: GetPersistenceAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceAsyncArgList.Count:{0}",  m_GetPersistenceAsyncArgList.Count ) ) ;
				for ( int i = m_GetPersistenceAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetPersistenceAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// Marshal.PtrToStructure builds a new managed value from the native
							// struct at pParam1 and replaces m_GetPersistenceResult wholesale.
							ret = true ;

							// 構造体の変換
							m_GetPersistenceResult = ( WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO )Marshal.PtrToStructure( res.pParam1, typeof( WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO ) );
						}

						if ( m_GetPersistenceAsyncArgList[i].callback != null )
						{
							m_GetPersistenceAsyncArgList[i].callback.Invoke( ret, m_GetPersistenceResult, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetPersistenceAsyncArgList[i].asyncId ) ;
						m_GetPersistenceAsyncArgList.Remove( m_GetPersistenceAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceAsyncArgList Remove Count:{0}", m_GetPersistenceAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A get-rating completion is converted with PtrToStructure into m_RatingResult, the
			// field the rating-update case also writes.
			case DATASTOREGETRATING :
				// レーティング取得
				WUNC_LOG( string.Format( "WUNC:: GetRatingAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetRatingAsyncArgList.Count:{0}",  m_GetRatingAsyncArgList.Count ) ) ;
				for ( int i = m_GetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetRatingAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// On success the native rating struct at pParam1 replaces
							// m_RatingResult. On failure the field keeps the reset values from
							// GetRatingAsync.
							ret = true ;

							// 構造体の変換
							m_RatingResult = ( WiiUNexPlugin.WUNP_DATASTORERATINGINFO )Marshal.PtrToStructure( res.pParam1, typeof( WiiUNexPlugin.WUNP_DATASTORERATINGINFO ) );
						}
						if ( m_GetRatingAsyncArgList[i].callback != null )
						{
							m_GetRatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetRatingAsyncArgList[i].asyncId ) ;
						m_GetRatingAsyncArgList.Remove( m_GetRatingAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetRatingAsyncArgList Remove Count:{0}", m_GetRatingAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A reset-rating completion has no payload; only the codes decide ret.
			case DATASTORERESETRATING :
				// レーティングリセット
				WUNC_LOG( string.Format( "WUNC:: ResetRatingAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_ResetRatingAsyncArgList.Count:{0}",  m_ResetRatingAsyncArgList.Count ) ) ;
				for ( int i = m_ResetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_ResetRatingAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							ret = true ;
						}

						if ( m_ResetRatingAsyncArgList[i].callback != null )
						{
							m_ResetRatingAsyncArgList[i].callback.Invoke( ret, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_ResetRatingAsyncArgList[i].asyncId ) ;
						m_ResetRatingAsyncArgList.Remove( m_ResetRatingAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_ResetRatingAsyncArgList Remove Count:{0}", m_ResetRatingAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A rating-update completion returns the updated rating in pParam1, which is
			// marshalled into the same m_RatingResult that GetRating uses.
			case DATASTORERATING :
				// レーティング更新リクエスト
				WUNC_LOG( string.Format( "WUNC:: RatingAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_RatingAsyncArgList.Count:{0}",  m_RatingAsyncArgList.Count ) ) ;
				for ( int i = m_RatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_RatingAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// The rating written here replaces whatever an earlier get-rating
							// completion left in m_RatingResult.
							ret = true ;

							// 構造体の変換
							m_RatingResult = ( WiiUNexPlugin.WUNP_DATASTORERATINGINFO )Marshal.PtrToStructure( res.pParam1, typeof( WiiUNexPlugin.WUNP_DATASTORERATINGINFO ) );
						}
						if ( m_RatingAsyncArgList[i].callback != null )
						{
							m_RatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_RatingAsyncArgList[i].asyncId ) ;
						m_RatingAsyncArgList.Remove( m_RatingAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_RatingAsyncArgList Remove Count:{0}", m_RatingAsyncArgList.Count ) ) ;
					}
				}

				break;
			// The password info at pParam1 is marshalled directly into m_GetPassResult.
			case DATASTOREGETPASSWORD :
				// パスワード情報取得
				WUNC_LOG( string.Format( "WUNC:: GetPassAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetPassAsyncArgList.Count:{0}",  m_GetPassAsyncArgList.Count ) ) ;
				for ( int i = m_GetPassAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetPassAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// Only a successful completion overwrites m_GetPassResult; a failure
							// leaves the values reset when GetPassAsync started.
							ret = true ;

							// 構造体の変換
							m_GetPassResult = ( WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO )Marshal.PtrToStructure( res.pParam1, typeof( WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO ) );
						}

						if ( m_GetPassAsyncArgList[i].callback != null )
						{
							m_GetPassAsyncArgList[i].callback.Invoke( ret, m_GetPassResult, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetPassAsyncArgList[i].asyncId ) ;
						m_GetPassAsyncArgList.Remove( m_GetPassAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetPassAsyncArgList Remove Count:{0}", m_GetPassAsyncArgList.Count ) ) ;
					}
				}

				break;
			// List completions carry two payloads: pParam1 holds the per-item info list and
			// pParam2 holds the per-item results that go into m_Results.
			case DATASTOREGETMETABYLIST :
				// メタ情報リストによるメタ情報取得
				WUNC_LOG( string.Format( "WUNC:: GetMetaBydataListAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetMetaByListAsyncArgList.Count:{0}",  m_GetMetaByListAsyncArgList.Count ) ) ;
				for ( int i = m_GetMetaByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetMetaByListAsyncArgList[i].asyncId == res.asyncId )
					{
						// A new info list is made for each matched entry, so a failed completion
						// hands the callback an empty list.
						WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST resultMetaInfoList = new WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST() ;

						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangeMetaInfoList( ref resultMetaInfoList, res.pParam1 ) ;
							// The per-item results go into the shared m_Results. On failure this
							// step is skipped, and m_Results keeps the zero count set when the
							// request started.
							WiiUNexPlugin.DataStore_ExchangeResults( ref m_Results, res.pParam2 ) ;
						}

						if ( m_GetMetaByListAsyncArgList[i].callback != null )
						{
							m_GetMetaByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultMetaInfoList, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetMetaByListAsyncArgList[i].asyncId ) ;
						m_GetMetaByListAsyncArgList.Remove( m_GetMetaByListAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetMetaByListAsyncArgList Remove Count:{0}", m_GetMetaByListAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A delete-by-list completion has only a results payload, and it is read from pParam1
			// rather than pParam2.
			case DATASTOREDELETEBYLIST :
				// データリストによるデータ削除
				WUNC_LOG( string.Format( "WUNC:: DeleteDataByDataListAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_DeleteDataByDataListAsyncArgList.Count:{0}",  m_DeleteDataByDataListAsyncArgList.Count ) ) ;
				for ( int i = m_DeleteDataByDataListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_DeleteDataByDataListAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// Without an info list, m_Results is the only data the callback gets.
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangeResults( ref m_Results, res.pParam1 ) ;
						}

						if ( m_DeleteDataByDataListAsyncArgList[i].callback != null )
						{
							m_DeleteDataByDataListAsyncArgList[i].callback.Invoke( ret, m_Results, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_DeleteDataByDataListAsyncArgList[i].asyncId ) ;
						m_DeleteDataByDataListAsyncArgList.Remove( m_DeleteDataByDataListAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_DeleteDataByDataListAsyncArgList Remove Count:{0}", m_DeleteDataByDataListAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A rate-by-list completion converts pParam1 into a fresh rating info list and pParam2
			// into m_Results.
			case DATASTORERATEOBJECT :
				// 複数のオブジェクトに対してレートを一度に更新する
				WUNC_LOG( string.Format( "WUNC:: RateBydataListAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_RatingByListAsyncArgList.Count:{0}",  m_RatingByListAsyncArgList.Count ) ) ;
				for ( int i = m_RatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_RatingByListAsyncArgList[i].asyncId == res.asyncId )
					{
						// The list is local to this match, so the callback's list is never shared
						// with another request.
						WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST resultRatingInfoList = new WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST() ;

						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangeRatingInfoList( ref resultRatingInfoList, res.pParam1 ) ;
							// The results are read after the info list, and both are skipped when
							// any of the three codes reports an error.
							WiiUNexPlugin.DataStore_ExchangeResults( ref m_Results, res.pParam2 ) ;
						}

						if ( m_RatingByListAsyncArgList[i].callback != null )
						{
							m_RatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultRatingInfoList, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_RatingByListAsyncArgList[i].asyncId ) ;
						m_RatingByListAsyncArgList.Remove( m_RatingByListAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_RatingByListAsyncArgList Remove Count:{0}", m_RatingByListAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A reset-by-list completion reads its results from pParam1, like delete-by-list, and
			// has no info list.
			case DATASTORERESETRATINGBYLIST :
				// 複数のレーティングを一度にリセットする
				WUNC_LOG( string.Format( "WUNC:: RateResetBydataListAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_ResetRatingByListAsyncArgList.Count:{0}",  m_ResetRatingByListAsyncArgList.Count ) ) ;
				for ( int i = m_ResetRatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_ResetRatingByListAsyncArgList[i].asyncId == res.asyncId )
					{
						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							// Only the results conversion runs on success; there is no per-item
							// rating data to return.
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangeResults( ref m_Results, res.pParam1 ) ;
						}
						if ( m_ResetRatingByListAsyncArgList[i].callback != null )
						{
							m_ResetRatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_ResetRatingByListAsyncArgList[i].asyncId ) ;
						m_ResetRatingByListAsyncArgList.Remove( m_ResetRatingByListAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_ResetRatingByListAsyncArgList Remove Count:{0}", m_ResetRatingByListAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A persistence-by-list completion fills a fresh persistence info list from pParam1
			// and m_Results from pParam2.
			case DATASTOREGETPERSISTENCEINFOBYLIST :
				// 複数の永続化情報を取得する
				WUNC_LOG( string.Format( "WUNC:: GetPersistenceInfoBydataListAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceByListAsyncArgList.Count:{0}",  m_GetPersistenceByListAsyncArgList.Count ) ) ;
				for ( int i = m_GetPersistenceByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetPersistenceByListAsyncArgList[i].asyncId == res.asyncId )
					{
						WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST resultPersistenceInfoList = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST() ;

						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangePersistenceInfoList( ref resultPersistenceInfoList, res.pParam1 ) ;
							// The per-item results give the status for each requested slot, in the
							// shared m_Results.
							WiiUNexPlugin.DataStore_ExchangeResults( ref m_Results, res.pParam2 ) ;
						}

						if ( m_GetPersistenceByListAsyncArgList[i].callback != null )
						{
							m_GetPersistenceByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPersistenceInfoList, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetPersistenceByListAsyncArgList[i].asyncId ) ;
						m_GetPersistenceByListAsyncArgList.Remove( m_GetPersistenceByListAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceByListAsyncArgList Remove Count:{0}", m_GetPersistenceByListAsyncArgList.Count ) ) ;
					}
				}

				break;
			// A password-by-list completion fills a fresh password info list from pParam1 and
			// m_Results from pParam2.
			case DATASTOREGETPASSWORDINFOBYLIST :
				// データリストによるパスワード情報取得
				WUNC_LOG( string.Format( "WUNC:: GetPassBydataListAsync End res.asyncId:{0}", res.asyncId ) ) ;
				WUNC_LOG( string.Format( "WUNC:: m_GetPassByListAsyncArgList.Count:{0}",  m_GetPassByListAsyncArgList.Count ) ) ;
				for ( int i = m_GetPassByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
				{
					if ( m_GetPassByListAsyncArgList[i].asyncId == res.asyncId )
					{
						WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST resultPasswordInfoList = new WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST() ;

						m_NetErrCode = res.netErrCode ;
						m_ReturnCode = res.returnCode ;
						m_ErrCode    = ( int )res.errCode ;
						if ( m_NetErrCode != 0 || !QSUCCEEDED( m_ReturnCode ) || !QSUCCEEDED( m_ErrCode ) )
						{
							ret = false ;
							WUNC_LOG( string.Format( "WUNC:: *** NetworkErrorCode:{0}",  m_NetErrCode ) ) ;
							WUNC_LOG( string.Format( "WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode ) ) ;
						}
						else
						{
							ret = true ;

							// 構造体の変換
							WiiUNexPlugin.DataStore_ExchangePasswordInfoList( ref resultPasswordInfoList, res.pParam1 ) ;
							// The results conversion is the last step before the callback and is
							// skipped on failure, leaving countResult at 0.
							WiiUNexPlugin.DataStore_ExchangeResults( ref m_Results, res.pParam2 ) ;
						}

						if ( m_GetPassByListAsyncArgList[i].callback != null )
						{
							m_GetPassByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPasswordInfoList, m_NetErrCode, m_ReturnCode ) ;
						}

						WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetPassByListAsyncArgList[i].asyncId ) ;
						m_GetPassByListAsyncArgList.Remove( m_GetPassByListAsyncArgList[i] ) ;
						WUNC_LOG( string.Format( "WUNC:: m_GetPassByListAsyncArgList Remove Count:{0}", m_GetPassByListAsyncArgList.Count ) ) ;
					}
				}

				break;
			}
		}
	}

	/// <summary>
	/// Only forwards to the base class; all completion handling happens in Update.
	/// </summary>
	public override void LateUpdate()
	{
        // 親のLateUpdateを呼ぶ
        base.LateUpdate();
	}

	// ダウンロードデータの検索
	public void SearchDataAsync( SEARCHDATA_ARG arg )
	{
		// Every public request method follows the same outline: reject a missing callback, reset
		// the shared result, run InitializeNexs, then park, fail or start the native call
		// depending on its return value. The callback runs synchronously on the failure paths, and
		// later from Update or an init callback otherwise.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			// Returning here invokes nothing, so a request without a callback is dropped with only
			// a log line.
			WUNC_LOG( string.Format( "WUNC::SearchDataAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetSearchResult( ref m_SearchResult );

		// NexInitializeプロセスの初期化
		asyncNum = InitializeNexs( DATASTORESEARCH, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			// A return above zero means a prerequisite step is running. The arg is parked under
			// that step's async id, and the step's callback will look it up by that id and call
			// SearchDataAsync again with it.
			m_SearchDataAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			// A negative return means a prerequisite step could not start. The callback gets
			// false, with netErr and retVal still at their initial 0 rather than the inherited
			// codes.
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_SearchResult, netErr, retVal ) ;
			}
			return;
		}

		// ダウンロードデータ検索
		ret = WiiUNexPlugin.DataStore_SearchObjectAsync( ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Each accepted search adds one Search entry to the frequency list. The flag the check
			// returns is not used here, so the request goes ahead either way.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Search ) ;

			// 引数情報を保持
			m_SearchDataAsyncArgList.Add( arg ) ;
			// After this the entry waits in the list until Update sees a result with kind
			// DATASTORESEARCH and the same asyncId.
			WUNC_LOG( string.Format( "WUNC:: m_SearchDataAsyncArgList Add Count:{0}",  m_SearchDataAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode ;
		// When the native start fails, the codes come from the inherited fields as they were last
		// written. A nonzero network code still counts toward the one-minute window; a zero code
		// does not.
		retVal = m_ReturnCode ;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Search ) ;
		} 

		// 失敗したら
		arg.callback.Invoke( ret, m_SearchResult, netErr, retVal ) ;
	}

	// ダウンロードデータの取得
	public void GetDataAsync( GETDATA_ARG arg )
	{
		// Same outline as SearchDataAsync, except that the buffer fields are cleared instead of a
		// result struct, and the buffer size is parsed from m_GetBufferSize right before the
		// native call.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetDataAsync: Error! no callback" ) ) ;
			return ;
		}

		// メンバ変数初期化
		m_GetRealBufferSize = 0;
		m_GetRealBuffer     = null;

		// Nexイニシャライズプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREGET, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			// Parked under the step's id. When the step completes, GetDataAsync runs again with
			// this arg and parses the buffer size at that point.
			m_GetDataAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_GetRealBuffer, m_GetRealBufferSize, netErr, retVal ) ;
			}
			return;
		}
		uint gBufferSize = 0;
		// The parse runs only when the native call is about to start. For example "204800" gives
		// 204800, while "" or "20k" gives 0, and 0 is then sent as the buffer size.
		if (!uint.TryParse(m_GetBufferSize, out gBufferSize)) gBufferSize = 0;
		
		// ダウンロードデータの取得
		ret = WiiUNexPlugin.DataStore_GetObjectAsync( ref arg.param, gBufferSize, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Successful get starts are counted under the Get type.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Get ) ;

			// 引数情報を保持
			m_GetDataAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_GetDataAsyncArgList Add Count:{0}",  m_GetDataAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 )
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Get ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_GetRealBuffer, m_GetRealBufferSize, netErr, retVal ) ;
	}

	// ダウンロードデータの削除
	public void DeleteDataAsync( DELETEDATA_ARG arg )
	{
		// Has no result struct to reset, so every callback path carries only ret and the two
		// codes.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::DeleteDataAsync: Error! no callback" ) ) ;
			return ;
		}

		// イニシャライズ結果チェック
		asyncNum = InitializeNexs( DATASTOREDELETE, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_DeleteDataAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, netErr, retVal ) ;
			}
			return;
		}

		// ダウンロードデータの削除
		ret = WiiUNexPlugin.DataStore_DeleteObjectAsync( ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Single deletes are counted as Delete, the same type DeleteDataByDataListAsync
			// records, so the two share one per-minute count.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Delete ) ;

			// 引数情報を保持
			m_DeleteDataAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_DeleteDataAsyncArgList Add Count:{0}",  m_DeleteDataAsyncArgList.Count ) ) ;

			return ;
		}		

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Delete ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, netErr, retVal ) ;

	}

	// データリストによるデータ削除
	public void DeleteDataByDataListAsync( DELETEDATA_BYLIST_ARG arg )
	{
		// The capacity check runs before the callback check. An oversized list therefore returns
		// here without any callback, even when one was supplied.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// 0以上、100以下であるか
		if ( arg.param.countDataStoreDeleteParams > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
		{
			WUNC_LOG( string.Format( "WUNC::DeleteDataByList: Error! arg.param.countDataStoreDeleteParams > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY" ) ) ;
			return ;
		}

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::DeleteDataByDataListAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetResults( ref m_Results );

		// NexInitializeプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREDELETEBYLIST, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			// m_Results was reset just above and stays at zero count until this entry's completion
			// arrives.
			m_DeleteDataByDataListAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_Results, netErr, retVal ) ;
			}
			return;
		}

		// 複数のオブジェクト削除
		ret = WiiUNexPlugin.DataStore_DeleteObjectAsyncByDataList( ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// List deletes are counted once per call under Delete, however many items the list
			// holds.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Delete ) ;

			// 引数情報を保持
			m_DeleteDataByDataListAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_DeleteDataByDataListAsyncArgList Add Count:{0}", m_DeleteDataByDataListAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Delete ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_Results, netErr, retVal ) ;
	}

	// データメタ情報の取得
	public void GetMetaAsync( GETMETA_ARG arg )
	{
		// Resets m_GetMetaResult to its empty state before anything else, so even the failure
		// callbacks below report cleared meta values.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetMetaAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetGetMetaResult( ref m_GetMetaResult );

		// イニシャライズ結果チェック
		asyncNum = InitializeNexs( DATASTOREGETMETA, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_GetMetaAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_GetMetaResult, netErr, retVal ) ;
			}
			return;
		}

		// データメタ情報の取得
		ret = WiiUNexPlugin.DataStore_GetMetaAsync( ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Meta requests are counted as MetaGet, the same type used by GetMetaByDataListAsync.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.MetaGet ) ;

			// 引数情報を保持
			m_GetMetaAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_GetMetaAsyncArgList Add Count:{0}",  m_GetMetaAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.MetaGet ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_GetMetaResult, netErr, retVal ) ;
	}
	
	// メタ情報リストによるメタ情報取得
	public void GetMetaByDataListAsync( GETMETA_BYLIST_ARG arg )
	{
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;
		// The empty info list is created up front so the failure paths can hand the callback a
		// valid empty list.
		WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST resultMetaInfoList = new WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST() ;

		// 0以上、100以下であるか
		if ( arg.param.countDataStoreGetMetaParams > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
		{
			// An oversized list is rejected before the callback check, so no callback runs.
			WUNC_LOG( string.Format( "WUNC::GetMetaByDataList: Error! arg.param.countDataStoreGetMetaParams > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY" ) ) ;
			return ;
		}

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetMetaByDataListAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetResults( ref m_Results );

		// NexInitializeプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREGETMETABYLIST, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_GetMetaByListAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_Results, resultMetaInfoList, netErr, retVal ) ;
			}
			return;
		}

		// メタ情報リストによるメタ情報取得
		ret = WiiUNexPlugin.DataStore_GetMetaAsyncByDataList( ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// A by-list meta request counts as one MetaGet entry, whatever its length.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.MetaGet ) ;

			// 引数情報を保持
			m_GetMetaByListAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_GetMetaByListAsyncArgList Add Count:{0}",  m_GetMetaByListAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.MetaGet ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_Results, resultMetaInfoList, netErr, retVal ) ;
	}

	// 永続化された情報の取得
	public void GetPersistenceAsync( GETPERSISTENCE_ARG arg )
	{
		// Resets m_GetPersistenceResult, then sends principalId and slotId by value. Only asyncId
		// is passed by ref.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetPersistenceAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetGetPersistenceResult( ref m_GetPersistenceResult );

		// NexInitializeプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREGETPERSISTENCEINFO, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_GetPersistenceAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_GetPersistenceResult, netErr, retVal ) ;
			}
			return;
		}

		// 永続化された情報の取得
		ret = WiiUNexPlugin.DataStore_GetPersistenceInfoAsync( arg.principalId, arg.slotId, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Counted under GetPersistenceInfo, the type shared with the by-list variant.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.GetPersistenceInfo ) ;

			// 引数情報を保持
			m_GetPersistenceAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceAsyncArgList Add Count:{0}",  m_GetPersistenceAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.GetPersistenceInfo ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_GetPersistenceResult, netErr, retVal ) ;

	}

	// 永続化された情報のデータリストによる取得
	public void GetPersistenceByDataListAsync( GETPERSISTENCE_BYLIST_ARG arg )
	{
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;
		// The local info list exists only so the failure paths have an empty list to pass.
		WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST resultPersistenceInfoList = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST() ;

		// 0以上、100以下であるか
		if ( arg.param.countPersistenceSlotIds > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
		{
			// countPersistenceSlotIds above BATCH_PROCESSING_CAPACITY drops the request with a log
			// line only.
			WUNC_LOG( string.Format( "WUNC::GetPersistenceByDataList: Error! arg.param.countPersistenceSlotIds > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY" ) ) ;
			return ;
		}

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetPersistenceAsync By List: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetResults( ref m_Results );

		// Nexイニシャライズプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREGETPERSISTENCEINFOBYLIST, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_GetPersistenceByListAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_Results, resultPersistenceInfoList, netErr, retVal ) ;
			}
			return;
		}

		// 永続化された情報の取得
		ret = WiiUNexPlugin.DataStore_GetPersistenceInfoAsyncByDataList( arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Counted once under GetPersistenceInfo, like the single-slot request.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.GetPersistenceInfo ) ;

			// 引数情報を保持
			m_GetPersistenceByListAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceByListAsyncArgList Add Count:{0}", m_GetPersistenceByListAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.GetPersistenceInfo ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_Results, resultPersistenceInfoList, netErr, retVal ) ;
	}

	// レーティングを取得
	public void GetRatingAsync( GETRATING_ARG arg )
	{
		// Resets m_RatingResult before starting. Any pending RatingAsync that shares this field
		// will see the reset if it has not completed yet.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetRatingAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetRatingResult( ref m_RatingResult );

		// Nexイニシャライズプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREGETRATING, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_GetRatingAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_RatingResult, netErr, retVal ) ;
			}
			return;
		}

		// レーティングを取得
		ret = WiiUNexPlugin.DataStore_GetRatingAsync( ref arg.param, arg.accessPassword, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Get-rating requests are counted as RatingGet.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.RatingGet ) ;

			// 引数情報を保持
			m_GetRatingAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_GetRatingAsyncArgList Add Count:{0}",  m_GetRatingAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.RatingGet ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_RatingResult, netErr, retVal ) ;
	}

	// レーティング初期化
	public void ResetRatingAsync( RESETRATING_ARG arg )
	{
		// There is no result struct to reset because ResetRatingCB carries only ret and codes.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::ResetRatingAsync: Error! no callback" ) ) ;
			return ;
		}

		// Nexイニシャライズプロセスの初期化
		asyncNum = InitializeNexs( DATASTORERESETRATING, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_ResetRatingAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, netErr, retVal ) ;
			}
			return;
		}

		// レーティング初期化
		ret = WiiUNexPlugin.DataStore_ResetRatingAsync( ref arg.param, arg.accessPassword, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Counted as RatingInit, the same type used by the by-list reset.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.RatingInit ) ;

			// 引数情報を保持
			m_ResetRatingAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_ResetRatingAsyncArgList Add Count:{0}",  m_ResetRatingAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.RatingInit ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, netErr, retVal ) ;
	}

	// データリストによるレーティング初期化
	public void ResetRatingByDataListAsync( RESETRATING_BYLIST_ARG arg )
	{
		// countDataIds is checked before the callback, so an oversized list fails without a
		// callback.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// 0以上、100以下であるか
		if ( arg.param.countDataIds > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
		{
			WUNC_LOG( string.Format( "WUNC::ResetRatingByDataList: Error! arg.param.countDataIds > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY" ) ) ;
			return ;
		}

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::ResetRatingAsync By List: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetResults( ref m_Results );

		// NexInitializeプロセスの初期化
		asyncNum = InitializeNexs( DATASTORERESETRATINGBYLIST, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_ResetRatingByListAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_Results, netErr, retVal ) ;
			}
			return;
		}

		// 複数のレーティングを一度にリセットする
		ret = WiiUNexPlugin.DataStore_ResetRatingAsyncByDataList( ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// A list reset is one RatingInit entry however many data ids it covers.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.RatingInit ) ;

			// 引数情報を保持
			m_ResetRatingByListAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_ResetRatingByListAsyncArgList Add Count:{0}", m_ResetRatingByListAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.RatingInit ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_Results, netErr, retVal ) ;
	}

	// レーティング更新リクエスト
	public void RatingAsync( RATING_ARG arg )
	{
		// Resets the shared m_RatingResult, then sends target and param by ref to
		// DataStore_RateObjectAsync.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::RatingAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetRatingResult( ref m_RatingResult );

		// Nexイニシャライズプロセスの初期化
		asyncNum = InitializeNexs( DATASTORERATING, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_RatingAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_RatingResult, netErr, retVal ) ;
			}
			return;
		}

		// レーティング更新リクエスト
		ret = WiiUNexPlugin.DataStore_RateObjectAsync( ref arg.target, ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// Rating updates are counted under Rate, which RatingByDataListAsync also uses.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Rate ) ;

			// 引数情報を保持
			m_RatingAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_RatingAsyncArgList Add Count:{0}",  m_RatingAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Rate ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_RatingResult, netErr, retVal ) ;
	}

	// データリストによるレーティング更新リクエスト
	public void RatingByDataListAsync( RATING_BYLIST_ARG arg )
	{
		// The local rating info list is only used on the failure paths; on success the list comes
		// from Update.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;
		WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST resultRatingInfoList = new WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST() ;

		// 0以上、100以下であるか
		if ( arg.param.countDataStoreRatingTargets > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
		{
			// An over-capacity target count ends the call here with a log line and no callback.
			WUNC_LOG( string.Format( "WUNC::RatingByDataList: Error! arg.param.countDataStoreRatingTargets > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY" ) ) ;
			return ;
		}

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::RatingByDataListAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetResults( ref m_Results );

		// Nexイニシャライズプロセスの初期化
		asyncNum = InitializeNexs( DATASTORERATEOBJECT, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_RatingByListAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_Results, resultRatingInfoList, netErr, retVal ) ;
			}
			return;
		}

		// データリストによるレーティング更新リクエスト
		ret = WiiUNexPlugin.DataStore_RateObjectAsyncByDataList( ref arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// One Rate entry per list call, shared with single rating updates.
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Rate ) ;

			// 引数情報を保持
			m_RatingByListAsyncArgList.Add( arg ) ;
			WUNC_LOG( string.Format( "WUNC:: m_RatingByListAsyncArgList Add Count:{0}", m_RatingByListAsyncArgList.Count ) ) ;

			return ;
		}

		// ガイドライン違反防止
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		if ( netErr != 0 ) 
		{
			GuidelineSafeDataStoreDownload( (int)AccessToDataStore.Rate ) ;
		}

		// 失敗したら
		arg.callback.Invoke( ret, m_Results, resultRatingInfoList, netErr, retVal ) ;

	}

	// パスワード情報を取得
	public void GetPassAsync( GETPASS_ARG arg )
	{
		// Same outline as the other request methods, except that neither a successful start nor a
		// failed one adds an entry to the frequency list; a failure just forwards the inherited
		// codes.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetPassAsync: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetGetPassResult( ref m_GetPassResult );

		// Nexイニシャライズプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREGETPASSWORD, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_GetPassAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_GetPassResult, netErr, retVal ) ;
			}
			return;

		}

		// パスワード情報を取得
		ret = WiiUNexPlugin.DataStore_GetPasswordInfoAsync( arg.dataId, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// 引数情報を保持
			m_GetPassAsyncArgList.Add( arg ) ;
			// The parked entry is completed by the DATASTOREGETPASSWORD case in Update.
			WUNC_LOG( string.Format( "WUNC:: m_GetPassAsyncArgList Add Count:{0}",  m_GetPassAsyncArgList.Count ) ) ;

			return ;
		}

		// 失敗したら
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		arg.callback.Invoke( ret, m_GetPassResult, netErr, retVal ) ;
	}

	// データリストによるパスワード情報取得
	public void GetPassByDataListAsync( GETPASS_BYLIST_ARG arg )
	{
		// The by-list password request also records no frequency entry, and on failure it passes
		// the reset m_Results with an empty info list.
		bool ret       = false ;
		uint netErr    = 0 ;
		int  retVal    = 0 ;
		uint asyncId   = 0 ;
		int  asyncNum  = 0 ;
		WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST resultPasswordInfoList = new WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST() ;

		// 0以上、100以下であるか
		if ( arg.param.countDataIds > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
		{
			WUNC_LOG( string.Format( "WUNC::GetPassByDataList: Error! arg.param.countDataIds > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY" ) ) ;
			return ;
		}

		// コールバックの設定が不正の場合
		if ( arg.callback == null )
		{
			WUNC_LOG( string.Format( "WUNC::GetPassAsync By List: Error! no callback" ) ) ;
			return ;
		}

		// 結果のリセット
		ResetResults( ref m_Results );

		// NexInitializeプロセスの初期化
		asyncNum = InitializeNexs( DATASTOREGETPASSWORDINFOBYLIST, ref asyncId );
		// 非同期処理実行中
		if ( asyncNum > 0 )
		{
			// 引数情報を保持
			arg.asyncId = asyncId;
			m_GetPassByListAsyncArgList.Add( arg ) ;

			return ;
		}
		// イニシャライズ失敗
		else if ( asyncNum < 0 )
		{
			if ( arg.callback != null )
			{
				arg.callback.Invoke( ret, m_Results, resultPasswordInfoList, netErr, retVal ) ;
			}
			return;
		}

		// パスワード情報を取得
		ret = WiiUNexPlugin.DataStore_GetPasswordInfoAsyncByDataList( arg.param, ref arg.asyncId ) ;
		// 成功したら
		if ( ret )
		{
			// 引数情報を保持
			m_GetPassByListAsyncArgList.Add( arg ) ;
			// Waits for the DATASTOREGETPASSWORDINFOBYLIST case in Update, which fills both the
			// info list and m_Results.
			WUNC_LOG( string.Format( "WUNC:: m_GetPassByListAsyncArgList Add Count:{0}", m_GetPassByListAsyncArgList.Count ) ) ;

			return ;
		}

		// 失敗したら
		netErr = m_NetErrCode;
		retVal = m_ReturnCode;
		arg.callback.Invoke( ret, m_Results, resultPasswordInfoList, netErr, retVal ) ;
	}

	// プライベートメソッド
	// ログインパートイニシャライズ処理
	private int InitializeNexs( int async_num, ref uint async_id )
	{
		// Walks a fixed chain of prerequisites and starts only the first one not yet done. It
		// returns 1 with that step's async id in async_id, -1 if the step fails to start, and 0
		// once everything is ready. The order is PiaCommon (only with m_PiaLib), NEX init,
		// PiaInet, PiaTransport, PiaSession (only with m_PiaLib), then NGS login. Each step's
		// callback re-calls the request, so a cold start with m_PiaLib false goes NEX init, then
		// login, then the native call.
		bool ret    = false ;

		// PiaCommon Check(Initializeが未完了であるとき)
		if ( m_PiaLib && !WiiUNexPlugin.IsCommonInitialized() )
		{
			// async_num carries the operation kind into the step, so the step's callback can
			// choose the right pending list when it finishes.
			PIACOMMON_INIT_ARG arg = new PIACOMMON_INIT_ARG() ;
			arg.async_num = async_num ;
			arg.callback  = new PiaCommonInitCB( PiaInitCallBack );
	
			// PiaCommonの初期化開始
			ret = InitPiaCommonAsync( ref arg ) ;
			// 成功したら
			if ( ret )
			{
				async_id = arg.async_id;
				return 1 ;	// イニシャライズ中
			}
			// 失敗したら
			return -1 ;
		}
		
		// Nex初期化チェック
		if ( !WiiUNexPlugin.IsInitializedNex() )
		{
			// The NEX step hands back 1 as soon as NexInitAsync has been called; its return value
			// is not examined.
			NEXINIT_ARG arg = new NEXINIT_ARG() ;
			arg.async_num = async_num ;
			arg.callback  = new NexInitCB( DataStoreDownloadNexInitCB );
	
			// NEXイニシャライズ
			NexInitAsync( ref arg ) ;
			async_id = arg.async_id;
			return 1 ;	// イニシャライズ中
		}

		// PiaInet,PiaTransport,PiaSession Check(必須であって、かつInitializeが未完了であるとき)
		if( m_PiaLib )
		{
			// PiaInet Check
			if( !WiiUNexPlugin.IsInetInitialized() )
			{
				// The three Pia steps after NEX init all report to PiaInitCallBack, the same
				// callback as PiaCommon.
				PIAINET_INIT_ARG arg = new PIAINET_INIT_ARG();
				arg.async_num = async_num;
				arg.callback  = new PiaInetInitCB( PiaInitCallBack );

				// PiaInetの初期化開始
				ret = InitPiaInetAsync( ref arg );
				// 成功したら
				if( ret )
				{
					async_id = arg.async_id;
					return 1;	// イニシャライズ中
				}
				// 失敗したら
				return -1;
			}

			// PiaTransport Check
			if( !WiiUNexPlugin.IsTransportInitialized() )
			{
				PIATRANSPORT_INIT_ARG arg = new PIATRANSPORT_INIT_ARG();
				arg.async_num = async_num;
				arg.callback  = new PiaTransportInitCB( PiaInitCallBack );

				// PiaTransportの初期化開始
				ret = InitPiaTransportAsync( ref arg );
				// 成功したら
				if( ret )
				{
					async_id = arg.async_id;
					return 1;	// イニシャライズ中
				}
				// 失敗したら
				return -1;
			}

			// PiaSession Check
			if( !WiiUNexPlugin.IsSessionInitialized() )
			{
				PIASESSION_INIT_ARG arg = new PIASESSION_INIT_ARG();
				arg.async_num = async_num;
				arg.callback  = new PiaSessionInitCB( PiaInitCallBack );

				// PiaSessionの初期化開始
				ret = InitPiaSessionAsync( ref arg );
				// 成功したら
				if( ret )
				{
					async_id = arg.async_id;
					return 1;	// イニシャライズ中
				}
				// 失敗したら
				return -1;
			}
		}

		// NGSログイン済みかチェック
		if ( !WiiUNexPlugin.IsNGSLogined() )
		{
			// Login is the last step. Its callback, DataStoreDownloadLoginCB, re-issues the
			// request, which this time falls through to return 0.
			LOGIN_ARG arg = new LOGIN_ARG() ;
			arg.async_num = async_num ;
			arg.callback  = new NGSLoginCB( DataStoreDownloadLoginCB );
	
			// ログイン
			ret = LoginAsync( ref arg ) ;
			// 成功したら
			if ( ret )
			{
				async_id = arg.async_id;
				return 1 ; // ログイン中
			}
			// 失敗したら
			return -1 ;
		}

		// プロセス終了
		return 0 ;
	}
	// NEXイニシャライズのコールバック
	// ※ここからログインへの遷移は含めないこと！
	// （ログインは上位である各サンプル個別処理とすること）
	private void DataStoreDownloadNexInitCB(
		bool ret,
		int  asyncNum,
		uint netErrCode,
		int  returnCode,
		uint asyncId
	)
	{
		// Get結果
		m_NetErrCode = netErrCode;
		// Stores the step's codes in the inherited fields. If the re-issued request then fails to
		// start, these are the codes its failure callback reports.
		m_ReturnCode = returnCode;


		// 処理結果表示
		WUNC_LOG( string.Format( "WUNC:: DataStore_Download:: Nex Init Async End" ) ) ;
		WUNC_LOG( string.Format( "WUNC:: ret             :" ) + ret                        ) ;
		WUNC_LOG( string.Format( "WUNC:: Async Num       :" ) + asyncNum                   ) ;
		WUNC_LOG( string.Format( "WUNC:: NetworkErrorCode:{0}"  , netErrCode             ) ) ;
		WUNC_LOG( string.Format( "WUNC:: ReturnCode      :0x{0:x}", returnCode            ) ) ;
		WUNC_LOG( string.Format( "WUNC:: Async ID        :{0}"    , asyncId               ) ) ;

			
		// asyncNum is the operation kind given to the step. For each matching entry, success
		// re-calls the request method with the parked arg, which may park it under the next step,
		// fail, or start the native call. Failure calls back with the shared result and this
		// step's codes. The entry is removed either way.
		switch ( asyncNum )
		{
		case DATASTORESEARCH :
			// ダウンロードデータの検索
			WUNC_LOG( string.Format( "WUNC:: For SearchData Count:{0}" , m_SearchDataAsyncArgList.Count  ) ) ;
			for ( int i = m_SearchDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_SearchDataAsyncArgList[i].asyncId == asyncId )
				{
					// Re-calling the request resets that kind's shared result and runs
					// InitializeNexs again from the first unfinished step.
					if ( ret )
					{
						// ダウンロードデータの検索
						SearchDataAsync( m_SearchDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_SearchDataAsyncArgList[i].callback != null )
						{
							m_SearchDataAsyncArgList[i].callback.Invoke( ret, m_SearchResult, netErrCode, returnCode );
						}
					}

					// The re-issue may have appended a new entry under a new async id. Because the
					// loop runs downward from i, that appended entry is not visited again in this
					// pass.
					m_SearchDataAsyncArgList.Remove( m_SearchDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_SearchDataAsyncArgList Remove Count:{0}", m_SearchDataAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGET :
			// ダウンロードデータの取得
			WUNC_LOG( string.Format( "WUNC:: For GetData Count:{0}" , m_GetDataAsyncArgList.Count  ) ) ;
			for ( int i = m_GetDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetDataAsyncArgList[i].asyncId == asyncId )
				{
					// SearchDataAsync has already run at this point; the re-issued get starts from
					// scratch with buffers cleared.
					if ( ret )
					{
						// ダウンロードデータの取得
						GetDataAsync( m_GetDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetDataAsyncArgList[i].callback != null )
						{
							// On failure the callback gets m_GetRealBuffer as GetDataAsync left it
							// when parking, which is null and size 0 unless another get filled it
							// since.
							m_GetDataAsyncArgList[i].callback.Invoke( ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode ) ;
						}
					}

					m_GetDataAsyncArgList.Remove( m_GetDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetDataAsyncArgList Remove Count:{0}", m_GetDataAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREDELETE :
			// ダウンロードデータの削除
			WUNC_LOG( string.Format( "WUNC:: For DeleteData:{0}"  , m_DeleteDataAsyncArgList.Count  ) ) ;
			for ( int i = m_DeleteDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_DeleteDataAsyncArgList[i].asyncId == asyncId )
				{
					// A re-issued delete has no result to reset, so only the codes matter on
					// either path.
					if ( ret )
					{
						// ダウンロードデータの削除
						DeleteDataAsync( m_DeleteDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_DeleteDataAsyncArgList[i].callback != null )
						{
							m_DeleteDataAsyncArgList[i].callback.Invoke( ret, netErrCode, returnCode ) ;
						}
					}

					m_DeleteDataAsyncArgList.Remove( m_DeleteDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_DeleteDataAsyncArgList Remove Count:{0}", m_DeleteDataAsyncArgList.Count ) ) ;
				}
			}
			break ;
		case DATASTOREGETMETA :
			// メタデータ取得
			WUNC_LOG( string.Format( "WUNC:: For GetMeta:{0}"     , m_GetMetaAsyncArgList.Count    ) ) ;
			for ( int i = m_GetMetaAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetMetaAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// メタデータ取得
						GetMetaAsync( m_GetMetaAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetMetaAsyncArgList[i].callback != null )
						{
							// The failure callback gets m_GetMetaResult in its reset state from
							// when GetMetaAsync parked the request, unless another meta completion
							// has written to it since.
							m_GetMetaAsyncArgList[i].callback.Invoke( ret, m_GetMetaResult, netErrCode, returnCode ) ;
						}
					}

					m_GetMetaAsyncArgList.Remove( m_GetMetaAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetMetaAsyncArgList Remove Count:{0}", m_GetMetaAsyncArgList.Count ) ) ;
				}
			}
			break;			
		case DATASTOREGETPERSISTENCEINFO :
			// 永続化された情報の取得
			WUNC_LOG( string.Format( "WUNC:: For GetPersistenceInfo:{0}",m_GetPersistenceAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPersistenceAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPersistenceAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 永続化された情報の取得
						GetPersistenceAsync( m_GetPersistenceAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetPersistenceAsyncArgList[i].callback != null )
						{
							// Failure passes m_GetPersistenceResult as reset when the request was
							// parked.
							m_GetPersistenceAsyncArgList[i].callback.Invoke( ret, m_GetPersistenceResult, netErrCode, returnCode ) ;
						}
					}

					m_GetPersistenceAsyncArgList.Remove( m_GetPersistenceAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceAsyncArgList Remove Count:{0}", m_GetPersistenceAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETRATING :
			// レーティングを取得
			WUNC_LOG( string.Format( "WUNC:: For GetRating:{0}"   , m_GetRatingAsyncArgList.Count   ) ) ;
			for ( int i = m_GetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetRatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティングを取得
						GetRatingAsync( m_GetRatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetRatingAsyncArgList[i].callback != null )
						{
							// The rating passed on failure is the shared m_RatingResult, reset by
							// whichever rating request last started.
							m_GetRatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, netErrCode, returnCode ) ;
						}
					}

					m_GetRatingAsyncArgList.Remove( m_GetRatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetRatingAsyncArgList Remove Count:{0}", m_GetRatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERESETRATING :
			// レーティング初期化
			WUNC_LOG( string.Format( "WUNC:: For ResetRating:{0}", m_ResetRatingAsyncArgList.Count ) ) ;
			for ( int i = m_ResetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_ResetRatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティング初期化
						ResetRatingAsync( m_ResetRatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_ResetRatingAsyncArgList[i].callback != null )
						{
							// Failure carries only this step's codes, because reset-rating has no
							// result struct.
							m_ResetRatingAsyncArgList[i].callback.Invoke( ret, netErrCode, returnCode ) ;
						}
					}

					m_ResetRatingAsyncArgList.Remove( m_ResetRatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_ResetRatingAsyncArgList Remove Count:{0}", m_ResetRatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERATING :
			// レーティング更新リクエスト
			WUNC_LOG( string.Format( "WUNC:: For Rating:{0}"      , m_RatingAsyncArgList.Count     ) ) ;
			for ( int i = m_RatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_RatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティング更新リクエスト
						RatingAsync( m_RatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_RatingAsyncArgList[i].callback != null )
						{
							// Same shared m_RatingResult as the get-rating case above.
							m_RatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, netErrCode, returnCode ) ;
						}
					}

					m_RatingAsyncArgList.Remove( m_RatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_RatingAsyncArgList Remove Count:{0}", m_RatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPASSWORD :
			// パスワード情報を取得
			WUNC_LOG( string.Format( "WUNC:: For Get Password:{0}"  , m_GetPassAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPassAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPassAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// パスワード情報を取得
						GetPassAsync( m_GetPassAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetPassAsyncArgList[i].callback != null )
						{
							// Failure hands back m_GetPassResult as reset by GetPassAsync.
							m_GetPassAsyncArgList[i].callback.Invoke( ret, m_GetPassResult, netErrCode, returnCode ) ;
						}
					}

					m_GetPassAsyncArgList.Remove( m_GetPassAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPassAsyncArgList Remove Count:{0}", m_GetPassAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETMETABYLIST :
			// メタ情報リストによるメタ情報取得
			WUNC_LOG( string.Format( "WUNC:: For Get Meta Data List:{0}",  m_GetMetaByListAsyncArgList.Count   ) ) ;
			for ( int i = m_GetMetaByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetMetaByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// メタ情報リストによるメタ情報取得
						GetMetaByDataListAsync( m_GetMetaByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						// For list kinds, failure resets m_Results and builds a new empty info
						// list, so the callback never sees data left by another request.
						WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST resultMetaInfoList = new WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST() ;
		
						if ( m_GetMetaByListAsyncArgList[i].callback != null )
						{
							m_GetMetaByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultMetaInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetMetaByListAsyncArgList.Remove( m_GetMetaByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetMetaByListAsyncArgList Remove Count:{0}", m_GetMetaByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREDELETEBYLIST :
			// データリストによるデータ削除
			WUNC_LOG( string.Format( "WUNC:: For Delete Data List:{0}",  m_DeleteDataByDataListAsyncArgList.Count   ) ) ;
			for ( int i = m_DeleteDataByDataListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_DeleteDataByDataListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// データリストによるデータ削除
						DeleteDataByDataListAsync( m_DeleteDataByDataListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;

						if ( m_DeleteDataByDataListAsyncArgList[i].callback != null )
						{
							// Delete-by-list failures pass only the freshly reset m_Results.
							m_DeleteDataByDataListAsyncArgList[i].callback.Invoke( ret, m_Results, netErrCode, returnCode ) ;
						}
					}

					m_DeleteDataByDataListAsyncArgList.Remove( m_DeleteDataByDataListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_DeleteDataByDataListAsyncArgList Remove Count:{0}", m_DeleteDataByDataListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERATEOBJECT :
			// 複数のオブジェクトに対してレートを一度に更新する
			WUNC_LOG( string.Format( "WUNC:: For Rate Data List:{0}"          , m_RatingByListAsyncArgList.Count   ) ) ;
			for ( int i = m_RatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_RatingByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 複数のオブジェクトに対してレートを一度に更新する
						RatingByDataListAsync( m_RatingByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST resultInfoList = new WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST() ;

						if ( m_RatingByListAsyncArgList[i].callback != null )
						{
							// The rating info list handed over on failure is new and empty.
							m_RatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultInfoList, netErrCode, returnCode ) ;
						}
					}

					m_RatingByListAsyncArgList.Remove( m_RatingByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_RatingByListAsyncArgList Remove Count:{0}", m_RatingByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERESETRATINGBYLIST :
			// 複数のレーティングを一度にリセットする
			WUNC_LOG( string.Format( "WUNC:: For Reset Rate By DataList:{0}",  m_ResetRatingByListAsyncArgList.Count  ) ) ;
			for ( int i = m_ResetRatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_ResetRatingByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 複数のレーティングを一度にリセットする
						ResetRatingByDataListAsync( m_ResetRatingByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;

						if ( m_ResetRatingByListAsyncArgList[i].callback != null )
						{
							// Reset-by-list failure, like delete-by-list, has only m_Results to
							// return.
							m_ResetRatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, netErrCode, returnCode ) ;
						}
					}

					m_ResetRatingByListAsyncArgList.Remove( m_ResetRatingByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_ResetRatingByListAsyncArgList Remove Count:{0}", m_ResetRatingByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPERSISTENCEINFOBYLIST :
			// 永続化された情報のデータリストによる取得
			WUNC_LOG( string.Format( "WUNC:: For Persistence By DataList:{0}",  m_GetPersistenceByListAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPersistenceByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPersistenceByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 永続化された情報のデータリストによる取得
						GetPersistenceByDataListAsync( m_GetPersistenceByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST resultPersistenceInfoList = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST() ;

						if ( m_GetPersistenceByListAsyncArgList[i].callback != null )
						{
							// A persistence-by-list failure passes the zero-count m_Results and an
							// empty persistence info list.
							m_GetPersistenceByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPersistenceInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetPersistenceByListAsyncArgList.Remove( m_GetPersistenceByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceByListAsyncArgList Remove Count:{0}", m_GetPersistenceByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPASSWORDINFOBYLIST :
			// データリストによるパスワード情報取得
			WUNC_LOG( string.Format( "WUNC:: For GetPass By DataList:{0}",  m_GetPassByListAsyncArgList.Count   ) ) ;
			for ( int i = m_GetPassByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPassByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// データリストによるパスワード情報取得
						GetPassByDataListAsync( m_GetPassByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST resultPasswordInfoList = new WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST() ;

						if ( m_GetPassByListAsyncArgList[i].callback != null )
						{
							// A password-by-list failure passes the zero-count m_Results and an
							// empty password info list.
							m_GetPassByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPasswordInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetPassByListAsyncArgList.Remove( m_GetPassByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPassByListAsyncArgList Remove Count:{0}", m_GetPassByListAsyncArgList.Count ) ) ;
				}
			}
			break ;
		}
	}

	// NGSログインのコールバック
	private void DataStoreDownloadLoginCB(
		bool ret,
		int  asyncNum,
		uint principalId,
		uint netErrCode,
		int  returnCode,
		uint asyncId
	)
	{
		// Get結果
		m_NetErrCode = netErrCode;
		// Same dispatch as the NEX init callback. The principal id is only logged, and the stored
		// codes become the fallback codes of a re-issued request that fails to start.
		m_ReturnCode = returnCode;
		
		// 処理結果表示
		WUNC_LOG( string.Format( "WUNC:: DataStore_Download:: Login Async End" ) ) ;
		WUNC_LOG( string.Format( "WUNC:: ret             :" ) + ret                        ) ;
		WUNC_LOG( string.Format( "WUNC:: Async Num       :" ) + asyncNum                   ) ;
		WUNC_LOG( string.Format( "WUNC:: PID             : {0}", principalId               ) ) ;
		WUNC_LOG( string.Format( "WUNC:: NetworkErrorCode:{0}"  , netErrCode             ) ) ;
		WUNC_LOG( string.Format( "WUNC:: ReturnCode      :0x{0:x}", returnCode            ) ) ;
		WUNC_LOG( string.Format( "WUNC:: Async ID        :{0}"    , asyncId               ) ) ;

		// A successful login lets the re-issued request reach the native call, because every
		// earlier step already reported done.
		switch ( asyncNum )
		{
		case DATASTORESEARCH :
			// ダウンロードデータの検索
			WUNC_LOG( string.Format( "WUNC:: For SearchData Count:{0}" , m_SearchDataAsyncArgList.Count  ) ) ;
			for ( int i = m_SearchDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_SearchDataAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// ダウンロードデータの検索
						SearchDataAsync( m_SearchDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_SearchDataAsyncArgList[i].callback != null )
						{
							m_SearchDataAsyncArgList[i].callback.Invoke( ret, m_SearchResult, netErrCode, returnCode );
						}
					}

					// The parked entry is removed whether the search was re-issued or failed, so
					// each login completion consumes it once.
					m_SearchDataAsyncArgList.Remove( m_SearchDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_SearchDataAsyncArgList Remove Count:{0}", m_SearchDataAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGET :
			// ダウンロードデータの取得
			WUNC_LOG( string.Format( "WUNC:: For GetData Count:{0}" , m_GetDataAsyncArgList.Count  ) ) ;
			for ( int i = m_GetDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetDataAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// ダウンロードデータの取得
						GetDataAsync( m_GetDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetDataAsyncArgList[i].callback != null )
						{
							// A get that fails at login reports the buffer fields as GetDataAsync
							// left them when parking.
							m_GetDataAsyncArgList[i].callback.Invoke( ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode ) ;
						}
					}

					m_GetDataAsyncArgList.Remove( m_GetDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetDataAsyncArgList Remove Count:{0}", m_GetDataAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREDELETE :
			// ダウンロードデータの削除
			WUNC_LOG( string.Format( "WUNC:: For DeleteData:{0}"  , m_DeleteDataAsyncArgList.Count  ) ) ;
			for ( int i = m_DeleteDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_DeleteDataAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// ダウンロードデータの削除
						DeleteDataAsync( m_DeleteDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_DeleteDataAsyncArgList[i].callback != null )
						{
							// Delete failures at login report only this step's network and return
							// codes.
							m_DeleteDataAsyncArgList[i].callback.Invoke( ret, netErrCode, returnCode ) ;
						}
					}

					m_DeleteDataAsyncArgList.Remove( m_DeleteDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_DeleteDataAsyncArgList Remove Count:{0}", m_DeleteDataAsyncArgList.Count ) ) ;
				}
			}
			break ;
		case DATASTOREGETMETA :
			// メタデータ取得
			WUNC_LOG( string.Format( "WUNC:: For GetMeta:{0}"     , m_GetMetaAsyncArgList.Count    ) ) ;
			for ( int i = m_GetMetaAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetMetaAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// メタデータ取得
						GetMetaAsync( m_GetMetaAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetMetaAsyncArgList[i].callback != null )
						{
							// Meta failures at login carry the shared m_GetMetaResult alongside
							// the login codes.
							m_GetMetaAsyncArgList[i].callback.Invoke( ret, m_GetMetaResult, netErrCode, returnCode ) ;
						}
					}

					m_GetMetaAsyncArgList.Remove( m_GetMetaAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetMetaAsyncArgList Remove Count:{0}", m_GetMetaAsyncArgList.Count ) ) ;
				}
			}
			break;			
		case DATASTOREGETPERSISTENCEINFO :
			// 永続化された情報の取得
			WUNC_LOG( string.Format( "WUNC:: For GetPersistenceInfo:{0}",m_GetPersistenceAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPersistenceAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPersistenceAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 永続化された情報の取得
						GetPersistenceAsync( m_GetPersistenceAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetPersistenceAsyncArgList[i].callback != null )
						{
							// Persistence failures at login carry the shared persistence result
							// and the login codes.
							m_GetPersistenceAsyncArgList[i].callback.Invoke( ret, m_GetPersistenceResult, netErrCode, returnCode ) ;
						}
					}

					m_GetPersistenceAsyncArgList.Remove( m_GetPersistenceAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceAsyncArgList Remove Count:{0}", m_GetPersistenceAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETRATING :
			// レーティングを取得
			WUNC_LOG( string.Format( "WUNC:: For GetRating:{0}"   , m_GetRatingAsyncArgList.Count   ) ) ;
			for ( int i = m_GetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetRatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティングを取得
						GetRatingAsync( m_GetRatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetRatingAsyncArgList[i].callback != null )
						{
							// Rating-get failures at login return the shared m_RatingResult.
							m_GetRatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, netErrCode, returnCode ) ;
						}
					}

					m_GetRatingAsyncArgList.Remove( m_GetRatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetRatingAsyncArgList Remove Count:{0}", m_GetRatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERESETRATING :
			// レーティング初期化
			WUNC_LOG( string.Format( "WUNC:: For ResetRating:{0}", m_ResetRatingAsyncArgList.Count ) ) ;
			for ( int i = m_ResetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_ResetRatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティング初期化
						ResetRatingAsync( m_ResetRatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_ResetRatingAsyncArgList[i].callback != null )
						{
							// Reset-rating failures at login return codes only.
							m_ResetRatingAsyncArgList[i].callback.Invoke( ret, netErrCode, returnCode ) ;
						}
					}

					m_ResetRatingAsyncArgList.Remove( m_ResetRatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_ResetRatingAsyncArgList Remove Count:{0}", m_ResetRatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERATING :
			// レーティング更新リクエスト
			WUNC_LOG( string.Format( "WUNC:: For Rating:{0}"      , m_RatingAsyncArgList.Count     ) ) ;
			for ( int i = m_RatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_RatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティング更新リクエスト
						RatingAsync( m_RatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_RatingAsyncArgList[i].callback != null )
						{
							// Rating-update failures at login return the shared m_RatingResult
							// with the login codes.
							m_RatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, netErrCode, returnCode ) ;
						}
					}

					m_RatingAsyncArgList.Remove( m_RatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_RatingAsyncArgList Remove Count:{0}", m_RatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPASSWORD :
			// パスワード情報を取得
			WUNC_LOG( string.Format( "WUNC:: For Get Password:{0}"  , m_GetPassAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPassAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPassAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// パスワード情報を取得
						GetPassAsync( m_GetPassAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetPassAsyncArgList[i].callback != null )
						{
							// Password failures at login return the shared m_GetPassResult.
							m_GetPassAsyncArgList[i].callback.Invoke( ret, m_GetPassResult, netErrCode, returnCode ) ;
						}
					}

					m_GetPassAsyncArgList.Remove( m_GetPassAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPassAsyncArgList Remove Count:{0}", m_GetPassAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETMETABYLIST :
			// メタ情報リストによるメタ情報取得
			WUNC_LOG( string.Format( "WUNC:: For Get Meta By DataList:{0}",  m_GetMetaByListAsyncArgList.Count   ) ) ;
			for ( int i = m_GetMetaByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetMetaByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// メタ情報リストによるメタ情報取得
						GetMetaByDataListAsync( m_GetMetaByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						// As in the NEX init callback, list failures clear m_Results and pass a
						// new empty list.
						WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST resultMetaInfoList = new WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST() ;

						if ( m_GetMetaByListAsyncArgList[i].callback != null )
						{
							m_GetMetaByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultMetaInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetMetaByListAsyncArgList.Remove( m_GetMetaByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetMetaByListAsyncArgList Remove Count:{0}", m_GetMetaByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREDELETEBYLIST :
			// データリストによるデータ削除
			WUNC_LOG( string.Format( "WUNC:: For deleting data by data list:{0}",  m_DeleteDataByDataListAsyncArgList.Count   ) ) ;
			for ( int i = m_DeleteDataByDataListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_DeleteDataByDataListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// データリストによるデータ削除
						DeleteDataByDataListAsync( m_DeleteDataByDataListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;

						if ( m_DeleteDataByDataListAsyncArgList[i].callback != null )
						{
							// Delete-by-list failures at login pass the cleared m_Results.
							m_DeleteDataByDataListAsyncArgList[i].callback.Invoke( ret, m_Results, netErrCode, returnCode ) ;
						}
					}

					m_DeleteDataByDataListAsyncArgList.Remove( m_DeleteDataByDataListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_DeleteDataByDataListAsyncArgList Remove Count:{0}", m_DeleteDataByDataListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERATEOBJECT :
			// 複数のオブジェクトに対してレートを一度に更新する
			WUNC_LOG( string.Format( "WUNC:: For Rate By DataList:{0}"          , m_RatingByListAsyncArgList.Count   ) ) ;
			for ( int i = m_RatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_RatingByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 複数のオブジェクトに対してレートを一度に更新する
						RatingByDataListAsync( m_RatingByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST resultInfoList = new WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST() ;

						if ( m_RatingByListAsyncArgList[i].callback != null )
						{
							// Rate-by-list failures at login pass an empty rating info list.
							m_RatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultInfoList, netErrCode, returnCode ) ;
						}
					}

					m_RatingByListAsyncArgList.Remove( m_RatingByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_RatingByListAsyncArgList Remove Count:{0}", m_RatingByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERESETRATINGBYLIST :
			// 複数のレーティングを一度にリセットする
			WUNC_LOG( string.Format( "WUNC:: For Reset Rate By DataList:{0}",  m_ResetRatingByListAsyncArgList.Count  ) ) ;
			for ( int i = m_ResetRatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_ResetRatingByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 複数のレーティングを一度にリセットする
						ResetRatingByDataListAsync( m_ResetRatingByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;

						if ( m_ResetRatingByListAsyncArgList[i].callback != null )
						{
							// Reset-by-list failures at login pass the cleared m_Results only.
							m_ResetRatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, netErrCode, returnCode ) ;
						}
					}

					m_ResetRatingByListAsyncArgList.Remove( m_ResetRatingByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_ResetRatingByListAsyncArgList Remove Count:{0}", m_ResetRatingByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPERSISTENCEINFOBYLIST :
			// 永続化された情報のデータリストによる取得
			WUNC_LOG( string.Format( "WUNC:: For Persistence By DataList:{0}",  m_GetPersistenceByListAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPersistenceByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPersistenceByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 永続化された情報のデータリストによる取得
						GetPersistenceByDataListAsync( m_GetPersistenceByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST resultPersistenceInfoList = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST() ;

						if ( m_GetPersistenceByListAsyncArgList[i].callback != null )
						{
							// Persistence-by-list failures at login pass an empty persistence info
							// list.
							m_GetPersistenceByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPersistenceInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetPersistenceByListAsyncArgList.Remove( m_GetPersistenceByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceByListAsyncArgList Remove Count:{0}", m_GetPersistenceByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPASSWORDINFOBYLIST :
			// データリストによるパスワード情報取得
			WUNC_LOG( string.Format( "WUNC:: For GetPass By DataList:{0}",  m_GetPassByListAsyncArgList.Count   ) ) ;
			for ( int i = m_GetPassByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPassByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// データリストによるパスワード情報取得
						GetPassByDataListAsync( m_GetPassByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST resultPasswordInfoList = new WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST() ;

						if ( m_GetPassByListAsyncArgList[i].callback != null )
						{
							// Password-by-list failures at login pass an empty password info list.
							m_GetPassByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPasswordInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetPassByListAsyncArgList.Remove( m_GetPassByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPassByListAsyncArgList Remove Count:{0}", m_GetPassByListAsyncArgList.Count ) ) ;
				}
			}
			break ;
		}
	}

	// Piaイニシャライズのコールバック
	private void PiaInitCallBack(
		bool ret,
		int  asyncNum,
		uint netErrCode,
		int  returnCode,
		uint asyncId
	)
	{
		// Get結果
		m_NetErrCode = netErrCode;
		// Shared by all four Pia steps. asyncNum names the operation rather than the step, so one
		// dispatch re-issues the request after any Pia step, and InitializeNexs then decides which
		// step, if any, is still missing.
		m_ReturnCode = returnCode;
		
		// 処理結果表示
		WUNC_LOG( string.Format( "WUNC:: DataStore_Download:: Pia Init End" ) ) ;
		WUNC_LOG( string.Format( "WUNC:: ret             :" ) + ret                        ) ;
		WUNC_LOG( string.Format( "WUNC:: Async Num       :" ) + asyncNum                   ) ;
		WUNC_LOG( string.Format( "WUNC:: NetworkErrorCode:{0}"  , netErrCode             ) ) ;
		WUNC_LOG( string.Format( "WUNC:: ReturnCode      :0x{0:x}", returnCode            ) ) ;
		WUNC_LOG( string.Format( "WUNC:: Async ID        :{0}"    , asyncId               ) ) ;
		
		// The cases mirror the other two init callbacks, so a new operation kind needs a case
		// here, in DataStoreDownloadNexInitCB, in DataStoreDownloadLoginCB and in Update.
		switch ( asyncNum )
		{
		case DATASTORESEARCH :
			// ダウンロードデータの検索
			WUNC_LOG( string.Format( "WUNC:: For SearchData Count:{0}" , m_SearchDataAsyncArgList.Count  ) ) ;
			for ( int i = m_SearchDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_SearchDataAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// ダウンロードデータの検索
						SearchDataAsync( m_SearchDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_SearchDataAsyncArgList[i].callback != null )
						{
							// A Pia step failure reaches the search callback with the step's own
							// codes, not the later login or native ones.
							m_SearchDataAsyncArgList[i].callback.Invoke( ret, m_SearchResult, netErrCode, returnCode );
						}
					}

					m_SearchDataAsyncArgList.Remove( m_SearchDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_SearchDataAsyncArgList Remove Count:{0}", m_SearchDataAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGET :
			// ダウンロードデータの取得
			WUNC_LOG( string.Format( "WUNC:: For GetData Count:{0}" , m_GetDataAsyncArgList.Count  ) ) ;
			for ( int i = m_GetDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetDataAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// ダウンロードデータの取得
						GetDataAsync( m_GetDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetDataAsyncArgList[i].callback != null )
						{
							// A get that fails at a Pia step reports the buffer fields as
							// GetDataAsync left them when it parked the request.
							m_GetDataAsyncArgList[i].callback.Invoke( ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode ) ;
						}
					}

					m_GetDataAsyncArgList.Remove( m_GetDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetDataAsyncArgList Remove Count:{0}", m_GetDataAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREDELETE :
			// ダウンロードデータの削除
			WUNC_LOG( string.Format( "WUNC:: For DeleteData:{0}"  , m_DeleteDataAsyncArgList.Count  ) ) ;
			for ( int i = m_DeleteDataAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_DeleteDataAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// ダウンロードデータの削除
						DeleteDataAsync( m_DeleteDataAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_DeleteDataAsyncArgList[i].callback != null )
						{
							// Delete failures at a Pia step carry that step's codes only.
							m_DeleteDataAsyncArgList[i].callback.Invoke( ret, netErrCode, returnCode ) ;
						}
					}

					m_DeleteDataAsyncArgList.Remove( m_DeleteDataAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_DeleteDataAsyncArgList Remove Count:{0}", m_DeleteDataAsyncArgList.Count ) ) ;
				}
			}
			break ;
		case DATASTOREGETMETA :
			// メタデータ取得
			WUNC_LOG( string.Format( "WUNC:: For GetMeta:{0}"     , m_GetMetaAsyncArgList.Count    ) ) ;
			for ( int i = m_GetMetaAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetMetaAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// メタデータ取得
						GetMetaAsync( m_GetMetaAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetMetaAsyncArgList[i].callback != null )
						{
							// Meta failures at a Pia step return the shared meta result.
							m_GetMetaAsyncArgList[i].callback.Invoke( ret, m_GetMetaResult, netErrCode, returnCode ) ;
						}
					}

					m_GetMetaAsyncArgList.Remove( m_GetMetaAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetMetaAsyncArgList Remove Count:{0}", m_GetMetaAsyncArgList.Count ) ) ;
				}
			}
			break;			
		case DATASTOREGETPERSISTENCEINFO :
			// 永続化された情報の取得
			WUNC_LOG( string.Format( "WUNC:: For GetPersistenceInfo:{0}",m_GetPersistenceAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPersistenceAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPersistenceAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 永続化された情報の取得
						GetPersistenceAsync( m_GetPersistenceAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetPersistenceAsyncArgList[i].callback != null )
						{
							// Persistence failures at a Pia step return the shared persistence
							// result.
							m_GetPersistenceAsyncArgList[i].callback.Invoke( ret, m_GetPersistenceResult, netErrCode, returnCode ) ;
						}
					}

					m_GetPersistenceAsyncArgList.Remove( m_GetPersistenceAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceAsyncArgList Remove Count:{0}", m_GetPersistenceAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETRATING :
			// レーティングを取得
			WUNC_LOG( string.Format( "WUNC:: For GetRating:{0}"   , m_GetRatingAsyncArgList.Count   ) ) ;
			for ( int i = m_GetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetRatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティングを取得
						GetRatingAsync( m_GetRatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetRatingAsyncArgList[i].callback != null )
						{
							// Rating-get failures at a Pia step return the shared rating result.
							m_GetRatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, netErrCode, returnCode ) ;
						}
					}

					m_GetRatingAsyncArgList.Remove( m_GetRatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetRatingAsyncArgList Remove Count:{0}", m_GetRatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERESETRATING :
			// レーティング初期化
			WUNC_LOG( string.Format( "WUNC:: For ResetRating:{0}", m_ResetRatingAsyncArgList.Count ) ) ;
			for ( int i = m_ResetRatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_ResetRatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティング初期化
						ResetRatingAsync( m_ResetRatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_ResetRatingAsyncArgList[i].callback != null )
						{
							// Reset-rating failures at a Pia step return codes only.
							m_ResetRatingAsyncArgList[i].callback.Invoke( ret, netErrCode, returnCode ) ;
						}
					}

					m_ResetRatingAsyncArgList.Remove( m_ResetRatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_ResetRatingAsyncArgList Remove Count:{0}", m_ResetRatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERATING :
			// レーティング更新リクエスト
			WUNC_LOG( string.Format( "WUNC:: For Rating:{0}"      , m_RatingAsyncArgList.Count     ) ) ;
			for ( int i = m_RatingAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_RatingAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// レーティング更新リクエスト
						RatingAsync( m_RatingAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_RatingAsyncArgList[i].callback != null )
						{
							// Rating-update failures at a Pia step return the shared rating
							// result.
							m_RatingAsyncArgList[i].callback.Invoke( ret, m_RatingResult, netErrCode, returnCode ) ;
						}
					}

					m_RatingAsyncArgList.Remove( m_RatingAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_RatingAsyncArgList Remove Count:{0}", m_RatingAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPASSWORD :
			// パスワード情報を取得
			WUNC_LOG( string.Format( "WUNC:: For Get Password:{0}"  , m_GetPassAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPassAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPassAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// パスワード情報を取得
						GetPassAsync( m_GetPassAsyncArgList[i] ) ;
					}
					else
					{
						if ( m_GetPassAsyncArgList[i].callback != null )
						{
							// Password failures at a Pia step return the shared password result.
							m_GetPassAsyncArgList[i].callback.Invoke( ret, m_GetPassResult, netErrCode, returnCode ) ;
						}
					}

					m_GetPassAsyncArgList.Remove( m_GetPassAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPassAsyncArgList Remove Count:{0}", m_GetPassAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETMETABYLIST :
			// メタ情報リストによるメタ情報取得
			WUNC_LOG( string.Format( "WUNC:: For Get Meta By DataList:{0}",  m_GetMetaByListAsyncArgList.Count   ) ) ;
			for ( int i = m_GetMetaByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetMetaByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// メタ情報リストによるメタ情報取得
						GetMetaByDataListAsync( m_GetMetaByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						// A meta-list failure at a Pia step resets m_Results and passes an empty
						// meta info list.
						WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST resultMetaInfoList = new WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST() ;

						if ( m_GetMetaByListAsyncArgList[i].callback != null )
						{
							m_GetMetaByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultMetaInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetMetaByListAsyncArgList.Remove( m_GetMetaByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetMetaByListAsyncArgList Remove Count:{0}", m_GetMetaByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREDELETEBYLIST :
			// データリストによるデータ削除
			WUNC_LOG( string.Format( "WUNC:: For deleting data by data list:{0}",  m_DeleteDataByDataListAsyncArgList.Count   ) ) ;
			for ( int i = m_DeleteDataByDataListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_DeleteDataByDataListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// データリストによるデータ削除
						DeleteDataByDataListAsync( m_DeleteDataByDataListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;

						if ( m_DeleteDataByDataListAsyncArgList[i].callback != null )
						{
							// A delete-list failure at a Pia step passes the cleared m_Results
							// only.
							m_DeleteDataByDataListAsyncArgList[i].callback.Invoke( ret, m_Results, netErrCode, returnCode ) ;
						}
					}

					m_DeleteDataByDataListAsyncArgList.Remove( m_DeleteDataByDataListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_DeleteDataByDataListAsyncArgList Remove Count:{0}", m_DeleteDataByDataListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERATEOBJECT :
			// 複数のオブジェクトに対してレートを一度に更新する
			WUNC_LOG( string.Format( "WUNC:: For Rate By DataList:{0}"          , m_RatingByListAsyncArgList.Count   ) ) ;
			for ( int i = m_RatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_RatingByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 複数のオブジェクトに対してレートを一度に更新する
						RatingByDataListAsync( m_RatingByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST resultInfoList = new WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST() ;

						if ( m_RatingByListAsyncArgList[i].callback != null )
						{
							// A rate-list failure at a Pia step passes an empty rating info list.
							m_RatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultInfoList, netErrCode, returnCode ) ;
						}
					}

					m_RatingByListAsyncArgList.Remove( m_RatingByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_RatingByListAsyncArgList Remove Count:{0}", m_RatingByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTORERESETRATINGBYLIST :
			// 複数のレーティングを一度にリセットする
			WUNC_LOG( string.Format( "WUNC:: For Reset Rate By DataList:{0}",  m_ResetRatingByListAsyncArgList.Count  ) ) ;
			for ( int i = m_ResetRatingByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_ResetRatingByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 複数のレーティングを一度にリセットする
						ResetRatingByDataListAsync( m_ResetRatingByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;

						if ( m_ResetRatingByListAsyncArgList[i].callback != null )
						{
							// A reset-list failure at a Pia step passes the cleared m_Results
							// only.
							m_ResetRatingByListAsyncArgList[i].callback.Invoke( ret, m_Results, netErrCode, returnCode ) ;
						}
					}

					m_ResetRatingByListAsyncArgList.Remove( m_ResetRatingByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_ResetRatingByListAsyncArgList Remove Count:{0}", m_ResetRatingByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPERSISTENCEINFOBYLIST :
			// 永続化された情報のデータリストによる取得
			WUNC_LOG( string.Format( "WUNC:: For Persistence By DataList:{0}",  m_GetPersistenceByListAsyncArgList.Count  ) ) ;
			for ( int i = m_GetPersistenceByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPersistenceByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// 永続化された情報のデータリストによる取得
						GetPersistenceByDataListAsync( m_GetPersistenceByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST resultPersistenceInfoList = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST() ;

						if ( m_GetPersistenceByListAsyncArgList[i].callback != null )
						{
							// A persistence-list failure at a Pia step passes an empty persistence
							// info list.
							m_GetPersistenceByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPersistenceInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetPersistenceByListAsyncArgList.Remove( m_GetPersistenceByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPersistenceByListAsyncArgList Remove Count:{0}", m_GetPersistenceByListAsyncArgList.Count ) ) ;
				}
			}
			break;
		case DATASTOREGETPASSWORDINFOBYLIST :
			// データリストによるパスワード情報取得
			WUNC_LOG( string.Format( "WUNC:: For GetPass By DataList:{0}",  m_GetPassByListAsyncArgList.Count   ) ) ;
			for ( int i = m_GetPassByListAsyncArgList.Count - 1 ; i >= 0 ; i-- )
			{
				if ( m_GetPassByListAsyncArgList[i].asyncId == asyncId )
				{
					if ( ret )
					{
						// データリストによるパスワード情報取得
						GetPassByDataListAsync( m_GetPassByListAsyncArgList[i] ) ;
					}
					else
					{
						// 結果のリセット
						ResetResults( ref m_Results ) ;
						WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST resultPasswordInfoList = new WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST() ;

						if ( m_GetPassByListAsyncArgList[i].callback != null )
						{
							// A password-list failure at a Pia step passes an empty password info
							// list.
							m_GetPassByListAsyncArgList[i].callback.Invoke( ret, m_Results, resultPasswordInfoList, netErrCode, returnCode ) ;
						}
					}

					m_GetPassByListAsyncArgList.Remove( m_GetPassByListAsyncArgList[i] ) ;
					WUNC_LOG( string.Format( "WUNC:: m_GetPassByListAsyncArgList Remove Count:{0}", m_GetPassByListAsyncArgList.Count ) ) ;
				}
			}
			break ;
		}
	}

	// ダウンロードデータに関する検索パラメータを取得する
	public void GetSearchParam( ref WiiUNexPlugin.WUNP_DATASTORESEARCHPARAM pSearchParam )
	{
		// Turns the inspector fields into a native search parameter. Text IDs are parsed to uint,
		// each optional date window is either filled or set to InitialInvalid, the offset and
		// result-option mask are resolved, and tags are clipped to 24 characters.
		pSearchParam.searchType			= ( uint )m_SearchType ;		// 検索の種類
		// The count is always written, but the ownerId array is only replaced when the list is not
		// empty. With an empty list, ownerId keeps whatever the caller's struct already held.
		pSearchParam.ownerIdCount		= ( uint )m_OwnerIdList.Count ;	// オーナー情報の配列長
		if ( 0 < m_OwnerIdList.Count )
		{
			uint id = 0;
			pSearchParam.ownerId		= new uint[m_OwnerIdList.Count] ;// オーナー情報のID配列
			for ( int cnt = 0; cnt < m_OwnerIdList.Count; cnt++ )
			{
				// Each ID that does not parse becomes 0 in its slot, so "12x" becomes 0 but does
				// not shift later IDs.
				if (!uint.TryParse(m_OwnerIdList[cnt], out id)) id = 0;
				pSearchParam.ownerId[cnt] = id;
			}
        }
		pSearchParam.ownerType = ( uint )m_OwnerType ;	// 検索するデータの所有者を指定するパラメータ

		// destinationIdCount starts at 0 and takes the list count only for PUBLIC or FRIEND. The
		// destinationId array below is filled whenever the list has entries, whatever the search
		// type.
		pSearchParam.destinationIdCount = 0 ;
		if ( pSearchParam.searchType == ( uint )SEARCH_TYPE.PUBLIC ||
		 	 pSearchParam.searchType == ( uint )SEARCH_TYPE.FRIEND )
		{
			pSearchParam.destinationIdCount = ( uint )m_DestIDList.Count ;										// 送信先情報の配列長
		}

		if ( 0 < m_DestIDList.Count )
		{
			uint id = 0;
			pSearchParam.destinationId      = new uint[m_DestIDList.Count];		// 送信先情報のID配列
			for ( int cnt = 0; cnt < m_DestIDList.Count; cnt++ )
			{
				if (!uint.TryParse(m_DestIDList[cnt], out id)) id = 0;
				pSearchParam.destinationId[cnt] = id;
			}
		}
		
		// When the data type is not enabled, INVALID_DATA_TYPE is sent. Otherwise the int is cast
		// to ushort, so 65536 would become 0.
		pSearchParam.dataType = WiiUNexPlugin.INVALID_DATA_TYPE ;
		if ( m_DataTypeEnable )
		{
			pSearchParam.dataType = ( ushort )m_DataType ;				// 所望のデータのデータタイプ（デフォルト値：0xffff、任意指定値：0x0000～0xffff）
		}
		
		// Each date window starts as InitialInvalid and is built only when its flag is set. The
		// components are cast unchecked, year to short and the rest to byte, so an hour of 300
		// becomes 300 - 256 = 44.
		pSearchParam.createdAfter = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid ;		// 指定日時以降
		if ( m_CreatedAfter )
		{
            pSearchParam.createdAfter = new WiiUNexPlugin.WUNP_DATETIME( ( short )m_CreatedAfterYear  , ( byte )m_CreatedAfterMonth, ( byte )m_CreatedAfterDay,
                                                           ( byte )m_CreatedAfterHour, ( byte )m_CreatedAfterMinute, ( byte )m_CreatedAfterSecond );
		}

		
		pSearchParam.createdBefore = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid ;		// 指定日時以前
		if ( m_CreatedBefore )
		{		
            pSearchParam.createdBefore = new WiiUNexPlugin.WUNP_DATETIME( ( short )m_CreatedBeforeYear  , ( byte )m_CreatedBeforeMonth, ( byte )m_CreatedBeforeDay,
                                                            ( byte )m_CreatedBeforeHour, ( byte )m_CreatedBeforeMinute, ( byte )m_CreatedBeforeSecond );
		}

		pSearchParam.updatedAfter = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid ;		// 日時更新指定（以降）
		if ( m_UpdatedAfter )
		{
			pSearchParam.updatedAfter = new WiiUNexPlugin.WUNP_DATETIME( ( short )m_UpdatedAfterYear  , ( byte )m_UpdatedAfterMonth  , ( byte )m_UpdatedAfterDay,
			                                               ( byte )m_UpdatedAfterHour, ( byte )m_UpdatedAfterMinute, ( byte )m_UpdatedAfterSecond ) ;
		}
		
		pSearchParam.updatedBefore = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid ;		// 日時更新指定（以前）
		if ( m_UpdatedBefore )
		{
			pSearchParam.updatedBefore = new WiiUNexPlugin.WUNP_DATETIME( ( short )m_UpdatedBeforeYear  , ( byte )m_UpdatedBeforeMonth  , ( byte )m_UpdatedBeforeDay,
			                                                ( byte )m_UpdatedBeforeHour, ( byte )m_UpdatedBeforeMinute, ( byte )m_UpdatedBeforeSecond ) ;
		}

		pSearchParam.sortOrderColumn	= ( uint )m_SortOrderColumn ;		// 検索結果の「並び替え」を基準となる値
		pSearchParam.sortOrder			= ( uint )m_SortOrder ;			// 検索結果の「並び替え」を指示する値
	
		// With m_ResultAnyOffset false the text offset is parsed, and "abc" gives 0. With it true,
		// UInt32.MaxValue is sent.
		if ( !m_ResultAnyOffset )
		{
			uint offset = 0;
			if (!uint.TryParse(m_ResultOffset, out offset)) offset = 0;
			pSearchParam.resultRange.offset = offset;
		}
		else
		{
			// 検索結果のオフセットの位置を指定するオフセットを無視して最新版をダウンロードする
			pSearchParam.resultRange.offset = UInt32.MaxValue ;
		}
		pSearchParam.resultRange.size 	= ( uint )m_ResultSize ;
	
		// The mask is rebuilt from the four known flags one by one. For example TAGS | METABINARY
		// gives 0x0001 | 0x0004 = 0x0005, and any bit outside the four is dropped.
		uint resultOption = 0;
		if ( ( m_ResultOption & RESULT_FLAG.TAGS            ) == RESULT_FLAG.TAGS            ) 
		{ 
			resultOption |= ( uint )RESULT_FLAG.TAGS ; 
		}
		
		if ( ( m_ResultOption & RESULT_FLAG.RATINGS         ) == RESULT_FLAG.RATINGS            ) 
		{ 
			resultOption |= ( uint )RESULT_FLAG.RATINGS ;
		}
		
		if ( ( m_ResultOption & RESULT_FLAG.METABINARY      ) == RESULT_FLAG.METABINARY         ) 
		{ 
			resultOption |= ( uint )RESULT_FLAG.METABINARY ;
		}
		
		if ( ( m_ResultOption & RESULT_FLAG.PERMITTED_IDS   ) == RESULT_FLAG.PERMITTED_IDS      ) 
		{ 
			resultOption |= ( uint )RESULT_FLAG.PERMITTED_IDS ; 
		}
		
		pSearchParam.resultOption = resultOption ;
		// tags is only allocated when the list has entries; otherwise the caller's tags array
		// stays as it was.
		pSearchParam.tagsCount = ( uint )m_TagTextList.Count ;			// 取得するタグ
		if (0 < m_TagTextList.Count)
		{
			pSearchParam.tags = new string[m_TagTextList.Count] ;
			for (int cnt = 0; cnt < m_TagTextList.Count; cnt++ )
			{
				// Tags over 24 characters are cut to their first 24 in m_TagTextList itself, so a
				// 30-character tag stays shortened on the component after this call.
				if (m_TagTextList[cnt].Length > 24)
				{
					m_TagTextList[cnt] = m_TagTextList[cnt].Remove(24);
				}
				pSearchParam.tags[cnt] = m_TagTextList[cnt];
			}
		}
	
		// minimalRatingFrequency is parsed the same way as the other text numbers, and a bad value
		// sends 0.
		uint minimalRatingFrequency = 0;
		if (!uint.TryParse(m_MinimalratingFrequency, out minimalRatingFrequency)) minimalRatingFrequency = 0;
		pSearchParam.minimalRatingFrequency = minimalRatingFrequency;
	}

	// 検索結果パラメータをリセットする
	public void ResetSearchResult( ref WiiUNexPlugin.WUNP_DATASTORERESULTPARAM pResult )
	{
		// Leaves the search result empty. result is null, so GetSearchResult's copy loop is
		// skipped while resultCount is 0.
		pResult.totalCount       = 0;
		pResult.result           = null;
		pResult.resultCount      = 0;
		pResult.totalCountType   = 0;
	}

	// 検索結果を取得する
	public void GetSearchResult( ref WiiUNexPlugin.WUNP_DATASTORERESULTPARAM pSearchResult )
	{
		// The counts copied here drive every loop below. m_SearchResult.result and its nested
		// arrays must hold at least that many items, because each element is read by index.
		pSearchResult.totalCount       = m_SearchResult.totalCount;
		pSearchResult.totalCountType   = m_SearchResult.totalCountType;
		pSearchResult.resultCount      = m_SearchResult.resultCount;
		pSearchResult.result           = null;

		// Copies the stored search result into the caller's struct; the permission ID, tag, rating
		// and meta arrays are copied element by element into new arrays.
		if (0 < pSearchResult.resultCount)
		{
			pSearchResult.result = new WiiUNexPlugin.WUNP_DATASTOREMETAINFO[pSearchResult.resultCount];
			for (int cnt = 0; cnt < pSearchResult.resultCount; cnt++ )
			{
				pSearchResult.result[cnt].dataId       = m_SearchResult.result[cnt].dataId;
				pSearchResult.result[cnt].ownerId      = m_SearchResult.result[cnt].ownerId;
				pSearchResult.result[cnt].size         = m_SearchResult.result[cnt].size;
				pSearchResult.result[cnt].name         = m_SearchResult.result[cnt].name;
				pSearchResult.result[cnt].dataType     = m_SearchResult.result[cnt].dataType;
				pSearchResult.result[cnt].period       = m_SearchResult.result[cnt].period;

				// New permission values are built for each item, and the recipient IDs are copied
				// into fresh arrays only when their count is above zero; otherwise they stay null.
				pSearchResult.result[cnt].accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
				pSearchResult.result[cnt].accessPermission.permission = m_SearchResult.result[cnt].accessPermission.permission;
				pSearchResult.result[cnt].accessPermission.recipientIdCount = m_SearchResult.result[cnt].accessPermission.recipientIdCount;
				pSearchResult.result[cnt].accessPermission.recipientIds = null;
				if (0 < pSearchResult.result[cnt].accessPermission.recipientIdCount)
				{
					pSearchResult.result[cnt].accessPermission.recipientIds = new uint[pSearchResult.result[cnt].accessPermission.recipientIdCount];
					for (int cnt2 = 0; cnt2 < pSearchResult.result[cnt].accessPermission.recipientIdCount; cnt2++ )
					{
						pSearchResult.result[cnt].accessPermission.recipientIds[cnt2] = m_SearchResult.result[cnt].accessPermission.recipientIds[cnt2];
					}
				}

				pSearchResult.result[cnt].updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
				pSearchResult.result[cnt].updatePermission.permission = m_SearchResult.result[cnt].updatePermission.permission;
				pSearchResult.result[cnt].updatePermission.recipientIdCount = m_SearchResult.result[cnt].updatePermission.recipientIdCount;
				pSearchResult.result[cnt].updatePermission.recipientIds = null;
				if (0 < pSearchResult.result[cnt].updatePermission.recipientIdCount)
				{
					pSearchResult.result[cnt].updatePermission.recipientIds = new uint[pSearchResult.result[cnt].updatePermission.recipientIdCount];
					for (int cnt2 = 0; cnt2 < pSearchResult.result[cnt].updatePermission.recipientIdCount; cnt2++ )
					{
						pSearchResult.result[cnt].updatePermission.recipientIds[cnt2] = m_SearchResult.result[cnt].updatePermission.recipientIds[cnt2];
					}
				}

				// Each time value is rebuilt from its six components with the WUNP_DATETIME
				// constructor rather than assigned directly.
				pSearchResult.result[cnt].createTime   = new WiiUNexPlugin.WUNP_DATETIME( m_SearchResult.result[cnt].createTime.year, m_SearchResult.result[cnt].createTime.month, m_SearchResult.result[cnt].createTime.day, m_SearchResult.result[cnt].createTime.hour, m_SearchResult.result[cnt].createTime.minute, m_SearchResult.result[cnt].createTime.second ) ;
				pSearchResult.result[cnt].updateTime   = new WiiUNexPlugin.WUNP_DATETIME( m_SearchResult.result[cnt].updateTime.year, m_SearchResult.result[cnt].updateTime.month, m_SearchResult.result[cnt].updateTime.day, m_SearchResult.result[cnt].updateTime.hour, m_SearchResult.result[cnt].updateTime.minute, m_SearchResult.result[cnt].updateTime.second ) ;
				pSearchResult.result[cnt].dataStatus   = m_SearchResult.result[cnt].dataStatus;
	
				pSearchResult.result[cnt].referredCount = m_SearchResult.result[cnt].referredCount;
				pSearchResult.result[cnt].referDataId   = m_SearchResult.result[cnt].referDataId;
				pSearchResult.result[cnt].dataFlag      = m_SearchResult.result[cnt].dataFlag;
				pSearchResult.result[cnt].referredTime = new WiiUNexPlugin.WUNP_DATETIME( m_SearchResult.result[cnt].referredTime.year, m_SearchResult.result[cnt].referredTime.month, m_SearchResult.result[cnt].referredTime.day, m_SearchResult.result[cnt].referredTime.hour, m_SearchResult.result[cnt].referredTime.minute, m_SearchResult.result[cnt].referredTime.second ) ;
				pSearchResult.result[cnt].expireTime   = new WiiUNexPlugin.WUNP_DATETIME( m_SearchResult.result[cnt].expireTime.year, m_SearchResult.result[cnt].expireTime.month, m_SearchResult.result[cnt].expireTime.day, m_SearchResult.result[cnt].expireTime.hour, m_SearchResult.result[cnt].expireTime.minute, m_SearchResult.result[cnt].expireTime.second ) ;
				pSearchResult.result[cnt].tagsCount    = m_SearchResult.result[cnt].tagsCount;
				pSearchResult.result[cnt].tags = null;
				if (0 < pSearchResult.result[cnt].tagsCount)
				{
					// Tags, ratings and meta bytes follow the same rule: null when the count is 0,
					// otherwise a new array of exactly that count filled item by item.
					pSearchResult.result[cnt].tags = new string[pSearchResult.result[cnt].tagsCount];
					for (int cnt2 = 0; cnt2 < pSearchResult.result[cnt].tagsCount; cnt2++ )
					{
						pSearchResult.result[cnt].tags[cnt2] = m_SearchResult.result[cnt].tags[cnt2];
					}
				}

				pSearchResult.result[cnt].ratingCount  = m_SearchResult.result[cnt].ratingCount;
				pSearchResult.result[cnt].rating = null;
				if (0 < pSearchResult.result[cnt].ratingCount)
				{
					pSearchResult.result[cnt].rating = new WiiUNexPlugin.WUNP_DATASTORERATINGINFO[pSearchResult.result[cnt].ratingCount];
					for (int cnt2 = 0; cnt2 < pSearchResult.result[cnt].ratingCount; cnt2++ )
					{
						pSearchResult.result[cnt].rating[cnt2] = m_SearchResult.result[cnt].rating[cnt2];
					}
				}

				pSearchResult.result[cnt].metaCount    = m_SearchResult.result[cnt].metaCount;
				pSearchResult.result[cnt].meta = null;
				if (0 < pSearchResult.result[cnt].metaCount)
				{
					pSearchResult.result[cnt].meta = new byte[pSearchResult.result[cnt].metaCount];
					for (int cnt2 = 0; cnt2 < pSearchResult.result[cnt].metaCount; cnt2++ )
					{
						pSearchResult.result[cnt].meta[cnt2] = m_SearchResult.result[cnt].meta[cnt2];
					}
				}

				pSearchResult.result[cnt].isValid      = m_SearchResult.result[cnt].isValid;
			}
        }
	}

	// ダウンロードデータに関する取得パラメータを初期化する
	public void InitGetParam( ref WiiUNexPlugin.WUNP_DATASTOREGETPARAM pParam )
	{
		// Puts a get parameter into its empty state. The content id and owner are 0, the slot is
		// INVALID_PERSISTENCE_SLOT_ID and the password is 0, so nothing is selected until those
		// fields are set.
		pParam.dataId                              = 0 ;		// 所望のデータのコンテンツID
		pParam.persistenceTarget                   = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCETARGET() ;
		pParam.persistenceTarget.ownerId           = 0 ;		// オーナーID
		pParam.persistenceTarget.persistenceSlotId = WiiUNexPlugin.INVALID_PERSISTENCE_SLOT_ID ;		// 永続化スロットID
		pParam.accessPassword                 = 0 ;		// アクセスパスワード
	}

	// ダウンロードデータに関する削除パラメータを初期化する
	public void InitDeleteParam( ref WiiUNexPlugin.WUNP_DATASTOREDELETEPARAM pParam )
	{
		// Zeroes the content id and update password of a delete parameter.
		pParam.dataId                        = 0 ;		// 所望のデータのコンテンツID
		pParam.updatePassword = 0 ;		// 更新パスワード
	}

	// 取得するメタ情報のパラメータ取得
	public void GetGetMetaParam( ref WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM pGetMetaParam )
	{
		// Sets the target to content id 0 with an invalid persistence slot and the access password
		// to 0. The result option mask comes from this component's m_ResultOption, so each child
		// component used by the list builders contributes its own flags.
		pGetMetaParam.dataId             = 0;		// 所望のデータのコンテンツID
		pGetMetaParam.persistenceTarget  = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCETARGET();
		pGetMetaParam.persistenceTarget.ownerId = 0 ;		// オーナーID
		pGetMetaParam.persistenceTarget.persistenceSlotId = WiiUNexPlugin.INVALID_PERSISTENCE_SLOT_ID ;		// 永続化スロットID
		uint ResultOption = 0;
		// Same bit-by-bit rebuild as GetSearchParam. For example, RATINGS | PERMITTED_IDS gives
		// 0x0002 | 0x0008 = 0x000A.
		if ( ( m_ResultOption & RESULT_FLAG.TAGS            ) == RESULT_FLAG.TAGS            ) 
		{ 
			ResultOption |= ( uint )RESULT_FLAG.TAGS ; 
		}
		
		if ( ( m_ResultOption & RESULT_FLAG.RATINGS         ) == RESULT_FLAG.RATINGS            ) 
		{ 
			ResultOption |= ( uint )RESULT_FLAG.RATINGS ;
		}
		
		if ( ( m_ResultOption & RESULT_FLAG.METABINARY      ) == RESULT_FLAG.METABINARY         ) 
		{ 
			ResultOption |= ( uint )RESULT_FLAG.METABINARY ;
		}
		
		if ( ( m_ResultOption & RESULT_FLAG.PERMITTED_IDS   ) == RESULT_FLAG.PERMITTED_IDS      ) 
		{ 
			ResultOption |= ( uint )RESULT_FLAG.PERMITTED_IDS ; 
		}
		
		pGetMetaParam.resultOption       = ResultOption;		// メタ情報の取得結果に含めるデータに関する情報
		pGetMetaParam.accessPassword     = 0 ;		// 取得対象データのアクセスパスワード
	}
	
	// 取得するメタ情報のリストへのパラメータ取得
	public bool GetGetMetaListParam( ref WiiUNexPlugin.WUNP_DATASTOREGETMETADATALIST pGetMetaListParam)
	{
		// Collects the WUNC_DataStore_Download components on direct children, in child index
		// order, and skips children without one; grandchildren are not searched. Each found
		// component then fills one list slot through its own GetGetMetaParam.
		List<WUNC_DataStore_Download> dlParameterList = new List<WUNC_DataStore_Download> ();

		for(int i = 0; i < transform.childCount; i++) {
			GameObject myGameObject = transform.GetChild(i).gameObject;
			WUNC_DataStore_Download dlParameter = myGameObject.GetComponent<WUNC_DataStore_Download>();
			if(dlParameter != null) {
				dlParameterList.Add (dlParameter);
			}
		}

		//メタ情報がリストに登録されていない場合
		if (dlParameterList.Count == 0)
		{
			// With no child components the list is left untouched and false is returned.
			WUNC_LOG( string.Format( "WUNC:: ParameterList.Count == 0" ) ) ;
            return false ;
		}

		//Listの数が100より多い場合は100に切る。
		if   (dlParameterList.Count > 100)
		{
			// Keeps only the first 100 children. For example, 130 matching children become entries
			// 0 to 99 and the remaining 30 are ignored.
			dlParameterList.RemoveRange (100,dlParameterList.Count-100);
		}

		uint param = (UInt32)dlParameterList.Count;
		pGetMetaListParam.countDataStoreGetMetaParams = param;
		pGetMetaListParam.pDataStoreGetMetaParams = new WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM[param];
		// Slot i is filled by child component i, so the order of the list follows the order of the
		// children.
		for(uint i=0;i<param;i++)
			dlParameterList[(int)i].GetGetMetaParam(ref pGetMetaListParam.pDataStoreGetMetaParams[i]);

		return true;
	}

	//メタ情報リスト取得Do関数用の変数をセットする
	public bool GetGetMetaListParamDo( ref WiiUNexPlugin.WUNP_DATASTOREGETMETADATALIST pGetMetaListParam, int index, uint num)
	{
		// Builds a list of num identical entries, all filled from the single child component at
		// index. For example, index 2 with num 3 gives three copies of child 2's parameters. num 0
		// returns true with an empty array.
		List<WUNC_DataStore_Download> dlParameterList = new List<WUNC_DataStore_Download>();
		for(int i = 0;i < transform.childCount;i++)
		{
			GameObject myGameObject = transform.GetChild(i).gameObject;
			WUNC_DataStore_Download dlParameter = myGameObject.GetComponent<WUNC_DataStore_Download>();
			if(dlParameter != null)
				dlParameterList.Add (dlParameter);
		}

		//メタ情報が指定したindexの数を超えていないかをチェック
		if(index >= dlParameterList.Count)
		{
			// index is checked before the empty-list check, so with no children any index of 0 or
			// more fails here first.
			WUNC_LOG( string.Format( "WUNC:: index >= dlParameterList.Count" ) ) ;
			return false;
		}

		//指定した引数が100よりも大きくないかをチェック
		if(num > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY)
		{
			// num is limited to BATCH_PROCESSING_CAPACITY, and a larger value fails instead of
			// being clipped.
			WUNC_LOG( string.Format( "WUNC:: num > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY" ) ) ;
			return false;
		}

		//メタ情報がリストに登録されていない場合
		if (dlParameterList.Count == 0)
		{
			WUNC_LOG( string.Format( "WUNC:: ParameterList.Count == 0" ) ) ;
            return false ;
		}

		//メタ情報リストに設定する数をセット
		pGetMetaListParam.countDataStoreGetMetaParams = num;
		//メタ情報リストに設定するメタ情報の値を初期化
		pGetMetaListParam.pDataStoreGetMetaParams = new WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM[num];
		// GetGetMetaParam is called num times on the same child, so each slot gets its own copy of
		// the same values.
		for(uint i=0;i<num;i++)
			dlParameterList[index].GetGetMetaParam(ref pGetMetaListParam.pDataStoreGetMetaParams[i]);

		return true;
	}

	//メタ情報リスト取得Range関数用の変数をセットする
	public bool GetGetMetaListParamRange( ref WiiUNexPlugin.WUNP_DATASTOREGETMETADATALIST pGetMetaListParam, uint begin, uint end)
	{
		// Fills one slot per child from begin up to but not including end, and both bounds must be
		// below the child count. For example, with 6 children, begin 1 and end 4 fill slots 0 to 2
		// from children 1, 2 and 3.
		List<WUNC_DataStore_Download> dlParameterList = new List<WUNC_DataStore_Download>();
		for(int i = 0;i < transform.childCount;i++)
		{
			GameObject myGameObject = transform.GetChild(i).gameObject;
			WUNC_DataStore_Download dlParameter = myGameObject.GetComponent<WUNC_DataStore_Download>();
			if(dlParameter != null)
				dlParameterList.Add (dlParameter);
		}

		//メタ情報が登録されていない場合
		if (dlParameterList.Count == 0)
		{
			WUNC_LOG( string.Format( "WUNC:: ParameterList.Count == 0" ) ) ;
            return false ;
		}

		//ビギン、エンドの値がおかしくないかをチェック
		if (begin >= end)
		{
			// begin must be strictly less than end, so begin equal to end fails rather than
			// producing an empty list.
			WUNC_LOG( string.Format( "WUNC:: begin >= end" ) ) ;
			return false;
		}

		//ビギンが指定した引数の数を超えていないかをチェック
		if(begin >= dlParameterList.Count)
		{
			WUNC_LOG( string.Format( "WUNC:: begin >= ParameterList.Count" ) ) ;
			return false;
		}

		//エンドが指定した引数の数を超えていないかをチェック
		if(end >= dlParameterList.Count)
		{
			WUNC_LOG( string.Format( "WUNC:: end >= ParameterList.Count" ) ) ;
			return false;
		}

		//メタ情報をセットする数を計算
		uint param = end-begin;

		//引数に設定する数が100よりも大きい場合100で抑える
		if(param > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY)
		{
			// When the span is too large, end is moved to begin plus the capacity, so the loop
			// below fills exactly param slots.
			param = WiiUNexPlugin.BATCH_PROCESSING_CAPACITY;
			end = begin+WiiUNexPlugin.BATCH_PROCESSING_CAPACITY;
		}
		pGetMetaListParam.countDataStoreGetMetaParams = param;

		//メタ情報リストに設定する構造体を初期化
		pGetMetaListParam.pDataStoreGetMetaParams = new WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM[param];
		//値をセットする
		for(uint i=begin;i<end;i++)
			dlParameterList[(int)i].GetGetMetaParam(ref pGetMetaListParam.pDataStoreGetMetaParams[(i-begin)]);

		return true;
	}

	//メタ情報リスト取得Index関数用の変数をセットする
	public bool GetGetMetaListParamIndex( ref WiiUNexPlugin.WUNP_DATASTOREGETMETADATALIST pGetMetaListParam, uint index, uint num)
	{
		// Copies num children starting at index. index, num and index + num must each be below the
		// child count. For example, with 6 children, index 2 and num 3 gives 5 < 6 and fills slots
		// 0 to 2 from children 2, 3 and 4.
		List<WUNC_DataStore_Download> dlParameterList = new List<WUNC_DataStore_Download>();
		for(int i = 0; i < transform.childCount; i++) 
		{
			GameObject myGameObject = transform.GetChild(i).gameObject;
			WUNC_DataStore_Download dlParameter = myGameObject.GetComponent<WUNC_DataStore_Download>();
			if(dlParameter != null)
				dlParameterList.Add(dlParameter);
		}

		//メタ情報が登録されていない場合
		if (dlParameterList.Count == 0)
		{
			WUNC_LOG( string.Format( "WUNC:: ParameterList.Count == 0" ) ) ;
            return false ;
		}

		//indexが指定した引数の数を超えていないかをチェック
		if(index >= dlParameterList.Count)
		{
			WUNC_LOG( string.Format( "WUNC:: index >= ParameterList.Count" ) ) ;
			return false;
		}

		//numが指定した引数の数を超えていないかをチェック
		if(num >= dlParameterList.Count)
		{
			WUNC_LOG( string.Format( "WUNC:: num >= ParameterList.Count" ) ) ;
			return false;
		}

		//(index + num)が指定した引数の数を超えていないかをチェック
		if((index + num) >= dlParameterList.Count)
		{
			WUNC_LOG( string.Format( "WUNC:: index + num >= ParameterList.Count" ) ) ;
			return false;
		}

		uint param = num;

		if(param > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY)
		{
			// The range checks above come first, so this clamp only matters when the child count
			// itself exceeds the capacity.
			param = WiiUNexPlugin.BATCH_PROCESSING_CAPACITY;
		}

		//メタ情報リストに設定する数をセット
		pGetMetaListParam.countDataStoreGetMetaParams = param;

		//メタ情報リストに設定されるMetaInfoの構造体を初期化
		pGetMetaListParam.pDataStoreGetMetaParams = new WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM[param];

		//メタ情報に値をセットする
		for(uint i=index;i<(index+param);i++)
			dlParameterList[(int)i].GetGetMetaParam(ref pGetMetaListParam.pDataStoreGetMetaParams[(i-index)]);

		return true;
	}

	// 取得したメタ情報の結果のリセット
	public void ResetGetMetaResult( ref WiiUNexPlugin.WUNP_DATASTOREMETAINFO pResult )
	{
		// Clears a meta result. period is set to DEFAULT_PERIOD rather than 0, the time values are
		// default-constructed, every array is set to null with its count 0, and isValid is false.
		pResult.dataId          = 0 ;
		pResult.ownerId         = 0 ;
		pResult.size            = 0;
		pResult.name            = "";
		pResult.dataType        = 0;
		pResult.period          = WiiUNexPlugin.DEFAULT_PERIOD;
		
		pResult.accessPermission                    = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		pResult.accessPermission.permission         = 0 ;
		pResult.accessPermission.recipientIdCount   = 0 ;
		pResult.accessPermission.recipientIds       = null ;

		pResult.updatePermission                    = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		pResult.updatePermission.permission         = 0 ;
		pResult.updatePermission.recipientIdCount   = 0 ;
		pResult.updatePermission.recipientIds       = null ;

		pResult.createTime   = new WiiUNexPlugin.WUNP_DATETIME() ;
		pResult.updateTime   = new WiiUNexPlugin.WUNP_DATETIME() ;
		pResult.dataStatus   = 0 ;
		pResult.referredCount = 0 ;
		pResult.referDataId   = 0 ;

		pResult.dataFlag     = 0 ;

		pResult.referredTime = new WiiUNexPlugin.WUNP_DATETIME() ;
		pResult.expireTime   = new WiiUNexPlugin.WUNP_DATETIME() ;
		pResult.tagsCount    = 0 ;
		pResult.tags = null ;
		
		pResult.ratingCount  = 0 ;
		pResult.rating = null ;

		pResult.metaCount    = 0 ;
		pResult.meta = null ;
		pResult.isValid      = false ;
	}

	// 取得したメタ情報の結果を取得
	public void GetGetMetaResult( ref WiiUNexPlugin.WUNP_DATASTOREMETAINFO pGetMetaResult )
	{
		// Deep-copies m_GetMetaResult into the caller's struct by the same rules as
		// GetSearchResult. Counts are copied first and decide both the size of each new array and
		// how many items are read from the stored one.
		pGetMetaResult.dataId          = m_GetMetaResult.dataId ;
		pGetMetaResult.ownerId         = m_GetMetaResult.ownerId ;
		pGetMetaResult.size            = m_GetMetaResult.size;
		pGetMetaResult.name            = m_GetMetaResult.name;
		pGetMetaResult.dataType        = m_GetMetaResult.dataType;
		pGetMetaResult.period          = m_GetMetaResult.period;
		
		pGetMetaResult.accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION() ;
		pGetMetaResult.accessPermission.permission         = m_GetMetaResult.accessPermission.permission ;
		pGetMetaResult.accessPermission.recipientIdCount   = m_GetMetaResult.accessPermission.recipientIdCount ;
		pGetMetaResult.accessPermission.recipientIds       = null ;
		// The recipient IDs stay null unless the stored count is above zero; otherwise a new array
		// of that size is filled by index.
		if (0 < pGetMetaResult.accessPermission.recipientIdCount)
		{
			pGetMetaResult.accessPermission.recipientIds = new uint[pGetMetaResult.accessPermission.recipientIdCount];
			for (int cnt = 0; cnt < pGetMetaResult.accessPermission.recipientIdCount; cnt++ )
			{
				pGetMetaResult.accessPermission.recipientIds[cnt] = m_GetMetaResult.accessPermission.recipientIds[cnt];
			}
		}

		pGetMetaResult.updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION() ;
		pGetMetaResult.updatePermission.permission         = m_GetMetaResult.updatePermission.permission ;
		pGetMetaResult.updatePermission.recipientIdCount   = m_GetMetaResult.updatePermission.recipientIdCount ;
		pGetMetaResult.updatePermission.recipientIds       = null ;
		if (0 < pGetMetaResult.updatePermission.recipientIdCount)
		{
			pGetMetaResult.updatePermission.recipientIds = new uint[pGetMetaResult.updatePermission.recipientIdCount];
			for (int cnt = 0; cnt < pGetMetaResult.updatePermission.recipientIdCount; cnt++ )
			{
				pGetMetaResult.updatePermission.recipientIds[cnt] = m_GetMetaResult.updatePermission.recipientIds[cnt];
			}
		}

		// The four time values are rebuilt from their components so the caller never shares a time
		// value with the stored result.
		pGetMetaResult.createTime   = new WiiUNexPlugin.WUNP_DATETIME( m_GetMetaResult.createTime.year, m_GetMetaResult.createTime.month, m_GetMetaResult.createTime.day, m_GetMetaResult.createTime.hour, m_GetMetaResult.createTime.minute, m_GetMetaResult.createTime.second ) ;
		pGetMetaResult.updateTime   = new WiiUNexPlugin.WUNP_DATETIME( m_GetMetaResult.updateTime.year, m_GetMetaResult.updateTime.month, m_GetMetaResult.updateTime.day, m_GetMetaResult.updateTime.hour, m_GetMetaResult.updateTime.minute, m_GetMetaResult.updateTime.second ) ;
		pGetMetaResult.dataStatus   = m_GetMetaResult.dataStatus;
		pGetMetaResult.referredCount = m_GetMetaResult.referredCount ;
		pGetMetaResult.referDataId   = m_GetMetaResult.referDataId ;

		pGetMetaResult.dataFlag     = m_GetMetaResult.dataFlag ;

		pGetMetaResult.referredTime = new WiiUNexPlugin.WUNP_DATETIME( m_GetMetaResult.referredTime.year, m_GetMetaResult.referredTime.month, m_GetMetaResult.referredTime.day, m_GetMetaResult.referredTime.hour, m_GetMetaResult.referredTime.minute, m_GetMetaResult.referredTime.second ) ;
		pGetMetaResult.expireTime   = new WiiUNexPlugin.WUNP_DATETIME( m_GetMetaResult.expireTime.year, m_GetMetaResult.expireTime.month, m_GetMetaResult.expireTime.day, m_GetMetaResult.expireTime.hour, m_GetMetaResult.expireTime.minute, m_GetMetaResult.expireTime.second ) ;
		pGetMetaResult.tagsCount    = m_GetMetaResult.tagsCount ;
		pGetMetaResult.tags         = null ;
		// Tags, ratings and meta bytes are copied only when their count is positive and are null
		// otherwise.
		if (0 < pGetMetaResult.tagsCount)
		{
			pGetMetaResult.tags = new string[pGetMetaResult.tagsCount];
			for (int cnt = 0; cnt < pGetMetaResult.tagsCount; cnt++ )
			{
				pGetMetaResult.tags[cnt] = m_GetMetaResult.tags[cnt];
			}
		}
		
		pGetMetaResult.ratingCount  = m_GetMetaResult.ratingCount ;
		pGetMetaResult.rating       = null ;
		if (0 < pGetMetaResult.ratingCount)
		{
			pGetMetaResult.rating = new WiiUNexPlugin.WUNP_DATASTORERATINGINFO[pGetMetaResult.ratingCount];
			for (int cnt = 0; cnt < pGetMetaResult.ratingCount; cnt++ )
			{
				pGetMetaResult.rating[cnt] = m_GetMetaResult.rating[cnt];
			}
		}		

		pGetMetaResult.metaCount    = m_GetMetaResult.metaCount ;
		pGetMetaResult.meta         = null ;
		if (0 < pGetMetaResult.metaCount)
		{
			pGetMetaResult.meta = new byte[pGetMetaResult.metaCount];
			for (int cnt = 0; cnt < pGetMetaResult.metaCount; cnt++ )
			{
				pGetMetaResult.meta[cnt] = m_GetMetaResult.meta[cnt];
			}
		}

		pGetMetaResult.isValid      = m_GetMetaResult.isValid ;
	}

	// 永続化情報取得の結果リセットメソッド
	public void ResetGetPersistenceResult( ref WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO pResult )
	{
		// Zeroes the persistence result and marks it invalid.
		pResult.principalId       = 0;						// 永続化したPID
		pResult.persistenceSlotId = 0;						// スロットID
		pResult.dataId            = 0;						// 標的データのコンテンツID
		pResult.isValid           = false;					// 有効フラグ
	}

	// 永続化情報取得のパラメータ取得メソッド
	public void GetGetPersistenceResult( ref WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO pGetPersistenceResult )
	{
		// A field-by-field copy of the last persistence completion, or of the reset values if none
		// has succeeded since the last request started.
		pGetPersistenceResult.principalId       = m_GetPersistenceResult.principalId;						// 永続化したPID
		pGetPersistenceResult.persistenceSlotId = m_GetPersistenceResult.persistenceSlotId;						// スロットID
		pGetPersistenceResult.dataId            = m_GetPersistenceResult.dataId;						// 標的データのコンテンツID
		pGetPersistenceResult.isValid           = m_GetPersistenceResult.isValid;					// 有効フラグ
	}

	// レーティング取得の結果リセットメソッド
	public void ResetRatingResult( ref WiiUNexPlugin.WUNP_DATASTORERATINGINFO pResult )
	{
		// Zeroes all four rating fields. GetRatingAsync and RatingAsync both call this on the
		// shared m_RatingResult.
		pResult.key            = 0;						// レーティングの種類を表すキー
		pResult.getCount       = 0;						// 取得件数
		pResult.totalVal       = 0;						// 結果の総数
		pResult.initialVal     = 0;						// 初期値
	}

	// レーティング取得の結果取得メソッド
	public void GetRatingResult( ref WiiUNexPlugin.WUNP_DATASTORERATINGINFO pRatingResult )
	{
		// Copies whatever the last get-rating or rating-update completion, whichever came later,
		// left in m_RatingResult.
		pRatingResult.key            = m_RatingResult.key;						// レーティングの種類を表すキー
		pRatingResult.getCount       = m_RatingResult.getCount;						// 取得件数
		pRatingResult.totalVal       = m_RatingResult.totalVal;						// 結果の総数
		pRatingResult.initialVal     = m_RatingResult.initialVal;						// 初期値
	}

	// パスワード情報取得の結果リセットメソッド
	public void ResetGetPassResult( ref WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO pResult )
	{
		// Zeroes both passwords and the content id and marks the result invalid.
		pResult.dataId         = 0;						// 標的データのコンテンツID
		pResult.accessPassword = 0;						// アクセスパスワード
		pResult.updatePassword = 0;						// 更新パスワード
		pResult.isValid        = false;					// 有効フラグ
	}

	// パスワード情報取得のパラメータ取得メソッド
	public void GetPassResult( ref WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO pGetPassResult )
	{
		// A field-by-field copy of the last password completion, or of the reset values if none
		// has succeeded since GetPassAsync last started.
		pGetPassResult.dataId         = m_GetPassResult.dataId;						// 標的データのコンテンツID
		pGetPassResult.accessPassword = m_GetPassResult.accessPassword;						// アクセスパスワード
		pGetPassResult.updatePassword = m_GetPassResult.updatePassword;						// 更新パスワード
		pGetPassResult.isValid        = m_GetPassResult.isValid;					// 有効フラグ
	}

	/// <summary>
	/// Only countResult is zeroed. Any other content the results struct holds from an earlier
	/// by-list completion stays as it was.
	/// </summary>
	private void ResetResults( ref WiiUNexPlugin.WUNP_DATASTORERESULTS pResults )
	{
		pResults.countResult = 0 ;
	}

	// ガイドライン違反防止対策
	bool GuidelineSafeDataStoreDownload( Int32 type )
	{
		// Logs an access in a static one-minute window and reports whether this access type
		// exceeded its limit there: more than 5 for Search and more than 10 for every other type.
		bool rc = false;

		GUIDELINE_ACCESS_FREQUENCY guideline_frequency = new GUIDELINE_ACCESS_FREQUENCY();
		guideline_frequency.type = type;
		guideline_frequency.time = Time.realtimeSinceStartup;
		// The newest access goes in at index 0 with Time.realtimeSinceStartup in seconds. The list
		// is static, so every instance shares the same window.
		s_SafeGuidelineDataStoreList.Insert( 0, guideline_frequency );


		// 最後のデータを現在時刻から一分前のデータで切る
		for( int i = 0; i < s_SafeGuidelineDataStoreList.Count; i++ )
		{
			// Scans from the newest entry and cuts the first entry more than 60 seconds older than
			// it, together with everything after it, which relies on the list staying newest
			// first. For example, with times 130, 100, 75 and 60, the gap 130 - 60 = 70 cuts the
			// last entry while 75 stays.
			if( ( s_SafeGuidelineDataStoreList[0].time - s_SafeGuidelineDataStoreList[i].time ) > 60 )
			{
				s_SafeGuidelineDataStoreList.RemoveRange( i, ( s_SafeGuidelineDataStoreList.Count - i ) );
				break;
			}
		}

		Int32 sameTypeCount = 0;
		// The count includes the entry inserted above, so the first access of a type counts as 1.
		for( int i = 0; i < s_SafeGuidelineDataStoreList.Count; i++ )
		{
			if( s_SafeGuidelineDataStoreList[i].type == type )
			{
				sameTypeCount++;
			}
		}
		
		//オブジェクト検索ラインのチェック
		if ( type == (int)AccessToDataStore.Search ) 
		{
			// Search is limited to 5 per minute. The sixth search within 60 seconds gives a count
			// of 6, sets rc and logs the message.
			if( sameTypeCount > 5 )
			{
		  		rc = true;
		   		WUNC_LOG( string.Format( "Object search frequency exceeds 5 times in a one-minute span." ) ) ;
			}
		}
		// 残りのライン処理
		else
		{
			// Every type other than Search has the limit of 10, so the eleventh access of a type
			// within the window returns true.
			if( sameTypeCount > 10 )
			{
		   		rc = true;

				// The switch only chooses the log line. A type with no case still returns true but
				// writes no message.
				switch ( type )
				{
				case (int)AccessToDataStore.RatingGet :
					//レーティング取得ライン
					WUNC_LOG( string.Format( "Rating retrieval frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.RatingInit :
					//レーティング初期化ライン
					WUNC_LOG( string.Format( "Rating initialization frequency exceeds 10 times in a one-minute span." ) ) ;
					break ;
				case (int)AccessToDataStore.Delete :
					//データ削除ライン
					WUNC_LOG( string.Format( "Data deletion frequency exceeds 10 times in a one-minute span." ) ) ;
					break ;
				case (int)AccessToDataStore.MetaGet :
					//メタデータ取得ライン
					WUNC_LOG( string.Format( "Metadata retrieval frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.ChangeMeta :
					//メタデータ変更ライン
					WUNC_LOG( string.Format( "Metadata modification frequency exceeds 10 times in a one-minute span." ) ) ;
					break ;
				case (int)AccessToDataStore.Get :
					//データ取得ライン
					WUNC_LOG( string.Format( "Data retrieval frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.PostMeta :
					//データポストライン
					WUNC_LOG( string.Format( "Data posting frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.Update :
					//データ更新ライン
					WUNC_LOG( string.Format( "Data update frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.Rate :
					//レーティングライン
					WUNC_LOG( string.Format( "Rating frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.UpdateObjectInfo :
					//有効期限更新ライン
					WUNC_LOG( string.Format( "Expiration update frequency exceeds 10 times in a one-minute span." ) ) ;
					break ;
				case (int)AccessToDataStore.PerpetuatePersistence :
					//データ永続ライン
					WUNC_LOG( string.Format( "Data perpetuation frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.UnperpetuatePersistence :
					//データ非永続ライン
					WUNC_LOG( string.Format( "Data unperpetuation frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				case (int)AccessToDataStore.GetPersistenceInfo :
					//永続化情報取得ライン
					WUNC_LOG( string.Format( "Persistence information retrieval frequency exceeds 10 times in a one-minute span." ) ) ;
					break;
				}
			}
		}
		// True means the limit was exceeded for this type. The request methods in this component
		// do not read the value, so it only produces the log.
		return rc;
	}

}
