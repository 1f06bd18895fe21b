/*
 * Wraps the asynchronous start and stop calls of the NEX and PIA layers in WiiUNexPlugin as a
 * Unity component, and turns their completions into per-request C# callbacks. Each Init, Uninit,
 * Login, Logout and GetUniqueID method starts a plugin call that returns an async id. On success
 * it stores the caller's argument struct in a static pending list; if the start fails, it calls
 * the callback at once with false. Once per frame, Update polls UpdateNexPiaPlugin and copies the
 * unmanaged result buffers that Awake allocated into s_AsyncResultList. It then matches each
 * result to a pending entry by async id, fires that entry's callback and drops the entry, and
 * LateUpdate clears the results afterwards. Settings come from the WUNC_Core component on a prefab
 * loaded from Resources, and UninitNexAssetAll chains the stop calls one after another down to a
 * chosen depth.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

/// <summary>
/// Most state is static, so every WUNC_Core instance in a scene shares the pending lists, the
/// result buffers, the pid, the uid and the PIA settings. Error codes, memory sizes, the library
/// mask and the NGS info belong to each instance. Derived classes reach the shared state through
/// the protected members.
/// </summary>
public class WUNC_Core
    : MonoBehaviour
{
    /// <summary>
    /// Simulates the QSUCCEEDED macro.
    /// </summary>
    const uint QRESULT_ERROR_BIT = 0x80000000;

    /// <summary>
    /// 非同期結果バッファの最大数
    /// </summary>
    private const uint WUNP_ASYNCRESULT_MAX=20;
    /// <summary>
    /// Awake builds s_SyncGetDataList as this many inner lists, one per session slot, so 32 lists
    /// of 16 entries give 512 empty sync entries in all.
    /// </summary>
    private const uint SYSTEM_MAX_SESSION_NUM=32;
    /// <summary>
    /// This is the width of each inner sync list and the fixed length of every data unit size
    /// array: GetPiaInitParam and InitPiaSyncAsync each copy exactly 16 sizes.
    /// </summary>
    private const uint SYSTEM_MAX_DATAUNIT_ELEMENT_NUM=16;

    /// <summary>
    /// 非同期処理の種類
    /// </summary>
    private const int NEXAPI_PIAASYNC_START=90;
    /// <summary>
    /// These codes are compared with the num field the plugin writes for each finished operation.
    /// Update's switch has one case per constant. A code outside this set falls into the default
    /// branch and is dropped without any callback.
    /// </summary>
    private const int NEXAPI_PIAASYNC_END=91;
    /// <summary>
    /// A login result carries the principal id behind pParam1 as a 32-bit value, and Update reads
    /// it into s_Pid only on success.
    /// </summary>
    private const int NEXAPI_PIAASYNC_NGS_LOGIN=100;
    /// <summary>
    /// A unique id result carries a 64-bit value behind pParam1, which Update reads into s_Uid only
    /// on success.
    /// </summary>
    private const int NEXAPI_PIAASYNC_GET_UID=101;
    private const int NEXAPI_PIAASYNC_NGS_LOGOUT=102;
    private const int NEXAPI_PIAASYNC_PIACOMMON_START=713;
    /// <summary>
    /// When a result with this code arrives, Update calls EndNexThread after handling the matching
    /// entries, whatever the result was.
    /// </summary>
    private const int NEXAPI_PIAASYNC_PIACOMMON_END=714;
    private const int NEXAPI_PIAASYNC_INET_INIT=723;
    private const int NEXAPI_PIAASYNC_INET_END=724;
    private const int NEXAPI_PIAASYNC_TRANSPORT_START=730;
    private const int NEXAPI_PIAASYNC_TRANSPORT_END=731;
    private const int NEXAPI_PIAASYNC_SESSION_START=750;
    private const int NEXAPI_PIAASYNC_SESSION_END=751;
    private const int NEXAPI_PIAASYNC_SYNC_START=761;
    private const int NEXAPI_PIAASYNC_SYNC_END=762;
    private const int NEXAPI_PIAASYNC_CLONE_START=780;
    private const int NEXAPI_PIAASYNC_CLONE_END=781;

    /// <summary>
    /// ハードウェア上で動作する文言
    /// </summary>
    protected static string s_OperationPlatform = "Cafe OS";

    /// <summary>
    /// Nexの初期化を担うGameObject
    /// </summary>
    protected static GameObject s_NexInitializer = null;

    /// <summary>
    /// ガイドライン確認のための内部変数
    /// </summary>
    protected enum GUIDELINE_FACADE
    {
        /// <summary>
        /// 処理したガイドラインがない状態
        /// </summary>
        INVALID=0,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXCommon::TestConnectivity
        /// </summary>
        TEST_CONNECTIVITY=1,
        /// <summary>
        /// NXCommon::AcquireNexUniqueId
        /// </summary>
        ACQUIRE_NEX_UNIQUEID=2,
    }
    /// <summary>
    /// Like GUIDELINE_FACADE, these values fit the int type field of GUIDELINE_ACCESS_FREQUENCY,
    /// and INVALID at zero names no tracked call.
    /// </summary>
    protected enum GUIDELINE_DATASTORE
    {
        /// <summary>
        /// 処理したガイドラインがない状態
        /// </summary>
        INVALID=0,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// DataStoreClient::GetRatingAsync
        /// </summary>
        GET_RATING=1,
        /// <summary>
        /// DataStoreClient::ResetRatingAsync
        /// </summary>
        RESET_RATING=2,
        /// <summary>
        /// DataStoreClient::DeleteObjectAsync
        /// </summary>
        DELETE_OBJECT=3,
        /// <summary>
        /// DataStoreClient::GetMetaAsync
        /// </summary>
        GET_META=4,
        /// <summary>
        /// DataStoreClient::ChangeMetaAsync
        /// </summary>
        CHANGE_META=5,
        /// <summary>
        /// DataStoreClient::GetObjectAsync
        /// </summary>
        GET_OBJECT=6,
        /// <summary>
        /// DataStoreClient::PostObjectAsync
        /// </summary>
        POST_OBJECT=7,
        /// <summary>
        /// DataStoreClient::UpdateObjectAsync
        /// </summary>
        UPDATE_OBJECT=8,
        /// <summary>
        /// DataStoreClient::RateObjectAsync
        /// </summary>
        RATE_OBJECT=9,
        /// <summary>
        /// DataStoreClient::TouchObjectAsync
        /// </summary>
        TOUCH_OBJECT=10,
        /// <summary>
        /// DataStoreClient::PerpetuateObjectAsync
        /// </summary>
        PERPETUATE_OBJECT=11,
        /// <summary>
        /// DataStoreClient::UnperpetuateObjectAsync
        /// </summary>
        UNPERPETUATE_OBJECT=12,
        /// <summary>
        /// DataStoreClient::GetPersistenceInfoAsync
        /// </summary>
        GET_PERSISTENCE_INFO=13,
        /// <summary>
        /// DataStoreClient::SearchObjectAsync
        /// </summary>
        SEARCH_OBJECT=14,
    }
    protected enum GUIDELINE_RANKING
    {
        /// <summary>
        /// 処理したガイドラインがない状態
        /// </summary>
        INVALID=0,	///< 処理したガイドラインがない状態
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::RankingClient::RecordScoreカテゴリ
        /// </summary>
        RANKING_CLIENT=1,
    }
    /// <summary>
    /// Values are grouped per client API in the same way as the other guideline enums, and each one
    /// is meant as an int type key for its access frequency list.
    /// </summary>
    protected enum GUIDELINE_MATCHMAKE
    {
        /// <summary>
        /// 処理したガイドラインがない状態
        /// </summary>
        INVALID=0,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UnregisterGathering
        /// </summary>
        UNREGISTER_GATHERING=1,	///< gatheringの登録解除
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::EndParticipation
        /// </summary>
        END_PARTICIPATION=2,	///< gatheringの退場
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::FindById
        /// </summary>
        FIND_BY_ID=3,	///< gatheringをIDで探す
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::FindByOwner
        /// </summary>
        FIND_BY_OWNER=4,	///< gatheringを参加NEX IDで探す
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::GetSessionUrls
        /// </summary>
        GET_SESSION_URLS=5,	///< gatheringの詳細情報を取得
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::GetDetailedParticipants
        /// </summary>
        GET_DETAILED_PARTICIPANTS=6,	///< participantの詳細情報を取得
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UpdateSessionHost
        /// </summary>
        UPDATE_SESSION_HOST=7,	///< ownershipの移動
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::MigrateGatheringOwnership
        /// </summary>
        MIGRATE_GATHERING_OWNERSHIP=8,	///< ownershipの移動
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::GetPersiGetParticipantsUrls
        /// </summary>
        GET_PARTICIPANTS_URLS=9,	///< gathering参加者情報を取得
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::AutoMatchmake
        /// </summary>
        AUTO_MATCHMAKE=10,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::CreateMatchmakeSession
        /// </summary>
        CREATE_MATCHMAKE_SESSION=11,	///< ルーム作成
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::CreatePersistentGathering
        /// </summary>
        CREATE_PERSISTENT_GATHERING=12,	///< プレイヤを1人しか入れないルーム作成
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::BrowseMatchmakeSession
        /// </summary>
        BROWSE_MATCHMAKE_SESSION=13,	///< ルーム探し
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::JoinMatchmakeSession
        /// </summary>
        JOIN_MATCHMAKE_SESSION=14,	///< ルーム参加
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::JoinPersistentGathering
        /// </summary>
        JOIN_PERSISTENT_GATHERING=15,	///< プレイヤを1人しか入れないルーム参加
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::ClosePartipation
        /// </summary>
        CLOSE_PARTICIPATION=16,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::OpenParticipation
        /// </summary>
        OPEN_PARTICIPATION=17,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::ModifyMatchmakeSessionAttribute
        /// </summary>
        MODIFY_MATCHMAKESESSION_ATTRIBUTE=18,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UpdateMatchmakeSessionAttribute
        /// </summary>
        UPDATE_MATCHMAKESESSION_ATTRIBUTE=19,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UpdateApplicationBuffer
        /// </summary>
        UPDATE_APPLICATION_BUFFER=20,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UpdateMatchmakeSession
        /// </summary>
        UPDATE_MATCHMAKESESSION=21,	///< 参加人数の更新
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UpdateNotificationData
        /// </summary>
        UPDATE_NOTIFICATION_DATA=22,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UpdatePersistentGathering
        /// </summary>
        UPDATE_PERSISTENT_GATHERING=23,	///< プレイヤを1人しか入れないルーム暗証番号更新
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::GetFriendNotificationData
        /// </summary>
        GET_FRIEND_NOTIFICATION_DATA=24,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::GetPlayingSession
        /// </summary>
        GET_PLAYING_SESSION=25,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::UpdatePrivacySetting
        /// </summary>
        UPDATE_PRIVACY_SETTING=26,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::FindOfficialPersistentGathering
        /// </summary>
        FIND_OFFICIAL_PERSISTENT_GATHERING=27,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::FindPersistentGatheringByGatheringId
        /// </summary>
        FIND_PERSISTENT_GATHERING_BY_GATHERINGID=28,
        /// <summary>
        /// ガイドライン確認するAPIごとに定義するenum
        /// NXapi::MatchmakeClient::FindPersistentGatheringByParticipants
        /// </summary>
        FIND_PERSISTENT_GATHERING_BY_PARTICIPANT=29,
    }
    /// <summary>
    /// Its int value is what InitPiaTransportAsync and InitPiaSessionAsync send to the plugin as
    /// networkFactory; NEX is 1.
    /// </summary>
    public enum NETWORK_FACTORY
    {
        NEX=1,
    }
    /// <summary>
    /// 使用するライブラリ
    /// </summary>
    public enum NEX_USE_LIB
    {
        /// <summary>
        /// Values are single bits so they combine with |. The default SSL|HTTP is 6. NexInitAsync
        /// and NexEndAsync test each bit with &amp; and pass the whole mask to the plugin as an
        /// unsigned int.
        /// </summary>
        SO=1,
        SSL=2,
        HTTP=4,
    }
    /// <summary>
    /// WUNA_Core GameObjectに用意するアセット
    /// </summary>
	public const int WUNC_VERSION=120;
    /// <summary>
    /// Read from the instance that calls InitPiaTransportAsync, not from the prefab, when the
    /// transport setting's analysisInterval is filled.
    /// </summary>
    public int m_AnalysisInterval;
    public bool m_Fold=false;
    /// <summary>
    /// Awake parses this as base-16 text with Convert.ToUInt32, which accepts an optional 0x
    /// prefix. For example, "0x1F" becomes 31. Text that is not hex throws FormatException, and
    /// text above 32 bits throws OverflowException.
    /// </summary>
    public string m_GameServerId="0x00000000";
    /// <summary>
    /// Awake copies this as a char array into the NGS info that every login sends.
    /// </summary>
    public string m_AccessKey="12345678";
    public NEX_USE_LIB m_Uselib=NEX_USE_LIB.SSL|NEX_USE_LIB.HTTP;
    /// <summary>
    /// The size is in kilobytes. Awake multiplies it by 1024, so 2448 becomes 2506752 bytes, which
    /// is passed to StartNexThread.
    /// </summary>
    public int m_MemSize=2448;
    /// <summary>
    /// Also in kilobytes: 400 times 1024 gives 409600 bytes of reserve memory for StartNexThread.
    /// </summary>
    public int m_ReserveMemSize=400;
    /// <summary>
    /// Copied unchanged into the NGS info's timeOut, so the plugin receives milliseconds.
    /// </summary>
    public int m_TimeOut=60000; // msec
    /// <summary>
    /// When this is false, the NEX end completion in Update also calls EndNexThread. When it is
    /// true, that call is left to the PIA common stop completion, which always makes it. The flag
    /// is read on the instance whose Update runs.
    /// </summary>
    public bool m_PiaLib=true;			// PIAを使うか
    [SerializeField]
    public WiiUNexPlugin.NetworkTopology m_PiaTopology; // ネットワークトポロジ
    [SerializeField]
    public int m_BrowsedSessionInfoListNum=100;	// 1フレームあたりに受信できるGatheringセッション情報の最大数
    [SerializeField]
    public int m_MaxStationNum=2;				// ゲームシステム全体のSTATION最大数
    [SerializeField]
    public NETWORK_FACTORY m_NetworkFactory=NETWORK_FACTORY.NEX;
    [SerializeField]
    public int m_MaxRecvBuf=32 ;
    [SerializeField]
    public int m_MaxSendBuf=16;
    [SerializeField]
    public int m_ReliableBroadcastNum=1;
    [SerializeField]
    public List<int> m_ReliableProtocolNum=new List<int>(){32};
    [SerializeField]
    public List<int> m_UnreliableProtocolNum=new List<int>(){32};
    /// <summary>
    /// The int value is sent as is, so the plugin sees 0, 1, 5 or 9, not an index from 0 to 3.
    /// </summary>
    public enum COMPRESSION_LEVEL
    {
        NONE=0,
        LOW=1,
        MIDDLE=5,
        HIGH=9,
    };
    /// <summary>
    /// GetPiaInitParam reads this field from the instance it runs on, while every other PIA setting
    /// comes from the prefab component.
    /// </summary>
    [SerializeField]
    public COMPRESSION_LEVEL m_SyncDataCompressionLevel=COMPRESSION_LEVEL.MIDDLE;
    /// <summary>
    /// GetPiaInitParam copies the first 16 values. If the inspector array is shorter than 16, every
    /// size falls back to 16 instead.
    /// </summary>
    [SerializeField]
    public int[] m_DataUnitSizeBuf=new int[16];
    [SerializeField]
    public bool m_IsUsingChangeDelay=false;
    /// <summary>
    /// Cast to uint for the sync setting, so a negative inspector value such as -1 reaches the
    /// plugin as 4294967295.
    /// </summary>
    [SerializeField]
    public int m_MaxDelay=8;
    /// <summary>
    /// Cast to uint and sent as the sync setting's timeoutFrame; the default of 0 is sent when
    /// nothing is set.
    /// </summary>
    [SerializeField]
    public int m_TimeoutFrame;
    /// <summary>
    /// The implicit values RTC=0 and FRAME=1 are sent as the clone setting's clockType.
    /// </summary>
    public enum CLONE_CLOCK_TYPE
    {
        RTC,
        FRAME,
    };
    [SerializeField]
    public int m_ClockPerFrame=1;
    [SerializeField]
    public float m_ClockPerSec=1000;
    [SerializeField]
    public float m_ClockRegulationRate=0.1f;
    [SerializeField]
    public CLONE_CLOCK_TYPE m_ClockType=CLONE_CLOCK_TYPE.RTC;
    [SerializeField]
    public COMPRESSION_LEVEL m_CloneDataCompressionLevel=COMPRESSION_LEVEL.MIDDLE;
    /// <summary>
    /// The implicit values SIMPLE=0, IMPARTIAL=1 and USER_DEFINE=2 are sent as
    /// clockPriorityJudgeMethod.
    /// </summary>
    public enum CLONE_ORDERFUNCTION_TYPE
    {
        SIMPLE,
        IMPARTIAL,
        USER_DEFINE,
    };
    [SerializeField]
    public CLONE_ORDERFUNCTION_TYPE m_ClockPriorityJudgeMethod=CLONE_ORDERFUNCTION_TYPE.SIMPLE;

    /// <summary>
    /// A byte size set in Awake and overwritten by the four-argument NexInitAsync. NexInitAsync and
    /// InitPiaCommonAsync pass it to StartNexThread.
    /// </summary>
    private uint m_uMemSize=0;
    private uint m_uReserveMemSize=0;
    /// <summary>
    /// Filled in Awake from the prefab's server id, access key and timeout, then handed to
    /// NGSLoginAsync on every login from this instance.
    /// </summary>
    private WiiUNexPlugin.WUNP_NGSINFO m_NgsInfo;
    /// <summary>
    /// The three error fields are cleared when a request starts and overwritten by Update with each
    /// matched result. After a frame with several completions, they hold the last result handled.
    /// </summary>
    protected uint m_NetErrCode=0;	// 通信エラーコード
    protected int m_ReturnCode=0;	// QResult
    protected int m_ErrCode=0;	    // ErrorCode
    /// <summary>
    /// ガイドラインチェックのための内部変数
    /// </summary>
    protected struct GUIDELINE_ACCESS_FREQUENCY
    {
        /// <summary>
        /// type holds a guideline enum value cast to int, and time holds Time.realtimeSinceStartup
        /// in seconds at the moment of the call.
        /// </summary>
        public int type;
        public float time;
    };
    /// <summary>
    /// Ordered newest first. GuidelineSafeCore keeps only the entries that are at most 60 seconds
    /// older than the newest one.
    /// </summary>
    protected static System.Collections.Generic.List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineCoreList=new List<GUIDELINE_ACCESS_FREQUENCY>();
    /// <summary>
    /// Has the same layout as the core list; by name, it serves the data store group, as the two
    /// lists below serve ranking and matchmake.
    /// </summary>
    protected static System.Collections.Generic.List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineDataStoreList=new List<GUIDELINE_ACCESS_FREQUENCY>();
    protected static System.Collections.Generic.List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineRankingList=new List<GUIDELINE_ACCESS_FREQUENCY>();
    protected static System.Collections.Generic.List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineMatchMakeList=new List<GUIDELINE_ACCESS_FREQUENCY>();
    /// <summary>
    /// Uninit All用引数
    /// </summary>
    private struct NEXALL_UNINIT
    {
        /// <summary>
        /// True from UninitNexAssetAll until the chain's last callback runs; a second call while it
        /// is set returns false.
        /// </summary>
        public bool async_now;
        /// <summary>
        /// The last stage to run. After each stage the chain goes on only while depth is greater
        /// than that stage's enum value.
        /// </summary>
        public FINALIZE_DEPTH depth;
        /// <summary>
        /// Indexed by FINALIZE_DEPTH with 8 slots, NGSLOGOUT to PIACOMMON. Slots for stages that
        /// never ran keep the false and 0 of the freshly made arrays.
        /// </summary>
        public bool[] ret;
        public uint[] neterrcode;
        public int[] returncode;
        //ユーザーコールバック
        public UninitAllCB callback;
    };
    /// <summary>
    /// A single static record, which is why only one uninit-all chain can run at a time across all
    /// instances.
    /// </summary>
    private static NEXALL_UNINIT s_UninitAllAsyncArg = new NEXALL_UNINIT();

    /// <summary>
    /// Zeroed when a login starts. It is set only when a login completes without error and with a
    /// non-null pParam1.
    /// </summary>
    private static uint s_Pid=0;	// 接続IDプリンシパルID
    /// <summary>
    /// Set only by a successful unique id result with a non-null pParam1, and zeroed when such a
    /// request fails or completes.
    /// </summary>
    private static ulong s_Uid=0;
    ///プラグインから送られてくる変更通知を処理するかのフラグ.
    ///UnityEngine.Update.thread
    public static bool s_NexUpdateF=false;
    //2重処理していないかどうかフラグ
    static bool s_NexAwakeInitF=false;
    /// <summary>
    /// UpdateNexPiaPluginから返される非同期処理の結果
    /// </summary>
    private static WiiUNexPlugin.WUNP_ASYNCRESULT_INT s_AsyncResult=new WiiUNexPlugin.WUNP_ASYNCRESULT_INT();
    /// <summary>
    /// UpdateNexLauncherPluginで返されるPIATransportの転送情報
    /// </summary>
    protected static WiiUNexPlugin.WUPP_TRANSPORT_UPDATEDATA_LIST_INT s_PiaTransport=new WiiUNexPlugin.WUPP_TRANSPORT_UPDATEDATA_LIST_INT();
    /// <summary>
    /// Syncで送られてくるデータ
    /// </summary>
    public static List<List<WiiUNexPlugin.PIA_SYNC_DATA>> s_SyncGetDataList=new List<List<WiiUNexPlugin.PIA_SYNC_DATA>>();
    /// <summary>
    /// Cloneで送られてくる要素データ
    /// </summary>
    public static List<WiiUNexPlugin.WUPP_CLONE_ELEMENTVALUE> s_CloneElementValueList=new List<WiiUNexPlugin.WUPP_CLONE_ELEMENTVALUE>();
    /// <summary>
    /// 非同期結果リスト
    /// </summary>
    public static List<WUNC_ASYNCRESULT> s_AsyncResultList=new List<WUNC_ASYNCRESULT>();
    /// <summary>
    /// 非同期結果
    /// </summary>
    public struct WUNC_ASYNCRESULT
    {
        /// <summary>
        /// num is the NEXAPI_PIAASYNC code of the finished operation, and asyncId is the id the
        /// plugin returned when that operation started. The two code fields feed the QSUCCEEDED
        /// checks in Update.
        /// </summary>
        public int num;
        public uint netErrCode;
        public int returnCode;
        public uint errCode;
        public uint asyncId;
        /// <summary>
        /// These are native pointers to result data owned by the plugin. Only the login and unique
        /// id cases read them, and only when they are not zero.
        /// </summary>
        public IntPtr pParam1;
        public IntPtr pParam2;
    }

    //新UI対応
    private static List<NEXINIT_ARG> s_NexInitAsyncArgList=new List<NEXINIT_ARG>();
    /// <summary>
    /// There is one pending list per operation kind. Each list holds the argument structs of
    /// started requests until Update finds a result with the same async_id.
    /// </summary>
    private static List<NEXEND_ARG> s_NexEndAsyncArgList=new List<NEXEND_ARG>();
    private static List<LOGIN_ARG> s_NGSLoginAsyncArgList=new List<LOGIN_ARG>();
    private static List<LOGOUT_ARG> s_NGSLogoutAsyncArgList=new List<LOGOUT_ARG>();
    private static List<GETUID_ARG> s_GetUIDArgList=new List<GETUID_ARG>();
    private static List<PIACOMMON_INIT_ARG> s_PiaCommonInitArgList=new List<PIACOMMON_INIT_ARG>();
    private static List<PIACOMMON_UNINIT_ARG> s_PiaCommonUninitArgList=new List<PIACOMMON_UNINIT_ARG>();
    private static List<PIAINET_INIT_ARG> s_PiaInetInitArgList=new List<PIAINET_INIT_ARG>();
    private static List<PIAINET_UNINIT_ARG> s_PiaInetUninitArgList=new List<PIAINET_UNINIT_ARG>();
    private static List<PIATRANSPORT_INIT_ARG> s_PiaTransportInitArgList=new List<PIATRANSPORT_INIT_ARG>();
    private static List<PIATRANSPORT_UNINIT_ARG> s_PiaTransportUninitArgList=new List<PIATRANSPORT_UNINIT_ARG>();
    private static List<PIASESSION_INIT_ARG> s_PiaSessionInitArgList=new List<PIASESSION_INIT_ARG>();
    private static List<PIASESSION_UNINIT_ARG> s_PiaSessionUninitArgList=new List<PIASESSION_UNINIT_ARG>();
    private static List<PIASYNC_INIT_ARG> s_PiaSyncInitArgList=new List<PIASYNC_INIT_ARG>();
    private static List<PIASYNC_UNINIT_ARG> s_PiaSyncUninitArgList=new List<PIASYNC_UNINIT_ARG>();
    private static List<PIACLONE_INIT_ARG> s_PiaCloneInitArgList=new List<PIACLONE_INIT_ARG>();
    private static List<PIACLONE_UNINIT_ARG> s_PiaCloneUninitArgList=new List<PIACLONE_UNINIT_ARG>();
    /// <summary>
    /// セッション生成時に使用したパラメータ
    /// </summary>
    protected static PIA_INIT_ARG s_PiaInit=new PIA_INIT_ARG();
    /// <summary>
    /// PIA初期化パラメータ
    /// </summary>
    public struct PIA_INIT_ARG
    {
        /// <summary>
        /// Filled by GetPiaInitParam from the prefab component, or replaced whole by
        /// SetSessionInitParam. The PIA Init methods read it from s_PiaInit when they build plugin
        /// settings.
        /// </summary>
        public int maxStationNum;
        public NETWORK_FACTORY networkFactory;
        public int maxRecvBuf;
        public int maxSendBuf;
        public int reliableBroadcastNum;
        public List<int> reliableProtocolList;
        public List<int> unreliableProtocolList;
        public WiiUNexPlugin.NetworkTopology topology;
        public int browsedSessionInfoListNum;
        public int syncDataCompressionLevel;
        /// <summary>
        /// Must hold at least 16 entries, because InitPiaSyncAsync reads indexes 0 to 15.
        /// </summary>
        public uint[] pDataUnitSize;
        public bool isUsingChangeDelay;
        public uint maxDelay;
        public uint timeoutFrame;
        public uint clockPerFrame;
        public float clockPerSec;
        public float clockRegulationRate;
        public uint clockType;
        public uint cloneDataCompressionLevel;
        public uint clockPriorityJudgeMethod;
    }

    ///● Awakeデフォルト処理
    ///Awake/OnEnable/Start/Update
    public virtual void Awake()
    {
        //メンバーにNexの初期化する際のパラメータを格納
        s_NexInitializer=Resources.Load("WiiUNexAssets/NexInitializer") as GameObject;

        // Settings come from the prefab's WUNC_Core, not from this instance's own inspector
        // fields. If the resource is missing, Resources.Load returns null and this line throws
        // NullReferenceException.
        WUNC_Core core=s_NexInitializer.GetComponent<WUNC_Core>();

        // Inspector sizes are kilobytes; for example, 2448 times 1024 gives 2506752 bytes.
        m_uMemSize=(uint)(core.m_MemSize*1024);
        m_uReserveMemSize=(uint)(core.m_ReserveMemSize*1024);

        // Base 16, so the string may carry a 0x prefix, and invalid text throws here during Awake.
        m_NgsInfo.gameServerId=Convert.ToUInt32(core.m_GameServerId,16);
        m_NgsInfo.pAccessKey=core.m_AccessKey.ToCharArray();
        // 遅延秒数(ms)
        m_NgsInfo.timeOut=(uint)core.m_TimeOut;

        // Only the library mask is copied onto this instance's public field; the other public
        // fields of this instance keep their own values.
        m_Uselib=core.m_Uselib;

        // Every Awake, on every instance, clears that instance's codes, whatever requests are
        // pending.
        m_NetErrCode=0;
        m_ReturnCode=0;
        m_ErrCode=0;

        //メモリ確保が2重に行われないようにする
        int max;
        // The flag is static, so the seven unmanaged buffers are allocated once for all instances
        // until OnApplicationQuit frees them.
        if(s_NexAwakeInitF==false)
        {
            WUNC_LOG (string.Format("WUNC:: *** Awake() AllocHGlobal"));
            // The flag is raised before allocating. GetPiaInitParam, just below, also runs only in
            // this first Awake; later Awakes keep whatever s_PiaInit holds, including values set
            // through SetSessionInitParam.
            s_NexAwakeInitF=true;

            //ネットワークワークメモリの初期化
            GetPiaInitParam(ref s_PiaInit);
            s_AsyncResult.count=0;
            // max is 20, the number of result slots the plugin may fill per poll.
            s_AsyncResult.max=WUNP_ASYNCRESULT_MAX;
            // Each array holds max pointer-sized slots, so the parameter arrays can hold native
            // pointers. For example, 8 bytes times 20 is 160 bytes for each buffer.
            max=IntPtr.Size*(Int32)s_AsyncResult.max;
            // Each of the seven buffers gets the same size, IntPtr.Size times 20 bytes, and holds
            // one column of the result table.
            s_AsyncResult.pNum=WUNA_UnmanagedManager.AllocHGlobal(max);
            s_AsyncResult.pNetErrCode=WUNA_UnmanagedManager.AllocHGlobal(max);
            s_AsyncResult.pReturnCode=WUNA_UnmanagedManager.AllocHGlobal(max);
            s_AsyncResult.pErrorCode=WUNA_UnmanagedManager.AllocHGlobal(max);
            s_AsyncResult.pAsyncId=WUNA_UnmanagedManager.AllocHGlobal(max);
            s_AsyncResult.pParam1=WUNA_UnmanagedManager.AllocHGlobal(max);
            s_AsyncResult.pParam2=WUNA_UnmanagedManager.AllocHGlobal(max);
        }

        // This runs on every Awake, not only the first. Each slot's num becomes -1, which matches
        // no NEXAPI case, and every other field becomes 0.
        int[] pNum=new int[s_AsyncResult.max];
        int[] pNetErrCode=new int[s_AsyncResult.max];
        int[] pReturnCode=new int[s_AsyncResult.max];
        int[] pErrorCode=new int[s_AsyncResult.max];
        int[] pAsyncId=new int[s_AsyncResult.max];
        int[] pParam1=new int[s_AsyncResult.max];
        int[] pParam2=new int[s_AsyncResult.max];

        for(int i=0;i<(int)s_AsyncResult.max;++i)
        {
            pNum[i]=-1;
            pNetErrCode[i]=0;
            pReturnCode[i]=0;
            pErrorCode[i]=0;
            pAsyncId[i]=0;
            pParam1[i]=0;
            pParam2[i]=0;
        }

        // Copying int arrays writes 20 four-byte values, which fill the first 80 bytes of each
        // buffer.
        Marshal.Copy(pNum,0,s_AsyncResult.pNum,(int)s_AsyncResult.max);
        Marshal.Copy(pNetErrCode,0,s_AsyncResult.pNetErrCode,(int)s_AsyncResult.max);
        Marshal.Copy(pReturnCode,0,s_AsyncResult.pReturnCode,(int)s_AsyncResult.max);
        Marshal.Copy(pErrorCode,0,s_AsyncResult.pErrorCode,(int)s_AsyncResult.max);
        Marshal.Copy(pAsyncId,0,s_AsyncResult.pAsyncId,(int)s_AsyncResult.max);
        Marshal.Copy(pParam1,0,s_AsyncResult.pParam1,(int)s_AsyncResult.max);
        Marshal.Copy(pParam2,0,s_AsyncResult.pParam2,(int)s_AsyncResult.max);


        // Together with the -1 markers, a zero count means the next poll starts from an empty
        // table.
        s_AsyncResult.count=0;

        //Nex初期化用ネットワークワークメモリの確保
        s_PiaTransport.count=0;

        // Cleared and rebuilt on every Awake as 32 lists of 16 unused entries with null buffers.
        // The outer list object stays the same, but the inner lists are replaced by new ones.
        s_SyncGetDataList.Clear();
        for(int i=0;i<SYSTEM_MAX_SESSION_NUM;++i)
        {
            List<WiiUNexPlugin.PIA_SYNC_DATA>br=new List<WiiUNexPlugin.PIA_SYNC_DATA>();
            for(int j=0;j<SYSTEM_MAX_DATAUNIT_ELEMENT_NUM;++j)
            {
                WiiUNexPlugin.PIA_SYNC_DATA buf=new WiiUNexPlugin.PIA_SYNC_DATA();
                buf.pBuffer=null;
                buf.isUsed=false;
                br.Add(buf);
            }
            s_SyncGetDataList.Add(br);
        }

        // Resets the uninit-all guard, so a new chain can start after this Awake.
        s_UninitAllAsyncArg.async_now=false;
    }

    ///● Awakeデフォルト処理
    ///Awake/OnEnable/Start/Update
    public virtual void OnApplicationQuit()
    {
        WUNC_LOG(string.Format("WUNC:: *** OnApplicationQuit"));
        // The flag is static, so only the first instance to quit frees the buffers; clearing the
        // flag stops later instances from freeing them again.
        if(s_NexAwakeInitF)
        {
            s_NexAwakeInitF=false;
            WUNC_LOG (string.Format("WUNC:: *** FreeHGlobal( s_AsyncResults'Member. )"));
            // The IntPtr fields still hold the freed addresses afterwards. Update must not poll
            // through them until an Awake has allocated again.
            WUNA_UnmanagedManager.FreeHGlobal (s_AsyncResult.pNum);
            WUNA_UnmanagedManager.FreeHGlobal (s_AsyncResult.pNetErrCode);
            WUNA_UnmanagedManager.FreeHGlobal (s_AsyncResult.pReturnCode);
            WUNA_UnmanagedManager.FreeHGlobal (s_AsyncResult.pErrorCode);
            WUNA_UnmanagedManager.FreeHGlobal (s_AsyncResult.pAsyncId);
            WUNA_UnmanagedManager.FreeHGlobal (s_AsyncResult.pParam1);
            WUNA_UnmanagedManager.FreeHGlobal (s_AsyncResult.pParam2);
        }
    }
    ///● Awakeデフォルト処理
    ///Awake/OnEnable/Start/Update
    public virtual void Start()
    {
    }

    /// <summary>
    /// NexPlugin のUpdateNexPiaPluginを呼び出してSyncデータを返しています。
    /// UnityEngine.Updateメソッド
    /// 順番:Awake OnEnable Start
    /// </summary>
    public virtual void Update()
    {
        //WUNA::Coreプラグインをサポートしている環境かどうか
        if (! SystemInfo.operatingSystem.Contains(s_OperationPlatform))
        {
            // On any OS whose name does not contain s_OperationPlatform, nothing is polled, and no
            // callback of a pending request ever fires.
            return;
        }

        //WUNCウェブセットコールバックが動いていないかどうか判定
        if(s_NexUpdateF)
        {
            // The flag is static and cleared only in LateUpdate. When several instances exist,
            // only the first Update of a frame polls and dispatches, and the others return here.
            return;
        }
        // Set before polling, so a callback that leads back into Update in the same frame returns
        // at once.
        s_NexUpdateF=true;

        uint netErrorCode=0;
        int returnCode=0;
        // One call fills the async result buffers and count, the transport list and the sync and
        // clone data lists. netErrorCode and returnCode here describe the poll itself and are only
        // logged.
        WiiUNexPlugin.UpdateNexPiaPlugin(ref s_AsyncResult,ref s_PiaTransport,ref netErrorCode,ref returnCode,ref s_SyncGetDataList,ref s_CloneElementValueList);
        if(netErrorCode!=0)
        {
            WUNC_LOG(string.Format("WUNC::UpdateNexPiaPlugin *** NetworkErrorCode:{0}",netErrorCode));
            WUNC_LOG(string.Format("WUNC::UpdateNexPiaPlugin *** ReturnCode      :0x{0:x}",returnCode));
        }

        //設定した量以上の非同期があったらすべて取得
        int count=(int)s_AsyncResult.count;
        // The capped count serves only the test below; CalcAsyncResult applies its own bound of
        // count and max.
        if(count>=(int)s_AsyncResult.max)
        {
            count=(int)s_AsyncResult.max;
        }
        if(count>0)
        {
            // Rebuilds s_AsyncResultList from the buffers, so results are handled in the slot
            // order the plugin wrote.
            CalcAsyncResult();

            foreach(WUNC_ASYNCRESULT res in s_AsyncResultList)
            {
                //最初は結果を失敗として起動する
                bool cbResult=false;

                // cbResult starts false for each result and becomes true only when the network
                // code is 0 and both the return code and the error code pass QSUCCEEDED. For
                // example, a return code of 0x10001 with an error code of 0 succeeds, and any
                // value with bit 31 set fails.
                switch(res.num)
                {
                case NEXAPI_PIAASYNC_START://Nex初期化
                    WUNC_LOG(string.Format("NexInitAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_NexInitAsyncArgList.Count:{0}",s_NexInitAsyncArgList.Count));
                    // The loop runs backwards, so removing index i does not shift entries it has
                    // yet to visit. Every pending entry whose id equals this result's id gets its
                    // own callback.
                    for(int i=s_NexInitAsyncArgList.Count-1;i>=0;i--)
                    {
                        if(s_NexInitAsyncArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            // Entries are stored only when they have a callback, so this test only
                            // guards entries added some other way.
                            if(s_NexInitAsyncArgList[i].callback!=null)
                            {
                                // The instance's fields were just set from this result, so the
                                // callback receives this result's codes and the entry's own tag
                                // and id.
                                s_NexInitAsyncArgList[i].callback(cbResult,
                                    s_NexInitAsyncArgList[i].async_num,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_NexInitAsyncArgList[i].async_id
                                    );
                            }

                            // The plugin is told the id after the callback. Any request the
                            // callback starts lands at the end of its list, and this loop, whose
                            // index only moves down, never visits it.
                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_NexInitAsyncArgList[i].async_id);
                            // The entry leaves the pending list, so a later result with the same
                            // id finds nothing to call.
                            s_NexInitAsyncArgList.Remove(s_NexInitAsyncArgList[i]);
                            WUNC_LOG(string.Format("s_NexInitAsyncArgList Remove Count:{0}",s_NexInitAsyncArgList.Count));
                        }
                    }
                    break;
                // The end callback receives neither a tag nor an id, so several pending ends
                // cannot be told apart by their callbacks.
                case NEXAPI_PIAASYNC_END://Nex終了
                    WUNC_LOG(string.Format("NexEndAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_NexEndAsyncArgList.Count:{0}",s_NexEndAsyncArgList.Count));
                    for(int i=s_NexEndAsyncArgList.Count-1;i>=0;i--)
                    {
                        if(s_NexEndAsyncArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_NexEndAsyncArgList[i].callback!=null)
                            {
                                s_NexEndAsyncArgList[i].callback(cbResult,
                                    m_NetErrCode,
                                    m_ReturnCode
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_NexEndAsyncArgList[i].async_id);
                            s_NexEndAsyncArgList.Remove(s_NexEndAsyncArgList[i]);
                            WUNC_LOG(string.Format("s_NexEndAsyncArgList Remove Count:{0}",s_NexEndAsyncArgList.Count));
                        }
                    }
                    // Runs after the loop, whether or not any pending entry matched the id.
                    if(m_PiaLib==false)
                    {
                        WiiUNexPlugin.EndNexThread();
                    }
                    break;
                case NEXAPI_PIAASYNC_NGS_LOGIN:
                    WUNC_LOG(string.Format("LoginAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_NGSLoginAsyncArgList.Count:{0}",s_NGSLoginAsyncArgList.Count));
                    for(int i=s_NGSLoginAsyncArgList.Count-1;i>=0;i--)
                    {
                        if(s_NGSLoginAsyncArgList[i].async_id==res.asyncId)
                        {
                            // Zeroed before each matching login is judged, so a failed login
                            // leaves s_Pid at 0.
                            s_Pid=0;
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
							m_ErrCode = (int)res.errCode;
							WUNC_LOG (string.Format ("m_ErrCode:0x{0:x}", m_ErrCode));
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
								||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                                // pParam1 is read only on success and only when it is not zero;
                                // the memory it points to belongs to the plugin.
                                if(res.pParam1.ToInt64()!=0)
                                {
                                    // Reads 4 bytes and reinterprets them as unsigned, so a stored
                                    // -1 would come out as 4294967295.
                                    s_Pid=(uint)Marshal.ReadInt32(res.pParam1);
                                }
                            }

                            if(s_NGSLoginAsyncArgList[i].callback!=null)
                            {
                                s_NGSLoginAsyncArgList[i].callback(cbResult,
                                    s_NGSLoginAsyncArgList[i].async_num,
                                    s_Pid,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_NGSLoginAsyncArgList[i].async_id
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_NGSLoginAsyncArgList[i].async_id);
                            s_NGSLoginAsyncArgList.Remove(s_NGSLoginAsyncArgList[i]);
                            WUNC_LOG(string.Format("s_NGSLoginAsyncArgList Remove Count:{0}",s_NGSLoginAsyncArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_GET_UID://NEX UIDの取得
                    WUNC_LOG(string.Format("GetUniqueIDAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_GetUIDArgList.Count:{0}",s_GetUIDArgList.Count));
                    for(int i=s_GetUIDArgList.Count-1;i>=0;i--)
                    {
                        if(s_GetUIDArgList[i].async_id==res.asyncId)
                        {
                            // Zeroed first, so a failed request leaves s_Uid at 0 for GetUid.
                            s_Uid=0;
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
							m_ErrCode = (int)res.errCode;
							// On failure, cbResult keeps its starting false, because this branch
							// only logs.
							if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
								||(!QSUCCEEDED(m_ErrCode)))
                            {
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                                if(res.pParam1.ToInt64()!=0)
                                {
                                    // Reads a full 8 bytes, matching the ulong the callback
                                    // receives.
                                    s_Uid=(ulong)Marshal.ReadInt64(res.pParam1);
                                }
                            }

                            if(s_GetUIDArgList[i].callback!=null)
                            {
                                s_GetUIDArgList[i].callback(cbResult,
                                    s_GetUIDArgList[i].async_num,
                                    s_Uid,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_GetUIDArgList[i].async_id
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_GetUIDArgList[i].async_id);
                            s_GetUIDArgList.Remove(s_GetUIDArgList[i]);
                            WUNC_LOG(string.Format("s_GetUIDArgList Remove Count:{0}",s_GetUIDArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_NGS_LOGOUT:
                    WUNC_LOG(string.Format("LogoutAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_NGSLogoutAsyncArgList.Count:{0}",s_NGSLogoutAsyncArgList.Count));
                    for(int i=s_NGSLogoutAsyncArgList.Count-1;i>=0;i--)
                    {
                        if(s_NGSLogoutAsyncArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_NGSLogoutAsyncArgList[i].callback!=null)
                            {
                                s_NGSLogoutAsyncArgList[i].callback(cbResult,
                                    s_NGSLogoutAsyncArgList[i].async_num,
                                    m_NetErrCode,
                                    m_ReturnCode);
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_NGSLogoutAsyncArgList[i].async_id);
                            s_NGSLogoutAsyncArgList.Remove(s_NGSLogoutAsyncArgList[i]);
                            WUNC_LOG(string.Format("s_NGSLogoutAsyncArgList Remove Count:{0}",s_NGSLogoutAsyncArgList.Count));
                        }
                    }
                    break;
                // The PIA common init result follows the same id match; the plugin thread it needs
                // was started in InitPiaCommonAsync.
                case NEXAPI_PIAASYNC_PIACOMMON_START://PIA初期化
                    WUNC_LOG(string.Format("InitPiaCommonAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaCommonInitArgList.Count:{0}",s_PiaCommonInitArgList.Count));
                    for(int i=s_PiaCommonInitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaCommonInitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaCommonInitArgList[i].callback!=null)
                            {
                                s_PiaCommonInitArgList[i].callback(cbResult,
                                    s_PiaCommonInitArgList[i].async_num,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_PiaCommonInitArgList[i].async_id);
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaCommonInitArgList[i].async_id);
                            s_PiaCommonInitArgList.Remove(s_PiaCommonInitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaCommonInitArgList Remove Count:{0}",s_PiaCommonInitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_PIACOMMON_END://PIA終了
                    WUNC_LOG(string.Format("UninitPiaCommonAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaCommonUninitArgList.Count:{0}",s_PiaCommonUninitArgList.Count));
                    for(int i=s_PiaCommonUninitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaCommonUninitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaCommonUninitArgList[i].callback!=null)
                            {
                                s_PiaCommonUninitArgList[i].callback(cbResult,
                                    m_NetErrCode,
                                    m_ReturnCode);
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaCommonUninitArgList[i].async_id);
                            s_PiaCommonUninitArgList.Remove(s_PiaCommonUninitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaCommonUninitArgList Remove Count:{0}",s_PiaCommonUninitArgList.Count));
                        }
                    }
                    // Ends the plugin thread after the PIA common stop, whatever the callbacks
                    // reported and even when no pending entry matched.
                    WiiUNexPlugin.EndNexThread();
                    break;
                case NEXAPI_PIAASYNC_INET_INIT://インターネット初期化
                    WUNC_LOG(string.Format("InitPiaInetAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaInetInitArgList.Count:{0}",s_PiaInetInitArgList.Count));
                    for(int i=s_PiaInetInitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaInetInitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaInetInitArgList[i].callback!=null)
                            {
                                s_PiaInetInitArgList[i].callback(cbResult,
                                    s_PiaInetInitArgList[i].async_num,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_PiaInetInitArgList[i].async_id
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaInetInitArgList[i].async_id);
                            s_PiaInetInitArgList.Remove(s_PiaInetInitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaInetInitArgList Remove Count:{0}",s_PiaInetInitArgList.Count));
                        }
                    }

                    break;
                case NEXAPI_PIAASYNC_INET_END://インターネット終了
                    WUNC_LOG(string.Format("UninitPiaInetAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaInetUninitArgList.Count:{0}",s_PiaInetUninitArgList.Count));
                    for(int i=s_PiaInetUninitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaInetUninitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaInetUninitArgList[i].callback!=null)
                            {
                                s_PiaInetUninitArgList[i].callback(cbResult,
                                    m_NetErrCode,
                                    m_ReturnCode
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaInetUninitArgList[i].async_id);
                            s_PiaInetUninitArgList.Remove(s_PiaInetUninitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaInetUninitArgList Remove Count:{0}",s_PiaInetUninitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_TRANSPORT_START://パケット転送初期化
                    WUNC_LOG(string.Format("InitPiaTransportAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaTransportInitArgList.Count:{0}",s_PiaTransportInitArgList.Count));
                    for(int i=s_PiaTransportInitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaTransportInitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaTransportInitArgList[i].callback!=null)
                            {
                                s_PiaTransportInitArgList[i].callback(cbResult,
                                    s_PiaTransportInitArgList[i].async_num,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_PiaTransportInitArgList[i].async_id
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaTransportInitArgList[i].async_id);
                            s_PiaTransportInitArgList.Remove(s_PiaTransportInitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaTransportInitArgList Remove Count:{0}",s_PiaTransportInitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_TRANSPORT_END://パケット転送終了
                    WUNC_LOG(string.Format("UninitPiaTransportAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaTransportUninitArgList.Count:{0}",s_PiaTransportUninitArgList.Count));
                    for(int i=s_PiaTransportUninitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaTransportUninitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaTransportUninitArgList[i].callback!=null)
                            {
                                s_PiaTransportUninitArgList[i].callback(cbResult,
                                    m_NetErrCode,
                                    m_ReturnCode
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaTransportUninitArgList[i].async_id);
                            s_PiaTransportUninitArgList.Remove(s_PiaTransportUninitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaTransportUninitArgList Remove Count:{0}",s_PiaTransportUninitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_SYNC_START://データ同期初期化
                    WUNC_LOG(string.Format("InitPiaSyncAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaSyncInitArgList.Count:{0}",s_PiaSyncInitArgList.Count));
                    for(int i=s_PiaSyncInitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaSyncInitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaSyncInitArgList[i].callback!=null)
                            {
                                s_PiaSyncInitArgList[i].callback(cbResult,
                                    s_PiaSyncInitArgList[i].async_num,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_PiaSyncInitArgList[i].async_id
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaSyncInitArgList[i].async_id);
                            s_PiaSyncInitArgList.Remove(s_PiaSyncInitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaSyncInitArgList Remove Count:{0}",s_PiaSyncInitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_SYNC_END://データ同期終了
                    WUNC_LOG(string.Format("UninitPiaSyncAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaSyncUninitArgList.Count:{0}",s_PiaSyncUninitArgList.Count));
                    for(int i=s_PiaSyncUninitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaSyncUninitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaSyncUninitArgList[i].callback!=null)
                            {
                                s_PiaSyncUninitArgList[i].callback(cbResult,
                                    m_NetErrCode,
                                    m_ReturnCode
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaSyncUninitArgList[i].async_id);
                            s_PiaSyncUninitArgList.Remove(s_PiaSyncUninitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaSyncUninitArgList Remove Count:{0}",s_PiaSyncUninitArgList.Count));

                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_CLONE_START://データ共有初期化
                    WUNC_LOG(string.Format("InitPiaCloneAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaCloneInitArgList.Count:{0}",s_PiaCloneInitArgList.Count));
                    for(int i=s_PiaCloneInitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaCloneInitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaCloneInitArgList[i].callback!=null)
                            {
                                s_PiaCloneInitArgList[i].callback(cbResult,
                                s_PiaCloneInitArgList[i].async_num,
                                m_NetErrCode,
                                m_ReturnCode,
                                s_PiaCloneInitArgList[i].async_id
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaCloneInitArgList[i].async_id);
                            s_PiaCloneInitArgList.Remove(s_PiaCloneInitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaCloneInitArgList Remove Count:{0}",s_PiaCloneInitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_CLONE_END://データ共有終了
                    WUNC_LOG(string.Format("UninitPiaCloneAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaCloneUninitArgList.Count:{0}",s_PiaCloneUninitArgList.Count));
                    for(int i=s_PiaCloneUninitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaCloneUninitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaCloneUninitArgList[i].callback!=null)
                            {
                                s_PiaCloneUninitArgList[i].callback(cbResult,
                                    m_NetErrCode,
                                    m_ReturnCode
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaCloneUninitArgList[i].async_id);
                            s_PiaCloneUninitArgList.Remove(s_PiaCloneUninitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaCloneUninitArgList Remove Count:{0}",s_PiaCloneUninitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_SESSION_START://セッション初期化
                    WUNC_LOG(string.Format("InitPiaSessionAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaSessionInitArgList.Count:{0}",s_PiaSessionInitArgList.Count));
                    for(int i=s_PiaSessionInitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaSessionInitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
							m_ErrCode = (int)res.errCode;
							if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
								||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaSessionInitArgList[i].callback!=null)
                            {
                                s_PiaSessionInitArgList[i].callback(cbResult,
                                    s_PiaSessionInitArgList[i].async_num,
                                    m_NetErrCode,
                                    m_ReturnCode,
                                    s_PiaSessionInitArgList[i].async_id
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaSessionInitArgList[i].async_id);
                            s_PiaSessionInitArgList.Remove(s_PiaSessionInitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaSessionInitArgList Remove Count:{0}",s_PiaSessionInitArgList.Count));
                        }
                    }
                    break;
                case NEXAPI_PIAASYNC_SESSION_END://セッション終了
                    WUNC_LOG(string.Format("UninitPiaSessionAsync End res.asyncId:{0}",res.asyncId));
                    WUNC_LOG(string.Format("s_PiaSessionUninitArgList.Count:{0}",s_PiaSessionUninitArgList.Count));
                    for(int i=s_PiaSessionUninitArgList.Count-1;i>=0;i--)
                    {
                        if(s_PiaSessionUninitArgList[i].async_id==res.asyncId)
                        {
                            //success
                            m_NetErrCode=res.netErrCode;
                            m_ReturnCode=res.returnCode;
                            m_ErrCode=(int)res.errCode;
                            if((m_NetErrCode!=0)
                                ||(!QSUCCEEDED(m_ReturnCode))
                                ||(!QSUCCEEDED(m_ErrCode)))
                            {
                                cbResult=false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else
                            {
                                cbResult=true;
                            }

                            if(s_PiaSessionUninitArgList[i].callback!=null)
                            {
                                s_PiaSessionUninitArgList[i].callback(cbResult,
                                    m_NetErrCode,
                                    m_ReturnCode
                                    );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId(s_PiaSessionUninitArgList[i].async_id);
                            s_PiaSessionUninitArgList.Remove(s_PiaSessionUninitArgList[i]);
                            WUNC_LOG(string.Format("s_PiaSessionUninitArgList Remove Count:{0}",s_PiaSessionUninitArgList.Count));
                        }
                    }
                    break;
                // Unknown codes, including the -1 marker that Awake writes, land here; the result
                // is dropped and no id is handed back to the plugin.
                default:
                    break;
                }
            }
        }
    }

	///● Awakeデフォルト処理
	///Awake/OnEnable/Start/Update
	public virtual void LateUpdate()
    {
        // Runs only in a frame where Update polled. Clearing the flag ends the per-frame lock, so
        // the next frame's Update can poll again.
        if(s_NexUpdateF)
        {
            s_NexUpdateF=false;

            // Resetting count and the list before the next poll keeps this frame's results from
            // being dispatched a second time.
            s_AsyncResult.count=0;
            s_AsyncResultList.Clear();
        }
    }

    /// <summary>
    /// Copies all 20 slots of each buffer into managed arrays, then keeps only the first count of
    /// them as WUNC_ASYNCRESULT values. The 32-bit codes are cast to uint, so a network code
    /// written as -1 reads as 4294967295.
    /// </summary>
    private static void CalcAsyncResult()
    {
        int[] pNum=new int[s_AsyncResult.max];
        // Copies with int[] assume the plugin writes 32-bit values; the pointer-sized slots that
        // Awake allocates have room for them.
        Marshal.Copy(s_AsyncResult.pNum,pNum,0,(int)s_AsyncResult.max);
        int[] pNetErrCode=new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pNetErrCode,pNetErrCode,0,(int)s_AsyncResult.max);
        int[] pReturnCode=new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pReturnCode,pReturnCode,0,(int)s_AsyncResult.max);
        int[] pErrorCode=new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pErrorCode,pErrorCode,0,(int)s_AsyncResult.max);
        int[] pAsyncId=new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pAsyncId,pAsyncId,0,(int)s_AsyncResult.max);
        IntPtr[] pParam1=new IntPtr[s_AsyncResult.max];
        // The parameter slots are read as native pointers.
        Marshal.Copy(s_AsyncResult.pParam1,pParam1,0,(int)s_AsyncResult.max);
        IntPtr[] pParam2=new IntPtr[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pParam2,pParam2,0,(int)s_AsyncResult.max);
        // A staging array only; each element is copied into the list as a struct value.
        WUNC_ASYNCRESULT []tempResult=new WUNC_ASYNCRESULT[s_AsyncResult.max];
        s_AsyncResultList.Clear();
        // Bounded by both count and max: a count of 3 keeps slots 0 to 2, and a count of 25 keeps
        // all 20.
        for(int i=0;i<s_AsyncResult.count&&i<s_AsyncResult.max;++i)
        {
            tempResult[i].num=pNum[i];
            tempResult[i].netErrCode=(uint)pNetErrCode[i];
            tempResult[i].returnCode=pReturnCode[i];
            tempResult[i].errCode=(uint)pErrorCode[i];
            tempResult[i].asyncId=(uint)pAsyncId[i];
            tempResult[i].pParam1=pParam1[i];
            tempResult[i].pParam2=pParam2[i];
            s_AsyncResultList.Add(tempResult[i]);
        }
    }

    /// <summary>
    /// The caller's arg is passed by ref, so it receives the async_id from the plugin. On success,
    /// a copy of the arg waits in s_NexInitAsyncArgList for Update. On failure, the callback runs
    /// before this method returns, with false and the zeroed codes.
    /// </summary>
    public void NexInitAsync(ref NEXINIT_ARG arg)
    {
        bool res=false;
        // StartNexThread runs first, before the callback check, using the byte sizes from Awake or
        // from an earlier call to the overload.
        WiiUNexPlugin.StartNexThread(m_uMemSize,m_uReserveMemSize);

        // Without a callback, nothing is stored, so the request would have no way to report back.
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexInitAsync: Error! no callback"));
            return ;
        }

        m_NetErrCode=0;
        m_ReturnCode=0;

        // Passes the sizes and mask already on this instance, so the overload writes back the same
        // values.
        res=NexInitAsync(m_uMemSize,m_uReserveMemSize,(int)m_Uselib,ref arg.async_id);
        if(res)
        {
            // The stored copy carries the async_id just written, which is the key Update matches
            // on.
            s_NexInitAsyncArgList.Add(arg);
        }
        else
        {
            // The failure callback reports the codes zeroed above, since no result has been read
            // yet.
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id
            );
        }

        return ;
    }

    /// <summary>
    /// Stores the sizes and mask on this instance, logs which library bits are set and starts
    /// InitializeNexAsync. It starts no thread and stores no pending entry, so Update only reports
    /// a result from it if an entry with the same id was added elsewhere.
    /// </summary>
    public bool NexInitAsync(uint memSize,uint resmemSize,int useLib,ref uint asyncId)
    {
        m_uMemSize=memSize;
        m_uReserveMemSize=resmemSize;

        m_Uselib=(NEX_USE_LIB)useLib;
        // The & tests one bit at a time. With a mask of 6, SO (1) gives 0 and is skipped, while
        // SSL (2) and HTTP (4) are logged.
        if((m_Uselib&NEX_USE_LIB.SO)>0)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexInitAsync: Use  SO Lib"));
        }

        if((m_Uselib&NEX_USE_LIB.SSL)>0)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexInitAsync: Use  SSL Lib"));
        }

        if((m_Uselib&NEX_USE_LIB.HTTP)>0)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexInitAsync: Use  HTTP Lib"));
        }
        // The plugin writes the new id into asyncId and returns whether the request started.
        return WiiUNexPlugin.InitializeNexAsync((uint)useLib,ref asyncId);
    }

    /// <summary>
    /// ret is false both when the start fails and when the completion reports an error; async_num
    /// and async_id come back unchanged from the argument.
    /// </summary>
    public delegate void NexInitCB(
        bool ret,
        int async_num,
        uint neterrcode,
        int returncode,
        uint async_id
    );
    /// <summary>
    /// async_num is a caller tag returned unchanged in the callback. async_id is written by the
    /// plugin when the request starts.
    /// </summary>
    public struct NEXINIT_ARG
    {
        public int async_num;
        public uint async_id;
        public NexInitCB callback;
    }

    /// <summary>
    /// arg arrives by value, so the id the plugin writes lands only in the stored copy, and the
    /// caller never sees it.
    /// </summary>
    public void NexEndAsync(NEXEND_ARG arg)
    {
        bool res=false;

        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexEnd: Error! no callback"));
            return ;
        }

        m_NetErrCode=0;
        m_ReturnCode=0;

        if((m_Uselib&NEX_USE_LIB.SO)>0)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexEnd: Use  SO Lib"));
        }

        if((m_Uselib&NEX_USE_LIB.SSL)>0)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexEnd: Use  SSL Lib"));
        }

        if((m_Uselib&NEX_USE_LIB.HTTP)>0)
        {
            WUNC_LOG(string.Format("WUNC_Core::NexEnd: Use  HTTP Lib"));
        }

        // Ends with this instance's current mask, which NexInitAsync or Awake set.
        res=NexEndAsync((int)m_Uselib,ref arg.async_id);
        if(res)
        {
            s_NexEndAsyncArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                m_NetErrCode,
                m_ReturnCode
            );
        }

        return ;
    }
    /// <summary>
    /// Passes the mask as unsigned to FinalizeNexAsync, which writes the id into asyncId.
    /// </summary>
    public bool NexEndAsync(int useLib,ref uint asyncId)
    {
        return WiiUNexPlugin.FinalizeNexAsync((uint)useLib,ref asyncId);
    }
    /// <summary>
    /// The end callback has no tag or id; it receives just the result and the two codes.
    /// </summary>
    public delegate void NexEndCB(
        bool ret,
        uint neterrcode,
        int returncode
    );
    /// <summary>
    /// Holds only the id and the callback; any tag lives in the caller's own state.
    /// </summary>
    public struct NEXEND_ARG
    {
        public uint async_id;
        public NexEndCB callback;
    }

    /// <summary>
    /// Fails at once, calling back with false and pid 0, when IsInitializedNex reports that NEX is
    /// not ready. Otherwise it starts NGSLoginAsync with the NGS info built in Awake. arg is a
    /// copy, so the caller does not receive the id.
    /// </summary>
    public void LoginAsync(LOGIN_ARG arg)
    {
        bool res=false;
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::LoginAsync: Error! no callback"));
            return ;
        }

        // Zeroed before any check, so GetPid reads 0 from the moment a login is requested until
        // one succeeds.
        s_Pid=0;
        m_NetErrCode=0;
        m_ReturnCode=0;

        // The same failure path as a rejected start, but without touching the guideline count.
        if(!WiiUNexPlugin.IsInitializedNex())
        {
            if(!res)
            {
                arg.callback(res,
                    arg.async_num,
                    s_Pid,
                    m_NetErrCode,
                    m_ReturnCode,
                    arg.async_id
                );
            }
            return ;
        }

        // m_NgsInfo is sent by value with the server id, key and timeout as Awake set them.
        res=WiiUNexPlugin.NGSLoginAsync(m_NgsInfo,ref arg.async_id);
        if(res)
        {
            // Each started login is counted under TEST_CONNECTIVITY; the true or false answer does
            // not stop the request.
            GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
            s_NGSLoginAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("s_NGSLoginAsyncArgList Add Count:{0}",s_NGSLoginAsyncArgList.Count));
        }
        else
        {
            if (m_NetErrCode != 0)
            {
                GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
            }
            arg.callback(res,
                arg.async_num,
                s_Pid,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id
            );
        }
        return ;
    }

    /// <summary>
    /// Works like the public overload, but the caller's struct receives async_id, and the bool
    /// tells whether an entry is now pending.
    /// </summary>
    protected bool LoginAsync(ref LOGIN_ARG arg)
    {
        bool res=false;
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC::LoginAsync(ref): Error! no callback"));
            return res;
        }

        s_Pid=0;
        m_NetErrCode=0;
        m_ReturnCode=0;

        // Unlike the public overload, this path returns false without calling back when NEX is not
        // initialized.
        if(!WiiUNexPlugin.IsInitializedNex())
        {
            return res;
        }

        res=WiiUNexPlugin.NGSLoginAsync(m_NgsInfo,ref arg.async_id);
        if(res)
        {
            GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
            s_NGSLoginAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("s_NGSLoginAsyncArgList Add Count:{0}",s_NGSLoginAsyncArgList.Count));
        }
        else
        {
            if (m_NetErrCode != 0)
            {
                GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
            }
            arg.callback(res,
                arg.async_num,
                s_Pid,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id
            );
        }
        return res;
    }
    /// <summary>
    /// 非同期でログインを行う
    /// </summary>
    public delegate void NGSLoginCB(
        bool ret,
        int async_num,
        uint pid,
        uint neterrcode,
        int returncode,
        uint async_id
    );
    /// <summary>
    /// The same fields as the other init arguments; the pid comes through the callback, not through
    /// this struct.
    /// </summary>
    public struct LOGIN_ARG
    {
        public int async_num;
        public uint async_id;
        public NGSLoginCB callback;
    }

    /// <summary>
    /// Checks no init state before asking the plugin. UninitNexAssetAll uses this overload for the
    /// first step of its chain, so a start failure there continues the chain at once.
    /// </summary>
    public void LogoutAsync(LOGOUT_ARG arg)
    {
        bool res=false;
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC::LogoutAsync: Error! no callback"));
            return ;
        }

        m_NetErrCode=0;
        m_ReturnCode=0;

        // The plugin writes the id into the local copy, which is what gets stored.
        res=WiiUNexPlugin.NGSLogoutAsync(ref arg.async_id);
        if(res)
        {
            s_NGSLogoutAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("s_NGSLogoutAsyncArgList Add Count:{0}",s_NGSLogoutAsyncArgList.Count));
        }
        else
        {
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode);
        }
        return ;
    }

    /// <summary>
    /// A ref version for derived classes: the caller's struct gets the id, and the bool reports
    /// whether it is pending.
    /// </summary>
    protected bool LogoutAsync(ref LOGOUT_ARG arg)
    {
        bool res=false;
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC::LogoutAsync(ref): Error! no callback"));
            return res;
        }

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.NGSLogoutAsync(ref arg.async_id);
        if(res)
        {
            s_NGSLogoutAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("s_NGSLogoutAsyncArgList ref Add Count:{0}",s_NGSLogoutAsyncArgList.Count));
        }
        else
        {
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode);
        }
        return res;
    }
    /// <summary>
    /// 非同期でログアウトを行う
    /// </summary>
    public delegate void NGSLogoutCB(
        bool ret,
        int async_num,
        uint neterrcode,
        int returncode
    );
    /// <summary>
    /// async_num is echoed in the logout callback, while async_id stays internal and is never
    /// passed back.
    /// </summary>
    public struct LOGOUT_ARG
    {
        public int async_num;
        public uint async_id;
        public NGSLogoutCB callback;
    }
    /// <summary>
    /// Starts the unique id request and counts it under ACQUIRE_NEX_UNIQUEID. If the start fails,
    /// it zeroes s_Uid and calls back at once with uid 0.
    /// </summary>
    public void GetUniqueIDAsync(GETUID_ARG arg)
    {
        bool res=false;
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC::GetUniqueIDAsync: Error! no callback"));
            return ;
        }

        m_NetErrCode=0;
        m_ReturnCode=0;

        // No init check is made here; the plugin's own answer decides whether the request is
        // pending.
        res=WiiUNexPlugin.GetNexUniqueIDAsync(ref arg.async_id);
        if(res)
        {
            GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
            s_GetUIDArgList.Add(arg);
            WUNC_LOG(string.Format("s_GetUIDArgList Add Count:{0}",s_GetUIDArgList.Count));
        }
        else
        {
            // Zeroed only on a failed start; a pending request keeps the previous uid until Update
            // handles its result.
            s_Uid=0;
            if (m_NetErrCode != 0)
            {
                GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
            }

            WUNC_LOG(string.Format("WUNC::NGS GetUniqueIDAsync res:{0}",res));

            arg.callback(res,
                arg.async_num,
                s_Uid,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id
                );
        }
        return ;
    }

    /// <summary>
    /// A ref version: the caller gets async_id, and the bool reports whether an entry is pending.
    /// </summary>
    protected bool GetUniqueIDAsync(ref GETUID_ARG arg)
    {
        bool res=false;
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC::GetUniqueIDAsync(ref): Error! no callback"));
            return res;
        }

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.GetNexUniqueIDAsync(ref arg.async_id);
        if(res)
        {
            GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
            s_GetUIDArgList.Add(arg);
            WUNC_LOG(string.Format("s_GetUIDArgList Add Count:{0}",s_GetUIDArgList.Count));
        }
        else
        {
            s_Uid=0;
            if (m_NetErrCode != 0)
            {
                GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
            }
            arg.callback(res,
                arg.async_num,
                s_Uid,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id
                );
        }
        return res;
    }
    /// <summary>
    /// 非同期でNEX用のUIDを取得する
    /// </summary>
    public delegate void GetUIDCB(
        bool ret,
        int async_num,
        ulong uid,
        uint neterrcode,
        int returncode,
        uint async_id
    );
    /// <summary>
    /// async_id is the match key, and async_num is echoed back together with the uid.
    /// </summary>
    public struct GETUID_ARG
    {
        public int async_num;
        public uint async_id;
        public GetUIDCB callback;
    }

    /// <summary>
    /// Checks the callback before starting the thread, then starts InitializePiaCommon. It returns
    /// true only when the request is pending; false means the callback has already run or there was
    /// none.
    /// </summary>
    public bool InitPiaCommonAsync(ref PIACOMMON_INIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::InitPiaCommonAsync: Error! no callback"));
            return false;
        }

        // Uses the byte sizes stored on this instance, the same ones NexInitAsync passes.
        WiiUNexPlugin.StartNexThread(m_uMemSize,m_uReserveMemSize);

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.InitializePiaCommon(ref arg.async_id);
        if(res)
        {
            s_PiaCommonInitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id);
        }

        return res;
    }
    /// <summary>
    /// The stop result goes to Update, which also ends the plugin thread when it arrives.
    /// </summary>
    public bool UninitPiaCommonAsync(ref PIACOMMON_UNINIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::UninitPiaCommonAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.FinalizePiaCommon(ref arg.async_id);
        if(res)
        {
            s_PiaCommonUninitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                m_NetErrCode,
                m_ReturnCode);
        }

        return res;
    }
    /// <summary>
    /// Like the NEX init callback: false covers both a failed start and an error result, and the
    /// tag and id come back unchanged.
    /// </summary>
    public delegate void PiaCommonInitCB(bool ret, int async_num, uint neterrcode,int returncode,uint async_id);
    public struct PIACOMMON_INIT_ARG
    {
        public int async_num;
        public uint async_id;
        public PiaCommonInitCB callback;
    }
    /// <summary>
    /// Uninit callbacks receive only the result and two codes, so concurrent stops of the same kind
    /// cannot be told apart by tag.
    /// </summary>
    public delegate void PiaCommonUninitCB(bool ret,uint neterrcode, int returncode);
    public struct PIACOMMON_UNINIT_ARG
    {
        public uint async_id;
        public PiaCommonUninitCB callback;
    }

    /// <summary>
    /// Starts the inet init with no settings beyond the id slot and follows the same
    /// pending-or-immediate-callback rule.
    /// </summary>
    public bool InitPiaInetAsync(ref PIAINET_INIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::InitPiaInetAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        // The id written here is the key Update matches on in the inet init case.
        res=WiiUNexPlugin.Inet_InitializeAsync(ref arg.async_id);
        if(res)
        {
            s_PiaInetInitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                arg.async_num, 
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id);
        }

        return res;
    }

    /// <summary>
    /// Same pattern: true means pending, false means the callback has run or was missing.
    /// </summary>
    public bool UninitPiaInetAsync(ref PIAINET_UNINIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::UninitPiaInetAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.Inet_FinalizeAsync(ref arg.async_id);
        if(res)
        {
            s_PiaInetUninitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                m_NetErrCode,
                m_ReturnCode);
        }
        return res;
    }

    public delegate void PiaInetInitCB(bool ret,int async_num,uint neterrcode,int returncode,uint async_id);
    public struct PIAINET_INIT_ARG
    {
        public int async_num;
        public uint async_id;
        public PiaInetInitCB callback;
    }
    public delegate void PiaInetUninitCB(bool ret, uint neterrcode, int returncode);
    public struct PIAINET_UNINIT_ARG
    {
        public uint async_id;
        public PiaInetUninitCB callback;
    }

    /// <summary>
    /// Builds the transport and protocol settings from s_PiaInit, not from the arg. With the
    /// default lists {32} and {32}, the plugin gets one reliable protocol with 32 receive and 32
    /// send buffers and one unreliable protocol with 32 receive buffers.
    /// </summary>
    public bool InitPiaTransportAsync(ref PIATRANSPORT_INIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::InitPiaTransportAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        // analysisInterval comes from this instance; the buffer counts, station count and factory
        // come from s_PiaInit.
        WiiUNexPlugin.WUPP_TRANSPORT_SETTING transportSetting=new WiiUNexPlugin.WUPP_TRANSPORT_SETTING();
		transportSetting.analysisInterval=m_AnalysisInterval;
        transportSetting.maxReceiveThreadBufferNum=(uint)s_PiaInit.maxRecvBuf;
        transportSetting.maxSendThreadBufferNum=(uint)s_PiaInit.maxSendBuf;
        transportSetting.maxStationNum=(uint)s_PiaInit.maxStationNum;
        transportSetting.networkFactory=(int)s_PiaInit.networkFactory;

        WiiUNexPlugin.WUPP_TRANSPORT_PROTOCOL protocol=new WiiUNexPlugin.WUPP_TRANSPORT_PROTOCOL();
        protocol.reliableBroadcastNum=s_PiaInit.reliableBroadcastNum;
        // The protocol count follows the list length, so an empty list gives a count of 0 and
        // zero-length arrays.
        protocol.reliableProtocolNum=s_PiaInit.reliableProtocolList.Count;

        WUNC_LOG(string.Format("WUNC_Core::InitPiaTransportAsync: s_PiaInit.reliableProtocolList.Count:{0}",s_PiaInit.reliableProtocolList.Count));
        protocol.pReliableRecvBufNum=new uint[protocol.reliableProtocolNum];
        for(int i=0;i<protocol.reliableProtocolNum;++i)
        {
            protocol.pReliableRecvBufNum[i]=(uint)s_PiaInit.reliableProtocolList[i];
        }

        // Send counts reuse the reliable list, so each reliable protocol gets the same number for
        // sending and receiving.
        protocol.pReliableSendBufNum=new uint[protocol.reliableProtocolNum];
        for(int i=0;i<protocol.reliableProtocolNum;++i)
        {
            protocol.pReliableSendBufNum[i]=(uint)s_PiaInit.reliableProtocolList[i];
        }

        protocol.unreliableProtocolNum=s_PiaInit.unreliableProtocolList.Count;

        WUNC_LOG(string.Format("WUNC_Core::InitPiaTransportAsync: s_PiaInit.unreliableProtocolList.Count:{0}",s_PiaInit.unreliableProtocolList.Count));
        // Unreliable protocols get receive counts only; the struct has no unreliable send array
        // here.
        protocol.pUnreliableRecvBufNum=new uint[protocol.unreliableProtocolNum];
        for(int i=0;i<protocol.unreliableProtocolNum;++i)
        {
            protocol.pUnreliableRecvBufNum[i]=(uint)s_PiaInit.unreliableProtocolList[i];
        }

        // protocol is passed by ref, together with the id slot.
        res=WiiUNexPlugin.Transport_Initialize(transportSetting,ref protocol,ref arg.async_id);
        if(res)
        {
            s_PiaTransportInitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id);
        }

        return res;
    }

    public bool UninitPiaTransportAsync(ref PIATRANSPORT_UNINIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::UninitPiaTransportAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.Transport_Finalize(ref arg.async_id);
        if(res)
        {
            s_PiaTransportUninitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                m_NetErrCode,
                m_ReturnCode);
        }
        return res;
    }

    public delegate void PiaTransportInitCB(bool ret,int async_num, uint neterrcode,int returncode,uint async_id);
    public struct PIATRANSPORT_INIT_ARG
    {
        public int async_num;
        public uint async_id;
        public PiaTransportInitCB callback;
    }
    public delegate void PiaTransportUninitCB(bool ret,uint neterrcode,int returncode);
    public struct PIATRANSPORT_UNINIT_ARG
    {
        public uint async_id;
        public PiaTransportUninitCB callback;
    }

    /// <summary>
    /// Builds the session setting from the factory, topology and browse count in s_PiaInit, then
    /// follows the usual pending-or-immediate-callback rule.
    /// </summary>
    public bool InitPiaSessionAsync(ref PIASESSION_INIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::InitPiaSessionAsync: Error! no callback"));
            return false;
        }

        bool res=false;
        m_NetErrCode=0;
        m_ReturnCode=0;

        // The enum values are cast to int for the plugin, so NEX becomes 1.
        WiiUNexPlugin.WUPP_SESSION_SETTING seesionSetting=new WiiUNexPlugin.WUPP_SESSION_SETTING();
		seesionSetting.networkFactory=(int)s_PiaInit.networkFactory;
		seesionSetting.networkTopology=(int)s_PiaInit.topology;
		seesionSetting.browsedSessionInfoListNum=s_PiaInit.browsedSessionInfoListNum;

        res=WiiUNexPlugin.Session_Initialize(seesionSetting,ref arg.async_id);
        if(res)
        {
            s_PiaSessionInitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id);
        }

        return res;
    }

    /// <summary>
    /// The session stop result arrives through Update's SESSION_END case with no tag.
    /// </summary>
    public bool UninitPiaSessionAsync(ref PIASESSION_UNINIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::UninitPiaSessionAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.Session_Finalize(ref arg.async_id);
        if(res)
        {
            s_PiaSessionUninitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                m_NetErrCode,
                m_ReturnCode
            );
        }

        return res;
    }

    public delegate void PiaSessionInitCB(bool ret,int async_num, uint neterrcode,int returncode,uint async_id);
    public struct PIASESSION_INIT_ARG
    {
        public int async_num;
        public uint async_id;
        public WiiUNexPlugin.WUPP_SESSION_SETTING sessionSetting;
        public PiaSessionInitCB callback;
    };
    public delegate void PiaSessionUninitCB(bool ret,uint neterrcode,int returncode);
    public struct PIASESSION_UNINIT_ARG
    {
        public uint async_id;
        public PiaSessionUninitCB callback;
    }

    /// <summary>
    /// Copies exactly 16 data unit sizes from s_PiaInit, so pDataUnitSize must hold at least 16
    /// entries, or IndexOutOfRangeException is thrown before the plugin is called.
    /// </summary>
    public bool InitPiaSyncAsync(ref  PIASYNC_INIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::InitPiaSyncAsync: Error! no callback"));
            return false;
        }

        bool res=false;
        m_NetErrCode=0;
        m_ReturnCode=0;

        WiiUNexPlugin.WUPP_SYNC_SETTING syncSetting=new WiiUNexPlugin.WUPP_SYNC_SETTING();
        syncSetting.dataCompressionLevel=s_PiaInit.syncDataCompressionLevel;
        // A fresh array of 16 is built, so the plugin never holds the s_PiaInit array itself.
        syncSetting.pDataUnitSize=new uint[SYSTEM_MAX_DATAUNIT_ELEMENT_NUM];
        for(int i=0;i < SYSTEM_MAX_DATAUNIT_ELEMENT_NUM;++i)
        {
            syncSetting.pDataUnitSize[i]=s_PiaInit.pDataUnitSize[i];
        }
        syncSetting.isUsingChangeDelay=s_PiaInit.isUsingChangeDelay;
        syncSetting.maxDelay=s_PiaInit.maxDelay;
        syncSetting.timeoutFrame=s_PiaInit.timeoutFrame;

        res=WiiUNexPlugin.Sync_Initialize(syncSetting,ref arg.async_id);
        if(res)
        {
            s_PiaSyncInitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id);
        }

        return res;
    }

    /// <summary>
    /// Same stop pattern as the other PIA layers: pending on true, immediate callback on false.
    /// </summary>
    public bool UninitPiaSyncAsync(ref PIASYNC_UNINIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::UninitPiaSyncAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.Sync_Finalize(ref arg.async_id);
        if(res)
        {
            s_PiaSyncUninitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                m_NetErrCode,
                m_ReturnCode);
        }
        return res;
    }

    public delegate void PiaSyncInitCB(bool ret,int async_num, uint neterrcode,int returncode,uint async_id);
    public struct PIASYNC_INIT_ARG
    {
        public int async_num;
        public uint async_id;
        public WiiUNexPlugin.WUPP_SYNC_SETTING syncSetting;
        public PiaSyncInitCB callback;
    }
    public delegate void PiaSyncUninitCB(bool ret,uint neterrcode,int returncode);
    public struct PIASYNC_UNINIT_ARG
    {
        public uint async_id;
        public PiaSyncUninitCB callback;
    }

    /// <summary>
    /// Builds the clone setting from the six clock and compression values in s_PiaInit, then starts
    /// Clone_Initialize.
    /// </summary>
    public bool InitPiaCloneAsync(ref PIACLONE_INIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::InitPiaCloneAsync: Error! no callback"));
            return false;
        }

        bool res=false;
        m_NetErrCode=0;
        m_ReturnCode=0;

        // The values were already cast to uint or kept as float by GetPiaInitParam, so they are
        // copied across without further conversion.
        WiiUNexPlugin.WUPP_CLONE_SETTING cloneSetting=new WiiUNexPlugin.WUPP_CLONE_SETTING();
        cloneSetting.clockPerFrame=s_PiaInit.clockPerFrame;
        cloneSetting.clockPerSec=s_PiaInit.clockPerSec;
        cloneSetting.clockRegulationRate=s_PiaInit.clockRegulationRate;
        cloneSetting.clockType=s_PiaInit.clockType;
        cloneSetting.dataCompressionLevel=s_PiaInit.cloneDataCompressionLevel;
        cloneSetting.clockPriorityJudgeMethod=s_PiaInit.clockPriorityJudgeMethod;

        res=WiiUNexPlugin.Clone_Initialize(cloneSetting,ref arg.async_id);
        if(res)
        {
            s_PiaCloneInitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                arg.async_num,
                m_NetErrCode,
                m_ReturnCode,
                arg.async_id);
        }

        return res;
    }

    /// <summary>
    /// Same stop pattern; in the uninit-all chain this is the second stage.
    /// </summary>
    public bool UninitPiaCloneAsync(ref PIACLONE_UNINIT_ARG arg)
    {
        if(arg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::UninitPiaCloneAsync: Error! no callback"));
            return false;
        }

        bool res=false;

        m_NetErrCode=0;
        m_ReturnCode=0;

        res=WiiUNexPlugin.Clone_Finalize(ref arg.async_id);
        if(res)
        {
            s_PiaCloneUninitArgList.Add(arg);
        }
        else
        {
            arg.callback(res,
                m_NetErrCode,
                m_ReturnCode
            );
        }
        return res;
    }

    public delegate void PiaCloneInitCB(bool ret,int async_num,uint neterrcode,int returncode,uint async_id);
    public struct PIACLONE_INIT_ARG
    {
        public int async_num;
        public uint async_id;
        public WiiUNexPlugin.WUPP_CLONE_SETTING cloneSetting;
        public PiaCloneInitCB callback;
    }
    public delegate void PiaCloneUninitCB(bool ret,uint neterrcode,int returncode);
    public struct PIACLONE_UNINIT_ARG
    {
        public uint async_id;
        public PiaCloneUninitCB callback;
    }

    /// <summary>
    /// プレイヤが途中でネットワークを切断した際に利用できる
    /// 全てのUNインスタンスをDispose(UN終了処理)
    /// </summary>
    public enum FINALIZE_DEPTH
    {
        /// <summary>
        /// The order is the teardown order of UninitNexAssetAll, and the values 0 to 7 index its
        /// result arrays; ALL is 8 and sizes them. A depth D runs every stage from NGSLOGOUT
        /// through D: for example, PIASESSION runs logout, clone, sync and session.
        /// </summary>
        NGSLOGOUT,
        PIACLONE,
        PIASYNC,
        PIASESSION,
        PIATRANSPORT,
        PIAINET,
        NEX,
        PIACOMMON,
        ALL,
    };

    /// <summary>
    /// Starts an ordered stop chain and returns true once the logout has been requested. Each
    /// stage's callback stores its result at its FINALIZE_DEPTH index and starts the next stage, so
    /// a failed stage does not stop the later ones.
    /// </summary>
    public bool UninitNexAssetAll(NEXALL_UNINIT_ARG uninitArg)
    {
        // Rejected before anything changes, so a running chain is left alone.
        if(uninitArg.callback==null)
        {
            WUNC_LOG(string.Format("WUNC_Core::UninitNexAssetAll:: uninitArg.callback = null!"));
            return false;
        }

        // Only one uninit-all chain may run at a time. async_now is set here and cleared when the
        // chain ends, whether it runs through PIACOMMON or stops early at a smaller depth.
        if(s_UninitAllAsyncArg.async_now)
        {
            // The running chain keeps its depth and callback; this call simply returns false.
            WUNC_LOG(string.Format("WUNC_Core::UninitNexAssetAll::Uninit all now!"));
            return false;
        }

        WUNC_LOG(string.Format("WUNC_Core::UninitNexAssetAll:: Start"));
        // Fresh arrays for each chain, so the arrays already handed to a previous chain's callback
        // are not overwritten.
        s_UninitAllAsyncArg.ret=new bool[(int)FINALIZE_DEPTH.ALL];
        s_UninitAllAsyncArg.neterrcode=new uint[(int)FINALIZE_DEPTH.ALL];
        s_UninitAllAsyncArg.returncode=new int[ (int)FINALIZE_DEPTH.ALL];
        // The callback and depth are copied into the static record, so the chain keeps them
        // whatever the caller does with its own struct.
        s_UninitAllAsyncArg.callback=uninitArg.callback;
        s_UninitAllAsyncArg.depth=uninitArg.depth;
        s_UninitAllAsyncArg.async_now = true;

        //相当重要! サブスレッド側から結果をコールバックされるのは複雑すぎなので・・・・・
        //Update側から順番にUn各種を結果を待って呼び出してください
        LOGOUT_ARG logoutArg=new LOGOUT_ARG();
        // The logout code serves only as the tag echoed back to CoreNGSLogoutCallBack.
        logoutArg.async_num=NEXAPI_PIAASYNC_NGS_LOGOUT;
        logoutArg.callback= new NGSLogoutCB(this.CoreNGSLogoutCallBack);
        // If the logout cannot start, LogoutAsync calls CoreNGSLogoutCallBack before returning, so
        // the chain carries on synchronously inside this call.
        LogoutAsync(logoutArg);
        return true;
    }
    /// <summary>
    /// Every Core callback runs either from Update, when its stop completes, or at once, when the
    /// stop could not start. Each one records its result, then either starts the next stage or
    /// finishes.
    /// </summary>
    private void CoreNGSLogoutCallBack(bool ret,int async_num,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CoreNGSLogoutCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        // The result is recorded before deciding whether to continue, so retList shows this stage
        // even when the chain ends here.
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.NGSLOGOUT]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.NGSLOGOUT]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.NGSLOGOUT]=returncode;

        // Continues when depth is past NGSLOGOUT (0). With depth NGSLOGOUT, the chain ends here
        // and the user callback gets false.
        if((int)s_UninitAllAsyncArg.depth>(int)FINALIZE_DEPTH.NGSLOGOUT)
        {
            PIACLONE_UNINIT_ARG cloneArg=new PIACLONE_UNINIT_ARG();
            cloneArg.callback=new PiaCloneUninitCB(this.CorePiaUninitCloneCallBack);
            // cloneArg is built fresh without a tag; if the stop cannot start, the next callback
            // runs inside this call.
            UninitPiaCloneAsync(ref cloneArg);
        }
        else
        {
            // Cleared before the user callback, so the callback may start a new chain at once.
            s_UninitAllAsyncArg.async_now=false;
            if(s_UninitAllAsyncArg.callback!=null)
            {
                s_UninitAllAsyncArg.callback(
                    false,
                    s_UninitAllAsyncArg.ret,
                    s_UninitAllAsyncArg.neterrcode,
                    s_UninitAllAsyncArg.returncode
                    );
            }
        }
    }
    /// <summary>
    /// Stores the clone stop result at index 1 and moves on to sync unless depth is PIACLONE.
    /// </summary>
    private void CorePiaUninitCloneCallBack(bool ret,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CorePiaUninitCloneCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.PIACLONE]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.PIACLONE]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.PIACLONE]=returncode;

        // With depth PIACLONE (1), the chain stops after logout and clone.
        if((int)s_UninitAllAsyncArg.depth>(int)FINALIZE_DEPTH.PIACLONE)
        {
            PIASYNC_UNINIT_ARG syncArg=new PIASYNC_UNINIT_ARG();
            syncArg.callback=new PiaSyncUninitCB(this.CorePiaUninitSyncCallBack);
            UninitPiaSyncAsync(ref syncArg);
        }
        else
		{
            s_UninitAllAsyncArg.async_now=false;
            if(s_UninitAllAsyncArg.callback!=null)
            {
                s_UninitAllAsyncArg.callback(
                    false,
                    s_UninitAllAsyncArg.ret,
                    s_UninitAllAsyncArg.neterrcode,
                    s_UninitAllAsyncArg.returncode
                    );
            }
        }
    }
    /// <summary>
    /// Stores the sync stop result at index 2 and moves on to session unless depth is PIASYNC.
    /// </summary>
    private void CorePiaUninitSyncCallBack(bool ret,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CorePiaUninitSyncCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.PIASYNC]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.PIASYNC]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.PIASYNC]=returncode;

        if((int)s_UninitAllAsyncArg.depth>(int)FINALIZE_DEPTH.PIASYNC)
        {
            PIASESSION_UNINIT_ARG sessionArg=new PIASESSION_UNINIT_ARG();
            sessionArg.callback=new PiaSessionUninitCB(this.CorePiaUninitSessionCallBack);
            UninitPiaSessionAsync(ref sessionArg);
        }
        else
		{
            s_UninitAllAsyncArg.async_now=false;
            if(s_UninitAllAsyncArg.callback!=null)
            {
                s_UninitAllAsyncArg.callback(
                    false,
                    s_UninitAllAsyncArg.ret,
                    s_UninitAllAsyncArg.neterrcode,
                    s_UninitAllAsyncArg.returncode
                    );
            }
        }
    }
    /// <summary>
    /// Stores the session stop result at index 3 and moves on to transport unless depth is
    /// PIASESSION.
    /// </summary>
    private void CorePiaUninitSessionCallBack(bool ret,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CorePiaUninitSessionCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.PIASESSION]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.PIASESSION]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.PIASESSION]=returncode;

        // With depth PIASESSION (3), the user callback gets false after four stages, even if all
        // four succeeded.
        if((int)s_UninitAllAsyncArg.depth>(int)FINALIZE_DEPTH.PIASESSION)
        {
            PIATRANSPORT_UNINIT_ARG transArg=new PIATRANSPORT_UNINIT_ARG();
            transArg.callback=new PiaTransportUninitCB(CorePiaUninitTransportCallBack);
            UninitPiaTransportAsync(ref transArg);
        }
        else
		{
            s_UninitAllAsyncArg.async_now=false;
            if(s_UninitAllAsyncArg.callback!=null)
            {
                s_UninitAllAsyncArg.callback(
                    false,
                    s_UninitAllAsyncArg.ret,
                    s_UninitAllAsyncArg.neterrcode,
                    s_UninitAllAsyncArg.returncode
                    );
            }
        }

    }
    /// <summary>
    /// Stores the transport stop result at index 4 and moves on to inet unless depth is
    /// PIATRANSPORT.
    /// </summary>
    private void CorePiaUninitTransportCallBack(bool ret,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CorePiaUninitTransportCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.PIATRANSPORT]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.PIATRANSPORT]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.PIATRANSPORT]=returncode;

        if((int)s_UninitAllAsyncArg.depth>(int)FINALIZE_DEPTH.PIATRANSPORT)
        {
            PIAINET_UNINIT_ARG inetArg=new PIAINET_UNINIT_ARG();
            inetArg.callback=new PiaInetUninitCB(this.CorePiaUninitInetCallBack);
            UninitPiaInetAsync(ref inetArg);
        }
        else
		{
            s_UninitAllAsyncArg.async_now=false;
            if(s_UninitAllAsyncArg.callback!=null)
            {
                s_UninitAllAsyncArg.callback(
                    false,
                    s_UninitAllAsyncArg.ret,
                    s_UninitAllAsyncArg.neterrcode,
                    s_UninitAllAsyncArg.returncode
                    );
            }
        }
    }
    /// <summary>
    /// Stores the inet stop result at index 5 and moves on to the NEX end unless depth is PIAINET.
    /// </summary>
    private void CorePiaUninitInetCallBack(bool ret,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CorePiaUninitInetCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.PIAINET]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.PIAINET]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.PIAINET]=returncode;

        // NEX end runs only for depth NEX, PIACOMMON or ALL.
        if((int)s_UninitAllAsyncArg.depth>(int)FINALIZE_DEPTH.PIAINET)
        {
            NEXEND_ARG nexArg=new NEXEND_ARG();
            nexArg.callback=new NexEndCB(this.CoreNexEndCallBack);
            // NexEndAsync takes its argument by value and logs the library bits of this instance's
            // mask before ending NEX.
            NexEndAsync(nexArg);
        }
        else
		{
            s_UninitAllAsyncArg.async_now=false;
            if(s_UninitAllAsyncArg.callback!=null)
            {
                s_UninitAllAsyncArg.callback(
                    false,
                    s_UninitAllAsyncArg.ret,
                    s_UninitAllAsyncArg.neterrcode,
                    s_UninitAllAsyncArg.returncode
                    );
            }
        }
    }
    /// <summary>
    /// Stores the NEX end result at index 6. In Update, that completion also ends the plugin thread
    /// when this instance's m_PiaLib is false.
    /// </summary>
    private void CoreNexEndCallBack(bool ret,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CoreNexEndCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.NEX]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.NEX]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.NEX]=returncode;

        // Continues to PIACOMMON only when depth is PIACOMMON or ALL.
        if((int)s_UninitAllAsyncArg.depth>(int)FINALIZE_DEPTH.NEX)
        {
            PIACOMMON_UNINIT_ARG commonArg=new PIACOMMON_UNINIT_ARG();
            commonArg.callback=new PiaCommonUninitCB(CorePiaCommonEndCallBack);
            UninitPiaCommonAsync(ref commonArg);
        }
        else
		{
            s_UninitAllAsyncArg.async_now=false;
            if(s_UninitAllAsyncArg.callback!=null)
            {
                s_UninitAllAsyncArg.callback(
                    false,
                    s_UninitAllAsyncArg.ret,
                    s_UninitAllAsyncArg.neterrcode,
                    s_UninitAllAsyncArg.returncode
                    );
            }
        }
    }
    /// <summary>
    /// Always the last stage. It reports true whatever the recorded results are, so callers must
    /// read retList to see which stages failed.
    /// </summary>
    private void CorePiaCommonEndCallBack(bool ret,uint neterrcode,int returncode)
    {
        if(!ret)
        {
            WUNC_LOG(string.Format("WUNC_Core::CorePiaCommonEndCallBack::netErrCode {0} returnCode {1}",neterrcode,returncode));
        }
        s_UninitAllAsyncArg.ret[(int)FINALIZE_DEPTH.PIACOMMON]=ret;
        s_UninitAllAsyncArg.neterrcode[(int)FINALIZE_DEPTH.PIACOMMON]=neterrcode;
        s_UninitAllAsyncArg.returncode[(int)FINALIZE_DEPTH.PIACOMMON]=returncode;

        // Cleared before the user callback, so the callback may start another chain.
        s_UninitAllAsyncArg.async_now=false;

        if(s_UninitAllAsyncArg.callback!=null)
        {
            s_UninitAllAsyncArg.callback(
                true,
                s_UninitAllAsyncArg.ret,
                s_UninitAllAsyncArg.neterrcode,
                s_UninitAllAsyncArg.returncode
                );
        }
    }

    /// <summary>
    /// ret says whether the chain ran through PIACOMMON. The lists are indexed by FINALIZE_DEPTH
    /// and hold 8 entries each.
    /// </summary>
    public delegate void UninitAllCB(
        bool ret,
        bool[] retList,
        uint[] neterrcodeList,
        int[] returncodeList);
    /// <summary>
    /// depth sets the last stage to run; NGSLOGOUT stops after logout, and PIACOMMON and ALL both
    /// run every stage.
    /// </summary>
    public struct NEXALL_UNINIT_ARG
    {
        public FINALIZE_DEPTH depth;
        public UninitAllCB callback;
    }

    /// <summary>
    /// wrapper for QSUCCEEDED macro
    /// </summary>
    protected static bool QSUCCEEDED(int returncode)
    {
        // int & uint widens both operands to long, and sign extension keeps bit 31 set for
        // negative codes: 0x7FFFFFFF passes, while -1 fails.
        if((returncode & QRESULT_ERROR_BIT)==0)
        {
            return true;
        }
        return false;
    }

    //ロガー一箇所にだけいれておきましょうね
    protected static void WUNC_LOG(string str)
    {
    }

    /// <summary>
    /// Records one call of the given type with the current real time and trims the shared list to
    /// calls within 60 seconds of this one. It returns true when more than 10 calls of this type
    /// remain, so the 11th call inside a minute is the first to return true.
    /// </summary>
    protected static bool GuidelineSafeCore(int type)
    {
        bool res=false;

        //処理したメソッド名を記録
        GUIDELINE_ACCESS_FREQUENCY af=new GUIDELINE_ACCESS_FREQUENCY();
        af.type=type;
        // realtimeSinceStartup keeps counting when Time.timeScale is 0, so paused frames still age
        // the entries.
        af.time=UnityEngine.Time.realtimeSinceStartup;
        //リストの先頭に処理したメソッドを記録
        s_SafeGuidelineCoreList.Insert(0 , af);

        //１分経過したらリストの末端のデータを削除
        int i;
        // The list is newest first, so the first entry more than 60 seconds older than entry 0
        // marks the start of all the older ones. For example, with times 130, 100, 75 and 50, only
        // 50 is removed, since 130 minus 50 is 80; a gap of exactly 60 is kept.
        for(i=0;i<s_SafeGuidelineCoreList.Count;i++)
        {
            if(s_SafeGuidelineCoreList[0].time - s_SafeGuidelineCoreList[i].time > 60)
            {
                // Everything from index i to the end goes at once, and break ends the scan.
                s_SafeGuidelineCoreList.RemoveRange(i , s_SafeGuidelineCoreList.Count - i);
                break ;
            }
        }

        //残ったリストに記録された処理で回数を数える
        int cheack_num=0;
        // Only entries of this type are counted, but the trim above affected every type, since all
        // types share one list.
        for(i=0;i<s_SafeGuidelineCoreList.Count;i++)
        {
            if(s_SafeGuidelineCoreList[i].type==type)
            {
                cheack_num++;
            }
        }

        //10回数を超えていたら、ガイドライン抵触
        if(cheack_num > 10)
        {
            // The answer is only returned and logged; the callers shown here go on with their
            // request either way.
            res=true;

            // Only the two facade kinds have a log line; any other type still counts and can
            // return true.
            switch(type)
            {
                case (int)GUIDELINE_FACADE.TEST_CONNECTIVITY:
                    WUNC_LOG("TEST_CONNECTIVITY");
                    break;
                case (int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID:
                    WUNC_LOG("ACQUIRE_NEX_UNIQUEID");
                    break;
                default:
                    break;
            }
        }

        return res;

    }

    /// <summary>
    /// Core関数群を参照して非同期イベントをハンドリングする関数の引数に渡してください
    /// Coreにポートされている関数を使えばどの非同期かがハンドリングできます
    /// </summary>
    public uint GetMemSize() 
	{
		// Bytes, not kilobytes: the value Awake computed or the one the four-argument NexInitAsync
		// stored.
		return m_uMemSize;
	}
    public int GetUselib()
    {
        // The mask as an int, for example 6 for SSL|HTTP.
        return (int)m_Uselib;
    }
    public WiiUNexPlugin.WUNP_NGSINFO GetNgsInfo()
    {
        // Gives the server id, key and timeout that logins from this instance send.
        return m_NgsInfo;
    }
    public static uint GetPid()
    {
        // 0 until a login completes successfully, and 0 again from the moment a new login is
        // requested.
        return s_Pid;
    }

    public static ulong GetUid()
    {
        // 0 until a unique id result succeeds, and set back to 0 by any failed request or result.
        return s_Uid;
    }
    /// <summary>
    /// 非同期APIでのエラーハンドリングをする場合に使用します
    /// </summary>
    public uint GetNetErrCode()
    {
        // The last code set by a request start or by Update's dispatch on this instance.
        return m_NetErrCode;
    }

    /// <summary>
    /// 非同期APIでのエラーハンドリングをする場合に使用します
    /// </summary>
    public int GetReturnCode()
    {
        // Holds a signed QResult code; test it with QSUCCEEDED rather than comparing it with 0.
        return m_ReturnCode;
    }

    /// <summary>
    /// Fills initArg from the prefab component's inspector values, copying the protocol lists into
    /// new lists so later edits on either side stay separate. The sync compression level is the
    /// exception: it is read from this instance's own field.
    /// </summary>
    public void GetPiaInitParam(ref PIA_INIT_ARG initArg)
    {
        WUNC_Core core=s_NexInitializer.GetComponent<WUNC_Core>();

        initArg.maxStationNum=core.m_MaxStationNum;
        initArg.networkFactory=core.m_NetworkFactory;
        initArg.maxRecvBuf=core.m_MaxRecvBuf;
        initArg.maxSendBuf=core.m_MaxSendBuf;
        initArg.reliableBroadcastNum=core.m_ReliableBroadcastNum;

        // A new list for each call, so s_PiaInit never shares a list object with the prefab.
        initArg.reliableProtocolList=new List<int>();
        initArg.reliableProtocolList.Clear();
        for(int i=0;i<core.m_ReliableProtocolNum.Count;++i)
        {
            initArg.reliableProtocolList.Add(core.m_ReliableProtocolNum[i]);
        }
        
                
        // The unreliable list is copied in the same way; its length becomes the unreliable
        // protocol count.
        initArg.unreliableProtocolList=new List<int>();
        initArg.unreliableProtocolList.Clear();
        for(int i=0;i<core.m_UnreliableProtocolNum.Count;++i)
        {
            initArg.unreliableProtocolList.Add(core.m_UnreliableProtocolNum[i]);
        }

        initArg.topology=core.m_PiaTopology;
        initArg.browsedSessionInfoListNum=core.m_BrowsedSessionInfoListNum;
        // Read from this instance, while the clone compression level below is read from the
        // prefab.
        initArg.syncDataCompressionLevel=(int)m_SyncDataCompressionLevel;
        initArg.pDataUnitSize=new uint[SYSTEM_MAX_DATAUNIT_ELEMENT_NUM];
        // A shorter inspector array is not padded: all 16 sizes become 16 instead, so an array of
        // length 8 has its values ignored. A longer array contributes only its first 16 values.
        if(core.m_DataUnitSizeBuf.Length<SYSTEM_MAX_DATAUNIT_ELEMENT_NUM)
        {
            for(int i=0;i<SYSTEM_MAX_DATAUNIT_ELEMENT_NUM;++i)
            {
                initArg.pDataUnitSize[i]=16;
            }
        }
        else
        {
            for(int i=0;i < SYSTEM_MAX_DATAUNIT_ELEMENT_NUM;++i)
            {
                initArg.pDataUnitSize[i]=(uint)core.m_DataUnitSizeBuf[i];
            }
        }
        initArg.isUsingChangeDelay=core.m_IsUsingChangeDelay;
        // These int settings are cast to uint, so negative inspector values wrap to large numbers.
        initArg.maxDelay=(uint)core.m_MaxDelay;
        initArg.timeoutFrame=(uint)core.m_TimeoutFrame;
        initArg.clockPerFrame=(uint)core.m_ClockPerFrame;
        initArg.clockPerSec=core.m_ClockPerSec;
        initArg.clockRegulationRate=core.m_ClockRegulationRate;
        initArg.clockType=(uint)core.m_ClockType;
        initArg.cloneDataCompressionLevel=(uint)core.m_CloneDataCompressionLevel;
        initArg.clockPriorityJudgeMethod=(uint)core.m_ClockPriorityJudgeMethod;


    }

    /// <summary>
    /// NexObjectが生成されていなければAwake以降のフレームの早い段階で呼び出してください
    /// </summary>
    public void SetSessionInitParam(PIA_INIT_ARG initArg)
    {
        // Replaces the whole struct; the lists and array inside stay the caller's objects, which
        // the Init methods then read. Only Init calls made after this point see the new values.
        s_PiaInit=initArg;
    }

    /// <summary>
    /// セッション初期化引数を初期化する。　
	/// UnityEngine.SceneManager.LoadScene前に呼び出してしまうと自分自身が初期化されてしまいます
    /// </summary>
    public void ResetSessionInitParam()
    {
        // Reloads the values from the prefab with fresh lists and array, dropping whatever
        // SetSessionInitParam stored.
        GetPiaInitParam(ref s_PiaInit);
    }
}
