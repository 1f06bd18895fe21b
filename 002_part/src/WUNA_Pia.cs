using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

//==============================================================================
/*!
  @brief  Wii U Nex Plugin ラッパークラス（PIA用）
*/
//==============================================================================
public class WUNA_Pia
    : WUNC_Core
{
    //==============================================================================
    /*!
      @brief    ブラウズしたセッションの情報
    */
    //==============================================================================
    public struct BROWSED_SESSION
    {
        /// <summary>
        /// Filled only by SetUpBrowsedSessionList after a browse result arrives; each field is
        /// copied from the same index of the plugin's parallel session-info arrays, so one
        /// BROWSED_SESSION describes one slot of that result.
        /// </summary>
        public uint gameMode;
        /// <summary>
        /// A session id of 0 never appears in s_BrowsedSessionList, because SetUpBrowsedSessionList
        /// skips every slot whose id is 0.
        /// </summary>
        public uint sessionId;
        /// <summary>
        /// Copied from pCurrentParticipants at the same slot index as the session id, so it
        /// reflects the count at the moment the browse result was read, not a live value.
        /// </summary>
        public uint currentParticipants;
        public uint maxParticipants;
    }

    //==============================================================================
    /*!
      @brief    メッセージ
    */
    //==============================================================================
    const int DEFAULT_LOG_MAX = 256 ;     //!< ログ表示数

    /// <summary>
    /// Bounds the attribute loop in GetCreateParam, so m_Attribute must hold at least this many
    /// strings or indexing throws; GetSearchParam uses a literal 6 for the same six search
    /// attributes.
    /// </summary>
    public const int MAX_ATTRIBUTE = 6;   //!< セッション属性数
                                          // （ネットワークの都合上最大8だが、　0,1の2つはWiiUPiaPlugin側で使用する）

    static private WUNA_Pia.PIASESSIONSTART_UP_SETTING s_StartUpSetting;    //!< セッションスタートアップ設定
    /// <summary>
    /// Static, so pending startup requests are shared by every WUNA_Pia instance.
    /// PiaSessionStartUpAsync adds entries; Update removes them when the startup job result with
    /// the same async id arrives, and PiaInitCallBack removes entries it reissues or fails.
    /// </summary>
    static private List<WUNA_Pia.PIASESSION_START_ARG> m_PiaSessionStartArgList = new List<WUNA_Pia.PIASESSION_START_ARG>();
    //!< スタートアップ設定　リスト

    public static CloneReceiveCB    ReceiveCloneCallback  = null ;
    /// <summary>
    /// Receives every transport packet that Update copies out of WUNC_Core.s_PiaTransport, one call
    /// per packet; when it is null the packets are only logged and then freed along with the native
    /// buffers, so nothing else sees them.
    /// </summary>
    public static ReceiveCB         ReceiveCallback    = null ;     //!< PIA Recvコールバック
    private const uint INVALID_PARTICIPANTS = 65535;


    /// <summary>
    /// Application hook for session events: PiaSessionUpdateCallback forwards each event here after
    /// refreshing the station list. Random join, create and join replace it only when their
    /// argument carries a non-null sessionUpdateCB, so passing null keeps whatever handler was
    /// installed before.
    /// </summary>
    public static WiiUNexPlugin.UpdateDelegate SessionUpdateCallback = null; //!< クラウド　更新　コールバック


    //==============================================================================
    /*!
      @brief    SetSearchCriteria() で以下のフィールドの検索条件を設定する場合の設定方法
    */
    //==============================================================================
    public enum SEARCHCRITERIA_TYPE
    {
        /// <summary>
        /// GetSearchParam casts this enum to uint for minParticipantsMode and maxParticipantsMode,
        /// so the plugin receives NONE as 0, NORMAL as 1 and RANGE as 2.
        /// </summary>
        NONE = 0, //!< 検索条件を設定しない
        /// <summary>
        /// For attribute criteria GetSearchParam tests only for NORMAL; any other value, NONE
        /// included, takes the range branch and sends m_SearchAttr0 and m_SearchAttr1 as the
        /// bounds.
        /// </summary>
        NORMAL,   //!< 通常の検索条件
        RANGE,    //!< 範囲の検索条件
    };

    //==============================================================================
    /*!
      @brief    ソートルール
    */
    //==============================================================================
    public enum SELECTION_METHOD
    {
        /// <summary>
        /// GetSearchParam casts m_SelectionMethod to uint for selectionMethod, so RANDOM is sent as
        /// 0, NEAREST_NEIGHBOR as 1 and BROADEN_RANGE as 2.
        /// </summary>
        RANDOM = 0,        //!< ランダム
        NEAREST_NEIGHBOR,  //!< 直近の条件に見合うセッション探索(システムタイプは無視される)
        BROADEN_RANGE      //!< 指定範囲の検索を徐々に広げていく
    }

    //==============================================================================
    /*!
      @brief    システムタイプ
    */
    //==============================================================================
    public enum MATCHMAKE_SYSTEM_TYPE
    {
        /// 自分と全く関わりのないユーザに対してマッチングさせる
        ANYBODY = 0,        
        /// フレンドとマッチングさせる
        FRIEND, 
    }

    //==============================================================================
    /*!
      @brief    ストレージ同期設定で有効化するID
    */
    //==============================================================================
    public enum SYNC_USE_ID
    {
        /// <summary>
        /// Each member is a single bit, so members can be OR-ed into one mask: ID_01 | ID_03 is 1 |
        /// 4 = 5. GetPiaSyncStartParam casts m_UsingDataIdBitmap to UInt32 and sends that mask as
        /// usingDataIdBitmap.
        /// </summary>
        ID_01 = ( 1 << 0 ),
        ID_02 = ( 1 << 1 ),
        ID_03 = ( 1 << 2 ),
        ID_04 = ( 1 << 3 ),
        ID_05 = ( 1 << 4 ),
        ID_06 = ( 1 << 5 ),
        ID_07 = ( 1 << 6 ),
        ID_08 = ( 1 << 7 ),
        ID_09 = ( 1 << 8 ),
        ID_10 = ( 1 << 9 ),
        ID_11 = ( 1 << 10 ),
        ID_12 = ( 1 << 11 ),
        ID_13 = ( 1 << 12 ),
        ID_14 = ( 1 << 13 ),
        ID_15 = ( 1 << 14 ),
        /// <summary>
        /// The sixteen bits run from 1 up to 32768 (1 &lt;&lt; 15), so any combination of members
        /// fits in the low 16 bits of the uint bitmap passed to Sync_Start.
        /// </summary>
        ID_16 = ( 1 << 15 )
    }


    //==============================================================================
    /*!
      @brief    Pia用セッションのスタートアップ設定構造体
    */
    //==============================================================================
    public struct PIASESSIONSTART_UP_SETTING
    {
        /// <summary>
        /// GetSessionStartUpParam fills this by parsing the inherited m_GameServerId as
        /// hexadecimal, so "1A2B" becomes 6699; a string with non-hex characters makes
        /// Convert.ToUInt32 throw a FormatException.
        /// </summary>
        public uint matchMakeGameId;            //!< マッチメイクゲームID
        /// <summary>
        /// Copied from m_HostMigrationMode and passed unchanged as the second argument of
        /// Session_StartupSession.
        /// </summary>
        public bool bUsingHostMigration;        //!< ホストマイグレーションを使用するか
        /// <summary>
        /// PiaSessionStartUpAsync sends this as a short array with one UTF-16 code unit per char,
        /// so "Ab" goes out as { 65, 98 }; a null name throws at ToCharArray before any native
        /// call.
        /// </summary>
        public string sessionName;              //!< セッション名
        /// <summary>
        /// Copied from m_Language and passed unchanged as the language argument of
        /// Session_StartupSession.
        /// </summary>
        public byte language;                   //!< 言語
        /// <summary>
        /// Taken from m_SessionMaxSilenceTime (default 10000) by a plain cast, so a negative
        /// inspector value wraps to a very large uint, for example -1 becomes 4294967295.
        /// </summary>
        public uint maxSilenceTime;             //!< 最大無通信時間
        /// <summary>
        /// Taken from m_SessionKeepAliveInterval (default 1000) with the same uint cast as
        /// maxSilenceTime, so the same wrap applies to negative values.
        /// </summary>
        public uint keepAliveSendingInterval;   //!< キープアライブ送信間隔
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションのスタートアップから開始までの非同期通信で使用することができる関数のコールバック
      @param    async_num 非同期処理番号
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
      @param    async_id 非同期処理ID
    */
    //==============================================================================
    public delegate void PiaSessionStartUpCB( bool ret , int async_num , uint neterrcode , int returncode , uint async_id );
    //==============================================================================
    /*!
      @brief    セッションSTART引数構造体
    */
    //==============================================================================
    public struct PIASESSION_START_ARG
    {
        /// <summary>
        /// Job number that InitializeNexs stores here; when startup completes, Update passes it
        /// back to the callback, and PiaInitCallBack uses it to pick which pending request list to
        /// resume.
        /// </summary>
        public int async_num;       //!< 非同期処理番号
        /// <summary>
        /// Written by Session_StartupSession through ref and later compared with res.asyncId in
        /// Update's startup case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Called from Update when the startup job finishes, or immediately from
        /// PiaSessionStartUpAsync with false and zero codes if the native call refuses to start.
        /// </summary>
        public PiaSessionStartUpCB callback;    //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションのクリーンアップの非同期通信で使用することができる関数のコールバック
      @param    ret trueで完了,falseで完了ではない
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void PiaSessionCleanupCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    セッションCleanup引数構造体
    */
    //==============================================================================
    public struct PIASESSION_CLEAN_ARG
    {
        /// <summary>
        /// Normally written by Session_CleanupSession; PiaSessionLeaveAndCleanAsync instead stores
        /// the leave's async id here so PiaSessionFromLeaveToCleanCallBack can find the entry once
        /// the leave finishes.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Invoked only for the cleanup job itself: once on its completion in Update, or with false
        /// and zero codes when Session_CleanupSession cannot start.
        /// </summary>
        public PiaSessionCleanupCB callback;    //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用sessionランダム参加の非同期通信で使用することができる関数のコールバック
      @param    ret 
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void RandomSessionCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    セッションランダム参加引数構造体
    */
    //==============================================================================
    public struct RANDOM_SESSION_ARG
    {
        /// <summary>
        /// Holds the id of whichever job is in flight for this request: first an initialization
        /// stage id from InitializeNexs, then the join-random job id once every stage is done.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// The create and search settings pass through unchanged to Session_JoinRandomSessionAsync;
        /// GetRandomSessionParam can fill all three from the inspector fields.
        /// </summary>
        public WiiUNexPlugin.WUPP_CREATE_SESSION_SETTING createSetting;   //!< 作成設定
        public WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA searchSetting1;  //!< 作成失敗した時の検索条件
        /// <summary>
        /// GetRandomSessionParam builds this from the same inspector fields as searchSetting1, so
        /// the two criteria are equal unless the caller edits one afterwards.
        /// </summary>
        public WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA searchSetting2;  //!< 作成も検索もできなかった時の検索条件
        /// <summary>
        /// Receives only a final outcome: an initialization stage that succeeds reissues the
        /// request instead of calling this, while a stage that fails calls it with false and the
        /// stage's codes.
        /// </summary>
        public RandomSessionCB callback;                                   //!< 成否判定関数
        /// <summary>
        /// Copied into the static SessionUpdateCallback just before the join call when non-null;
        /// that replacement is global and applies to every later session event, not only to this
        /// request.
        /// </summary>
        public WiiUNexPlugin.UpdateDelegate sessionUpdateCB ;    //!< 更新コールバック
    }

    //==============================================================================
    /*!
      @brief    Pia用sessionCreate親の非同期通信で使用することができる関数のコールバック
      @param    ret 
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void CreateSessionCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    セッションCreate引数構造体
    */
    //==============================================================================
    public struct CREATE_SESSION_ARG
    {
        /// <summary>
        /// Same two-phase id as in RANDOM_SESSION_ARG: an initialization job id while
        /// InitializeNexs still has stages to run, then the create job id.
        /// </summary>
        public uint asyncId ;               //!< 非同期処理ID
        /// <summary>
        /// Passed as-is to Session_CreateSessionAsync; GetCreateParam builds it from the inspector
        /// create fields.
        /// </summary>
        public WiiUNexPlugin.WUPP_CREATE_SESSION_SETTING createSetting ;  //!< 作成設定
        /// <summary>
        /// Called with false and zero codes when an initialization stage or the create call cannot
        /// start; otherwise Update calls it when the create job result arrives.
        /// </summary>
        public CreateSessionCB callback;    //!< 成否判定関数
        /// <summary>
        /// Installed as the global session update handler only once initialization is complete and
        /// only when non-null.
        /// </summary>
        public WiiUNexPlugin.UpdateDelegate sessionUpdateCB;  //!< 更新コールバック
    }
    //==============================================================================
    /*!
      @brief    Pia用sessionBrorse親の非同期通信で使用することができる関数のコールバック
      @param    ret 
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void BrowseSessionCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    セッションBrowse引数構造体
    */
    //==============================================================================
    public struct BROWSE_SESSION_ARG
    {
        /// <summary>
        /// Browse requests also go through InitializeNexs, so this first holds an initialization
        /// job id and then the browse job id.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Passed unchanged to Session_BrowseSession; GetSearchParam fills it from the inspector
        /// search fields.
        /// </summary>
        public WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA searchSetting;  //!< 検索設定
        /// <summary>
        /// Update rebuilds s_BrowsedSessionList before calling this, on success and on failure
        /// alike, so the handler reads the list produced by this browse.
        /// </summary>
        public BrowseSessionCB callback;   //!< 成否判定関数
    }
    //==============================================================================
    /*!
      @brief    Pia用sessionJoin親の非同期通信で使用することができる関数のコールバック
      @param    ret 
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void JoinSessionCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    セッションJoin引数構造体
    */
    //==============================================================================
    public struct JOIN_SESSION_ARG
    {
        /// <summary>
        /// Like the create id: an initialization job id first, then the join job id written by
        /// Session_JoinSessionAsync.
        /// </summary>
        public uint asyncId;                //!< 非同期処理ID
        /// <summary>
        /// Passed unchanged to Session_JoinSessionAsync; nothing in this class fills it, so the
        /// caller builds the join settings.
        /// </summary>
        public WiiUNexPlugin.WUPP_JOIN_SESSION_SETTING joinSetting;   //!< 参加設定
        /// <summary>
        /// Receives false with zero codes if a stage or the join call cannot start, otherwise the
        /// codes of the join job result.
        /// </summary>
        public JoinSessionCB callback ;     //!< 成否判定関数
        /// <summary>
        /// Replaces the static SessionUpdateCallback right before the join call when non-null, like
        /// the create and random-join update hooks.
        /// </summary>
        public WiiUNexPlugin.UpdateDelegate sessionUpdateCB;  //!< 更新コールバック
    }
    //==============================================================================
    /*!
      @brief    Pia用sessionLeave親の非同期通信で使用することができる関数のコールバック
      @param    ret
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
      @param    async_id
    */
    //==============================================================================
    public delegate void LeaveSessionCB( bool ret , uint neterrcode , int returncode , uint async_id);
    //==============================================================================
    /*!
      @brief    セッションLeave引数構造体
    */
    //==============================================================================
    public struct LEAVE_SESSION_ARG
    {
        /// <summary>
        /// Written by Session_LeaveSessionAsync and handed back to the callback as async_id;
        /// PiaSessionFromLeaveToCleanCallBack relies on that value to find the cleanup queued under
        /// the same id.
        /// </summary>
        public uint asyncId;            //!< 非同期処理ID
        /// <summary>
        /// For leaves started by PiaSessionLeaveAndCleanAsync this is
        /// PiaSessionFromLeaveToCleanCallBack, which chains straight into cleanup.
        /// </summary>
        public LeaveSessionCB callback; //!< 成否判定関数
    }
    //==============================================================================
    /*!
      @brief    Pia用sessionOpen親の非同期通信で使用することができる関数のコールバック
      @param    ret
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void OpenSessionCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    セッションOpen引数構造体
    */
    //==============================================================================
    public struct OPEN_SESSION_ARG
    {
        /// <summary>
        /// Written by Session_OpenParticipationAsync; Update matches it against results of the
        /// open-participation job.
        /// </summary>
        public uint asyncId;     //!< 非同期処理ID
        /// <summary>
        /// Receives false with zero codes if the open call does not start, otherwise the codes of
        /// the job result.
        /// </summary>
        public OpenSessionCB callback ;   //!< 成否判定関数
    }
    //==============================================================================
    /*!
      @brief    Pia用sessionClose親の非同期通信で使用することができる関数のコールバック
      @param    ret
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void CloseSessionCB( bool ret , uint neterrcode , int returncode );


    //==============================================================================
    /*!
      @brief    セッションClose引数構造体
    */
    //==============================================================================
    public struct CLOSE_SESSION_ARG
    {
        /// <summary>
        /// Written by Session_CloseParticipationAsync; Update matches it against results of the
        /// close-participation job.
        /// </summary>
        public uint asyncId;                //!< 非同期処理ID
        /// <summary>
        /// Receives false with zero codes if the close call does not start.
        /// </summary>
        public CloseSessionCB callback;     //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用StartSync親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void StartSyncCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    sync開始引数構造体
    */
    //==============================================================================
    public struct START_SYNC_ARG
    {
        /// <summary>
        /// Written by Sync_Start through ref and matched in Update's start-sync case.
        /// </summary>
        public uint asyncId;     //!< 非同期処理ID
        /// <summary>
        /// Bitmap of SYNC_USE_ID bits; GetPiaSyncStartParam copies it from m_UsingDataIdBitmap, so
        /// the default ID_01 sends 1.
        /// </summary>
        public uint usingDataIdBitmap;  //!< 有効化するデータID
        /// <summary>
        /// GetPiaSyncStartParam caps this at m_MaxDelay of the WUNC_Core component found on
        /// WUNC_Core.s_NexInitializer; it sets no lower bound.
        /// </summary>
        public int delay;       //!< 許容できる待ち時間（サーバから同期コマンドが届くまでに、下限データ数+　この値 の送信データ用データを落とす）
        /// <summary>
        /// Forced to at least 1 by GetPiaSyncStartParam, so 0 or a negative value is sent as 1.
        /// </summary>
        public int sendPeriod;  //!< 同期用データを送信する間隔（フレーム数）
        /// <summary>
        /// Called from Update when the start-sync job finishes, or with false and zero codes when
        /// Sync_Start refuses.
        /// </summary>
        public StartSyncCB callback;    //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用EndSync親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void EndSyncCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    sync終了引数構造体
    */
    //==============================================================================
    public struct END_SYNC_ARG
    {
        /// <summary>
        /// Written by Sync_End through ref and matched in Update's end-sync case.
        /// </summary>
        public uint asyncId;     //!< 非同期処理ID
        public EndSyncCB callback;  //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用EndSyncAlone親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void EndAloneSyncCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    sync終了引数構造体
    */
    //==============================================================================
    public struct ENDALONE_SYNC_ARG
    {
        /// <summary>
        /// Written by Sync_EndAlone through ref and matched in Update's end-sync-alone case.
        /// </summary>
        public uint asyncId;     //!< 非同期処理ID
        public EndAloneSyncCB callback;  //!< 成否判定関数
    }


    //==============================================================================
    /*!
      @brief    Pia用StartClone親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void StartCloneCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    clone開始引数構造体
    */
    //==============================================================================
    public struct START_CLONE_ARG
    {
        /// <summary>
        /// Written by Clone_Start through ref and matched in Update's clone-start case.
        /// </summary>
        public uint asyncId;    //!< 非同期処理ID
        public StartCloneCB callback;   //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用StopClone親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void StopCloneCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    clone終了引数構造体
    */
    //==============================================================================
    public struct STOP_CLONE_ARG
    {
        /// <summary>
        /// Written by Clone_Stop through ref and matched in Update's clone-stop case.
        /// </summary>
        public uint asyncId;     //!< 非同期処理ID
        public StopCloneCB callback;    //!< 成否判定関数
    }


    //==============================================================================
    /*!
      @brief    Pia用RegulateClock親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void RegulateClockCloneCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    クローン時刻合わせ引数構造体
    */
    //==============================================================================
    public struct REGULATECLOCK_CLONE_ARG
    {
        /// <summary>
        /// Written by Clone_RegulateClock through ref and matched in Update's regulate-clock case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        public RegulateClockCloneCB callback;   //!< 成否判定関数
    }
    //==============================================================================
    /*!
      @brief    Pia用RegisterClone親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void RegisterCloneCB( bool ret , uint neterrcode , int returncode );



    //==============================================================================
    /*!
      @brief    Pia用UnregisterClone親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void UnregisterCloneCB( bool ret , uint neterrcode , int returncode );

    //==============================================================================
    /*!
      @brief    Pia用UnregisterCloneAll親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void UnregisterCloneAllCB( bool ret , uint neterrcode , int returncode );



    //==============================================================================
    /*!
      @brief    Pia用RegisterElement親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void RegisterElementCB( bool ret , uint neterrcode , int returncode );

    //==============================================================================
    /*!
      @brief    Pia用UnregisterElement親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void UnregisterElementCB( bool ret , uint neterrcode , int returncode );

    //==============================================================================
    /*!
      @brief    Pia用UnregisterElementAll親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void UnregisterElementAllCB( bool ret , uint neterrcode , int returncode );


    //==============================================================================
    /*!
      @brief    Pia用DeleteClone親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void DeleteCloneCB( bool ret , uint neterrcode , int returncode );

    //==============================================================================
    /*!
      @brief    Pia用DeleteCloneAll親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void DeleteCloneAllCB( bool ret , uint neterrcode , int returncode );



    //==============================================================================
    /*!
      @brief    Pia用TryLock親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void TryLockCB( bool ret , uint neterrcode , int returncode , uint cId , int state);

    //==============================================================================
    /*!
      @brief    Pia用Unlock親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void UnlockCB( bool ret , uint neterrcode , int returncode , uint cId , int state );

    //==============================================================================
    /*!
      @brief    Pia用GetLockState親の非同期通信で使用することができる関数のコールバック
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void GetLockStateCB( bool ret , uint neterrcode , int returncode , uint cId , int state);





    //==============================================================================
    /*!
      @brief    Pia用Reliable送信親の非同期通信で使用することができる関数
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void ReliableCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    Reliable構造体
    */
    //==============================================================================
    public struct RELIABLE_ARG
    {
        /// <summary>
        /// Written by Transport_SendReliable; PiaReliableSendMsg takes the struct by value, so only
        /// the queued copy carries the id, not the caller's variable.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Passed straight to Transport_SendReliable as its first argument; this class never sets
        /// or checks it.
        /// </summary>
        public int handle;          //!< 通常 = -1 引く時は必ず指定する
        /// <summary>
        /// Passed unchanged as the destination station id of the send.
        /// </summary>
        public ulong stationId;     //!< 送信先（NF_PIA_GetLocalStationIndex()した物を送る。)
        /// <summary>
        /// The array itself is handed to the plugin; this class makes no copy and checks no length.
        /// </summary>
        public byte[] message;      //!< 送信用メッセージ
        /// <summary>
        /// Called by Update when the reliable-send job result arrives, or with false and zero codes
        /// when the send cannot start.
        /// </summary>
        public ReliableCB callback ;   //!< 成否判定関数
    }



    //==============================================================================
    /*!
      @brief    Pia用Unreliable送信親の非同期通信で使用することができる関数
      @param    ret 成否
      @param    neterrcode ネットワークエラー
      @param    returncode 戻り値
    */
    //==============================================================================
    public delegate void UnreliableCB( bool ret , uint neterrcode , int returncode );
    //==============================================================================
    /*!
      @brief    Unreliable構造体
    */
    //==============================================================================
    public struct UNRELIABLE_ARG
    {
        /// <summary>
        /// Written by Transport_SendUnreliable into the copy that PiaUnreliableSendMsgStation
        /// queues; the caller's struct keeps its old value.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Passed straight to Transport_SendUnreliable as its first argument without checks.
        /// </summary>
        public int handle;          //!< 通常 = -1 引く時は必ず指定する
        /// <summary>
        /// Passed unchanged as the destination station id of the send.
        /// </summary>
        public ulong stationId;     //!< 送信先（NF_PIA_GetLocalStationIndex()した物を送る。)
        /// <summary>
        /// Handed to the plugin as-is, with no copy or length check in this class.
        /// </summary>
        public byte[] message;      //!< 送信用メッセージ
        /// <summary>
        /// Called by Update when the unreliable-send job result arrives, or with false and zero
        /// codes when the send cannot start.
        /// </summary>
        public UnreliableCB callback;   //!< 成否判定関数
    }


    //==============================================================================
    /*!
      @brief    Transport受信コールバック
      @param    reliable Reliable受信ならtrue
      @param    stationId 送信元
      @param    recvBuffer 受信データ
    */
    //==============================================================================
    public delegate void ReceiveCB( bool reliable , ulong stationId , byte[] recvBuffer );

    //==============================================================================
    /*!
      @brief    Clone受信コールバック
      @param    cloneElementValueList 受信したElementの値リスト
    */
    //==============================================================================
    public delegate void CloneReceiveCB( List<WiiUNexPlugin.WUPP_CLONE_ELEMENTVALUE> cloneElementValueList );


    public enum CHAT_STATE
    {
        SEND_ERROR,             //!< 送信エラー
        SEND_NOW,               //!< 送信中
        SEND_UNRELIABLE_SUCCESS,    //!< 送信完了（UnReliable）
        SEND_RELIABLE_SUCCESS,      //!< 送信完了（Reliable）
        RECEIVE,                    //!< 受信中
    }



    //==============================================================================
    /*!
      @brief    Pia用Objectフィールド構造体
    */
    //==============================================================================
    public struct REGISTER_ELEMENT
    {
        /// <summary>
        /// Only the value 1 keeps sIndex; PiaCloneRegisterElementAsync sends sIndex 32 for every
        /// other cloneType.
        /// </summary>
        public int cloneType ;   //!< タイプMainは-1それ以外は1
        /// <summary>
        /// Copied into the elementType array for Clone_RegisterElement without checks.
        /// </summary>
        public int elementType;   //!< Transform = -1
        /// <summary>
        /// Copied into the elementtypenum array for Clone_RegisterElement at the same position as
        /// the element.
        /// </summary>
        public uint elementTypeNum;   //!< sizeof( Vec3 ) The number of bytes of the Transform are Vec3 size
        /// <summary>
        /// Copied into the cId array; together with elementId it identifies the element in the
        /// plugin call.
        /// </summary>
        public uint cId;        //!< 管理しているCloneID
        public uint elementId;  //!< ID
        /// <summary>
        /// Read only when cloneType is 1; otherwise 32 is sent in its place.
        /// </summary>
        public uint sIndex;     //!< ファイバーIndex
    }
    //==============================================================================
    /*!
      @brief    Pia用登録引数構造体
    */
    //==============================================================================
    public struct REGISTER_ELEMENT_ARG
    {
        /// <summary>
        /// Written by Clone_RegisterElement and matched in Update's register-element case.
        /// </summary>
        public uint asyncId;
        /// <summary>
        /// Split field by field into six parallel arrays, one slot per element, before the plugin
        /// call; a null array throws at .Length.
        /// </summary>
        public REGISTER_ELEMENT[] registerElementBuf;
        /// <summary>
        /// Called by Update on completion, or with false and zero codes when Clone_RegisterElement
        /// refuses.
        /// </summary>
        public RegisterElementCB callback;
    }
    //==============================================================================
    /*!
      @brief    Pia用ObjectフィールドIndex指定構造体
    */
    //==============================================================================
    public struct UNREGISTER_ELEMENT
    {
        /// <summary>
        /// As in REGISTER_ELEMENT, only cloneType 1 keeps sIndex; other types are sent with 32.
        /// </summary>
        public int cloneType;      //!< タイプMainは-1それ以外は1
        public uint cId;        //!< 管理しているCloneID
        public uint elementId;  //!< ID
        /// <summary>
        /// Ignored unless cloneType is 1.
        /// </summary>
        public uint sIndex;     //!< ファイバーIndex
    }
    //==============================================================================
    /*!
      @brief    Pia用登録解除引数構造体
    */
    //==============================================================================
    public struct UNREGISTER_ELEMENT_ARG
    {
        /// <summary>
        /// Written by Clone_UnregisterElement and matched in Update's unregister-element case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Unpacked into cloneType, cId, elementId and sIndex arrays of equal length, one slot per
        /// entry.
        /// </summary>
        public UNREGISTER_ELEMENT[] unRegisterElementBuf;   //!< 登録構造体
        public UnregisterElementCB callback;    //!< 成否判定関数
    }
    //==============================================================================
    /*!
      @brief    Pia用Object自体の登録解除全てオール引数構造体
    */
    //==============================================================================
    public struct UNREGISTER_ELEMENTALL_ARG
    {
        /// <summary>
        /// Written by Clone_UnregisterAllElement and matched in Update's unregister-all-elements
        /// case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        public UnregisterElementAllCB callback; //!< 成否判定関数
    }


    //==============================================================================
    /*!
      @brief    Pia用Object自体の削除構造体
    */
    //==============================================================================
    public struct DELETE_CLONE
    {
        /// <summary>
        /// Only cloneType 1 keeps sIndex in PiaCloneDeleteAsync; any other type is sent with sIndex
        /// 32.
        /// </summary>
        public int cloneType;     //!< タイプMainは-1それ以外は1
        public uint cId;        //!< 管理しているCloneID
        public uint sIndex;     //!< ファイバーIndex
    }
    //==============================================================================
    /*!
      @brief    Pia用Object自体削除引数構造体
    */
    //==============================================================================
    public struct DELETE_CLONE_ARG
    {
        /// <summary>
        /// Written by Clone_DeleteClone and matched in Update's delete case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Unpacked into cloneType, cId and sIndex arrays of equal length before the plugin call.
        /// </summary>
        public DELETE_CLONE[] deleteCloneBuf;  //!< 削除構造体
        /// <summary>
        /// Receives false with zero codes when the delete cannot start, otherwise the codes of the
        /// delete job result.
        /// </summary>
        public DeleteCloneCB callback;   //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用Object自体削除オール引数構造体
    */
    //==============================================================================
    public struct DELETE_CLONEALL_ARG
    {
        /// <summary>
        /// Written by Clone_DeleteAllClone and matched in Update's delete-all case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        public DeleteCloneAllCB callback;   //!< 成否判定関数
    }



    //==============================================================================
    /*!
      @brief    Pia用複製登録構造体
    */
    //==============================================================================
    public struct REGISTER_CLONE
    {
        /// <summary>
        /// Clone types other than 1 are registered with sIndex 32, so this field matters only for
        /// type 1.
        /// </summary>
        public int cloneType ;   //!< タイプMainは-1それ以外は1
        public uint cId;        //!< 管理しているCloneID
        public uint sIndex;     //!< ファイバーIndex（自分以外は０）
    }
    //==============================================================================
    /*!
      @brief    Pia用複製登録引数構造体
    */
    //==============================================================================
    public struct REGISTER_CLONE_ARG
    {
        /// <summary>
        /// Written by Clone_RegisterClone and matched in Update's clone-register case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Unpacked into three parallel arrays, one slot per clone, before the plugin call.
        /// </summary>
        public REGISTER_CLONE[] registerCloneBuf;  //!< 登録構造体
        public RegisterCloneCB callback;   //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用複製登録解除構造体
    */
    //==============================================================================
    public struct UNREGISTER_CLONE
    {
        /// <summary>
        /// Only type 1 keeps sIndex when unregistering; other types are sent with 32.
        /// </summary>
        public int cloneType;  //!< タイプMainは-1それ以外は1
        public uint cId;        //!< 管理しているCloneID
        public uint sIndex;     //!< 監視しているファイバーIndex
    }
    //==============================================================================
    /*!
      @brief    Pia用複製登録解除引数構造体
    */
    //==============================================================================
    public struct UNREGISTER_CLONE_ARG
    {
        /// <summary>
        /// Written by Clone_UnregisterClone and matched in Update's clone-unregister case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Unpacked into cloneType, cId and sIndex arrays in entry order.
        /// </summary>
        public UNREGISTER_CLONE[] unRegisterCloneBuf;  //!< 登録解除構造体
        public UnregisterCloneCB callback ;    //!< 成否判定関数
    }

    //==============================================================================
    /*!
      @brief    Pia用all複製登録解除引数構造体
    */
    //==============================================================================
    public struct UNREGISTERALL_CLONE_ARG
    {
        /// <summary>
        /// Written by Clone_UnregisterAllClone and matched in Update's unregister-all case.
        /// </summary>
        public uint  asyncId;        //!< 非同期処理ID
        public UnregisterCloneAllCB callback;  //!< 成否判定関数
    }






    //==============================================================================
    /*!
      @brief    ストレージ設定引数
    */
    //==============================================================================
    public struct SETDATA_SYNC_ARG
    {
        /// <summary>
        /// Sync data slot id handed to Sync_SetSyncData together with the buffer.
        /// </summary>
        public uint dataId;         //!< dataId
        /// <summary>
        /// Handed unchanged to Sync_SetSyncData; nothing is queued, because this call takes no
        /// async id.
        /// </summary>
        public byte[] pBuffer;      //!< 送信用Buffer
    }

    //==============================================================================
    /*!
      @brief    ストレージ取得引数
    */
    //==============================================================================
    public struct GETDATA_SYNC_ARG
    {
        /// <summary>
        /// Station index passed to Sync_GetSyncData to choose whose data is read.
        /// </summary>
        public uint  sIndex;            //!< 受け取るデータの送信者
        /// <summary>
        /// Passed by ref to Sync_GetSyncData together with pBuffer.
        /// </summary>
        public ulong sId;               //!< 受け取るデータの送信者
        /// <summary>
        /// Also used to ask Sync_GetSyncDataSize for the size sent with the read.
        /// </summary>
        public uint dataId;             //!< 受け取るデータのdataId
        /// <summary>
        /// Passed by ref to Sync_GetSyncData along with the size reported for dataId.
        /// </summary>
        public byte[] pBuffer;          //!< データ格納バッファ。 各所信者のnDataIdにnDataBufSiz分格納される。
    }


    //==============================================================================
    /*!
      @brief    Try番号登録引数
    */
    //==============================================================================
    public struct TRYLOCK_ARG
    {
        /// <summary>
        /// Written by Clone_TryLock and matched in Update's try-lock case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Sent to Clone_TryLock; the cId given to the callback is read from the native result on
        /// success, or is uint.MaxValue.
        /// </summary>
        public uint cId;            //!< 今回結果が出るはずのLockCID
        /// <summary>
        /// Receives ret, both codes, the lock cId and state; on an immediate refusal cId is
        /// uint.MaxValue and state -1.
        /// </summary>
        public TryLockCB callback; //!< 成否判定関数
    }


    //==============================================================================
    /*!
      @brief    番号登録解除引数
    */
    //==============================================================================
    public struct UNLOCK_ARG
    {
        /// <summary>
        /// Written by Clone_UnLock and matched in Update's unlock case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Sent to Clone_UnLock; the callback's cId comes from the native result instead.
        /// </summary>
        public uint cId;            //!< 解除するLockCID
        /// <summary>
        /// Gets the same sentinel values as the try-lock callback when the unlock cannot start.
        /// </summary>
        public UnlockCB callback;  //!< 成否判定関数
    }


    //==============================================================================
    /*!
      @brief    Try番号ロック状態確認引数
    */
    //==============================================================================
    public struct GETLOCKSTATE_ARG
    {
        /// <summary>
        /// Written by Clone_GetLockStatus and matched in Update's lock-status case.
        /// </summary>
        public uint asyncId;        //!< 非同期処理ID
        /// <summary>
        /// Sent to Clone_GetLockStatus as the clone whose lock state is asked for.
        /// </summary>
        public uint cId;            //!< 今回結果が出るはずのLockCID
        /// <summary>
        /// Receives the cId and state read from the native result on success, otherwise
        /// uint.MaxValue and -1.
        /// </summary>
        public GetLockStateCB callback;    //!< 成否判定関数
    }


    //==============================================================================
    /*!
      @brief    Pia用複製バッファ格納データ
    */
    //==============================================================================
    public struct SET_ELEMENTVALUE
    {
        public IntPtr data;   //!< data
        public int cloneType;   //!< 
        public uint elementId;  //!< 身長のElementId
        public uint elementTypeNum;   //!< sizeof( float ) 配列なら要素数
        public uint cId;        //!< 身長のCloneID
    }

    //==============================================================================
    /*!
      @brief    発見した部屋の情報
    */
    //==============================================================================
    public static List<WiiUNexPlugin.WUPP_STATION_DATA> s_PiaStationList
       = new List<WiiUNexPlugin.WUPP_STATION_DATA>();

    /// <summary>
    /// Rebuilt by SetUpBrowsedSessionList each time a browse job result arrives and cleared in
    /// Awake; static, so all instances share one list.
    /// </summary>
    public static List<BROWSED_SESSION> s_BrowsedSessionList
    = new List<BROWSED_SESSION>();

    //==============================================================================
    /*!
      @brief    インスペクタで設定するセッション設定
    */
    //==============================================================================
    [SerializeField]
    public string m_UseName = "Player Name";            //!< セッション名
    /// <summary>
    /// Copied into the startup settings by GetSessionStartUpParam, which Awake calls once.
    /// </summary>
    [SerializeField]
    public byte m_Language;                             //!< 言語
    /// <summary>
    /// Read into bUsingHostMigration of the startup settings.
    /// </summary>
    [SerializeField]
    public bool m_HostMigrationMode;                    //!< ホストマイグレーション使用
    /// <summary>
    /// Read only when GetSessionStartUpParam runs, in Awake or through ResetSessionStartUpParam, so
    /// later edits have no effect until one of those runs again.
    /// </summary>
    [SerializeField]
    public int m_SessionKeepAliveInterval = 1000;       //!< キープアライブ送信間隔
    /// <summary>
    /// Becomes maxSilenceTime under the same read timing as the keep-alive interval.
    /// </summary>
    [SerializeField]
    public int m_SessionMaxSilenceTime = 10000;         //!< 最大無通信時間
    [SerializeField]
    public bool m_FoldMatchParam;                       //!< 作成設定の折りたたみ
    /// <summary>
    /// Controls setGameMode in GetSearchParam; when false the search gameMode field is not written
    /// at all.
    /// </summary>
    [SerializeField]
    public bool m_UseGameMode;                          //!< ゲームモードで検索するか
    /// <summary>
    /// Parsed as a decimal uint for the create setting; text that does not parse, such as "abc",
    /// becomes 0.
    /// </summary>
    [SerializeField]
    public string m_GameMode = "0";                     //!< ゲームモード
    /// <summary>
    /// Six decimal strings, one per session attribute; GetCreateParam reads indices 0 to 5 and
    /// sends 0 for any that fail to parse.
    /// </summary>
    [SerializeField]
    public List<string> m_Attribute = new List<string>() { "0", "0", "0", "0", "0", "0" };  //!< セッション属性
    /// <summary>
    /// Cast to uint as the create setting's sessionType, so ANYBODY is 0 and FRIEND is 1.
    /// </summary>
    [SerializeField]
    public MATCHMAKE_SYSTEM_TYPE m_SystemType;          //!< システムタイプ
    /// <summary>
    /// Empty by default, which makes applicationDataSize 0 and leaves the data buffer unassigned.
    /// </summary>
    [SerializeField]
    public string m_AppBuf = "";                        //!< アプリケーションデータ
    /// <summary>
    /// Copied into openParticipation of the create setting.
    /// </summary>
    [SerializeField]
    public bool m_OpenParticipation = true;             //!< 参加受付
    /// <summary>
    /// Passed unchanged as pDescription of the create setting.
    /// </summary>
    [SerializeField]
    public string m_Description = "";                   //!< 説明
    /// <summary>
    /// Cast to uint for minParticipants; a negative value wraps, so -1 becomes 4294967295.
    /// </summary>
    [SerializeField]
    public int m_MinParticipants = 1;                   //!< 最小参加人数
    /// <summary>
    /// Cast to uint for maxParticipants with the same wrap for negatives.
    /// </summary>
    [SerializeField]
    public int m_MaxParticipants = 4;                   //!< 最大参加人数
    /// <summary>
    /// Passed as the pUserPassword string; its byte length is derived in GetCreateParam.
    /// </summary>
    [SerializeField]
    public string m_UserPassword = "";                  //!< ユーザパスワード
    [SerializeField]
    public bool m_FoldSearchParam;                      //!< 検索設定の折りたたみ
    /// <summary>
    /// Used only when m_UseGameMode is true; parsed like m_GameMode with 0 as the fallback.
    /// </summary>
    [SerializeField]
    public string m_SearchGameMode = "0";               //!< 検索ゲームモード
    /// <summary>
    /// Parsed as a uint for resultRangeSize; unparsable text yields 0.
    /// </summary>
    [SerializeField]
    public string m_ResultRangeSize = "10";             //!< 検索結果数
    /// <summary>
    /// Parsed as a uint for resultRangeOffset; unparsable text yields 0.
    /// </summary>
    [SerializeField]
    public string m_ResultRangeOffset = "0";            //!< 検索結果オフセット
    /// <summary>
    /// Sent as minParticipantsMode; the single value and both range bounds are sent whatever this
    /// mode is.
    /// </summary>
    [SerializeField]
    public SEARCHCRITERIA_TYPE m_MinParticipantsType = SEARCHCRITERIA_TYPE.NORMAL;
    /// <summary>
    /// The single value sent as minParticipants.
    /// </summary>
    [SerializeField]
    public int m_SearchMinParticipants = 1;
    /// <summary>
    /// Sent as minParticipantsRangeMin.
    /// </summary>
    [SerializeField]
    public int m_SearchMin0Participants = 1;
    /// <summary>
    /// Sent as minParticipantsRangeMax.
    /// </summary>
    [SerializeField]
    public int m_SearchMin1Participants = 1;
    /// <summary>
    /// Sent as maxParticipantsMode, alongside the single value and both bounds.
    /// </summary>
    [SerializeField]
    public SEARCHCRITERIA_TYPE m_MaxParticipantsType = SEARCHCRITERIA_TYPE.NORMAL;
    /// <summary>
    /// The single value sent as maxParticipants.
    /// </summary>
    [SerializeField]
    public int m_SearchMaxParticipants = 4;
    /// <summary>
    /// Sent as maxParticipantsRangeMin.
    /// </summary>
    [SerializeField]
    public int m_SearchMax0Participants = 4;
    /// <summary>
    /// Sent as maxParticipantsRangeMax.
    /// </summary>
    [SerializeField]
    public int m_SearchMax1Participants = 4;
    [SerializeField]
    public List<bool> m_UseSearchAttr = new List<bool>() { false, false, false, false, false, false };
    /// <summary>
    /// Per attribute index: NORMAL sends m_SearchAttr[i] as an exact value, anything else sends
    /// m_SearchAttr0[i] and m_SearchAttr1[i] as range bounds.
    /// </summary>
    [SerializeField]
    public List<SEARCHCRITERIA_TYPE> m_SearchAttrType = new List<SEARCHCRITERIA_TYPE>()
    {
        SEARCHCRITERIA_TYPE.NORMAL,
        SEARCHCRITERIA_TYPE.NORMAL,
        SEARCHCRITERIA_TYPE.NORMAL,
        SEARCHCRITERIA_TYPE.NORMAL,
        SEARCHCRITERIA_TYPE.NORMAL,
        SEARCHCRITERIA_TYPE.NORMAL
    };
    /// <summary>
    /// Exact attribute values as decimal strings, used for indices whose type is NORMAL.
    /// </summary>
    [SerializeField]
    public List<string> m_SearchAttr = new List<string>() { "0", "0", "0", "0", "0", "0" };
    /// <summary>
    /// Lower range bounds per attribute, used when the type is not NORMAL.
    /// </summary>
    [SerializeField]
    public List<string> m_SearchAttr0 = new List<string>() { "0", "0", "0", "0", "0", "0" };
    /// <summary>
    /// Upper range bounds per attribute, used when the type is not NORMAL.
    /// </summary>
    [SerializeField]
    public List<string> m_SearchAttr1 = new List<string>() { "0", "0", "0", "0", "0", "0" };
    /// <summary>
    /// Cast to uint for the search sessionType.
    /// </summary>
    [SerializeField]
    public MATCHMAKE_SYSTEM_TYPE m_SearchSystemType;
    /// <summary>
    /// Sent as excludeUserPasswordSet.
    /// </summary>
    [SerializeField]
    public bool m_UseUserPassword;
    /// <summary>
    /// Sent as openedOnly.
    /// </summary>
    [SerializeField]
    public bool m_ExcludeLock;
    /// <summary>
    /// Sent as vacantOnly.
    /// </summary>
    [SerializeField]
    public bool m_VacantOnly;
    /// <summary>
    /// Sent as excludeNonHostPid.
    /// </summary>
    [SerializeField]
    public bool m_ExcludeNonHostPrincipalId;
    /// <summary>
    /// Sent as jointSession.
    /// </summary>
    [SerializeField]
    public bool m_JointSession;
    /// <summary>
    /// Cast to uint for selectionMethod.
    /// </summary>
    [SerializeField]
    public SELECTION_METHOD m_SelectionMethod;
    /// <summary>
    /// The default ID_01 enables only bit value 1 in the sync mask.
    /// </summary>
    [SerializeField]
    public SYNC_USE_ID m_UsingDataIdBitmap = SYNC_USE_ID.ID_01;    //!< 有効化するデータID
    /// <summary>
    /// Capped by m_MaxDelay of the WUNC_Core on s_NexInitializer in GetPiaSyncStartParam.
    /// </summary>
    [SerializeField]
    public int m_Delay = 8;                             //!< 許容できる待ち時間
    /// <summary>
    /// Raised to 1 if below 1 in GetPiaSyncStartParam.
    /// </summary>
    [SerializeField]
    public int m_SendPeriod = 2;                        //!< 同期用データ送信間隔

    //==============================================================================
    /*!
      @brief    登録されている非同期リスト
    */
    //==============================================================================
    // ランダムセッション参加
    private List<RANDOM_SESSION_ARG> m_RandomSessionStructList = new List<RANDOM_SESSION_ARG>();     //!< ランダムセッション参加設定用リスト
    // セッション作成
    private List<CREATE_SESSION_ARG> m_CreateSessionStructList = new List<CREATE_SESSION_ARG>();     //!< セッション作成設定リスト
    // セッション検索
    private List<BROWSE_SESSION_ARG> m_BrowseSessionStructList = new List<BROWSE_SESSION_ARG>();     //!< セッション検索リスト
    // セッション参加
    private List<JOIN_SESSION_ARG> m_JoinSessionStructList = new List<JOIN_SESSION_ARG>();     //!< セッション参加リスト
    // セッション退出
    private List<LEAVE_SESSION_ARG> m_LeaveSessionStructList = new List<LEAVE_SESSION_ARG>();     //!< セッション退出リスト
    // セッション再開;
    private List<OPEN_SESSION_ARG> m_OpenSessionStructList = new List<OPEN_SESSION_ARG>();     //!< セッション再開リスト
    // セッション閉鎖
    private List<CLOSE_SESSION_ARG> m_CloseSessionStructList = new List<CLOSE_SESSION_ARG>();     //!< セッション閉鎖リスト
    // セッション後始末
    private List<PIASESSION_CLEAN_ARG> m_PiaSessionCleanArgList = new List<PIASESSION_CLEAN_ARG>();    //!< セッション後始末設定リスト
                                                                    // Sync開始
    private List<START_SYNC_ARG> m_StartSyncStructList = new List<START_SYNC_ARG>();   //!< セッションSync開始リスト
                                                          // Sync終了
    private List<END_SYNC_ARG> m_EndSyncStructList = new List<END_SYNC_ARG>();     //!< セッションSync終了リスト
                                                        // Sync終了Alone
    private List<ENDALONE_SYNC_ARG> m_EndAloneSyncStructList = new List<ENDALONE_SYNC_ARG>();     //!< セッションSync終了リスト
                                                                  // Clone開始
    private List<START_CLONE_ARG> m_StartCloneStructList = new List<START_CLONE_ARG>();   //!< セッションClone開始リスト
                                                            // Clone終了
    private List<STOP_CLONE_ARG> m_StopCloneStructList = new List<STOP_CLONE_ARG>();     //!< セッションClone終了リスト
                                                            // Cloneデータ整合性確認要請
    private List<REGULATECLOCK_CLONE_ARG> m_RegulateClockCloneStructList = new List<REGULATECLOCK_CLONE_ARG>();     //!< セッションCloneデータ整合性確認要請リスト
                                                                              // 複製登録
    private List<REGISTER_CLONE_ARG> m_RegisterCloneStructList = new List<REGISTER_CLONE_ARG>();   //!< 複製登録リスト
                                                                  // 複製登録解除
    private List<UNREGISTER_CLONE_ARG> m_UnregisterCloneStructList = new List<UNREGISTER_CLONE_ARG>();        //!< 複製登録解除リスト
                                                                           // 複製全てに対する 複製登録解除
    private List<UNREGISTERALL_CLONE_ARG> m_UnregisterCloneAllStructList = new List<UNREGISTERALL_CLONE_ARG>();     //!< 複製全てに対する 複製登録解除リスト
                                                                              // ObjectフィールドのIndexの登録
    private List<REGISTER_ELEMENT_ARG> m_RegisterElementStructList = new List<REGISTER_ELEMENT_ARG>();   //!< Objectフィールドの登録リスト
                                                                      // ObjectフィールドのIndexの登録解除
    private List<UNREGISTER_ELEMENT_ARG> m_UnregisterElementStructList = new List<UNREGISTER_ELEMENT_ARG>();        //!< Objectフィールドの登録解除リスト
                                                                               // ObjectフィールドのすべてのIndexに対する。登録解除
    private List<UNREGISTER_ELEMENTALL_ARG> m_UnregisterElementAllStructList = new List<UNREGISTER_ELEMENTALL_ARG>();     //!< Objectフィールドの登録解除リスト
                                                                                  // 複製削除
    private List<DELETE_CLONE_ARG> m_DeleteCloneStructList = new List<DELETE_CLONE_ARG>();   //!< 複製削除リスト
                                                              // 複製全削除
    private List<DELETE_CLONEALL_ARG> m_DeleteCloneAllStructList = new List<DELETE_CLONEALL_ARG>();     //!< 複製全削除リスト
                                                                      // TryLock
    private List<TRYLOCK_ARG> m_TryLockStructList = new List<TRYLOCK_ARG>();   //!< TryLockリスト
                                                     // UnLock
    private List<UNLOCK_ARG> m_UnlockStructList = new List<UNLOCK_ARG>();     //!< Unlockリスト
                                                     // GetLockState
    private List<GETLOCKSTATE_ARG> m_GetLockStateStructList = new List<GETLOCKSTATE_ARG>();     //!< GetLockStateリスト

    // Reliable送信
    private List<RELIABLE_ARG> m_ReliableStructList = new List<RELIABLE_ARG>();     //!< Reliable送信リスト
                                                         // Unreliable送信
    private List<UNRELIABLE_ARG> m_UnreliableStructList = new List<UNRELIABLE_ARG>();     //!< Unreliable送信リスト

    /// <summary>
    /// Scratch holders for lock results: Update resets them to uint.MaxValue and -1 before handling
    /// each async result, so a lock callback that gets no data from the plugin sees these sentinel
    /// values.
    /// </summary>
    private uint m_LockCId = uint.MaxValue;
    private int m_LockState = -1;
    //==============================================================================
    /*!
      @brief    MonoBehaviourの初期化
    */
    //==============================================================================
    public override void Awake()
    {
        // WUNC_Core's Awake runs first; the shared static lists are then emptied so no earlier
        // browse or station data remains.
        base.Awake();
        s_BrowsedSessionList.Clear();
        s_PiaStationList.Clear();
        // Loads the startup settings from the inspector fields once; a bad hex m_GameServerId
        // throws here.
        GetSessionStartUpParam( ref s_StartUpSetting );
    }
    //==============================================================================
    /*!
      @brief    アプリケーション起動時の初期化
    */
    //==============================================================================
    public override void Start()
    {
        base.Start();
    }
    //==============================================================================
    /*!
      @brief    アプリケーション終了時に呼ばれる関数
    */
    //==============================================================================
    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }
    //==============================================================================
    /*!
      @brief    フレーム更新
    */
    //==============================================================================
    public override void Update()
    {
        // The base update runs first, before any result below is dispatched.
        base.Update();
        // Async待機を見る
        foreach ( WUNC_Core.WUNC_ASYNCRESULT res in WUNC_Core.s_AsyncResultList )
        {
            // ret starts false for each result and is set true only inside a matching entry, so a
            // result with no queued entry calls nothing.
            bool ret = false;
            // The lock sentinels are reset for every result, so values read for one lock result
            // never carry into the next.
            this.m_LockCId = uint.MaxValue;
            this.m_LockState = -1;
            // The codes are stored on the instance so the callbacks below can report them; the
            // error code is cast to int for QSUCCEEDED.
            this.m_NetErrCode = res.netErrCode;
            this.m_ReturnCode = res.returnCode;
            this.m_ErrCode = (int)res.errCode;

            // A network error is only logged here; each job case below makes its own success
            // decision.
            if ( this.m_NetErrCode != (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE )
            {
                ret = false;
                WUNC_Core.WUNC_LOG( "U:: *** NetworkErrorCode:" + this.m_NetErrCode );
                // The return code is logged in hex, so 255 appears as 0xff.
                WUNC_Core.WUNC_LOG( "U:: *** ReturnCode      :" + String.Format( "0x{0:x}" , this.m_ReturnCode ) );
            }

            // The job number decides which pending list holds the request; job numbers with no
            // case fall through the switch and nothing is called.
            switch ( res.num )
            {
                // ランダムセッション参加
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOINRANDOM:
                    // Walks backwards so removing an entry does not shift the entries still to be
                    // visited.
                    for ( int i = m_RandomSessionStructList.Count - 1; i >= 0 ; --i )
                    {
                        if ( m_RandomSessionStructList[i].asyncId == res.asyncId )
                        {
                            // Success needs all three: no network error, and both the return code
                            // and the error code accepted by WUNC_Core.QSUCCEEDED.
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                                WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_RandomSessionStructList[i].callback != null )
                            {
                                // The callback runs before the entry is removed; requests it
                                // starts are appended at the end of their lists, so index i still
                                // names this entry afterwards.
                                m_RandomSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            // Releases the plugin's stored result for this id once the callback
                            // has consumed the codes.
                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_RandomSessionStructList[i].asyncId );
                            m_RandomSessionStructList.Remove( m_RandomSessionStructList[i] );

                        }
                    }
                    break;

                // セッション親作成
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_CREATESESSION:
                    // Same match, callback, release and remove sequence as the random-join case,
                    // against the create list.
                    for ( int i = m_CreateSessionStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_CreateSessionStructList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_CreateSessionStructList[i].callback != null )
                            {
                                m_CreateSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_CreateSessionStructList[i].asyncId );
                            m_CreateSessionStructList.Remove( m_CreateSessionStructList[i] );
                        }

                    }
                    break;

                // セッション親検索
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_BROWSE:
                    for ( int i = m_BrowseSessionStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_BrowseSessionStructList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            // Rebuilds s_BrowsedSessionList from the plugin before the callback,
                            // whether or not the browse succeeded, so the handler reads this
                            // browse's results.
                            SetUpBrowsedSessionList();
                            if ( m_BrowseSessionStructList[i].callback != null )
                            {
                                m_BrowseSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_BrowseSessionStructList[i].asyncId );
                            m_BrowseSessionStructList.Remove( m_BrowseSessionStructList[i] );
                        }
                    }
                    break;

                // セッション親Join参加
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOIN:
                    // Completes join requests queued by PiaSessionJoinAsync with the same
                    // three-code success rule.
                    for ( int i = m_JoinSessionStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_JoinSessionStructList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_JoinSessionStructList[i].callback != null )
                            {
                                m_JoinSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_JoinSessionStructList[i].asyncId );
                            m_JoinSessionStructList.Remove( m_JoinSessionStructList[i] );
                        }
                    }
                    break;

                // セッション親退出
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_LEAVESESSION:
                    // Completes leave requests; these callbacks also get the async id so a cleanup
                    // queued under it can be found.
                    for ( int i = m_LeaveSessionStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_LeaveSessionStructList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_LeaveSessionStructList[i].callback != null )
                            {
                                m_LeaveSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode , m_LeaveSessionStructList[i].asyncId );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_LeaveSessionStructList[i].asyncId );
                            m_LeaveSessionStructList.Remove( m_LeaveSessionStructList[i] );
                        }
                    }
                    break;

                // セッション親再開
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_OPENPARTICIPATION:
                    // Completes open-participation requests queued by PiaSessionOpenAsync.
                    for ( int i = m_OpenSessionStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_OpenSessionStructList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_OpenSessionStructList[i].callback != null )
                            {
                                m_OpenSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_OpenSessionStructList[i].asyncId );
                            m_OpenSessionStructList.Remove( m_OpenSessionStructList[i] );
                        }
                    }
                    break;

                // セッション親閉鎖
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_CLOSEPARTICIPATION:
                    // Completes close-participation requests queued by PiaSessionCloseAsync.
                    for ( int i = m_CloseSessionStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_CloseSessionStructList[i].asyncId == res.asyncId )
                        {

                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_CloseSessionStructList[i].callback != null )
                            {
                                m_CloseSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_CloseSessionStructList[i].asyncId );
                            m_CloseSessionStructList.Remove( m_CloseSessionStructList[i] );
                        }
                    }
                    break;

                // セッションスタートアップ
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_PIASESSION_STARTSESSION:
                    // Startup results can complete requests made by InitializeNexs: their callback
                    // is PiaInitCallBack, which resumes the original job using async_num.
                    WUNC_Core.WUNC_LOG( String.Format( "PiaSessionStartUp End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_PiaSessionStartArgList.Count:{0}" , m_PiaSessionStartArgList.Count ) );
                    for ( int i = m_PiaSessionStartArgList.Count - 1; i >= 0; --i )
                    {
                        if ( m_PiaSessionStartArgList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                                WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_PiaSessionStartArgList[i].callback != null )
                            {
                                // async_num and asyncId are both passed so PiaInitCallBack can
                                // locate the parked request in the list for that job.
                                m_PiaSessionStartArgList[i].callback(
                                    ret ,
                                    m_PiaSessionStartArgList[i].async_num ,
                                    this.m_NetErrCode ,
                                    this.m_ReturnCode ,
                                    m_PiaSessionStartArgList[i].asyncId
                                );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_PiaSessionStartArgList[i].asyncId );
                            m_PiaSessionStartArgList.Remove( m_PiaSessionStartArgList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_PiaSessionStartArgList Remove Count:{0}" , m_PiaSessionStartArgList.Count ) );
                        }
                    }
                    break;
                // Completes cleanups from PiaSessionCleanUpAsync, including those started after a
                // leave by PiaSessionFromLeaveToCleanCallBack.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_PIASESSION_CLEANUPSESSION:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaSessionCleanUp End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_PiaSessionCleanArgList.Count:{0}" , m_PiaSessionCleanArgList.Count ) );
                    for ( int i = m_PiaSessionCleanArgList.Count - 1; i >= 0; --i )
                    {
                        if ( m_PiaSessionCleanArgList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_PiaSessionCleanArgList[i].callback != null )
                            {
                                m_PiaSessionCleanArgList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_PiaSessionCleanArgList[i].asyncId );
                            m_PiaSessionCleanArgList.Remove( m_PiaSessionCleanArgList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_PiaSessionCleanArgList Remove Count:{0}" , m_PiaSessionCleanArgList.Count ) );
                        }
                    }
                    break;

                // Completes reliable sends queued by PiaReliableSendMsg.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_TRANSPORT_SEND_RELIABLE:
                    for ( int i = m_ReliableStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_ReliableStructList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_ReliableStructList[i].callback != null )
                            {
                                m_ReliableStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_ReliableStructList[i].asyncId );
                            m_ReliableStructList.Remove( m_ReliableStructList[i] );
                        }
                    }
                    break;

                // Completes unreliable sends queued by PiaUnreliableSendMsgStation.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_TRANSPORT_SEND_UNRELIABLE:
                    for ( int i = m_UnreliableStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_UnreliableStructList[i].asyncId == res.asyncId )
                        {
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_UnreliableStructList[i].callback != null )
                            {
                                m_UnreliableStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_UnreliableStructList[i].asyncId );
                            m_UnreliableStructList.Remove( m_UnreliableStructList[i] );
                        }
                    }
                    break;


                // The sync and clone cases each reset ret to false before judging, then follow the
                // same match, callback, release and remove sequence.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_STARTSYNC:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaSyncStart End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_StartSyncStructList.Count:{0}" , m_StartSyncStructList.Count ) );
                    for ( int i = m_StartSyncStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_StartSyncStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_StartSyncStructList[i].callback != null )
                            {
                                m_StartSyncStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_StartSyncStructList[i].asyncId );
                            m_StartSyncStructList.Remove( m_StartSyncStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_StartSyncStructList Remove Count:{0}" , m_StartSyncStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaSyncEndAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_ENDSYNC:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaSyncEnd End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_EndSyncStructList.Count:{0}" , m_EndSyncStructList.Count ) );
                    for ( int i = m_EndSyncStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_EndSyncStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_EndSyncStructList[i].callback != null )
                            {
                                m_EndSyncStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_EndSyncStructList[i].asyncId );
                            m_EndSyncStructList.Remove( m_EndSyncStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_EndSyncStructList Remove Count:{0}" , m_EndSyncStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaSyncEndAloneAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_ENDSYNC_ALONE:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaSyncEndAlone End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_EndAloneSyncStructList.Count:{0}" , m_EndAloneSyncStructList.Count ) );
                    for ( int i = m_EndAloneSyncStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_EndAloneSyncStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_EndAloneSyncStructList[i].callback != null )
                            {
                                m_EndAloneSyncStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_EndAloneSyncStructList[i].asyncId );
                            m_EndAloneSyncStructList.Remove( m_EndAloneSyncStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_EndAloneSyncStructList Remove Count:{0}" , m_EndAloneSyncStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaCloneStartAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_START:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneStart End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_StartCloneStructList.Count:{0}" , m_StartCloneStructList.Count ) );
                    for ( int i = m_StartCloneStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_StartCloneStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_StartCloneStructList[i].callback != null )
                            {
                                m_StartCloneStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_StartCloneStructList[i].asyncId );
                            m_StartCloneStructList.Remove( m_StartCloneStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_StartCloneStructList Remove Count:{0}" , m_StartCloneStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaCloneStopAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_STOP:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneStop End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_StopCloneStructList.Count:{0}" , m_StopCloneStructList.Count ) );
                    for ( int i = m_StopCloneStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_StopCloneStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_StopCloneStructList[i].callback != null )
                            {
                                m_StopCloneStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_StopCloneStructList[i].asyncId );
                            m_StopCloneStructList.Remove( m_StopCloneStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_StopCloneStructList Remove Count:{0}" , m_StopCloneStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaCloneRegulateClockAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_REGULATECLOCK:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneRegulateClock End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_RegulateClockCloneStructList.Count:{0}" , m_RegulateClockCloneStructList.Count ) );
                    for ( int i = m_RegulateClockCloneStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_RegulateClockCloneStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_RegulateClockCloneStructList[i].callback != null )
                            {
                                m_RegulateClockCloneStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_RegulateClockCloneStructList[i].asyncId );
                            m_RegulateClockCloneStructList.Remove( m_RegulateClockCloneStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_RegulateClockCloneStructList Remove Count:{0}" , m_RegulateClockCloneStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaCloneRegisterAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_REGISTER:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneRegister End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_RegisterCloneStructList.Count:{0}" , m_RegisterCloneStructList.Count ) );
                    for ( int i = m_RegisterCloneStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_RegisterCloneStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_RegisterCloneStructList[i].callback != null )
                            {
                                m_RegisterCloneStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_RegisterCloneStructList[i].asyncId );
                            m_RegisterCloneStructList.Remove( m_RegisterCloneStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_RegisterCloneStructList Remove Count:{0}" , m_RegisterCloneStructList.Count ) );
                        }
                    }
                    break;
                // Completes requests queued by PiaCloneUnregisterAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_UNREGISTER:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneUnregister End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterCloneStructList.Count:{0}" , m_UnregisterCloneStructList.Count ) );
                    for ( int i = m_UnregisterCloneStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_UnregisterCloneStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_UnregisterCloneStructList[i].callback != null )
                            {
                                m_UnregisterCloneStructList[i].callback(
                                    ret ,
                                    this.m_NetErrCode ,
                                    this.m_ReturnCode
                                );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_UnregisterCloneStructList[i].asyncId );
                            m_UnregisterCloneStructList.Remove( m_UnregisterCloneStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterCloneStructList Remove Count:{0}" , m_UnregisterCloneStructList.Count ) );
                        }
                    }
                    break;
                // Completes requests queued by PiaCloneUnregisterAllAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_UNREGISTERALL:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneUnregisterAll End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterCloneAllStructList.Count:{0}" , m_UnregisterCloneAllStructList.Count ) );
                    for ( int i = m_UnregisterCloneAllStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_UnregisterCloneAllStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_UnregisterCloneAllStructList[i].callback != null )
                            {
                                m_UnregisterCloneAllStructList[i].callback(
                                    ret ,
                                    this.m_NetErrCode ,
                                    this.m_ReturnCode
                                );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_UnregisterCloneAllStructList[i].asyncId );
                            m_UnregisterCloneAllStructList.Remove( m_UnregisterCloneAllStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterCloneAllStructList Remove Count:{0}" , m_UnregisterCloneAllStructList.Count ) );
                        }
                    }
                    break;


                // Completes requests queued by PiaCloneRegisterElementAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_REGISTERELEMENT:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneRegisterElement End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_RegisterElementStructList.Count:{0}" , m_RegisterElementStructList.Count ) );
                    for ( int i = m_RegisterElementStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_RegisterElementStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_RegisterElementStructList[i].callback != null )
                            {
                                m_RegisterElementStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_RegisterElementStructList[i].asyncId );
                            m_RegisterElementStructList.Remove( m_RegisterElementStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_RegisterElementStructList Remove Count:{0}" , m_RegisterElementStructList.Count ) );
                        }
                    }
                    break;
                // Completes requests queued by PiaCloneUnregisterElementAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_UNREGISTERELEMENT:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneUnregisterElement End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterElementStructList.Count:{0}" , m_UnregisterElementStructList.Count ) );
                    for ( int i = m_UnregisterElementStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_UnregisterElementStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_UnregisterElementStructList[i].callback != null )
                            {
                                m_UnregisterElementStructList[i].callback(
                                    ret ,
                                    this.m_NetErrCode ,
                                    this.m_ReturnCode
                                );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_UnregisterElementStructList[i].asyncId );
                            m_UnregisterElementStructList.Remove( m_UnregisterElementStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterElementStructList Remove Count:{0}" , m_UnregisterElementStructList.Count ) );
                        }
                    }
                    break;
                // Completes requests queued by PiaCloneUnregisterElementAllAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_UNREGISTERELEMENTALL:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneUnregisterElementAll End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterElementAllStructList.Count:{0}" , m_UnregisterElementAllStructList.Count ) );
                    for ( int i = m_UnregisterElementAllStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_UnregisterElementAllStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_UnregisterElementAllStructList[i].callback != null )
                            {
                                m_UnregisterElementAllStructList[i].callback(
                                    ret ,
                                    this.m_NetErrCode ,
                                    this.m_ReturnCode
                                );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_UnregisterElementAllStructList[i].asyncId );
                            m_UnregisterElementAllStructList.Remove( m_UnregisterElementAllStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_UnregisterElementAllStructList Remove Count:{0}" , m_UnregisterElementAllStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaCloneDeleteAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_DELETE:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneDelete End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_DeleteCloneStructList.Count:{0}" , m_DeleteCloneStructList.Count ) );
                    for ( int i = m_DeleteCloneStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_DeleteCloneStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            // Delete results count as successful when the error code passes
                            // QSUCCEEDED alone; the network and return codes are passed to the
                            // callback but not tested.
                            if ( WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_DeleteCloneStructList[i].callback != null )
                            {
                                m_DeleteCloneStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_DeleteCloneStructList[i].asyncId );
                            m_DeleteCloneStructList.Remove( m_DeleteCloneStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_DeleteCloneStructList Remove Count:{0}" , m_DeleteCloneStructList.Count ) );
                        }
                    }
                    break;

                // Completes requests queued by PiaCloneDeleteAllAsync.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_DELETEALL:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneDeleteAll End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_DeleteCloneAllStructList.Count:{0}" , m_DeleteCloneAllStructList.Count ) );
                    for ( int i = m_DeleteCloneAllStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_DeleteCloneAllStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            // Uses the same error-code-only rule as the single delete.
                            if ( WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                            }

                            if ( m_DeleteCloneAllStructList[i].callback != null )
                            {
                                m_DeleteCloneAllStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_DeleteCloneAllStructList[i].asyncId );
                            m_DeleteCloneAllStructList.Remove( m_DeleteCloneAllStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_DeleteCloneAllStructList Remove Count:{0}" , m_DeleteCloneAllStructList.Count ) );
                        }
                    }
                    break;

                // Completes try-lock requests; the lock id and state come from the result's two
                // pointers.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_TRYLOCK:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneTryLock End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_TryLockStructList.Count:{0}" , m_TryLockStructList.Count ) );
                    for ( int i = m_TryLockStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_TryLockStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                                // The lock id and state are read only on success, and only through
                                // non-null pointers.
                                // Otherwise the callback gets the reset values uint.MaxValue and
                                // -1.
                                if ( res.pParam1.ToInt64() != 0 )
                                {
                                    this.m_LockCId = (uint)Marshal.ReadInt32( res.pParam1 );
                                }
                                if ( res.pParam2.ToInt64() != 0 )
                                {
                                    this.m_LockState = Marshal.ReadInt32( res.pParam2 );
                                }
                            }

                            if ( m_TryLockStructList[i].callback != null )
                            {
                                m_TryLockStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode , this.m_LockCId , this.m_LockState );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_TryLockStructList[i].asyncId );
                            m_TryLockStructList.Remove( m_TryLockStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_TryLockStructList Remove Count:{0}" , m_TryLockStructList.Count ) );
                        }
                    }
                    break;
                // Completes unlock requests, reading the lock id and state the same way as
                // try-lock.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_UNLOCK:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneUnlock End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_UnlockStructList.Count:{0}" , m_UnlockStructList.Count ) );
                    for ( int i = m_UnlockStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_UnlockStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                                // Marshal.ReadInt32 reads four bytes; the cid is then cast to
                                // uint, so a stored -1 reports as 4294967295.
                                if ( res.pParam1.ToInt64() != 0 )
                                {
                                    this.m_LockCId = (uint)Marshal.ReadInt32( res.pParam1 );
                                }
                                if ( res.pParam2.ToInt64() != 0 )
                                {
                                    this.m_LockState = Marshal.ReadInt32( res.pParam2 );
                                }
                            }

                            if ( m_UnlockStructList[i].callback != null )
                            {
                                m_UnlockStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode , this.m_LockCId , this.m_LockState );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_UnlockStructList[i].asyncId );
                            m_UnlockStructList.Remove( m_UnlockStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_UnlockStructList Remove Count:{0}" , m_UnlockStructList.Count ) );
                        }
                    }
                    break;
                // Completes lock-status requests, reading the lock id and state the same way as
                // try-lock.
                case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_CLONE_GETLOCKSTATUS:
                    WUNC_Core.WUNC_LOG( String.Format( "PiaCloneGetLockState End res.asyncId:{0}" , res.asyncId ) );

                    WUNC_Core.WUNC_LOG( String.Format( "m_GetLockStateStructList.Count:{0}" , m_GetLockStateStructList.Count ) );
                    for ( int i = m_GetLockStateStructList.Count - 1; i >= 0; --i )
                    {
                        if ( m_GetLockStateStructList[i].asyncId == res.asyncId )
                        {
                            this.m_NetErrCode = res.netErrCode;
                            this.m_ReturnCode = res.returnCode;
                            this.m_ErrCode = (int)res.errCode;
                            ret = false;
                            if ( this.m_NetErrCode == (uint)WiiUNexPlugin.NNET_ERROR_CODE.NN_NET_ERROR_NONE &&
                            WUNC_Core.QSUCCEEDED( this.m_ReturnCode ) && WUNC_Core.QSUCCEEDED( this.m_ErrCode ) )
                            {
                                ret = true;
                                if ( res.pParam1.ToInt64() != 0 )
                                {
                                    this.m_LockCId = (uint)Marshal.ReadInt32( res.pParam1 );
                                }
                                if ( res.pParam2.ToInt64() != 0 )
                                {
                                    this.m_LockState = Marshal.ReadInt32( res.pParam2 );
                                }
                                // Logged only on success, showing the values just read, or the
                                // sentinels where a pointer was zero.
                                WUNC_Core.WUNC_LOG( String.Format( "GetLockState Success cid:{0} state:{1}" , this.m_LockCId , this.m_LockState ) );
                            }

                            if ( m_GetLockStateStructList[i].callback != null )
                            {
                                m_GetLockStateStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode , this.m_LockCId , this.m_LockState );
                            }

                            WiiUNexPlugin.InitAsyncResultByAsyncId( m_GetLockStateStructList[i].asyncId );
                            m_GetLockStateStructList.Remove( m_GetLockStateStructList[i] );
                            WUNC_Core.WUNC_LOG( String.Format( "m_GetLockStateStructList Remove Count:{0} cid:{1} state:{2}" , m_GetLockStateStructList.Count , this.m_LockCId , this.m_LockState ) );
                        }
                    }
                    break;
            }
        }

        // 受信データのチェック

        // Transportで受信
        if ( WUNC_Core.s_PiaTransport.count > 0 )
        {
            // count is the number of packet structs at pDataList; nothing runs on frames where it
            // is 0.
            WUNC_Core.WUNC_LOG( "trans.count " + WUNC_Core.s_PiaTransport.count );

            // Walks the native array with a moving pointer rather than by index.
            IntPtr tRecvPointer = WUNC_Core.s_PiaTransport.pDataList;

            for ( int i = 0 ; i < WUNC_Core.s_PiaTransport.count ; i++ )
            {
                // Marshals one header struct that carries the size, sender id, reliability flag
                // and a pointer to the payload.
                WiiUNexPlugin.WUPP_TRANSPORT_UPDATEDATA_INT tmp = (WiiUNexPlugin.WUPP_TRANSPORT_UPDATEDATA_INT)Marshal.PtrToStructure( tRecvPointer, typeof( WiiUNexPlugin.WUPP_TRANSPORT_UPDATEDATA_INT ) );

                WUNC_Core.WUNC_LOG( " i "
                                    + i
                                    + " tmp.size "
                                    + tmp.size
                                    + " tmp.sId "
                                    + tmp.sId
                                    );

                // The payload is copied into a managed array so the callback gets data that stays
                // valid after s_PiaTransport.Free below; a size of 0 yields an empty array.
                byte[] tmpBuffer = new byte[tmp.size];
                Marshal.Copy( tmp.pBuffer , tmpBuffer , 0 , tmp.size );
                // Logs the payload as hyphen-separated hex, so the bytes 1 and 171 appear as
                // "01-AB".
                WUNC_Core.WUNC_LOG( System.BitConverter.ToString( tmpBuffer ) );
                if ( ReceiveCallback != null )
                {
                    // Called once per packet, in array order, during Update.
                    ReceiveCallback( tmp.reliable , tmp.sId , tmpBuffer );
                }
                else
                {
                    WUNC_Core.WUNC_LOG( "Transport ReceiveCallback = null!" );
                }

                // Steps to the next struct by its marshalled size. With a 40-byte struct, for
                // example, element 2 sits at pDataList + 80.
                tRecvPointer = new IntPtr( tRecvPointer.ToInt64() + Marshal.SizeOf( typeof( WiiUNexPlugin.WUPP_TRANSPORT_UPDATEDATA_INT ) ) );
            }

            // Frees the native receive data after every packet has been delivered; receivers must
            // keep only the copied array, never tmp.pBuffer.
            WUNC_Core.s_PiaTransport.Free();
        }
        // Cloneで受信
        if ( WUNC_Core.s_CloneElementValueList.Count > 0 )
        {
            // The shared list object itself is passed; it is emptied right after, so a receiver
            // that needs values later must copy them during the call.
            if ( ReceiveCloneCallback != null )
            {
                ReceiveCloneCallback( WUNC_Core.s_CloneElementValueList );
            }
            else
            {
                WUNC_Core.WUNC_LOG( " Un Setting ReceiveCloneCallback!" );
            }

            for ( int i = 0 ; i < WUNC_Core.s_CloneElementValueList.Count ; i++ )
            {
                // Each entry is freed before the list is cleared, so PiaCloneGetElementValue can
                // find values only between their arrival and this point, for example inside
                // ReceiveCloneCallback.
                WUNC_Core.s_CloneElementValueList[i].Free();
            }

            WUNC_Core.s_CloneElementValueList.Clear();
        }

    }


    /// <summary>
    /// Advances initialization by at most one stage per call: it checks common, NEX, inet,
    /// transport, sync, clone, session, login and session startup in that order, starts the first
    /// one not yet done with the caller's async_num, and returns 1 with that stage's async id. It
    /// returns -1 for stages whose start call returns false and 0 once every stage reports done,
    /// which tells the caller to make its real request.
    /// </summary>
    int InitializeNexs( int async_num , ref uint async_id )
    {
        bool ret = false;

        if ( !WiiUNexPlugin.IsCommonInitialized() )
        {
            // Every stage passes async_num through so its completion callback can route back to
            // the parked request of the same job.
            PIACOMMON_INIT_ARG tmp = new PIACOMMON_INIT_ARG();
            tmp.async_num = async_num;
            // PiaInitCallBack receives the completion and reissues the parked request, which calls
            // this method again for the next stage.
            tmp.callback = PiaInitCallBack;
            ret = InitPiaCommonAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.async_id;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if ( !WiiUNexPlugin.IsInitializedNex() )
        {
            NEXINIT_ARG tmp = new NEXINIT_ARG();
            tmp.async_num = async_num;
            // The NEX stage reports completion through NexInitCallBack rather than
            // PiaInitCallBack.
            tmp.callback = NexInitCallBack;
            NexInitAsync( ref tmp );
            async_id = tmp.async_id;
            return 1;
        }
        if ( !WiiUNexPlugin.IsInetInitialized() )
        {
            PIAINET_INIT_ARG tmp = new PIAINET_INIT_ARG();
            tmp.async_num = async_num;
            tmp.callback = PiaInitCallBack;
            ret = InitPiaInetAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.async_id;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if ( !WiiUNexPlugin.IsTransportInitialized() )
        {
            PIATRANSPORT_INIT_ARG tmp = new PIATRANSPORT_INIT_ARG();
            tmp.async_num = async_num;
            tmp.callback = PiaInitCallBack;
            ret = InitPiaTransportAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.async_id;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if ( !WiiUNexPlugin.IsInitializedPiaSync() )
        {
            PIASYNC_INIT_ARG tmp = new PIASYNC_INIT_ARG();
            tmp.async_num = async_num;
            tmp.callback = PiaInitCallBack;
            ret = InitPiaSyncAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.async_id;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if ( !WiiUNexPlugin.IsInitializedPiaClone() )
        {
            PIACLONE_INIT_ARG tmp = new PIACLONE_INIT_ARG();
            tmp.async_num = async_num;
            tmp.callback = PiaInitCallBack;
            ret = InitPiaCloneAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.async_id;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if ( !WiiUNexPlugin.IsSessionInitialized() )
        {
            PIASESSION_INIT_ARG tmp = new PIASESSION_INIT_ARG();
            tmp.async_num = async_num;
            tmp.callback = PiaInitCallBack;
            ret = InitPiaSessionAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.async_id;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if ( !WiiUNexPlugin.IsNGSLogined() )
        {
            LOGIN_ARG tmp = new LOGIN_ARG();
            tmp.async_num = async_num;
            // Login completion goes to PiaLoginCallBack.
            tmp.callback = PiaLoginCallBack;
            ret = LoginAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.async_id;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if ( !WiiUNexPlugin.IsSessionStartUped() )
        {
            // The startup stage goes through PiaSessionStartUpAsync, which queues it in
            // m_PiaSessionStartArgList; Update later hands its result to PiaInitCallBack with this
            // async_num.
            PIASESSION_START_ARG tmp = new PIASESSION_START_ARG();
            tmp.async_num = async_num;
            tmp.callback = PiaInitCallBack;
            ret = PiaSessionStartUpAsync( ref tmp );
            if ( ret )
            {
                async_id = tmp.asyncId;
                return 1;
            }
            else
            {
                return -1;
            }
        }

        // Every stage is done; the caller goes on with its own native request.
        return 0;
    }

    //==============================================================================
    /*!
      @brief      nex初期化完了時に呼ばれる関数

      @executethread  MainThread or SubThread

      @param[in]  ret          初期化完了時に true、それ以外は false
      @param[in]  async_num    非同期処理番号
      @param[in]  statuscode   0 なら成功
                               それ以外は失敗
    */
    //==============================================================================
    void NexInitCallBack( bool ret , int async_num , UInt32 neterrcode , int returncode , UInt32 async_id )
    {
        // Stores the codes on the instance so the failure callbacks below report them.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;

        WUNC_Core.WUNC_LOG( String.Format( "WUNA_Pia:: Nex Init Async End" ) );
        WUNC_Core.WUNC_LOG( String.Format( "ret             :" ) + ret );
        WUNC_Core.WUNC_LOG( String.Format( "Async Num       :" ) + async_num );
        WUNC_Core.WUNC_LOG( String.Format( "NetworkErrorCode:{0}" , neterrcode ) );
        WUNC_Core.WUNC_LOG( String.Format( "ReturnCode      :0x{0:x}" , returncode ) );

        // async_num is the job number the request was parked under; each case resumes or fails the
        // requests of that job, and there is no startup case here.
        switch ( async_num )
        {
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOINRANDOM:
                WUNC_Core.WUNC_LOG( String.Format( "NexInit For Random Session" ) );
                // Matches by the init stage's async id, which the parked request received from
                // InitializeNexs.
                for ( int i = m_RandomSessionStructList.Count - 1 ; i >= 0 ; --i )
                {
                    if ( m_RandomSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            // On success the request is reissued; InitializeNexs then starts the
                            // next stage or, once all are done, the real call, and either way a
                            // new entry with a new id is appended.
                            PiaSessionRandomJoinAsync( m_RandomSessionStructList[i] );
                        }
                        else if ( m_RandomSessionStructList[i].callback != null )
                        {
                            // On failure the request ends here: its callback gets false plus the
                            // init stage's codes, and it is not retried.
                            m_RandomSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }
                        // The finished entry is removed afterwards; the reissued copy went to the
                        // end of the list, so index i still points at the old entry.
                        m_RandomSessionStructList.Remove( m_RandomSessionStructList[i] );

                    }
                }
                break;

            // Same resume-or-fail handling for create requests.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_CREATESESSION:
                WUNC_Core.WUNC_LOG( String.Format( "NexInit For Create Session" ) );
                for ( int i = m_CreateSessionStructList.Count - 1 ; i >= 0 ; --i )
                {
                    if ( m_CreateSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionCreateAsync( m_CreateSessionStructList[i] );
                        }
                        else if ( m_CreateSessionStructList[i].callback != null )
                        {
                            m_CreateSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_CreateSessionStructList.Remove( m_CreateSessionStructList[i] );
                    }
                }
                break;

            // Same resume-or-fail handling for browse requests.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_BROWSE:
                WUNC_Core.WUNC_LOG( String.Format( "NexInit For Browse Session" ) );
                for ( int i = m_BrowseSessionStructList.Count - 1; i >= 0; --i )
                {
                    if ( m_BrowseSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionBrowseAsync( m_BrowseSessionStructList[i] );
                        }
                        else if ( m_BrowseSessionStructList[i].callback != null )
                        {
                            m_BrowseSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_BrowseSessionStructList.Remove( m_BrowseSessionStructList[i] );
                    }
                }
                break;

            // Same resume-or-fail handling for join requests.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOIN:
                WUNC_Core.WUNC_LOG( String.Format( "NexInit For Join Session" ) );
                for ( int i = m_JoinSessionStructList.Count - 1; i >= 0; --i )
                {
                    if ( m_JoinSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionJoinAsync( m_JoinSessionStructList[i] );
                        }
                        else if ( m_JoinSessionStructList[i].callback != null )
                        {
                            m_JoinSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_JoinSessionStructList.Remove( m_JoinSessionStructList[i] );
                    }
                }
                break;


        }
    }

    //==============================================================================
    /*!
      @brief      ログイン完了時に呼ばれる関数

      @executethread  MainThread or SubThread

      @param[in]  ret          ログイン完了時に true、それ以外は false
      @param[in]  pid          自身のPrincipal Id
      @param[in]  async_num    非同期処理番号
      @param[in]  statuscode   0 なら成功
                               それ以外は失敗
    */
    //==============================================================================
    void PiaLoginCallBack( bool ret , int async_num , uint pid , UInt32 neterrcode , int returncode , UInt32 async_id )
    {
        // Stores the codes so a failed login reports them to the parked request's callback.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;

        WUNC_Core.WUNC_LOG( String.Format( "WUNA_Pia:: Login Async End" ) );
        WUNC_Core.WUNC_LOG( String.Format( "ret             :" ) + ret );
        WUNC_Core.WUNC_LOG( String.Format( "Async Num       :" ) + async_num );
        // The principal id is only logged here; it is not stored.
        WUNC_Core.WUNC_LOG( String.Format( "PID             : {0}" , pid ) );
        WUNC_Core.WUNC_LOG( String.Format( "NetworkErrorCode:{0}" , neterrcode ) );
        WUNC_Core.WUNC_LOG( String.Format( "ReturnCode      :0x{0:x}" , returncode ) );

        // Routes like NexInitCallBack, so a successful login lets the parked request continue to
        // the next stage, here session startup.
        switch ( async_num )
        {
            // A failed login ends a random-join request with false and the login codes.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOINRANDOM:
                WUNC_Core.WUNC_LOG( String.Format( "Ngs Login For Random Session" ) );
                for ( int i = m_RandomSessionStructList.Count - 1 ; i >= 0 ; --i )
                {
                    if ( m_RandomSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionRandomJoinAsync( m_RandomSessionStructList[i] );
                        }
                        else if ( m_RandomSessionStructList[i].callback != null )
                        {
                            m_RandomSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }
                        m_RandomSessionStructList.Remove( m_RandomSessionStructList[i] );

                    }
                }
                break;

            // Create requests resume or fail on the login result the same way.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_CREATESESSION:
                WUNC_Core.WUNC_LOG( String.Format( "Ngs Login For Create Session" ) );
                for ( int i = m_CreateSessionStructList.Count - 1 ; i >= 0 ; --i )
                {
                    if ( m_CreateSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionCreateAsync( m_CreateSessionStructList[i] );
                        }
                        else if ( m_CreateSessionStructList[i].callback != null )
                        {
                            m_CreateSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_CreateSessionStructList.Remove( m_CreateSessionStructList[i] );
                    }
                }
                break;

            // Browse requests resume or fail on the login result the same way.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_BROWSE:
                WUNC_Core.WUNC_LOG( String.Format( "Ngs Login For Browse Session" ) );
                for ( int i = m_BrowseSessionStructList.Count - 1; i >= 0; --i )
                {
                    if ( m_BrowseSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionBrowseAsync( m_BrowseSessionStructList[i] );
                        }
                        else if ( m_BrowseSessionStructList[i].callback != null )
                        {
                            m_BrowseSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_BrowseSessionStructList.Remove( m_BrowseSessionStructList[i] );
                    }
                }
                break;

            // Join requests resume or fail on the login result the same way.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOIN:
                WUNC_Core.WUNC_LOG( String.Format( "Ngs Login For Join Session" ) );
                for ( int i = m_JoinSessionStructList.Count - 1; i >= 0; --i )
                {
                    if ( m_JoinSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionJoinAsync( m_JoinSessionStructList[i] );
                        }
                        else if ( m_JoinSessionStructList[i].callback != null )
                        {
                            m_JoinSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_JoinSessionStructList.Remove( m_JoinSessionStructList[i] );
                    }
                }
                break;

        }
    }
    //==============================================================================
    /*!
      @brief      セッション初期化完了時に呼ばれる関数

      @executethread  MainThread or SubThread

      @param[in]  ret          初期化完了時に true、それ以外は false
      @param[in]  async_num    非同期処理番号
      @param[in]  neterrcode   0 ならネットワークエラー無し
                               それ以外は失敗
      @param[in]  returncode   0 なら成功
                               それ以外は失敗
    */
    //==============================================================================
    void PiaInitCallBack( bool ret , int async_num , UInt32 neterrcode , int returncode , UInt32 async_id )
    {
        // Stores the codes for the failure callbacks below.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;

        WUNC_Core.WUNC_LOG( String.Format( "WUNA_Pia:: Init Async End" ) );
        WUNC_Core.WUNC_LOG( String.Format( "ret             :" ) + ret );
        WUNC_Core.WUNC_LOG( String.Format( "Async Num       :" ) + async_num );
        WUNC_Core.WUNC_LOG( String.Format( "NetworkErrorCode:{0}" , neterrcode ) );
        WUNC_Core.WUNC_LOG( String.Format( "ReturnCode      :0x{0:x}" , returncode ) );

        // Also receives startup-stage completions through Update, because InitializeNexs sets
        // PiaInitCallBack as the startup callback; those arrive with the parked job's number.
        switch ( async_num )
        {
            // A random-join request parked on an init or startup stage resumes here on success.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOINRANDOM:
                WUNC_Core.WUNC_LOG( String.Format( "Pia Init For Random Session" ) );
                for ( int i = m_RandomSessionStructList.Count - 1 ; i >= 0 ; --i )
                {
                    if ( m_RandomSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionRandomJoinAsync( m_RandomSessionStructList[i] );
                        }
                        else if ( m_RandomSessionStructList[i].callback != null )
                        {
                            m_RandomSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }
                        m_RandomSessionStructList.Remove( m_RandomSessionStructList[i] );

                    }
                }
                break;

            // Create requests resume or fail here the same way.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_CREATESESSION:
                WUNC_Core.WUNC_LOG( String.Format( "Pia Init For Create Session" ) );
                for ( int i = m_CreateSessionStructList.Count - 1 ; i >= 0 ; --i )
                {
                    if ( m_CreateSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionCreateAsync( m_CreateSessionStructList[i] );
                        }
                        else if ( m_CreateSessionStructList[i].callback != null )
                        {
                            m_CreateSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_CreateSessionStructList.Remove( m_CreateSessionStructList[i] );
                    }
                }
                break;

            // Browse requests resume or fail here the same way.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_BROWSE:
                WUNC_Core.WUNC_LOG( String.Format( "Pia Init For Browse Session" ) );
                for ( int i = m_BrowseSessionStructList.Count - 1; i >= 0; --i )
                {
                    if ( m_BrowseSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionBrowseAsync( m_BrowseSessionStructList[i] );
                        }
                        else if ( m_BrowseSessionStructList[i].callback != null )
                        {
                            m_BrowseSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_BrowseSessionStructList.Remove( m_BrowseSessionStructList[i] );
                    }
                }
                break;

            // Join requests resume or fail here the same way.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOIN:
                WUNC_Core.WUNC_LOG( String.Format( "Pia Init For Join Session" ) );
                for ( int i = m_JoinSessionStructList.Count - 1; i >= 0; --i )
                {
                    if ( m_JoinSessionStructList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            PiaSessionJoinAsync( m_JoinSessionStructList[i] );
                        }
                        else if ( m_JoinSessionStructList[i].callback != null )
                        {
                            m_JoinSessionStructList[i].callback( ret , this.m_NetErrCode , this.m_ReturnCode );
                        }

                        m_JoinSessionStructList.Remove( m_JoinSessionStructList[i] );
                    }
                }
                break;

            // Handles startup requests whose async_num is the startup job number itself: success
            // runs PiaSessionStartUpAsync again with a copy of the entry, which appends a new
            // entry with a fresh async id.
            case (int)WUPP_ASYNC_JOB.WUPP_ASYNC_PIASESSION_STARTSESSION:
                WUNC_Core.WUNC_LOG( String.Format( "Pia Init For Start Session" ) );
                for ( int i = m_PiaSessionStartArgList.Count - 1; i >= 0; --i )
                {
                    if ( m_PiaSessionStartArgList[i].asyncId == async_id )
                    {
                        if ( ret )
                        {
                            // A local copy is needed because a List element cannot be passed by
                            // ref.
                            PIASESSION_START_ARG ps_arg = m_PiaSessionStartArgList[i];
                            PiaSessionStartUpAsync( ref ps_arg );
                        }
                        else if ( m_PiaSessionStartArgList[i].callback != null )
                        {
                            m_PiaSessionStartArgList[i].callback(
                                ret ,
                                m_PiaSessionStartArgList[i].async_num ,
                                this.m_NetErrCode ,
                                this.m_ReturnCode ,
                                m_PiaSessionStartArgList[i].asyncId
                            );
                        }

                        // Removes the entry that just finished; a restarted copy, if any, sits at
                        // the end of the list.
                        m_PiaSessionStartArgList.Remove( m_PiaSessionStartArgList[i] );
                    }
                }
                break;

        }
    }


    //==============================================================================
    /*!
      @brief      セッションリーブからクリーンアップ完了までを
                  Pia_SessionDllTest側で行うための関数

      @executethread  MainThread or SubThread

      @param[in]  ret          完了時に true、それ以外は false
      @param[in]  neterrcode   0 ならネットワークエラー無し
                               それ以外は失敗
      @param[in]  returncode   0 なら成功
                               それ以外は失敗
    */
    //==============================================================================
    void PiaSessionFromLeaveToCleanCallBack( bool ret , UInt32 neterrcode , int returncode , UInt32 async_id )
    {

        // Stores the leave's codes on the instance; they are only logged, not handed on.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;

        WUNC_Core.WUNC_LOG( String.Format( "WUNA_Pia:: Pia Session From Leave To Clean" ) );
        WUNC_Core.WUNC_LOG( String.Format( "ret             :" ) + ret );
        WUNC_Core.WUNC_LOG( String.Format( "async_id             :" ) + async_id );
        WUNC_Core.WUNC_LOG( String.Format( "NetworkErrorCode:{0}" , neterrcode ) );
        WUNC_Core.WUNC_LOG( String.Format( "ReturnCode      :0x{0:x}" , returncode ) );

        // Looks up the cleanup request that PiaSessionLeaveAndCleanAsync stored under the leave's
        // async id.
        for ( int i = m_PiaSessionCleanArgList.Count - 1; i >= 0; --i )
        {
            if ( m_PiaSessionCleanArgList[i].asyncId == async_id )
            {
                // Starts cleanup whatever ret is, so a failed leave still leads to cleanup; the
                // cleanup's result reaches the stored callback through Update, or at once if the
                // cleanup cannot start.
                PiaSessionCleanUpAsync( m_PiaSessionCleanArgList[i] );
                // PiaSessionCleanUpAsync has appended an entry keyed by the new cleanup id; the
                // entry keyed by the leave id is removed here.
                m_PiaSessionCleanArgList.Remove( m_PiaSessionCleanArgList[i] );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    フレーム更新後
    */
    //==============================================================================
    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    //==============================================================================
    /*!
      @brief    Pia用 Unreliable送信
      @param    なし
      @return   なし
    */
    //==============================================================================
    public void PiaUnreliableSendMsgStation( WUNA_Pia.UNRELIABLE_ARG sendArg )
    {
        bool ret;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // The message array is passed to the plugin as-is.
        byte[] tMes = sendArg.message;
        // asyncId is written through ref into this method's copy of the struct, and that copy is
        // what gets queued; the caller's own struct keeps its old asyncId.
        ret = WiiUNexPlugin.Transport_SendUnreliable(
            sendArg.handle,
            sendArg.stationId,
            tMes,
            ref sendArg.asyncId
            );


        if ( ret )
        {
            // Update removes this entry when the unreliable-send result with the same id arrives.
            m_UnreliableStructList.Add( sendArg );
        }
        else
        {
            if ( sendArg.callback != null )
            {
                // An immediate refusal reports zero network error and zero return code, because no
                // native result exists yet.
                sendArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    Pia用　Reliable送信
      @param    なし
      @return   なし
    */
    //==============================================================================
    public void PiaReliableSendMsg( WUNA_Pia.RELIABLE_ARG sendArg )
    {
        bool ret;
        uint neterrcode = 0;
        int pReturnCode = 0;

        byte[] tMes = sendArg.message;
        // Same by-value pattern as the unreliable send: the filled asyncId lives only in the
        // queued copy.
        ret = WiiUNexPlugin.Transport_SendReliable(
            sendArg.handle,
            sendArg.stationId,
            tMes,
            ref sendArg.asyncId );

        if ( ret )
        {
            // Update removes this entry when the reliable-send result with the same id arrives.
            m_ReliableStructList.Add( sendArg );
        }
        else
        {
            if ( sendArg.callback != null )
            {
                // An immediate refusal reports false with zero codes.
                sendArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    /// <summary>
    /// Rebuilds the cached station list by probing station indices 0 to 31 one at a time and
    /// keeping those the plugin fills. Entries keep index order but skip gaps, so list position is
    /// not the station index: with stations at 0 and 3 the list has two entries and entry 1 is
    /// station 3.
    /// </summary>
    public static void UpdatePiaStationInfoList()
    {
        bool ret = false;
        s_PiaStationList.Clear();
        // 32 probes cover indices 0 to 31; the value 32 itself is used elsewhere in this class as
        // the no-station index.
        for ( uint i = 0; i < 32u ; i++ )
        {
            WiiUNexPlugin.WUPP_STATION_DATA buffer = new WiiUNexPlugin.WUPP_STATION_DATA();

            ret = WiiUNexPlugin.Transport_GetStationDataByStationIndex( ref buffer , i );
            if ( ret )
            {
                s_PiaStationList.Add( buffer );
            }
        }
    }



    //==============================================================================
    /*!
      @brief      Pia用のNN_PIA_Sessionライブラリを終了
    */
    //==============================================================================
    public bool PiaSessionFinalize()
    {
        bool ret = false;

        return ret;
    }

    //==============================================================================
    /*!
      @brief    Pia用のセッションのスタートアップ
    */
    //==============================================================================
    public void GetSessionStartUpParam( ref WUNA_Pia.PIASESSIONSTART_UP_SETTING startUpArg )
    {
        // Convert.ToUInt32 with base 16 reads hex digits, so "ff" gives 255, while text such as
        // "xyz" throws a FormatException.
        startUpArg.matchMakeGameId = System.Convert.ToUInt32( m_GameServerId , 16 );
        startUpArg.bUsingHostMigration = m_HostMigrationMode;
        // The name stays a string here and is turned into code units only when startup runs.
        startUpArg.sessionName = m_UseName;
        startUpArg.language = m_Language;
        startUpArg.maxSilenceTime = (uint)m_SessionMaxSilenceTime;
        startUpArg.keepAliveSendingInterval = (uint)m_SessionKeepAliveInterval;
    }

    //==============================================================================
    /*!
      @brief    Pia用のセッションのスタートアップ
    */
    //==============================================================================
    public void SetSessionStartUpParam( WUNA_Pia.PIASESSIONSTART_UP_SETTING startUpArg )
    {
        // Replaces the static settings read by the next PiaSessionStartUpAsync, including startups
        // run from InitializeNexs; they stay until ResetSessionStartUpParam or another set.
        s_StartUpSetting = startUpArg;
    }
    //==============================================================================
    /*!
      @brief    Pia用のセッションのスタートアップ
    */
    //==============================================================================
    public void ResetSessionStartUpParam()
    {
        // Reloads from the inspector fields, discarding any settings given to
        // SetSessionStartUpParam.
        GetSessionStartUpParam( ref s_StartUpSetting );
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションランダム参加用の引数解釈
    */
    //==============================================================================
    public void GetRandomSessionParam( ref WUNA_Pia.RANDOM_SESSION_ARG randomSessionArg )
    {
        WiiUNexPlugin.WUPP_CREATE_SESSION_SETTING createSetting =
            new WiiUNexPlugin.WUPP_CREATE_SESSION_SETTING();
        WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA searchSetting1 =
            new WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA();
        WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA searchSetting2 =
            new WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA();

        // The create settings come from the inspector create fields.
        GetCreateParam( ref createSetting );

        randomSessionArg.createSetting = createSetting;
        GetSearchParam( ref searchSetting1 );

        randomSessionArg.searchSetting1 = searchSetting1;
        // Both search settings are built from the same inspector fields, so the fallback criteria
        // equal the first unless the caller changes one after this call.
        GetSearchParam( ref searchSetting2 );

        randomSessionArg.searchSetting2 = searchSetting2;
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションクリエート引数解釈
    */
    //==============================================================================
    public void GetCreateParam( ref WiiUNexPlugin.WUPP_CREATE_SESSION_SETTING createSetting )
    {
        uint setGameMode = 0;
        // UInt32.TryParse accepts only unsigned decimal text, so "abc" or an empty string becomes
        // 0.
        if ( !UInt32.TryParse( m_GameMode , out setGameMode ) )
        {
            setGameMode = 0;
        }
        createSetting.gameMode = setGameMode;
        // Casting a negative int wraps around, so -1 becomes 4294967295.
        createSetting.maxParticipants = (uint)m_MaxParticipants;
        createSetting.minParticipants = (uint)m_MinParticipants;
        createSetting.sessionType = (uint)m_SystemType;
        // Given in bytes at two per char, matching UTF-16 code units, so "pass" is sent with
        // length 8.
        createSetting.userPasswordLength = (uint)m_UserPassword.Length * 2;
        createSetting.pUserPassword = m_UserPassword;
        createSetting.pDescription = m_Description;

        // A new array of MAX_ATTRIBUTE slots is made on every call, so the settings never share it
        // with an earlier call.
        createSetting.pAttribute = new uint[MAX_ATTRIBUTE];
        for ( int i = 0; i < MAX_ATTRIBUTE; i++ )
        {
            uint setAttribute = 0;
            if ( !UInt32.TryParse( m_Attribute[i] , out setAttribute ) )
            {
                setAttribute = 0;
            }
            createSetting.pAttribute[i] = setAttribute;
        }
        // Size is two bytes per char, the same count Encoding.Unicode produces, so "ab" gives size
        // 4 and a 4-byte buffer.
        createSetting.applicationDataSize = (uint)m_AppBuf.Length * 2;
        // When the text is empty, pApplicationDataBuffer is not assigned and keeps whatever value
        // createSetting already had.
        if ( createSetting.applicationDataSize > 0 )
        {
            createSetting.pApplicationDataBuffer = new byte[createSetting.applicationDataSize];
            createSetting.pApplicationDataBuffer = System.Text.Encoding.Unicode.GetBytes( m_AppBuf );
        }
        // Always 0: the application data starts at the beginning of the buffer.
        createSetting.applicationDataInternalOffset = 0;
        createSetting.openParticipation = m_OpenParticipation;
    }

    //==============================================================================
    /*!
      @brief    Pia用セッション検索引数解釈
    */
    //==============================================================================
    public void GetSearchParam( ref WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA searchSetting )
    {
        uint setGameMode = 0;
        // When m_UseGameMode is false, gameMode is not written and keeps the value searchSetting
        // already had.
        searchSetting.setGameMode = m_UseGameMode;
        if ( searchSetting.setGameMode )
        {
            if ( !UInt32.TryParse( m_SearchGameMode , out setGameMode ) )
            {
                setGameMode = 0;
            }
            searchSetting.gameMode = setGameMode;
        }

        uint setResultRangeOffset = 0;
        // An unparsable offset becomes 0, meaning results from the start.
        if ( !UInt32.TryParse( m_ResultRangeOffset , out setResultRangeOffset ) )
        {
            setResultRangeOffset = 0;
        }
        searchSetting.resultRangeOffset = setResultRangeOffset;
        uint setResultRangeSize = 0;
        if ( !UInt32.TryParse( m_ResultRangeSize , out setResultRangeSize ) )
        {
            setResultRangeSize = 0;
        }
        searchSetting.resultRangeSize = setResultRangeSize;
        // Cast of the search system type, ANYBODY 0 or FRIEND 1.
        searchSetting.sessionType = (uint)m_SearchSystemType;

        // m_MinParticipants を検索条件で使う場合
        searchSetting.minParticipantsMode = (uint)m_MinParticipantsType;
        // Both the single value and the range bounds are always sent; the mode field is sent
        // alongside them.
        searchSetting.minParticipants = (uint)m_SearchMinParticipants;					// NORMAL 通常の検索条件
        searchSetting.minParticipantsRangeMin = (uint)m_SearchMin0Participants;			// RANGE 範囲の検索条件
        searchSetting.minParticipantsRangeMax = (uint)m_SearchMin1Participants;

        // m_MaxParticipants を検索条件で使う場合
        searchSetting.maxParticipantsMode = (uint)m_MaxParticipantsType;
        searchSetting.maxParticipants = (uint)m_SearchMaxParticipants;					// NORMAL 通常の検索条件
        searchSetting.maxParticipantsRangeMin = (uint)m_SearchMax0Participants; 			// RANGE 範囲の検索条件
        searchSetting.maxParticipantsRangeMax = (uint)m_SearchMax1Participants;

        // Each attribute gets its own one-element list, and pAttributeSizeList marks every list as
        // length 1.
        searchSetting.pAttributeList1 = new uint[1];
        searchSetting.pAttributeList2 = new uint[1];
        searchSetting.pAttributeList3 = new uint[1];
        searchSetting.pAttributeList4 = new uint[1];
        searchSetting.pAttributeList5 = new uint[1];
        searchSetting.pAttributeList6 = new uint[1];
        searchSetting.pAttributeSizeList = new uint[6];
        // The range arrays are always six long; slots for NORMAL attributes stay 0 with
        // pAttributeRangeUsed false.
        searchSetting.pAttributeRangeMin = new uint[6];
        searchSetting.pAttributeRangeMax = new uint[6];
        searchSetting.pAttributeRangeUsed = new bool[6];

        // The literal 6 matches MAX_ATTRIBUTE; the inspector lists need at least six entries or
        // indexing throws.
        for ( int i = 0; i < 6; i++ )
        {
            searchSetting.pAttributeSizeList[i] = 1;
            // Only NORMAL selects the exact-value branch.
            if ( m_SearchAttrType[i] == SEARCHCRITERIA_TYPE.NORMAL )	// NORMAL 通常の検索条件
            {
                searchSetting.pAttributeRangeUsed[i] = false;
                uint setSearchAttr = 0;
                if ( !UInt32.TryParse( m_SearchAttr[i] , out setSearchAttr ) )
                {
                    setSearchAttr = 0;
                }
                // Maps the attribute index to its named list: index 0 goes to pAttributeList1,
                // index 5 to pAttributeList6.
                switch ( i )
                {
                    case 0:
                        searchSetting.pAttributeList1[0] = setSearchAttr;
                        break;
                    case 1:
                        searchSetting.pAttributeList2[0] = setSearchAttr;
                        break;
                    case 2:
                        searchSetting.pAttributeList3[0] = setSearchAttr;
                        break;
                    case 3:
                        searchSetting.pAttributeList4[0] = setSearchAttr;
                        break;
                    case 4:
                        searchSetting.pAttributeList5[0] = setSearchAttr;
                        break;
                    case 5:
                        searchSetting.pAttributeList6[0] = setSearchAttr;
                        break;
                    default:
                        break;
                }
            }
            else																	// RANGE 範囲の検索条件
            {
                // For a range attribute its exact-value list keeps 0, and the bounds come from
                // m_SearchAttr0 and m_SearchAttr1, so "2" and "5" send the range 2 to 5.
                searchSetting.pAttributeRangeUsed[i] = true;
                uint setSearchAttr0 = 0;
                uint setSearchAttr1 = 0;
                if ( !UInt32.TryParse( m_SearchAttr0[i] , out setSearchAttr0 ) )
                {
                    setSearchAttr0 = 0;
                }
                if ( !UInt32.TryParse( m_SearchAttr1[i] , out setSearchAttr1 ) )
                {
                    setSearchAttr1 = 0;
                }
                searchSetting.pAttributeRangeMin[i] = setSearchAttr0;
                searchSetting.pAttributeRangeMax[i] = setSearchAttr1;
            }
        }
        // The remaining flags are copied straight from the inspector booleans and enum.
        searchSetting.setGameMode = m_UseGameMode;
        searchSetting.jointSession = m_JointSession;
        searchSetting.excludeUserPasswordSet = m_UseUserPassword;
        searchSetting.openedOnly = m_ExcludeLock;
        searchSetting.vacantOnly = m_VacantOnly;
        searchSetting.excludeNonHostPid = m_ExcludeNonHostPrincipalId;
        searchSetting.selectionMethod = (uint)m_SelectionMethod;
    }



    //==============================================================================
    /*!
      @brief    Pia用のセッションのスタートアップ
    */
    //==============================================================================
    public bool PiaSessionStartUpAsync( ref WUNA_Pia.PIASESSION_START_ARG startUpArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Reads the static settings, not the inspector fields, so SetSessionStartUpParam overrides
        // apply here.
        char[] tmpChar = s_StartUpSetting.sessionName.ToCharArray();
        // One short per UTF-16 char: "Ab" becomes { 65, 98 }.
        short[] tmpElementList = new short[tmpChar.Length];
        for ( int i = 0; i < tmpElementList.Length; ++i )
        {
            tmpElementList[i] = (short)tmpChar[i];
        }

        // Routes the plugin's session events through PiaSessionUpdateCallback on this instance,
        // replacing any handler set by an earlier startup.
        WiiUNexPlugin.Session_UpdateCallback = new WiiUNexPlugin.UpdateDelegate( PiaSessionUpdateCallback );

        // The two nulls and the 0 are fixed arguments this wrapper always passes; asyncId is
        // written back through ref, so the caller's struct sees it.
        ret = WiiUNexPlugin.Session_StartupSession(
            s_StartUpSetting.matchMakeGameId ,
            s_StartUpSetting.bUsingHostMigration ,
            null ,
            null ,
            0 ,
            ref startUpArg.asyncId ,
            tmpElementList ,
            s_StartUpSetting.language ,
            s_StartUpSetting.maxSilenceTime ,
            s_StartUpSetting.keepAliveSendingInterval
            );

        if ( ret )
        {
            // Queued in the static list that Update checks for the startup job result.
            m_PiaSessionStartArgList.Add( startUpArg );
        }
        else
        {
            if ( startUpArg.callback != null )
            {
                // The callback gets the job number and the id as it stands, with zero codes.
                startUpArg.callback( ret , startUpArg.async_num , neterrcode , pReturnCode , startUpArg.asyncId );
            }
        }

        // Returns the native call's result so InitializeNexs can report -1 on refusal.
        return ret;
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションクリーン
    */
    //==============================================================================
    public bool PiaSessionCleanUpAsync( WUNA_Pia.PIASESSION_CLEAN_ARG cleanUpArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // asyncId is written into this method's copy, which is the one queued; Update then matches
        // the cleanup result and calls the callback.
        ret = WiiUNexPlugin.Session_CleanupSession( ref cleanUpArg.asyncId );
        if ( ret )
        {
            m_PiaSessionCleanArgList.Add( cleanUpArg );
        }
        else
        {
            if ( cleanUpArg.callback != null )
            {
                cleanUpArg.callback( ret , neterrcode , pReturnCode );
            }
        }

        // True only means the cleanup job started; its outcome comes later through the callback.
        return ret;
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションランダム参加
    */
    //==============================================================================
    public void PiaSessionRandomJoinAsync( WUNA_Pia.RANDOM_SESSION_ARG randomArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        uint async_id = 0;
        int init_ret = 0;
        // Every call runs InitializeNexs first, including calls made from the init callbacks, so
        // the request climbs one initialization stage per completion.
        init_ret = this.InitializeNexs( (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOINRANDOM , ref async_id );
        if ( init_ret > 0 )
        {
            // The request is parked under the stage's async id; that stage's callback later
            // removes it and calls this method again.
            randomArg.asyncId = async_id;
            m_RandomSessionStructList.Add( randomArg );
            return;
        }
        else if ( init_ret < 0 )
        {
            // A stage that cannot be started ends the request with false and zero codes.
            if ( randomArg.callback != null )
            {
                randomArg.callback( ret , neterrcode , pReturnCode );
            }
            return;
        }
        // Updateの設置
        if ( randomArg.sessionUpdateCB != null )
        {
            // Set only here, after initialization is complete, so no event handler is swapped
            // while stages are still running.
            WUNA_Pia.SessionUpdateCallback = randomArg.sessionUpdateCB;
        }
        // Reached only when InitializeNexs returned 0, meaning every stage is done.
        ret = WiiUNexPlugin.Session_JoinRandomSessionAsync(
            randomArg.createSetting ,
            randomArg.searchSetting1 ,
            randomArg.searchSetting2 ,
            ref randomArg.asyncId );
        if ( ret )
        {
            // Now queued under the join-random job id for Update.
            m_RandomSessionStructList.Add( randomArg );
        }
        else
        {
            if ( randomArg.callback != null )
            {
                randomArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションクリエート
    */
    //==============================================================================
    public void PiaSessionCreateAsync( CREATE_SESSION_ARG createArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        uint async_id = 0;
        int init_ret = 0;
        // Same staged initialization as random join, under the create job number.
        init_ret = this.InitializeNexs( (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_CREATESESSION , ref async_id );
        if ( init_ret > 0 )
        {
            // Parked under the stage's async id until the stage's callback reissues this request.
            createArg.asyncId = async_id;
            m_CreateSessionStructList.Add( createArg );
            return;
        }
        else if ( init_ret < 0 )
        {
            // Ends the request with false and zero codes when a stage cannot start.
            if ( createArg.callback != null )
            {
                createArg.callback( ret , neterrcode , pReturnCode );
            }
            return;
        }
        // Updateの設置
        if ( createArg.sessionUpdateCB != null )
        {
            WUNA_Pia.SessionUpdateCallback = createArg.sessionUpdateCB;
        }
        // Reached only once every initialization stage is done.
        ret = WiiUNexPlugin.Session_CreateSessionAsync( createArg.createSetting , ref createArg.asyncId );
        if ( ret )
        {
            // Queued under the create job id for Update.
            m_CreateSessionStructList.Add( createArg );
        }
        else
        {
            if ( createArg.callback != null )
            {
                createArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    Pia用セッションブラウズ
    */
    //==============================================================================
    public void PiaSessionBrowseAsync( WUNA_Pia.BROWSE_SESSION_ARG browseArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        uint async_id = 0;
        int init_ret = 0;
        // Browse requests also climb the initialization stages under their own job number.
        init_ret = this.InitializeNexs( (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_BROWSE , ref async_id );
        if ( init_ret > 0 )
        {
            // Parked under the stage's async id until the stage's callback reissues this request.
            browseArg.asyncId = async_id;
            m_BrowseSessionStructList.Add( browseArg );
            return;
        }
        else if ( init_ret < 0 )
        {
            if ( browseArg.callback != null )
            {
                browseArg.callback( ret , neterrcode , pReturnCode );
            }
            return;
        }
        // Browse never changes the session update handler; results are read from the plugin by
        // SetUpBrowsedSessionList when the job finishes.
        ret = WiiUNexPlugin.Session_BrowseSession( browseArg.searchSetting , ref browseArg.asyncId );
        if ( ret )
        {
            // Queued under the browse job id for Update.
            m_BrowseSessionStructList.Add( browseArg );
        }
        else
        {
            if ( browseArg.callback != null )
            {
                browseArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    セッションjoin
    */
    //==============================================================================
    public void PiaSessionJoinAsync( JOIN_SESSION_ARG joinArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        uint async_id = 0;
        int init_ret = 0;
        // Join requests climb the initialization stages under the join job number.
        init_ret = this.InitializeNexs( (int)WUPP_ASYNC_JOB.WUPP_ASYNC_SESSION_JOIN , ref async_id );
        if ( init_ret > 0 )
        {
            // Parked under the stage's async id until the stage's callback reissues this request.
            joinArg.asyncId = async_id;
            m_JoinSessionStructList.Add( joinArg );
            return;
        }
        else if ( init_ret < 0 )
        {
            if ( joinArg.callback != null )
            {
                joinArg.callback( ret , neterrcode , pReturnCode );
            }
            return;
        }
        // Updateの設置
        if ( joinArg.sessionUpdateCB != null )
        {
            WUNA_Pia.SessionUpdateCallback = joinArg.sessionUpdateCB;
        }
        // Reached only once every initialization stage is done.
        ret = WiiUNexPlugin.Session_JoinSessionAsync( joinArg.joinSetting , ref joinArg.asyncId );
        if ( ret )
        {
            // Queued under the join job id for Update.
            m_JoinSessionStructList.Add( joinArg );
        }
        else
        {
            if ( joinArg.callback != null )
            {
                joinArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    セッションLeave
    */
    //==============================================================================
    public void PiaSessionLeaveAsync( ref LEAVE_SESSION_ARG leaveArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Leave takes its struct by ref, so the caller sees the filled asyncId; it also skips
        // InitializeNexs.
        ret = WiiUNexPlugin.Session_LeaveSessionAsync( ref leaveArg.asyncId );
        if ( ret )
        {
            m_LeaveSessionStructList.Add( leaveArg );
        }
        else
        {
            if ( leaveArg.callback != null )
            {
                // An immediate refusal passes the id as it stands, with zero codes.
                leaveArg.callback( ret , neterrcode , pReturnCode , leaveArg.asyncId );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    セッションLeave＆Clean
    */
    //==============================================================================
    public void PiaSessionLeaveAndCleanAsync( WUNA_Pia.PIASESSION_CLEAN_ARG cleanUpArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // 部屋に参加しているのであれば
        if ( GetStationID() != WiiUNexPlugin.STATION_ID_INVALID )
        {
            // A valid local station id means this station is in a session, so it leaves first and
            // defers cleanup.
            WUNC_Core.WUNC_LOG( "U::Pia PiaSessionLeaveAndCleanAsync. Leave." );
            LEAVE_SESSION_ARG leaveArg = new LEAVE_SESSION_ARG();
            // The leave's completion goes to PiaSessionFromLeaveToCleanCallBack, which starts the
            // cleanup.
            leaveArg.callback = new LeaveSessionCB( PiaSessionFromLeaveToCleanCallBack );
            ret = WiiUNexPlugin.Session_LeaveSessionAsync( ref leaveArg.asyncId );
            if ( ret )
            {
                WUNC_Core.WUNC_LOG( "U::Pia PiaSessionLeaveAndCleanAsync. Leave Call Success." );
                m_LeaveSessionStructList.Add( leaveArg );
                // The cleanup request is keyed by the leave's id so that callback can find it; it
                // carries no cleanup id yet.
                cleanUpArg.asyncId = leaveArg.asyncId;
                m_PiaSessionCleanArgList.Add( cleanUpArg );
                // Returns early; cleanup starts only after the leave finishes.
                return;
            }
            else
            {
                // If the leave cannot start, execution falls through to a direct cleanup.
                WUNC_Core.WUNC_LOG( "U::Pia PiaSessionLeaveAndCleanAsync. Leave Call Error." );
            }
        }

        // Also the path when no station id is held.
        ret = WiiUNexPlugin.Session_CleanupSession( ref cleanUpArg.asyncId );
        if ( ret )
        {
            m_PiaSessionCleanArgList.Add( cleanUpArg );
        }
        else
        {
            WUNC_Core.WUNC_LOG( "U::Pia PiaSessionLeaveAndCleanAsync. Clean Call Error." );
            if ( cleanUpArg.callback != null )
            {
                // Only a cleanup that cannot start calls back from here; a refused leave does not
                // call back on its own.
                cleanUpArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    Pia　セッションOpen
    */
    //==============================================================================
    public void PiaSessionOpenAsync( OPEN_SESSION_ARG openArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Written into this method's copy and queued for Update's open-participation case.
        ret = WiiUNexPlugin.Session_OpenParticipationAsync( ref openArg.asyncId );
        if ( ret )
        {
            m_OpenSessionStructList.Add( openArg );
        }
        else
        {
            if ( openArg.callback != null )
            {
                openArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    Pia　セッションClose
    */
    //==============================================================================
    public void PiaSessionCloseAsync( CLOSE_SESSION_ARG closeArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Written into this method's copy and queued for Update's close-participation case.
        ret = WiiUNexPlugin.Session_CloseParticipationAsync( ref closeArg.asyncId );
        if ( ret )
        {
            m_CloseSessionStructList.Add( closeArg );
        }
        else
        {
            if ( closeArg.callback != null )
            {
                closeArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    Pia　Sync開始引数設定
    */
    //==============================================================================
    public void GetPiaSyncStartParam( ref START_SYNC_ARG syncStartArg )
    {
        // Reads the limit from the WUNC_Core component on the s_NexInitializer object, not from
        // this instance.
        WUNC_Core nexInit = WUNC_Core.s_NexInitializer.GetComponent<WUNC_Core>();
        syncStartArg.usingDataIdBitmap = (UInt32)m_UsingDataIdBitmap;
        WUNC_Core.WUNC_LOG( "WUNA_Pia::GetPiaSyncStartParam usingDataIdBitmap       : " + syncStartArg.usingDataIdBitmap );

        syncStartArg.delay = m_Delay;
        // The log shows the requested delay, before capping.
        WUNC_Core.WUNC_LOG( "WUNA_Pia::GetPiaSyncStartParam delay       : " + syncStartArg.delay );
        // For example m_Delay 8 with m_MaxDelay 5 sends 5; values at or below the cap pass
        // through, negatives included.
        if ( syncStartArg.delay > nexInit.m_MaxDelay )
        {
            syncStartArg.delay = nexInit.m_MaxDelay;
        }

        syncStartArg.sendPeriod = m_SendPeriod;
        // A period of 0 or less becomes 1.
        if ( syncStartArg.sendPeriod < 1 )
        {
            syncStartArg.sendPeriod = 1;
        }
        WUNC_Core.WUNC_LOG( "WUNA_Pia::GetPiaSyncStartParam sendPeriod       : " + syncStartArg.sendPeriod );
    }

    //==============================================================================
    /*!
      @brief    セッションStartSync
    */
    //==============================================================================
    public void PiaSyncStartAsync( START_SYNC_ARG syncStartArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // The arguments come from the struct as given; this method does not apply the caps of
        // GetPiaSyncStartParam.
        ret = WiiUNexPlugin.Sync_Start(
            ref syncStartArg.asyncId ,
            syncStartArg.usingDataIdBitmap ,
            syncStartArg.delay ,
            syncStartArg.sendPeriod
        );
        if ( ret )
        {
            // Queued for Update's start-sync case under the id written by Sync_Start.
            m_StartSyncStructList.Add( syncStartArg );
        }
        else
        {
            if ( syncStartArg.callback != null )
            {
                syncStartArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    セッションEndSync
    */
    //==============================================================================
    public void PiaSyncEndAsync( END_SYNC_ARG syncEndArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Written into this method's copy and queued for Update's end-sync case.
        ret = WiiUNexPlugin.Sync_End( ref syncEndArg.asyncId );
        if ( ret )
        {
            m_EndSyncStructList.Add( syncEndArg );
        }
        else
        {
            if ( syncEndArg.callback != null )
            {
                syncEndArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    セッションEndSyncAlone
    */
    //==============================================================================
    public void PiaSyncEndAloneAsync( ENDALONE_SYNC_ARG syncEndAloneArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Written into this method's copy and queued for Update's end-sync-alone case.
        ret = WiiUNexPlugin.Sync_EndAlone( ref syncEndAloneArg.asyncId );
        if ( ret )
        {
            WUNC_Core.WUNC_LOG( "WUNA_Pia::PiaSyncEndAloneAsync syncEndAloneArg.asyncId"
                                + syncEndAloneArg.asyncId );
            m_EndAloneSyncStructList.Add( syncEndAloneArg );
        }
        else
        {
            if ( syncEndAloneArg.callback != null )
            {
                syncEndAloneArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    ストレージ同期チェック
    */
    //==============================================================================
    public static bool IsPiaSyncArrived()
    {
        // Synchronous query; nothing is queued.
        return WiiUNexPlugin.Sync_GetDataIsArrived();
    }
    //==============================================================================
    /*!
      @brief    ストレージ同期ステータス
    */
    //==============================================================================
    public static WiiUNexPlugin.SyncState GetPiaSyncState()
    {
        // Synchronous query of the sync state; nothing is queued.
        return WiiUNexPlugin.Sync_GetSyncState();
    }
    //==============================================================================
    /*!
      @brief    ストレージ設定
    */
    //==============================================================================
    public void SetPiaSyncData( SETDATA_SYNC_ARG setSyncDataArg )
    {
        // Forwards the slot id and buffer directly; nothing is queued because no async id is
        // involved.
        WiiUNexPlugin.Sync_SetSyncData(  setSyncDataArg.dataId, setSyncDataArg.pBuffer );
    }
    //==============================================================================
    /*!
      @brief    ストレージ取得
    */
    //==============================================================================
    public bool GetPiaSyncData( GETDATA_SYNC_ARG getSyncDataArg )
    {
        // The size for dataId is asked for first and passed as the buffer size for the read; the
        // uint result is cast to int.
        int pBufSize = (int)WiiUNexPlugin.Sync_GetSyncDataSize( getSyncDataArg.dataId );
        bool ret = WiiUNexPlugin.Sync_GetSyncData(
            pBufSize ,
            getSyncDataArg.sIndex ,
            ref getSyncDataArg.pBuffer ,
            getSyncDataArg.dataId ,
            ref getSyncDataArg.sId );
        // Returns the plugin's own result of the read.
        return ret;
    }


    //==============================================================================
    /*!
      @brief    複製　Start
    */
    //==============================================================================
    public void PiaCloneStartAsync( START_CLONE_ARG cloneStartArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Written into this method's copy and queued for Update's clone-start case.
        ret = WiiUNexPlugin.Clone_Start( ref cloneStartArg.asyncId );
        if ( ret )
        {
            m_StartCloneStructList.Add( cloneStartArg );
        }
        else
        {
            if ( cloneStartArg.callback != null )
            {
                cloneStartArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    複製　Stop
    */
    //==============================================================================
    public void PiaCloneStopAsync( STOP_CLONE_ARG cloneStopArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Written into this method's copy and queued for Update's clone-stop case.
        ret = WiiUNexPlugin.Clone_Stop( ref cloneStopArg.asyncId );
        if ( ret )
        {
            m_StopCloneStructList.Add( cloneStopArg );
        }
        else
        {
            if ( cloneStopArg.callback != null )
            {
                cloneStopArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    時間を合わせる
    */
    //==============================================================================
    public void PiaCloneRegulateClockAsync( REGULATECLOCK_CLONE_ARG regulateClockArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Written into this method's copy and queued for Update's regulate-clock case.
        ret = WiiUNexPlugin.Clone_RegulateClock( ref regulateClockArg.asyncId );
        if ( ret )
        {
            m_RegulateClockCloneStructList.Add( regulateClockArg );
        }
        else
        {
            if ( regulateClockArg.callback != null )
            {
                regulateClockArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    複製物を登録
    */
    //==============================================================================
    public void PiaCloneRegisterAsync( REGISTER_CLONE_ARG cloneRegisterArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Splits the request into parallel arrays of the same length, one slot per clone.
        int[] cloneType = new int[cloneRegisterArg.registerCloneBuf.Length];
        uint[] cId = new uint[cloneRegisterArg.registerCloneBuf.Length];
        uint[] sIndex = new uint[cloneRegisterArg.registerCloneBuf.Length];
        for ( int i = 0; i < cloneRegisterArg.registerCloneBuf.Length; ++i )
        {
            cloneType[i] = cloneRegisterArg.registerCloneBuf[i].cloneType;
            cId[i] = cloneRegisterArg.registerCloneBuf[i].cId;
            // For example { type -1, cId 5, sIndex 2 } and { type 1, cId 6, sIndex 3 } send
            // cloneType { -1, 1 }, cId { 5, 6 } and sIndex { 32, 3 }.
            if ( cloneType[i] == 1 )
            {
                sIndex[i] = cloneRegisterArg.registerCloneBuf[i].sIndex;
            }
            else
            {
                sIndex[i] = 32u;
            }
        }

        // The argument order is async id, clone types, ids, then station indices.
        ret = WiiUNexPlugin.Clone_RegisterClone( ref cloneRegisterArg.asyncId ,
                                                cloneType ,
                                                cId ,
                                                sIndex
                                                );
        if ( ret )
        {
            m_RegisterCloneStructList.Add( cloneRegisterArg );
        }
        else
        {
            if ( cloneRegisterArg.callback != null )
            {
                cloneRegisterArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    複製物を登録解除
    */
    //==============================================================================
    public void PiaCloneUnregisterAsync( UNREGISTER_CLONE_ARG cloneUnregisterArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        int[] cloneType = new int[cloneUnregisterArg.unRegisterCloneBuf.Length];
        uint[] cId = new uint[cloneUnregisterArg.unRegisterCloneBuf.Length];
        uint[] sIndex = new uint[cloneUnregisterArg.unRegisterCloneBuf.Length];
        for ( int i = 0; i < cloneUnregisterArg.unRegisterCloneBuf.Length; ++i )
        {
            cloneType[i] = cloneUnregisterArg.unRegisterCloneBuf[i].cloneType;
            cId[i] = cloneUnregisterArg.unRegisterCloneBuf[i].cId;
            // Same sIndex rule as registration: only type 1 keeps its index.
            if ( cloneType[i] == 1 )
            {
                sIndex[i] = cloneUnregisterArg.unRegisterCloneBuf[i].sIndex;
            }
            else
            {
                sIndex[i] = 32u;
            }
        }

        // Same argument order as Clone_RegisterClone.
        ret = WiiUNexPlugin.Clone_UnregisterClone( ref cloneUnregisterArg.asyncId ,
                                                    cloneType ,
                                                    cId ,
                                                    sIndex
                                                    );
        if ( ret )
        {
            m_UnregisterCloneStructList.Add( cloneUnregisterArg );
        }
        else
        {
            if ( cloneUnregisterArg.callback != null )
            {
                cloneUnregisterArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    ターゲットの複製に対して受診をすべて解除。
    */
    //==============================================================================
    public void PiaCloneUnregisterAllAsync( UNREGISTERALL_CLONE_ARG cloneUnregisterAllArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Takes no per-clone data; only the async id is written and queued.
        ret = WiiUNexPlugin.Clone_UnregisterAllClone( ref cloneUnregisterAllArg.asyncId );
        if ( ret )
        {
            m_UnregisterCloneAllStructList.Add( cloneUnregisterAllArg );
        }
        else
        {
            if ( cloneUnregisterAllArg.callback != null )
            {
                cloneUnregisterAllArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    複製物に対する Elementの登録
    */
    //==============================================================================
    public void PiaCloneRegisterElementAsync( REGISTER_ELEMENT_ARG registerElementArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Six parallel arrays, one per REGISTER_ELEMENT field, each as long as the request.
        int[] cloneType = new int[registerElementArg.registerElementBuf.Length];
        int[] elementType = new int[registerElementArg.registerElementBuf.Length];
        uint[] elementtypenum = new uint[registerElementArg.registerElementBuf.Length];
        uint[] cId = new uint[registerElementArg.registerElementBuf.Length];
        uint[] elementId = new uint[registerElementArg.registerElementBuf.Length];
        uint[] sIndex = new uint[registerElementArg.registerElementBuf.Length];
        for ( int i = 0; i < registerElementArg.registerElementBuf.Length; ++i )
        {
            cloneType[i] = registerElementArg.registerElementBuf[i].cloneType;
            elementType[i] = registerElementArg.registerElementBuf[i].elementType;
            elementtypenum[i] = registerElementArg.registerElementBuf[i].elementTypeNum;
            cId[i] = registerElementArg.registerElementBuf[i].cId;
            elementId[i] = registerElementArg.registerElementBuf[i].elementId;
            // Only type 1 keeps its own sIndex; others are sent with 32.
            if ( cloneType[i] == 1 )
            {
                sIndex[i] = registerElementArg.registerElementBuf[i].sIndex;
            }
            else
            {
                sIndex[i] = 32u;
            }
        }

        // Order is async id, clone types, element types, element type numbers, clone ids, element
        // ids, station indices.
        ret = WiiUNexPlugin.Clone_RegisterElement( ref registerElementArg.asyncId ,
                                                    cloneType ,
                                                    elementType ,
                                                    elementtypenum ,
                                                    cId ,
                                                    elementId ,
                                                    sIndex
                                                    );
        if ( ret )
        {
            WUNC_Core.WUNC_LOG( "WUNA_Pia::PiaCloneRegisterElementAsync m_RegisterElementStructList.Add( RegisterElementArg );" );
            m_RegisterElementStructList.Add( registerElementArg );
        }
        else
        {
            if ( registerElementArg.callback != null )
            {
                WUNC_Core.WUNC_LOG( "WUNA_Pia::PiaCloneRegisterElementAsync return false!" );
                registerElementArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    複製物に対する Elementの登録解除
    */
    //==============================================================================
    public void PiaCloneUnregisterElementAsync( UNREGISTER_ELEMENT_ARG unRegisterElementArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        int[] cloneType = new int[unRegisterElementArg.unRegisterElementBuf.Length];
        uint[] cId = new uint[unRegisterElementArg.unRegisterElementBuf.Length];
        uint[] elementId = new uint[unRegisterElementArg.unRegisterElementBuf.Length];
        uint[] sIndex = new uint[unRegisterElementArg.unRegisterElementBuf.Length];
        for ( int i = 0; i < unRegisterElementArg.unRegisterElementBuf.Length; ++i )
        {
            cloneType[i] = unRegisterElementArg.unRegisterElementBuf[i].cloneType;
            cId[i] = unRegisterElementArg.unRegisterElementBuf[i].cId;
            elementId[i] = unRegisterElementArg.unRegisterElementBuf[i].elementId;
            if ( cloneType[i] == 1 )
            {
                sIndex[i] = unRegisterElementArg.unRegisterElementBuf[i].sIndex;
            }
            else
            {
                sIndex[i] = 32u;
            }
        }

        // Order here is cId, elementId, cloneType, sIndex, which differs from
        // Clone_RegisterElement where cloneType comes first.
        ret = WiiUNexPlugin.Clone_UnregisterElement( ref unRegisterElementArg.asyncId ,
                                                            cId ,
                                                            elementId ,
                                                            cloneType ,
                                                            sIndex
                                                            );
        if ( ret )
        {
            m_UnregisterElementStructList.Add( unRegisterElementArg );
        }
        else
        {
            if ( unRegisterElementArg.callback != null )
            {
                unRegisterElementArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    複製物のパーツすべてに対する登録解除
    */
    //==============================================================================
    public void PiaCloneUnregisterElementAllAsync( UNREGISTER_ELEMENTALL_ARG unRegisterElementAllArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Takes no per-element data; only the async id is written and queued.
        ret = WiiUNexPlugin.Clone_UnregisterAllElement( ref unRegisterElementAllArg.asyncId );
        if ( ret )
        {
            m_UnregisterElementAllStructList.Add( unRegisterElementAllArg );
        }
        else
        {
            if ( unRegisterElementAllArg.callback != null )
            {
                unRegisterElementAllArg.callback( ret , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    指定複製削除
    */
    //==============================================================================
    public void PiaCloneDeleteAsync( DELETE_CLONE_ARG deleteCloneArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        int[] cloneType = new int[deleteCloneArg.deleteCloneBuf.Length];
        uint[] cId = new uint[deleteCloneArg.deleteCloneBuf.Length];
        uint[] sIndex = new uint[deleteCloneArg.deleteCloneBuf.Length];
        for ( int i = 0; i < deleteCloneArg.deleteCloneBuf.Length; ++i )
        {
            cloneType[i] = deleteCloneArg.deleteCloneBuf[i].cloneType;
            cId[i] = deleteCloneArg.deleteCloneBuf[i].cId;
            if ( cloneType[i] == 1 )
            {
                sIndex[i] = deleteCloneArg.deleteCloneBuf[i].sIndex;
            }
            else
            {
                sIndex[i] = 32u;
            }
        }

        // Order is cId, sIndex, cloneType.
        ret = WiiUNexPlugin.Clone_DeleteClone( ref deleteCloneArg.asyncId ,
                                                cId ,
                                                sIndex ,
                                                cloneType
                                                );
        if ( ret )
        {
            m_DeleteCloneStructList.Add( deleteCloneArg );
        }
        else
        {
            if ( deleteCloneArg.callback != null )
            {
                // Passes a literal false together with zero codes.
                deleteCloneArg.callback( false , neterrcode , pReturnCode );
            }
        }
    }
    //==============================================================================
    /*!
      @brief    すべての複製削除
    */
    //==============================================================================
    public void PiaCloneDeleteAllAsync( DELETE_CLONEALL_ARG deleteCloneAllArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;

        // Takes no per-clone data; only the async id is written and queued.
        ret = WiiUNexPlugin.Clone_DeleteAllClone( ref deleteCloneAllArg.asyncId );
        if ( ret )
        {
            m_DeleteCloneAllStructList.Add( deleteCloneAllArg );
        }
        else
        {
            if ( deleteCloneAllArg.callback != null )
            {
                deleteCloneAllArg.callback( false , neterrcode , pReturnCode );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    TryLock
    */
    //==============================================================================
    public void PiaCloneTryLockAsync( TRYLOCK_ARG tryLockArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;
        // Sentinels reported to the callback when Clone_TryLock cannot start.
        uint cId = uint.MaxValue;
        int state = -1;

        // Only the async id and cId are sent; the lock result comes back through Update.
        ret = WiiUNexPlugin.Clone_TryLock( ref tryLockArg.asyncId ,
                                            tryLockArg.cId );

        if ( ret )
        {
            m_TryLockStructList.Add( tryLockArg );
        }
        else
        {
            if ( tryLockArg.callback != null )
            {
                tryLockArg.callback( ret , neterrcode , pReturnCode , cId , state );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    Unlock
    */
    //==============================================================================
    public void PiaCloneUnlockAsync( UNLOCK_ARG unLockArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;
        uint cId = uint.MaxValue;
        int state = -1;


        // Only the async id and cId are sent; the unlock result comes back through Update.
        ret = WiiUNexPlugin.Clone_UnLock( ref unLockArg.asyncId ,
                                            unLockArg.cId );

        if ( ret )
        {
            m_UnlockStructList.Add( unLockArg );
        }
        else
        {
            if ( unLockArg.callback != null )
            {
                unLockArg.callback( ret , neterrcode , pReturnCode , cId , state );
            }
        }
    }

    //==============================================================================
    /*!
      @brief    GetLockState
    */
    //==============================================================================
    public void PiaCloneGetLockStateAsync( GETLOCKSTATE_ARG getStateArg )
    {
        bool ret = false;
        uint neterrcode = 0;
        int pReturnCode = 0;
        uint cId = uint.MaxValue;
        int state = -1;

        // Only the async id and cId are sent; the state comes back through Update.
        ret = WiiUNexPlugin.Clone_GetLockStatus(
            ref getStateArg.asyncId ,
            getStateArg.cId
        );

        if ( ret )
        {
            m_GetLockStateStructList.Add( getStateArg );
        }
        else
        {
            if ( getStateArg.callback != null )
            {
                getStateArg.callback( ret , neterrcode , pReturnCode , cId , state );
            }
        }
    }

    /// <summary>
    /// Creates a clone with no async id; the default sIndex 32 is the value the async methods use
    /// for every clone type other than 1.
    /// </summary>
    public bool PiaCloneCreate( int cloneType , uint cId ,
                                uint sIndex = 32u )
    {
        return WiiUNexPlugin.Clone_CreateClone( cloneType , cId , sIndex );

    }
    /// <summary>
    /// Sets one element value with sIndex fixed at 32; the plugin's bool result is returned
    /// directly.
    /// </summary>
    public bool PiaCloneSetElementValue<T>( T data , int cloneType , uint cId , uint elementId ) where T : struct
    {
        return WiiUNexPlugin.Clone_SetElementValue( data ,
                                                    elementId ,
                                                    cId ,
                                                    32u ,
                                                    cloneType
                                                    );
    }
    /// <summary>
    /// Array form: one sIndex of 32 is built per data item, and the other arrays are passed as
    /// given.
    /// </summary>
    public bool PiaCloneSetElementValue<T>( T[] data , int[] cloneType , uint[] cId , uint[] elementId ) where T : struct
    {
        uint[] sIndex = new uint[data.Length];
        for ( int i = 0; i < sIndex.Length; ++i )
        {
            sIndex[i] = 32u;
        }

        return WiiUNexPlugin.Clone_SetElementValue( data ,
                                                    elementId ,
                                                    cId ,
                                                    sIndex ,
                                                    cloneType
                                                    );
    }
    /// <summary>
    /// Searches the values received in WUNC_Core.s_CloneElementValueList; returns true with data
    /// filled from the first entry matching type, clone id and element id, or false leaving data
    /// unchanged.
    /// </summary>
    public bool PiaCloneGetElementValue<T>( ref T data , int cloneType , uint cId , uint elementId , uint sIndex ) where T : struct
    {
        for ( int i = 0; i < WUNC_Core.s_CloneElementValueList.Count; ++i )
        {
            WiiUNexPlugin.WUPP_CLONE_ELEMENTVALUE tmp = WUNC_Core.s_CloneElementValueList[i];
            // Fiber entries also have to come from the requested station index; entries of other
            // types match whatever sIndex is.
            if ( tmp.clone_type == (uint)WiiUNexPlugin.PIA_CLONE_TYPE.PIA_CLONE_FIBER )
            {
                if ( tmp.sid != sIndex )
                {
                    continue;
                }
            }

            if ( ( tmp.clone_type == cloneType )
                && ( tmp.cid == cId )
                && ( tmp.id == elementId )
                )
            {
                // PtrToStructure reads Marshal.SizeOf(T) bytes from pVal into a new T.
                data = (T)Marshal.PtrToStructure( tmp.pVal , typeof( T ) );
                return true;
            }
        }
        return false;
    }

    public static WiiUNexPlugin.CloneState GetPiaCloneState()
    {
        return WiiUNexPlugin.Clone_GetCloneState();
    }

    //==============================================================================
    /*!
      @brief    セッションの参加者がホストかどうか
    */
    //==============================================================================
    public bool IsSessionHost()
    {
        // Synchronous query of the plugin; nothing is cached.
        return WiiUNexPlugin.Session_IsHost();
    }

    //==============================================================================
    /*!
      @brief    ステーションID
    */
    //==============================================================================
    public ulong GetStationID()
    {
        // Starts from STATION_ID_INVALID, so the result stays invalid if the plugin writes no id;
        // PiaSessionLeaveAndCleanAsync uses that to tell whether to leave first.
        ulong sId = WiiUNexPlugin.STATION_ID_INVALID;
        WiiUNexPlugin.Session_GetLocalStationId( ref sId );
        return sId;
    }

    //==============================================================================
    /*!
      @brief    ステーションID
    */
    //==============================================================================
    public ulong GetHostStationID()
    {
        // Same default as the local id: invalid when the plugin writes nothing.
        ulong sId = WiiUNexPlugin.STATION_ID_INVALID;
        WiiUNexPlugin.Session_GetHostStationId( ref sId );
        return sId;
    }

    //==============================================================================
    /*!
      @brief    ローカルステーションデータ
    */
    //==============================================================================
    public WiiUNexPlugin.WUPP_STATION_DATA GetStationData()
    {
        // sId is set before Transport_GetStationData, which fills the rest of the struct for that
        // station.
        ulong sId = WiiUNexPlugin.STATION_ID_INVALID;
        WiiUNexPlugin.Session_GetLocalStationId( ref sId );
        WiiUNexPlugin.WUPP_STATION_DATA ret = new WiiUNexPlugin.WUPP_STATION_DATA();
        ret.sId = sId;
        WiiUNexPlugin.Transport_GetStationData( ref ret );
        return ret;
    }

    //==============================================================================
    /*!
      @brief    ホストステーションデータ
    */
    //==============================================================================
    public WiiUNexPlugin.WUPP_STATION_DATA GetHostStationData()
    {
        // Looks up the host's id first, then fills the station data for it.
        ulong sId = WiiUNexPlugin.STATION_ID_INVALID;
        WiiUNexPlugin.Session_GetHostStationId( ref sId );
        WiiUNexPlugin.WUPP_STATION_DATA ret = new WiiUNexPlugin.WUPP_STATION_DATA();
        ret.sId = sId;
        WiiUNexPlugin.Transport_GetStationData( ref ret );
        return ret;
    }

    //==============================================================================
    /*!
      @brief    セッションID
    */
    //==============================================================================
    public uint GetSessionID()
    {
        // 0 is returned when the plugin writes no id.
        uint sId = 0;
        WiiUNexPlugin.Session_GetSessionId( ref sId );
        return sId;
    }

    //==============================================================================
    /*!
      @brief    ステーションIDからステーションデータ
    */
    //==============================================================================
    public static WiiUNexPlugin.WUPP_STATION_DATA GetPiaStationInfoToSID( ulong stationId )
    {
        // Searches the cache built by UpdatePiaStationInfoList, which is refreshed on every
        // session event, rather than asking the plugin.
        for ( int i = 0; i < s_PiaStationList.Count; i++ )
        {
            if ( stationId == s_PiaStationList[i].sId )
            {
                return s_PiaStationList[i];
            }
        }

        // A miss yields a default struct, so sId 0 and pId 0 signal no match.
        return new WiiUNexPlugin.WUPP_STATION_DATA();
    }

    //==============================================================================
    /*!
      @brief    Stationindexのステーションならindexを
    */
    //==============================================================================
    public static uint GetStationIndex()
    {
        // Queries the plugin live for each index and compares its pId with GetPid() from
        // WUNC_Core; the first match is this station's index.
        for ( uint i = 0; i < 32u; i++ )
        {
            WiiUNexPlugin.WUPP_STATION_DATA buffer = new WiiUNexPlugin.WUPP_STATION_DATA();
            if ( WiiUNexPlugin.Transport_GetStationDataByStationIndex( ref buffer , i ) && GetPid() == buffer.pId )
            {
                return i;
            }
        }

        // 32 means no station index matched.
        return 32u;
    }

    //==============================================================================
    /*!
      @brief    PIDからステーションデータ
    */
    //==============================================================================
    public static WiiUNexPlugin.WUPP_STATION_DATA GetPiaStationInfoToPID( uint principalId )
    {
        // Linear search of the cached list by principal id; the first match wins.
        for ( int i = 0; i < s_PiaStationList.Count; i++ )
        {
            if ( principalId == s_PiaStationList[i].pId )
            {
                return s_PiaStationList[i];
            }
        }

        // A miss yields a default struct with every field zero.
        return new WiiUNexPlugin.WUPP_STATION_DATA();
    }

    private void SetUpBrowsedSessionList()
    {
        // The plugin fills the parallel arrays of the last browse into this buffer.
        WiiUNexPlugin.WUPP_SESSION_INFO_LIST buffer = new WiiUNexPlugin.WUPP_SESSION_INFO_LIST();

        WiiUNexPlugin.Session_GetSessionInfoList( ref buffer );
        // Cleared after the plugin call and rebuilt in full, so results from an older browse never
        // mix in.
        s_BrowsedSessionList.Clear();

        // The loop length comes from pGameMode; pSessionId, pCurrentParticipants and
        // pMaxParticipants are read at the same index.
        for( int i =0; i < buffer.pGameMode.Length; i++ )
        {
            // Slots with session id 0 are skipped, so list position need not equal slot position.
            if ( buffer.pSessionId[i] != 0 )
            {
                BROWSED_SESSION tmp = new BROWSED_SESSION();
                tmp.gameMode = buffer.pGameMode[i];
                tmp.sessionId = buffer.pSessionId[i];
                tmp.currentParticipants = buffer.pCurrentParticipants[i];
                tmp.maxParticipants = buffer.pMaxParticipants[i];
                s_BrowsedSessionList.Add( tmp );
            }
        }
    }

    //==============================================================================
    /*!
      @brief Nexの接続情報の変更を知らせる関数
    */
    //==============================================================================
    private void PiaSessionUpdateCallback(
        WiiUNexPlugin.WUPP_SESSION_UPDATEDATA newData )
    {

        // The cases only document the events; every event type, listed or not, continues to the
        // refresh and forwarding below.
        switch( (uint)newData.type )
        {
            case (uint)WiiUNexPlugin.PIA_SESSION_EVENT_TYPE.PIA_SESSION_EVENT_SESSION_CREATED:
            // セッションが作成されたと連絡が入る
            // Callback内でのOpenParticipation()は禁止なので、ごく簡単な処理だけにしてください
                break;

            case (uint)WiiUNexPlugin.PIA_SESSION_EVENT_TYPE.PIA_SESSION_EVENT_STATION_INFO_CHANGED:
            // ステーションの情報（ステーションが持たせている値が更新された）が更新されたので連絡する
            // 情報が必要な場合は、PIA_GetStationDataかPIA_GetRoomInfoで取得する必要がある
                break;

            case (uint)WiiUNexPlugin.PIA_SESSION_EVENT_TYPE.PIA_SESSION_EVENT_FATAL_ERROR:
            // ネットワークエラー（なんらかの原因でネットワークが不通になった）が発生したので連絡する
                break;

            case (uint)WiiUNexPlugin.PIA_SESSION_EVENT_TYPE.PIA_SESSION_EVENT_HOST_STATION_LEFT:
            // ホストが下がった時。主にホストマイグレーションの時に起こるので、Usingmalehostmigrationの設定を確認してください
                break;

            case (uint)WiiUNexPlugin.PIA_SESSION_EVENT_TYPE.PIA_SESSION_EVENT_MASTER_STATION_CHANGED:
            // ベースステーションが変わった時。これが発生した場合はPIA_GetRommInfoで、ベースステーションのStationIndexを取得してください
                break;

            case (uint)WiiUNexPlugin.PIA_SESSION_EVENT_TYPE.PIA_SESSION_EVENT_STATION_LEFT:
            // ステーションが下がった時。PIA_GetStationDataで取ってきた値がE_PIA_INVALID_LOCAL_STATION_INDEXだった場合は下がったステーションです
            // この通知を受けた場合は、DOWNしたステーションIndexと必要な処理を返り値から取得してください
                break;
        }

        // 部屋情報からステーション情報の取得
        UpdatePiaStationInfoList();
        // ステーション情報をログに表示
        for ( int i = 0; i < s_PiaStationList.Count; ++i )
        {
            // Logs id, name, language and principal id for each cached station.
            WUNC_Core.WUNC_LOG( "WUNA_Pia:: PiaStation[ "+i+" ].sId       : " + s_PiaStationList[i].sId );
            WUNC_Core.WUNC_LOG( "WUNA_Pia:: PiaStation[ "+i+" ].name      : " + s_PiaStationList[i].name );
            WUNC_Core.WUNC_LOG( "WUNA_Pia:: PiaStation[ "+i+" ].language  : " + s_PiaStationList[i].language );
            WUNC_Core.WUNC_LOG( "WUNA_Pia:: PiaStation[ "+i+" ].pId       : " + s_PiaStationList[i].pId );
            WUNC_Core.WUNC_LOG( "---------------------------------------" );
        }

        // updateコールバックの発火
        if ( WUNA_Pia.SessionUpdateCallback != null )
        {
            // Forwards the unchanged event data to the application's handler last, after the
            // station cache is current.
            WUNA_Pia.SessionUpdateCallback( newData );
        }
    }
}
