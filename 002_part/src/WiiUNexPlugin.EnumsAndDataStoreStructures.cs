using System;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour{
#region Structures

    /// <summary>
    /// The numeric values of this and the following enums are part of the exchange format. Add
    /// entries with explicit values rather than relying on automatic numbering.
    /// </summary>
    public enum SessionType{
        ANYBODY = 0x00, /*!< ANYBODY */
        FRIEND  = 0x01, /*!< FRIEND */
    }

    public enum NetworkTopology{
        FULLMESH  = 0, /*!< Fullmesh */
        STAR      = 1, /*!< Star */
        RELAYMESH = 2, /*!< Relaymesh */
    }

    public enum SyncState{
        NOT_SYNCHRONIZED = 0, /*!< NOT_SYNCHRONIZED */
        WAITING          = 1, /*!< WAITING */
        STARTING         = 2, /*!< STARTING */
        SYNCHRONIZED     = 3, /*!< SYNCHRONIZED */
        ENDING           = 4, /*!< ENDING */
        ENDED_ALONE      = 5, /*!< ENDED_ALONE */
    }

    public enum EndReason{
        NOTHING              = 0, /*!< NOTHING */
        END                  = 1, /*!< END */
        OTHER_STATION        = 2, /*!< OTHER_STATION */
        CHANGE_CONNECTION    = 3, /*!< CHANGE_CONNECTION */
        TIMEOUT              = 4, /*!< TIMEOUT */
        END_ALONE            = 5, /*!< END_ALONE */
    }

    public enum SelectionMethod{
        RANDOM           = 0, /*!< RANDOM */
        NEAREST_NEIGHBOR = 1, /*!< NEAREST_NEIGHBOR */
        BROADEN_RANGE    = 2, /*!< BROADEN_RANGE */
    }

    public enum OrderFunctionType{
        SIMPLE      = 0, /*!< SIMPLE */
        IMPARTIAL   = 1, /*!< IMPARTIAL */
        USER_DEFINE = 2, /*!< USER_DEFINE */
    }

    public enum HostMigrationMode{
        NONE           = 0, /*!< NONE */
        SOLECANDIDATE  = 1, /*!< SOLECANDIDATE */
        MULTICANDIDATE = 2, /*!< MULTICANDIDATE */
    }

    /// <summary>
    /// JOIN through HOST_MIGRATION_FAILED are 0-3 and the rest start at 21. The codes are compared
    /// numerically, so new entries must not reuse 4-20 without a matching code, and existing values
    /// must not shift.
    /// </summary>
    public enum SessionEventType{
        JOIN                              = 0, //!< JOIN
        LEAVE                             = 1, //!< LEAVE
        SESSION_HOST_CHANGED              = 2, //!< SESSION_HOST_CHANGED
        HOST_MIGRATION_FAILED             = 3, //!< HOST_MIGRATION_FAILED

        
        SESSION_MIGRATION_FAILED          = 21, //!< SESSION_MIGRATION_FAILED
        SET_SESSION_SYSTEM_PASSWORD       = 22, //!< SET_SESSION_SYSTEM_PASSWORD
        CLEAR_SESSION_SYSTEM_PASSWORD     = 23, //!< CLEAR_SESSION_SYSTEM_PASSWORD
    }

    /// <summary>
    /// This is the callback signature that receives session updates.
    /// </summary>
    public delegate void UpdateDelegate(WUPP_SESSION_UPDATEDATA newData);

    public enum LockStatus{
        /// <summary>
        /// UNLOCKED (0x10) and TRY_LOCK (0x20) are separate bits, and LOCKED is both of them
        /// together (0x30). A bit test such as (s &amp; UNLOCKED) != 0 is therefore also true for
        /// LOCKED. Compare the whole value with == instead.
        /// </summary>
        UNLOCKED  = 0x1<<4,
        TRY_LOCK  = 0x1<<5,
        /// <summary>
        /// 0x10 | 0x20 = 0x30. Keep LOCKED equal to the union of the other two, or the bit
        /// relationship above no longer holds.
        /// </summary>
        LOCKED    = (0x1<<4)|(0x1<<5),
    }

    /* 同期データ */
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PIA_SYNC_DATA
    {
        /// <summary>
        /// pBuffer is a managed array reference, so this struct cannot be handed to native code
        /// as-is.
        /// </summary>
        public Byte[] pBuffer;          /*!< 同期データバッファ */
        public bool isUsed;             /*!< 使用中フラグ */
        /// <summary>
        /// stationIdIndex and stationId identify the same station, so they must be kept in step.
        /// </summary>
        public int stationIdIndex;      /*!< ステーションIDのインデックス */
        public ulong stationId;         /*!< ステーションID */
    }

    /* 非同期関数が完了した後の実行結果情報 */
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_ASYNCRESULT_INT
    {
        /// <summary>
        /// count is how many entries of the parallel arrays below are filled. max is their
        /// capacity, so count stays between 0 and max. Entry i of pNum, pNetErrCode, pReturnCode,
        /// pErrorCode, pAsyncId, pParam1 and pParam2 all describe the same completed call.
        /// </summary>
        public uint count;                                      /*!< 共用部の型数 */
        public uint max;                                       /*!< バッファの型数 上限 */
        public IntPtr pNum;                          /*!< 型を特定するためのID配列へのポインタ */
        public IntPtr pNetErrCode;                     /*!< ネットワーク エラーコード配列へのポインタ */
        public IntPtr pReturnCode;                     /*!< サーバーからの応答によるエラーコード配列へのポインタ */
        public IntPtr pErrorCode;                      /*!< それ以外のエラーコード配列へのポインタ */
        public IntPtr pAsyncId;                        /*!< 非同期関数の識別名配列へのポインタ */
        public IntPtr pParam1;                        /*!< 起動パラメータ配列へのポインタ */
        public IntPtr pParam2;
    }

    /*! 非同期関数の識別名一覧 */
    public enum WUNP_ASYNCRESULT_NUM{
        /// <summary>
        /// -1 lies outside every real ID range and marks "no async call". The other values are
        /// grouped by hundreds: 90s connection, 100s login, 200s chat, 300s data store, 400s
        /// ranking, 500s matchmaking, 600s NAT/batch, 700s session and sync layers. The numbers are
        /// exchanged with native code, so never renumber them.
        /// </summary>
        WUNP_ASYNCRESULT_NUM_NONE                                = -1,
        WUNP_ASYNCRESULT_NUM_INITIALIZENEX                       = 90, //!< 非同期版 通信用サーバー接続開始
        WUNP_ASYNCRESULT_NUM_FINALIZENEX                         = 91, //!< 非同期版 通信用サーバー接続終了
        WUNP_ASYNCRESULT_NUM_NGSLOGIN                            = 100, //!< NGS非同期ログイン
        WUNP_ASYNCRESULT_NUM_ACQUIRENEXUNIQUEID                  = 101, //!< NEXUniqueIdキャッシュ非同期取得
        WUNP_ASYNCRESULT_NUM_NGSLOGOUT                           = 102, //!< NGS非同期ログアウト
        WUNP_ASYNCRESULT_NUM_SENDCHATTEXT                        = 200, //!< 非同期版 Chat 送信(テキスト版)
        WUNP_ASYNCRESULT_NUM_SENDCHATBIN                         = 201, //!< 非同期版 Chat 送信(バイナリ版)
        WUNP_ASYNCRESULT_NUM_SENDINSTANTTEXT                     = 202, //!< 非同期版 Chat 即送信(テキスト版)
        WUNP_ASYNCRESULT_NUM_SENDINSTANTBIN                      = 203, //!< 非同期版 Chat 即送信(バイナリ版)
        WUNP_ASYNCRESULT_NUM_POSTMETA                            = 300, //!< 非同期版 新規データ登録(1件)
        WUNP_ASYNCRESULT_NUM_POSTOBJECT                          = 301, //!< 非同期版 新規データ登録(データ付きで1件)
        WUNP_ASYNCRESULT_NUM_COMPLETEPOSTOBJECT                  = 302, //!< 非同期版 新規データ登録完了通知(データ付きで1件)
        WUNP_ASYNCRESULT_NUM_SEARCHOBJECT                        = 303, //!< 非同期版 データ検索
        WUNP_ASYNCRESULT_NUM_DELETEOBJECT                        = 304, //!< 非版 データ削除(1件)
        WUNP_ASYNCRESULT_NUM_UPDATEOBJECT                        = 305, //!< 非同期版 データ更新([参照]2018/01/15)
        WUNP_ASYNCRESULT_NUM_GETOBJECT                           = 306, //!< 非同期版 データ単発取得
        WUNP_ASYNCRESULT_NUM_TOUCHOBJECT                         = 307, //!< 非同期版 データアクセス日時強制更新
        WUNP_ASYNCRESULT_NUM_GETMETA                             = 308, //!< 非同期版 登録データメタ情報単発取得
        WUNP_ASYNCRESULT_NUM_CHANGEMETA                          = 309, //!< 非同期版 データメタ情報更新(1件)
        WUNP_ASYNCRESULT_NUM_RATEOBJECT                          = 310, //!< 非同期版 対象データ評価(スロット0のみ)
        WUNP_ASYNCRESULT_NUM_GETRATING                           = 311, //!< 非同期版 レーティングステータス取得
        WUNP_ASYNCRESULT_NUM_RESETRATING                         = 312, //!< 非同期版 対象データ評価リセット(スロット0のみ)
        WUNP_ASYNCRESULT_NUM_GETPERSISTENCEINFO                  = 313, //!< 非同期版 永続化情報取得
        WUNP_ASYNCRESULT_NUM_PERPETUATEOBJECT                    = 314, //!< 非同期版 データ永続化
        WUNP_ASYNCRESULT_NUM_UNPERPETUATEOBJECT                  = 315, //!< 非同期版 データ永続化解除
        WUNP_ASYNCRESULT_NUM_GETPASSWORDINFO                     = 316, //!< 非同期版 Ver4以降用 データアクセス認証情報取得
        WUNP_ASYNCRESULT_NUM_UPLOADCOMMONDATA                    = 400, //!< 非同期版 追記型スコアデータ投稿
        WUNP_ASYNCRESULT_NUM_DELETECOMMONDATA                    = 401, //!< 非同期版 追記型スコアデータ削除
        WUNP_ASYNCRESULT_NUM_GETCOMMONDATA                       = 402, //!< 非同期版 追記型スコアデータ取得
        WUNP_ASYNCRESULT_NUM_UPLOADSCORE                         = 403, //!< 非同期版 スコア投稿
        WUNP_ASYNCRESULT_NUM_DELETESCORE                         = 404, //!< 非同期版 スコア削除
        WUNP_ASYNCRESULT_NUM_GETRANKING                          = 405, //!< 非同期版 ランキング取得
        WUNP_ASYNCRESULT_NUM_GETRANKINGBYPIDLIST                = 406, //!< 非版 ユーザリストIDでランキング取得
        WUNP_ASYNCRESULT_NUM_GETRANKINGBYUIDLIST                = 407, //!< 非版 uniqueIdリストでランキング取得
        WUNP_ASYNCRESULT_NUM_GETAPPROXORDER                      = 408, //!< 非同期版 概数順位実行
        WUNP_ASYNCRESULT_NUM_GETSTATS                            = 409, //!< 非同期版 統計情報一括取得
        WUNP_ASYNCRESULT_NUM_CHANGEATTRIBUTES                    = 410, //!< 非同期版 指定カテゴリの入力属性更新
        WUNP_ASYNCRESULT_NUM_AUTOMATCHMAKE                       = 500, //!< 非同期版 自動マッチメイク
        WUNP_ASYNCRESULT_NUM_CREATEMATCHMAKESESSION              = 501, //!< 非同期版 対戦ルーム作成
        WUNP_ASYNCRESULT_NUM_UPDATEMATCHMAKESESSION              = 502, //!< 非版 対戦ルーム情報更新
        WUNP_ASYNCRESULT_NUM_BROWSEMATCHMAKESESSION              = 503, //!< 非同期版 対戦ルーム一覧検索
        WUNP_ASYNCRESULT_NUM_BROWSEMATCHMAKESESSIONEX            = 504, //!< 非同期版 対戦ルーム有り無し検索
        WUNP_ASYNCRESULT_NUM_FINDBYID                            = 505, //!< 非同期版 IDによる対戦ルーム検索
        WUNP_ASYNCRESULT_NUM_FINDBYOWNER                         = 506, //!< 非同期版 ホストPIDによる対戦ルーム検索
        WUNP_ASYNCRESULT_NUM_JOINMATCHMAKESESSION                = 507, //!< 非同期版 入室
        WUNP_ASYNCRESULT_NUM_ENDPARTICIPATION                    = 508, //!< 非同期版 退室
        WUNP_ASYNCRESULT_NUM_OPENPARTICIPATION                   = 509, //!< 非同期版 参加受付
        WUNP_ASYNCRESULT_NUM_CLOSEPARTICIPATION                  = 510, //!< 非同期版 参加締切
        WUNP_ASYNCRESULT_NUM_UNREGISTERGATHERING                 = 511, //!< 非同期版 対戦ルーム削除
        WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE     = 512, //!< 非同期版 データ更新
        WUNP_ASYNCRESULT_NUM_UPDATEMATCHMAKESESSIONATTRIBUTE     = 513, //!< 非同期版 ルーム属性情報更新
        WUNP_ASYNCRESULT_NUM_UPDATEAPPLICATIONBUFFER             = 514, //!< 非同期版 アプリケーションバッファ更新
        WUNP_ASYNCRESULT_NUM_UPDATEPRIVACYSETTING                = 515, //!< 非同期版 プライバシー設定更新
        WUNP_ASYNCRESULT_NUM_GETPLAYINGSESSION                   = 516, //!< 非同期版 対戦ルームの人数を取得
        WUNP_ASYNCRESULT_NUM_GETDETAILEDPARTICIPANTS             = 517, //!< 非同期版 対戦ルーム詳細取得
        WUNP_ASYNCRESULT_NUM_MIGRATEGATHERINGOWNERSHIP           = 518, //!< 非同期版 ホスト権限移譲
        WUNP_ASYNCRESULT_NUM_UPDATESESSIONHOST                   = 519, //!< 非同期版 ホストPID更新
        WUNP_ASYNCRESULT_NUM_CREATEPERSISTENTGATHERING           = 520, //!< 非同期版 永続セッション作成
        WUNP_ASYNCRESULT_NUM_UPDATEPERSISTENTGATHERING           = 521, //!< 非同期版 永続セッション更新
        WUNP_ASYNCRESULT_NUM_FINDOFFICIALPERSISTENTGATHERING     = 522, //!< 非同期版 永続セッション検索
        WUNP_ASYNCRESULT_NUM_FINDPERSISTENTGATHERINGBYGID        = 523, //!< 非同期版 永続セッションGID検索
        WUNP_ASYNCRESULT_NUM_FINDPERSISTENTGATHERINGBYPID        = 524, //!< 非同期版 永続セッションPID検索
        WUNP_ASYNCRESULT_NUM_JOINPERSISTENTGATHERING             = 525, //!< 非同期版 永続セッション入室
        WUNP_ASYNCRESULT_NUM_UPDATENOTIFICATIONDATA              = 526, //!< 未対応
        WUNP_ASYNCRESULT_NUM_GETFRIENDNOTIFICATIONDATA           = 527, //!< 非同期版 フレンドのルーム参加を知らせるお知らせを取得
        WUNP_ASYNCRESULT_NUM_GETSESSIONURLS                      = 528, //!< 非同期版 セッションURLのリストを取得
        WUNP_ASYNCRESULT_NUM_NATSESSIONSTART                     = 600, //!< NATセッションスレッド起動
        WUNP_ASYNCRESULT_NUM_NETZTERMINATE                       = 601, //!< NEXセッション通信スレッド終了
        WUNP_ASYNCRESULT_NUM_NETZJOINSESSION                     = 602, //!< NEX端点の生成
        WUNP_ASYNCRESULT_NUM_NETZRELIABLE                        = 603, //!< 信頼性通信
        WUNP_ASYNCRESULT_NUM_POSTMETA_DATALIST                   = 604, //!< 非同期版 新規データ情報登録(複数件)
        WUNP_ASYNCRESULT_NUM_DELETEOBJECT_DATALIST               = 605, //!< 非同期版 データ削除(複数件)
        WUNP_ASYNCRESULT_NUM_GETMETA_DATALIST                    = 606, //!< 非同期版 登録データメタ情報取得(複数件)
        WUNP_ASYNCRESULT_NUM_CHANGEMETA_DATALIST                 = 607, //!< 非同期版 データメタ情報更新
        WUNP_ASYNCRESULT_NUM_RATEOBJECT_DATALIST                 = 608, //!< 非同期版 対象データ評価(スロット0のみ)(複数件)
        WUNP_ASYNCRESULT_NUM_RESETRATING_DATALIST                = 609, //!< 版 対象データ評価リセット(スロット0のみ)(複数件)
        WUNP_ASYNCRESULT_NUM_GETPERSISTENCEINFO_DATALIST         = 610, //!< 非同期版 永続化情報取得(複数件)
        WUNP_ASYNCRESULT_NUM_GETPASSWORDINFO_DATALIST            = 611, //!< 非同期版 データアクセス認証情報取得(複数件)
        WUNP_ASYNCRESULT_NUM_CHANGEATTRIBUTES_ALLCATEGORIES      = 612, //!< 非同期版 全カテゴリの入力属性更新
        WUNP_ASYNCRESULT_NUM_GETCACHEDTOPXRANKINGS               = 613, //!< 非同期版 キャッシュ済みscorerankingデータを取得
        WUPP_ASYNCRESULT_NUM_GENERATE_SYSTEMPASSWORD             = 700, //!< 非版 ランダムシステムパスワード生成
        WUPP_ASYNCRESULT_NUM_CLEAR_SYSTEMPASSWORD                = 701, //!< 非同期版  システムパスワードクリア
        WUPP_ASYNCRESULT_NUM_MODIFY                              = 702, //!< 非同期版 セッションの状態変更(Modify)
        WUPP_ASYNCRESULT_NUM_DEMERGE                             = 703, //!< 安定性向上のためホスト再開通信に置き換え、現在動作しない
        WUPP_ASYNCRESULT_NUM_MERGERANDOM_JOIN                    = 704, //!< 非同期版「近いねルーム」参加通信
        WUPP_ASYNCRESULT_NUM_MERGE_JOIN                          = 705, //!< 非同期版  「通常ルーム」参加通信
        WUPP_ASYNCRESULT_NUM_JOINRANDOM                          = 706, //!< 非同期版 セッションの加入(JoinRandom)
        WUPP_ASYNCRESULT_NUM_BROWSE                              = 707, //!< 非同期版 セッションのブラウズ(Browse)
        WUPP_ASYNCRESULT_NUM_CREATE                              = 708, //!< 非同期版 セッションの新規構成(Create)
        WUPP_ASYNCRESULT_NUM_LEAVE                               = 709, //!< 非版 PIAセッションの退出(Leave)
        WUPP_ASYNCRESULT_NUM_JOIN                                = 710, //!< 非同期版 PIAセッションの加入(Join)
        WUPP_ASYNCRESULT_NUM_OPEN                                = 711, //!< 非同期版 PIAセッションの受け入れ(Open)
        WUPP_ASYNCRESULT_NUM_CLOSE                               = 712, //!< 非同期版 PIAセッションの締め切り(Close)
        WUPP_ASYNCRESULT_NUM_PIA_COMMON_INITIALIZE               = 713, //!< 非同期版 PIA_COMMON_INITIALIZE
        WUPP_ASYNCRESULT_NUM_PIA_COMMON_FINALIZE                 = 714, //!< 非同期版 PIA_COMMON_FINALIZE
        WUPP_ASYNCRESULT_NUM_STOP_NAT_SESSION                    = 720, //!< 非同期版 PIAセッションのイベント通信終了処理(PIANatSession終了処理)
        WUPP_ASYNCRESULT_NUM_UPDATE_GATHERING_ID                 = 721, //!< 非同期版 PIAセッションのGID更新
        WUPP_ASYNCRESULT_NUM_CLEANUP_NAT_SESSION                 = 722, //!< 非同期版 PIAセッションのイベント通信後片づけ
        WUPP_ASYNCRESULT_NUM_PIA_INET_INITIALIZE                 = 723, //!< 非同期版 PIAインターネット利用開始
        WUPP_ASYNCRESULT_NUM_PIA_INET_FINALIZE                   = 724, //!< 非同期版 PIAインターネット利用終了
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_INITIALIZE            = 730, //!< 非同期版 PIAトランスポート層の初期化
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_FINALIZE              = 731, //!< 非同期版 PIAトランスポート層の終了処理
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_SEND_UNRELIABLE       = 732, //!< 非同期版 PIAトランスポート層の非リライアブル送信
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_SEND_RELIABLE         = 733, //!< 非同期版 PIAトランスポート層のリライアブル送信
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_RECEIVE_UNRELIABLE    = 734, //!< 非同期版 PIAトランスポート層の非リライアブル受信
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_RECEIVE_RELIABLE      = 735, //!< 非同期版 PIAトランスポート層のリライアブル受信
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_SEND_BROADCAST        = 736, //!< 非同期版 PIAトランスポート層のブロードキャスト送信
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_RECEIVE_BROADCAST     = 737, //!< 非同期版 PIAトランスポート層のブロードキャスト受信
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_REJECT_REQUEST_BROADCAST = 738, //!< 非同期版 PIAトランスポート層のブロードキャストパケット受信拒否設定
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_CANCEL_BROADCAST      = 739, //!< 非同期版 PIAトランスポート層のブロードキャストキャンセル
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_FINISH_SENDENDLESS_BROADCAST = 740, //!< 非同期版 PIAトランスポート層の無制限ブロードキャスト送信終了
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_RESET_BROADCAST       = 741, //!< 非同期版 PIAトランスポート層のブロードキャストリセット
        WUPP_ASYNCRESULT_NUM_PIA_TRANSPORT_REJECT_CANCEL_BROADCAST = 742, //!< 非同期版 PIAトランスポート層のブロードキャスト停止設定
        WUPP_ASYNCRESULT_NUM_PIA_SESSION_INITIALIZE              = 750, //!< 非同期版 PIAセッション管理層の初期化
        WUPP_ASYNCRESULT_NUM_PIA_SESSION_FINALIZE                = 751, //!< 非同期版 PIAセッション管理層の終了処理
        WUPP_ASYNCRESULT_NUM_PIA_SESSION_CLEANUP                 = 752, //!< 非同期版 PIAセッション管理層の接続情報破棄
        WUPP_ASYNCRESULT_NUM_PIA_SESSION_STARTUP                 = 753, //!< 非同期版 PIAセッション管理層の接続情報構築
        WUPP_ASYNCRESULT_NUM_PIA_SYNC_INITIALIZE                 = 761, //!< 非同期版 PIA同期管理層の初期化
        WUPP_ASYNCRESULT_NUM_PIA_SYNC_FINALIZE                   = 762, //!< 非同期版 PIA同期管理層の終了処理
        WUPP_ASYNCRESULT_NUM_PIA_SYNC_START                      = 763, //!< 非同期版  PIA同期管理層の同期開始
        WUPP_ASYNCRESULT_NUM_PIA_SYNC_END                        = 764, //!< 非同期版  PIA同期管理層の同期終了
        WUPP_ASYNCRESULT_NUM_PIA_SYNC_END_ALONE                  = 765, //!< 非同期版  PIA同期管理層の単独同期終了
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_INITIALIZE                = 780, //!< 非同期版 PIA同期要素管理層の初期化
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_FINALIZE                  = 781, //!< 非同期版 PIAオブジェクトデータ管理層の終了処理
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_START                     = 782, //!< 非同期版 PIA同期要素管理層のオブジェクトデータ管理層開始
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_STOP                      = 783, //!< 非同期版 PIA同期要素管理層のオブジェクトデータ管理層終了
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_REGULATECLOCK             = 784, //!< 非同期版 PIAセッション管理層のクロック同調実行処理
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_SEARCH_SEND               = 785, //!< 非同期版 PIAオブジェクトデータ管理層の同期オブジェクトデータ請求・送信機能 ※廃止
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_SEARCH_RECEIVE            = 786, //!< 非同期版 PIAオブジェクトデータ管理層の同期オブジェクトデータ請求・受信機能 ※廃止
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_SEARCH_ATOMIC             = 787, //!< 非同期版 PIAオブジェクトデータ管理層の最新同期オブジェクトデータ請求・受信機能 ※廃止
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_SEARCH_SEQUENTIALSHARING  = 788, //!< 非同期版 PIAオブジェクトデータ管理層の最新同期オブジェクトデータ請求・連続収集機能 ※廃止
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_REGISTER                  = 789, //!< 非同期版 PIAオブジェクトデータ管理層の同期オブジェクト登録機能
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_UNREGISTER                = 790, //!< 非同期版 PIAオブジェクトデータ管理層の同期オブジェクト登録解除機能
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_UNREGISTER_ALL            = 791, //!< 非同期版 PIAオブジェクトデータ管理層の全登録情報削除機能(全解除)
        WUPP_ASYNCRESULT_NUM_PIA_ELEMENT_UNREGISTER_ALL          = 792, //!< 非同期版 PIA同期要素管理層の同期オブジェクト全登録解除機能
        WUPP_ASYNCRESULT_NUM_PIA_ELEMENT_REGISTER                = 793, //!< 非同期版 PIA同期要素管理層の一括登録機能
        WUPP_ASYNCRESULT_NUM_PIA_ELEMENT_UNREGISTER              = 794, //!< 非同期版 PIA同期要素管理層の一括登録解除機能
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_TRYLOCK                   = 795, //!< 非同期版 トライロック
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_UNLOCK                    = 796, //!< 非同期版 アンロック
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_GET_LOCKSTATUS            = 797, //!< 非同期版 ロック状態取得
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_DELETEALL                 = 798, //!< 非同期版 全登録解除
        WUPP_ASYNCRESULT_NUM_PIA_CLONE_DELETE                    = 799, //!< 非同期版 同期オブジェクト登録解除
    }

    /*!
        @brief  NDM制御フラグ
        @see    WUNP_Lib_Init(WUNP_LIB_TYPE libType);
        @see    WUNP_Lib_Finalize(WUNP_LIB_TYPE libType);
    */
    [Flags]
    public enum WUNP_LIB{
        /// <summary>
        /// Flag bits: SO = 1, SSL = 2, HTTP = 1 &lt;&lt; 2 = 4. Combine them with |, for example SO
        /// | SSL = 3. ALL = 7 is exactly SO | SSL | HTTP, so any new library bit must also be added
        /// to ALL.
        /// </summary>
        WUNP_LIB_NONE = 0,                     //!< 1.3.0リリース版でlibnn_ndm.rplを使用しない場合
        WUNP_LIB_SO   = 1,                     //!< libnn_so.rpl
        WUNP_LIB_SSL  = 2,                     //!< libnn_ssl.rpl
        WUNP_LIB_HTTP = 1 << 2,                  //!< libnn_http.rpl
        WUNP_LIB_ALL  = 7,                      //!< 1.3.0リリース版で利用可能なすべてのNDMライブラリ
    }

    /* NGSログオン情報 */
    public struct WUNP_NGSINFO{
        public uint gameServerId;                  /*!< ゲームサーバID */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public char[] pAccessKey;                  /*!< NEX開発サイトから取得したアクセスキー */
        public uint timeOut;                      /*!< ログインタイムアウト */
    }

    /// <summary>
    /// Each tags and meta array is paired with an explicit count (tagsCount, metaCount). Keep each
    /// count equal to its array's length, and to 0 when the array is null.
    /// </summary>
    public struct WUNP_DATASTORECHANGEMETACOMPAREPARAM
    {
        public uint comparisonFlag;
        public String name;/*!< 名称(8バイトLE文字列) */
        public WUNP_DATASTOREPERMISSION accessPermission;/*!< データ参照時の認証情報 */
        public WUNP_DATASTOREPERMISSION updatePermission;/*!< 情報更新時の認証情報 */
        public ushort period;/*!< データ保持日数(日) */
        public ushort dataType;/*!< データ種別(アプリケーション側で定義) */
        public String[] tags;/*!< タグ情報 */
        public uint tagsCount;/*!< タグ情報の配列数 */
        public Byte[] meta;/*!< 任意の情報 WiiU DataStoreでは数百バイトまでサポートされる */
        public uint metaCount;/*!< 任意情報データサイズ(バイト数) */
        public uint dataStatus;/*!< データの状態
        DataStorePasswordInfo Status 可変バイトのエンコード表 (001-009)

        DataStore Status Value	Name	Reference	Supported Version
        0x00000000	STATUS_NONE	データに全くステータスが設定されていないことを示します。	1.0 or Later
        0x00000001	STATUS_UPLOADED	収集済みであることを示します。	1.0 or Later
        0x00000002	STATUS_APPROVED	管理状態になっていることを示します。	1.0 or Later
        0x00000004	STATUS_DELETEED	論理削除がされていることを示します。	1.0 or Later
        0x00000008	STATUS_REGISTERED	あらかじめ登録されていることを示します。	1.0 or Later
        0x00000010	STATUS_DISALLOW	管理状態で拒否になっていることを示します。	1.0 or Later
        0x00000020	STATUS_PERPETUATED	管理状態で永続化されているデータであることを示します。	1.0 or Later
        0x00000040	STATUS_DELETE_PERPETUATED	永続化されているデータの永続対象から外れていることを示します。	1.0 or Later
        0x00000080	STATUS_DELETE_WITH_OWNER	オーナーが削除されたためにデータが論理削除されていることを示します。	1.0 or Later
        0x00000100	STATUS_EXPIRED	保持期間の経過によってデータの削除が行われていることを示します。	1.0 or Later
        0x00000200	STATUS_COMMIT	論理削除ステータスが反映された状態であることを示します。	1.0 or Later
        */
        public uint referredCount;/*!< 使用ユーザ数 */




    }

        /// <summary>
        /// This is the pointer-based twin of WUNP_DATASTORECHANGEMETACOMPAREPARAM. Strings, arrays
        /// and permission records become IntPtr here, so the record has only fixed-size fields in
        /// declaration order. Field order and types define the layout, so keep them identical to
        /// what the native side reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT
        {
            public uint comparisonFlag;
            public IntPtr pName;/*!< 名称(8バイトLE文字列) */
            public IntPtr pAccessPermission;/*!< データ参照時の認証情報 */
            public IntPtr pUpdatePermission;/*!< 情報更新時の認証情報 */
            public ushort period;/*!< データ保持日数(日) */
            public ushort dataType;/*!< データ種別(アプリケーション側で定義) */
            public IntPtr pTags;/*!< タグ情報 */
            public uint tagsCount;/*!< タグ情報の配列数 */
            public IntPtr pMeta;/*!< 任意の情報 WiiU DataStoreでは数百バイトまでサポートされる */
            public uint metaCount;/*!< 任意情報データサイズ(バイト数) */
            public uint dataStatus;/*!< データの状態
            DataStorePasswordInfo Status 可変バイトのエンコード表 (001-009)

            DataStore Status Value	Name	Reference	Supported Version
            0x00000000	STATUS_NONE	データに全くステータスが設定されていないことを示します。	1.0 or Later
            0x00000001	STATUS_UPLOADED	収集済みであることを示します。	1.0 or Later
            0x00000002	STATUS_APPROVED	管理状態になっていることを示します。	1.0 or Later
            0x00000004	STATUS_DELETEED	論理削除がされていることを示します。	1.0 or Later
            0x00000008	STATUS_REGISTERED	あらかじめ登録されていることを示します。	1.0 or Later
            0x00000010	STATUS_DISALLOW	管理状態で拒否になっていることを示します。	1.0 or Later
            0x00000020	STATUS_PERPETUATED	管理状態で永続化されているデータであることを示します。	1.0 or Later
            0x00000040	STATUS_DELETE_PERPETUATED	永続化されているデータの永続対象から外れていることを示します。	1.0 or Later
            0x00000080	STATUS_DELETE_WITH_OWNER	オーナーが削除されたためにデータが論理削除されていることを示します。	1.0 or Later
            0x00000100	STATUS_EXPIRED	保持期間の経過によってデータの削除が行われていることを示します。	1.0 or Later
            0x00000200	STATUS_COMMIT	論理削除ステータスが反映された状態であることを示します。	1.0 or Later
            */
            public uint referredCount;/*!< 使用ユーザ数 */
        }

    /// <summary>
    /// Each count field here must equal the length of its matching array. A mismatch means the
    /// count, not the array, decides how many elements are read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORECHANGEMETADATALIST
    {
        /// <summary>
        /// When useOneDataStoreChangeMetaParam is true, one parameter applies to all countDataIds
        /// IDs. Otherwise one parameter per ID is expected, so countDataStoreChangeMetaParams
        /// should equal countDataIds.
        /// </summary>
        public bool useOneDataStoreChangeMetaParam;/*!< 1つのdataStoreChangeMetaParamが複数のデータに設定される */
        public bool transactional;/*!< trueならば、トランザクション処理として記録される */
        public uint countDataIds;/*!< データ数 */
        public ulong[] pDataIds;/*!< データID */
        public uint countDataStoreChangeMetaParams;/*!< 更新情報数 */
        public WUNP_DATASTORECHANGEMETAPARAM[] pDataStoreChangeMetaParams;/*!< 更新情報 */
    }

        /// <summary>
        /// In this layout the bools are stored as int, a fixed 4 bytes, and both counts come before
        /// both pointers. This order differs from the public struct, so fields cannot be copied
        /// across by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORECHANGEMETADATALIST_INT
        {
            public int useOneDataStoreChangeMetaParam;/*!< 1つのdataStoreChangeMetaParamが複数のデータに設定される */
            public int transactional;/*!< trueならば、トランザクション処理として記録される */
            public uint countDataIds;/*!< データ数 */
            public uint countDataStoreChangeMetaParams;/*!< 更新情報数 */
            public IntPtr pDataIds;/*!< データID */
            public IntPtr pDataStoreChangeMetaParams;/*!< 更新情報 */
        }

    /// <summary>
    /// compareParam is stored by value here but as a pointer (pCompareParam) in the _INT layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORECHANGEMETAPARAM
    {
        public ulong dataId;/*!< データID */
        public uint modificationFlag;/*!< 更新対象フラグ */
        public String name;/*!< データ名 */
        public WUNP_DATASTOREPERMISSION accessPermission;/*!< データ参照時の認証情報 */
        public WUNP_DATASTOREPERMISSION updatePermission;/*!< 情報更新時の認証情報 */
        public ushort period;/*!< データ保持日数(日) */
        public ushort dataType;/*!< データ種別(アプリケーション側で定義) */
        public String[] tags;/*!< タグ情報 */
        public uint tagsCount;/*!< タグ情報の配列数 */
        public Byte[] meta;/*!< 任意の情報 */
        public uint metaCount;/*!< 任意情報データサイズ(バイト数) */
        public uint dataStatus;/*!< データの状態 */
        public ulong updatePassword;/*!< 更新アクセスキー */
        public uint referredCount;/*!< 使用ユーザ数 */
        public WUNP_DATASTORECHANGEMETACOMPAREPARAM compareParam;/*!< 比較条件 */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORECHANGEMETAPARAM_INT
        {
            public ulong dataId;/*!< データID */
            public uint modificationFlag;/*!< 更新対象フラグ */
            public IntPtr pName;/*!< データ名 */
            public IntPtr pAccessPermission;/*!< データ参照時の認証情報 */
            public IntPtr pUpdatePermission;/*!< 情報更新時の認証情報 */
            public ushort period;/*!< データ保持日数(日) */
            public ushort dataType;/*!< データ種別(アプリケーション側で定義) */
            public IntPtr pTags;/*!< タグ情報 */
            public uint tagsCount;/*!< タグ情報の配列数 */
            public IntPtr pMeta;/*!< 任意の情報 */
            public uint metaCount;/*!< 任意情報データサイズ(バイト数) */
            public uint dataStatus;/*!< データの状態 */
            public ulong updatePassword;/*!< 更新アクセスキー */
            public uint referredCount;/*!< 使用ユーザ数 */
            public IntPtr pCompareParam;/*!< 比較条件 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREDATALIST
    {
        /// <summary>
        /// When useOneDataStorePostParam is true, a single post parameter is shared by every entry.
        /// Otherwise there is one per entry.
        /// </summary>
        public bool useOneDataStorePostParam;/*!< 1つのdataStorePostParamが複数のデータに設定される */
        public bool transactional;/*!< trueならば、トランザクション処理として記録される */
        public uint countDataIds;/*!< データ数 */
        public ulong[] pDataIds;/*!< データID */
        public uint countdataStorePostParam;/*!< 登録情報数 */
        public WUNP_DATASTOREPOSTPARAM[] dataStorePostParams;/*!< 登録情報 */
    }

        /// <summary>
        /// In this layout the bools are 4-byte ints and both counts come before both pointers,
        /// unlike the public struct's order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREDATALIST_INT
        {
            public int useOneDataStorePostParam;/*!< 1つのdataStorePostParamが複数のデータに設定される */
            public int transactional;/*!< trueならば、トランザクション処理として記録される */
            public uint countDataIds;/*!< データ数 */
            public uint countdataStorePostParam;/*!< 登録情報数 */
            public IntPtr pDataIds;/*!< データID */
            public IntPtr pDataStorePostParams;/*!< 登録情報 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREDELETEDATALIST
    {
        /// <summary>
        /// useDataId chooses between the pDataIds list and dataStoreDeleteParams, so only the
        /// chosen list and its count need to be filled.
        /// </summary>
        public bool useDataId;/*!< trueならば、データIDで削除する */
        public bool transactional;/*!< trueならば、トランザクション処理として記録される */
        public uint countDataIds;/*!< データ数 */
        public ulong[] pDataIds;/*!< データID */
        public uint countDataStoreDeleteParams;/*!< 削除情報数 */
        public WUNP_DATASTOREDELETEPARAM[] dataStoreDeleteParams;/*!< 削除情報 */
    }

        /// <summary>
        /// In this layout the bools are 4-byte ints and both counts come before both pointers,
        /// unlike the public struct's order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREDELETEDATALIST_INT
        {
            public int useDataId;/*!< trueならば、データIDで削除する */
            public int transactional;/*!< trueならば、トランザクション処理として記録される */
            public uint countDataIds;/*!< データ数 */
            public uint countDataStoreDeleteParams;/*!< 削除情報数 */
            public IntPtr pDataIds;/*!< データID */
            public IntPtr pDataStoreDeleteParams;/*!< 削除情報 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREDELETEPARAM
    {
        public ulong dataId;    /*!< データID */
        public ulong updatePassword;/*!< 更新アクセスキー */
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREGETMETADATALIST
    {
        /// <summary>
        /// useDataId chooses between pDataIds and pDataStoreGetMetaParams as the source of targets.
        /// </summary>
        public bool useDataId;/*!< trueならば、データIDで取得する */
        public uint countDataIds;/*!< データ数 */
        public ulong[] pDataIds;/*!< データID */
        public uint countDataStoreGetMetaParams;/*!< 取得情報数 */
        public WUNP_DATASTOREGETMETAPARAM[] pDataStoreGetMetaParams;/*!< 取得情報 */
    }

        /// <summary>
        /// In this layout the bool is a 4-byte int and both counts come before both pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREGETMETADATALIST_INT
        {
            public int useDataId;/*!< trueならば、データIDで取得する */
            public uint countDataIds;/*!< データ数 */
            public uint countDataStoreGetMetaParams;/*!< 取得情報数 */
            public IntPtr pDataIds;/*!< データID */
            public IntPtr pDataStoreGetMetaParams;/*!< 取得情報 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREGETMETAPARAM
    {
        public ulong dataId;    /*!< データID */
        public WUNP_DATASTOREPERSISTENCETARGET persistenceTarget;/*!< 永続化対象 */
        public uint resultOption;/*!< 取得する付加情報 */
        public ulong accessPassword;/*!< アクセスキー */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREGETMETAPARAM_INT
        {
            public ulong dataId;    /*!< データID */
            public IntPtr pPersistenceTarget;/*!< 永続化対象 */
            public uint resultOption;/*!< 取得する付加情報 */
            public ulong accessPassword;/*!< アクセスキー */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREGETPARAM
    {
        public ulong dataId;    /*!< データID */
        public ulong accessPassword;/*!< アクセスキー */
        public WUNP_DATASTOREPERSISTENCETARGET persistenceTarget;/*!< 永続化対象 */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREGETPARAM_INT
        {
            public ulong dataId;    /*!< データID */
            public ulong accessPassword;/*!< アクセスキー */
            public IntPtr pPersistenceTarget;/*!< 永続化対象 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREGETPASSWORDINFODATALIST
    {
        public uint countDataIds;/*!< データ数 */
        public ulong[] pDataIds;/*!< データID */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREGETPASSWORDINFODATALIST_INT
        {
            public ulong countDataIds;/*!< データ数 */
            public IntPtr pDataIds;/*!< データID */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREGETPERSISTENCEINFODATALIST
    {
        public uint pid;/*!< 所有者ID */
        public uint countPersistenceSlotIds;/*!< スロットID数 */
        public ushort[] pPersistenceSlotIds;/*!< スロットID */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREGETPERSISTENCEINFODATALIST_INT
        {
            public uint pid;/*!< 所有者ID */
            public uint countPersistenceSlotIds;/*!< スロットID数 */
            public IntPtr pPersistenceSlotIds;/*!< スロットID */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREMETAINFOLIST
    {
        public uint countDataStoreMetaInfo;/*!< 配列数 */
        public WUNP_DATASTOREMETAINFO[] dataStoreMetaInfo;/*!< メタ情報 */
    }

        /// <summary>
        /// The count here is 8 bytes wide, while the public struct uses a uint.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREMETAINFOLIST_INT
        {
            public ulong countDataStoreMetaInfo;/*!< 配列数 */
            public IntPtr pDataStoreMetaInfo;/*!< メタ情報 */
        }

    /// <summary>
    /// This struct only has the pointer-based form. pName, the permission and time pointers, pTags,
    /// pRating and pMeta each point to data read elsewhere. tagsCount, ratingCount and metaCount
    /// give the element counts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct WUNP_DATASTOREMETAINFO_INT
    {
        public ulong dataId;          /*!< データID */
        public uint ownerId;            /*!< データアップロード時の原著者 */
        public uint size;               /*!< データスロット0バイナリサイズ */
        public IntPtr pName;        /*!< データ名称(32バイト以内) */
        public ushort dataType;         /*!< データ種別(アプリケーション側で定義) */
        public ushort period;           /*!< データ保持日数(日) */
        public IntPtr pAccessPermission; /*!< データ参照時の認証情報 */
        public IntPtr pUpdatePermission; /*!< 情報更新時の認証情報 */
        public IntPtr pCreateTime;       /*!< 登録日時 */
        public IntPtr pUpdateTime;       /*!< 更新日時 */
        public uint dataStatus;         /*!< データの状態 */
        public uint referredCount;      /*!< 使用ユーザ数 */
        public uint referDataId;        /*!< 参照元データID */
        public uint dataFlag;           /*!< データ管理フラグ */
        public IntPtr pReferredTime;     /*!< 使用離脱日時 */
        public IntPtr pExpireTime;       /*!< 手動有効期限日時 */
        public IntPtr pTags;         /*!< タグ情報 */
        public uint tagsCount;          /*!< タグ情報の配列数 */
        public IntPtr pRating;       /*!< 評価情報 */
        public uint ratingCount;        /*!< 評価情報の配列数 */
        public IntPtr pMeta;    /*!< 任意情報 WiiU DataStoreでは数百バイトまでサポートされる */
        public uint metaCount;          /*!< 任意情報データサイズ */
        /// <summary>
        /// isValid is a bool inside a sequential layout. Its marshalled width is 4 bytes, not 1.
        /// </summary>
        public bool isValid;/*!< Ver4以降の各APIはisValid=falseの際にTTL延長しない。 Ver5以降のAPIはisValid=falseの際にTTL延長しない上、エラーを返す。 */
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREPASSWORDINFOLIST
    {
        public ulong countDataStorePasswordInfo;/*!< 配列数 */
        public WUNP_DATASTOREPASSWORDINFO[] dataStorePasswordInfo;/*!< データアクセス認証 ページアクセスされる */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREPASSWORDINFOLIST_INT
        {
            public ulong countDataStorePasswordInfo;  /*!< 配列数 */
            public IntPtr pDataStorePasswordInfo;  /*!< データアクセス認証 ページアクセスされる */
        }

    /// <summary>
    /// recipientIdCount gives the number of IDs at pRecipientIds, so it should be 0 when there are
    /// none.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct WUNP_DATASTOREPERMISSION_INT
    {
        public uint permission;
        public IntPtr pRecipientIds;
        public uint recipientIdCount;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREPERSISTENCE
    {
        /* 型{ushort, ushort, bool} */
        public ushort slotId;                   /*!< スロットID */
        /// <summary>
        /// pad0 is explicit so deleteLastObj sits at offset 4, after slotId (2 bytes) and pad0 (2
        /// bytes). Removing it would shift the flag to offset 2.
        /// </summary>
        public ushort pad0;
        public bool deleteLastObj;              /*!< スロットのデータを消去フラグ */

    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREPERSISTENCEINFOLIST
    {
        public uint countDataStorePersistenceInfo;/*!< 配列数 */
        public WUNP_DATASTOREPERSISTENCEINFO[] dataStorePersistenceInfo;/*!< 永続化されたスロット情報 ページアクセスされる */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREPERSISTENCEINFOLIST_INT
        {
            public ulong countDataStorePersistenceInfo;/*!< 配列数 */
            public IntPtr pDataStorePersistenceInfo;/*!< 永続化されたスロット情報 ページアクセスされる */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREPERSISTENCETARGET
    {
        /* 型{uint, ushort, ushort} */
        public uint ownerId;                    /*!< 所有者ID */
        public ushort persistenceSlotId;        /*!< スロットID */
        /// <summary>
        /// pad0 rounds the record to 8 bytes: ownerId 4, slot ID 2, pad 2.
        /// </summary>
        public ushort pad0;

    }

    /// <summary>
    /// accessPermission, updatePermission, ratingInit and persistence are held by value or as
    /// arrays here, but appear as IntPtr fields in WUNP_DATASTOREPOSTPARAM_INT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREPOSTPARAM
    {
        /* 型{uint,<anonymous>,ushort, ushort,<anonymous>,<anonymous>,uint,<anonymous>,uint,<anonymous>,uint,<anonymous>,uint,<anonymous>} */
        public uint size;       /*!< データ領域サイズ */
        public String name;/*!< データ名 */
        public ushort dataType; /*!< データ種別 */
        public ushort period;   /*!< データ保持日数(日) */
        public WUNP_DATASTOREPERMISSION accessPermission;/*!< データ参照時の認証情報 */
        public WUNP_DATASTOREPERMISSION updatePermission;/*!< 情報更新時の認証情報 */
        public uint dataFlag;   /*!< データ管理フラグ。ENABLE_DELETE_WITH_OWNER,ENABLE_REFERRED_COUNT,ENABLE_SINGLE_ACCESSを指定可能 */
        public String[] tags;/*!< タグ情報 */
        public uint tagsCount;/*!< タグ情報の配列数 */
        public WUNP_DATASTORERATINGINIT[] ratingInit;/*!< 評価情報 */
        public uint ratingInitCount;/*!< 評価情報の配列数 */
        public Byte[] meta;/*!< 任意の情報 WiiU DataStoreでは数百バイトまでサポートされる */
        public uint metaCount;/*!< 任意情報データサイズ */
        public WUNP_DATASTOREPERSISTENCE persistence;/*!< 永続化情報 */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTOREPOSTPARAM_INT
        {
            /* 型{uint,<anonymous>,ushort, ushort,<anonymous>,<anonymous>,uint,<anonymous>,uint,<anonymous>,uint,<anonymous>,uint,<anonymous>} */
            public uint size;       /*!< データ領域サイズ */
            public IntPtr pName;/*!< データ名 */
            public ushort dataType; /*!< データ種別 */
            public ushort period;   /*!< データ保持日数(日) */
            public IntPtr pAccessPermission;/*!< データ参照時の認証情報 */
            public IntPtr pUpdatePermission;/*!< 情報更新時の認証情報 */
            public uint dataFlag;   /*!< データ管理フラグ。ENABLE_DELETE_WITH_OWNER,ENABLE_REFERRED_COUNT,ENABLE_SINGLE_ACCESSを指定可能 */
            public IntPtr pTags;/*!< タグ情報 */
            public uint tagsCount;/*!< タグ情報の配列数 */
            public IntPtr pRatingInit;/*!< 評価情報 */
            public uint ratingInitCount;/*!< 評価情報の配列数 */
            public IntPtr pMeta;/*!< 任意の情報 WiiU DataStoreでは数百バイトまでサポートされる */
            public uint metaCount;/*!< 任意情報データサイズ */
            public IntPtr pPersistence;/*!< 永続化情報 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERATEOBJECTDATALIST
    {
        /// <summary>
        /// When useOneDataStoreRateObjectParam is true, one rate parameter covers all
        /// countDataStoreRatingTargets targets. Otherwise the two counts should be equal.
        /// </summary>
        public bool useOneDataStoreRateObjectParam;/*!< 1つのdataStoreRateObjectParamが複数のdataStoreRateTargetに設定される */
        public bool transactional;/*!< trueならば、トランザクション処理として記録される */
        public uint countDataStoreRatingTargets;/*!< 評価対象数 */
        public WUNP_DATASTORERATINGTARGET[] pDataStoreRatingTargets;/*!< 評価対象 */
        public uint countDataStoreRateObjectParams;/*!< 評価数 */
        public WUNP_DATASTORERATOBJECTPARAM[] pDataStoreRateObjectParams;/*!< 評価情報 */
    }

        /// <summary>
        /// In this layout the bools are 4-byte ints and both counts come before both pointers,
        /// unlike the public struct's order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORERATEOBJECTDATALIST_INT
        {
            public int useOneDataStoreRateObjectParam;/*!< 1つのdataStoreRateObjectParamが複数のdataStoreRateTargetに設定される */
            public int transactional;/*!< trueならば、トランザクション処理として記録される */
            public uint countDataStoreRatingTargets;/*!< 評価対象数 */
            public uint countDataStoreRateObjectParams;/*!< 評価数 */
            public IntPtr pDataStoreRatingTargets;/*!< 評価対象 */
            public IntPtr pDataStoreRateObjectParams;/*!< 評価情報 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERATINGINFOLIST
    {
        public uint countDataStoreRatingInfo;/*!< 配列数 */
        public WUNP_DATASTORERATINGINFO[] dataStoreRatingInfo;/*!< 評価情報 ページアクセスされる */
    }

        /// <summary>
        /// Here the pointer comes first and the count is 8 bytes wide, the reverse of the public
        /// struct's order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORERATINGINFOLIST_INT
        {
            public IntPtr pDataStoreRatingInfo;/*!< 評価情報 ページアクセスされる */
            public ulong countDataStoreRatingInfo;/*!< 配列数 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERATINGINIT
    {
        /* 型{sbyte, byte, ushort,<anonymous>,long,<anonymous>,uint,<anonymous>} */
        public sbyte key;       /*!< 評価情報のキー */
        /// <summary>
        /// pad0 and pad1 fill out the 4 bytes after key, so min sits at offset 4. initialValue then
        /// starts at offset 8, which is 8-byte aligned for the long. max follows at 16 and flag at
        /// 20.
        /// </summary>
        public byte pad0;
        public ushort pad1;
        public int min;         /*!< 評価情報の範囲(最小値) */
        public long initialValue;/*!< 評価情報の初期値 */
        public int max;         /*!< 評価情報の範囲(最大値) */
        public uint flag;        /*!< 評価時のルールのフラグ。ビットフィールドを使用して、多数のビットの組み合わせ値を指定。 */

    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERATINGTARGET
    {
        /* 型{ulong,<anonymous>,<anonymous>,ushort} */
        public ulong dataId;    /*!< データ ID */
        /// <summary>
        /// slot is signed and 1 byte wide, so valid slot numbers must fit in sbyte.
        /// </summary>
        public sbyte slot;      /*!< データ評価スロット 主スロットは0を推奨 主スロットは対象データのオーナーのみ更新可能 */
        /// <summary>
        /// pad0 and pad1 fill the 3 bytes after the 1-byte slot, so the fields after dataId occupy
        /// a full 4 bytes.
        /// </summary>
        public byte pad0;
        public ushort pad1;

    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERATOBJECTPARAM
    {
        /* 型{ulong,int} */
        public ulong accessPassword;/*!< アクセスキー */
        /// <summary>
        /// accessPassword is 8 bytes and ratingValue 4, so the marshalled struct is padded to 16
        /// bytes.
        /// </summary>
        public int ratingValue; /*!< 評価実測値 */


    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERESETRATINGDATALIST
    {
        public bool transactional;/*!< trueならば、トランザクション処理として記録される */
        public uint countDataIds;/*!< データ数 */
        public ulong[] pDataIds;/*!< データID */
    }

        /// <summary>
        /// Here the pointer comes before the count, unlike the public struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORERESETRATINGDATALIST_INT
        {
            public int transactional;/*!< trueならば、トランザクション処理として記録される */
            public IntPtr pDataIds;/*!< データID */
            public uint countDataIds;/*!< データ数 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERESULTPARAM
    {
        /* 型{uint,<anonymous>,uint,<anonymous>} */
        public uint totalCount; /*!< WUNP_DATASTORE_SEARCH_PARAM.WUNP_DATASTORE_SEARCH_PARAM.resultOption が0x2 ならば、検索条件に合致するのデータ数 それ以外の場合は検索データ数 */
        public WUNP_DATASTOREMETAINFO[] result;/*!< 取得結果 ページアクセスされる */
        public uint resultCount;/*!< 取得結果数 */
        public uint totalCountType;/*!< totalCountの値 1:正確な値が利用可能　2:2000件以下であることが分かっている状態　3:2000件以上であることが分かっている状態　0:2000件より多いかもしれない 4:それ以外の場合でtotalCountに何らかの値は入る */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORERESULTPARAM_INT
        {
            /* 型{uint,<anonymous>,uint,<anonymous>} */
            public uint totalCount; /*!< WUNP_DATASTORE_SEARCH_PARAM.WUNP_DATASTORE_SEARCH_PARAM.resultOption が0x2 ならば、検索条件に合致するのデータ数 それ以外の場合は検索データ数 */
            public IntPtr pResult;/*!< 取得結果 ページアクセスされる */
            public uint resultCount;/*!< 取得結果数 */
            public uint totalCountType;/*!< totalCountの値 1:正確な値が利用可能　2:2000件以下であることが分かっている状態　3:2000件以上であることが分かっている状態　0:2000件より多いかもしれない 4:それ以外の場合でtotalCountに何らかの値は入る */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORERESULTRANGE
    {
        /// <summary>
        /// offset is the zero-based position where results start, and size is how many to return.
        /// For example, offset 20 with size 10 yields results 20-29.
        /// </summary>
        public uint offset;/*!< 取得開始位置 */
        public uint size;    /*!< 取得件数 */

    }

    /// <summary>
    /// countResult is the number of entries in both error-code arrays, and entry i of each refers
    /// to the same result.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct WUNP_DATASTORERESULTS_INT
    {
        public int countResult;      /*!< 取得結果数 */
        public IntPtr pNetErrCodes;    /*!< 各取得結果のエラーコード配列 ページアクセスされる */
        public IntPtr pReturnErrCodes; /*!< 各取得結果のエラーコード配列 ページアクセスされる */
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORESEARCHPARAM
    {
        /* 型{uint, <anonymous>, <anonymous>, uint,<anonymous>, <anonymous>, <anonymous>, ushort, <anonymous>, <anonymous>, <anonymous>, <anonymous>, <anonymous>, <anonymous>, uint, uint, <anonymous>, uint, <anonymous>, <anonymous>, uint, uint, <anonymous>, uint} */
        public uint searchType;/*!< 検索種別 0x1:オーナー情報 0x2:登録情報 0x4:アップロード対象 0x8:ダウンロード対象 0x10:期限切れ対象 0x20:ガベージ対象 */
        /// <summary>
        /// ownerId and destinationId are paired with ownerIdCount and destinationIdCount, which
        /// must match their lengths.
        /// </summary>
        public uint[] ownerId;/*!< 登録所有者ID */
        public uint ownerIdCount;/*!< 登録所有者ID配列数 */
        public uint ownerType;/*!< 所有者種別 */
        public uint[] destinationId;/*!< 関係者クーラユーザID(フレンド) */
        public uint destinationIdCount;/*!< 関係者クーラユーザID配列数 */
        public ushort dataType;/*!< 検索対象のデータ種別 0xffff:種別指定なし */
        /// <summary>
        /// pad0 keeps the date fields after dataType aligned, so do not remove it.
        /// </summary>
        public ushort pad0;
        public WUNP_DATETIME createdAfter;/*!< 選択日付(登録日時～)：作成日時の時刻以降で検索 */
        public WUNP_DATETIME createdBefore;/*!< 選択日付(～登録日時)：作成日時の時刻以前で検索 */
        public WUNP_DATETIME updatedAfter;/*!< 選択日付(更新日時～)：データが更新された時刻以降のデータを検索対象とする */
        public WUNP_DATETIME updatedBefore;/*!< 選択日付(～更新日時)：データが更新された時刻以前のデータを検索対象とする */
        public uint sortOrderColumn;/*!< ソート優先度1の列選択 0x1:登録日時 0x2:更新日時 0x4:残存数 0x8:使用数 0x10:オーナーID(作成者ID) 0x20:データ名(32バイト以内) 0x40:ストレージ上のデータサイズ 0x100:データ保持日数 0x200:レーティング0 0x400:レーティング1 0x800:レーティング2 0x1000:レーティング3 0x2000:レーティング4 0x4000:レーティング5 0x8000:レーティング6 0x10000:レーティング7 0x20000:最終使用日時 0x40000:アクセス日時 0x80000:使用離脱日時 */
        public uint sortOrder;/*!< 並び順０：降順 １：昇順 */
        public WUNP_DATASTORERESULTRANGE resultRange;/*!< 取得順位情報 */
        /// <summary>
        /// resultOption 0x2 is what makes totalCount hold the matching count rather than the
        /// returned count.
        /// </summary>
        public uint resultOption;/*!< 検索で返却される付加情報を設定 bit単位でフィルタリングON/OFF 現在対応しているのは0bit目と1bit目 0x1:持ち主情報取得対象指定 0x2:データ数取得対象指定 */
        public String[] tags;/*!< 検索対象のタグ情報 */
        public uint tagsCount;/*!< 検索対象のタグ情報の配列数 */
        public uint minimalRatingFrequency;/*!< 検索結果の最低使用回数。0を指定した場合はバックエンド側の設定値を使用する。 */
    }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_DATASTORESEARCHPARAM_INT
        {
            /* 型{uint, <anonymous>, <anonymous>, uint,<anonymous>, <anonymous>, <anonymous>, ushort, <anonymous>, <anonymous>, <anonymous>, <anonymous>, <anonymous>, <anonymous>, uint, uint, <anonymous>, uint, <anonymous>, <anonymous>, uint, uint, <anonymous>, uint} */
            public uint searchType;/*!< 検索種別 0x1:オーナー情報 0x2:登録情報 0x4:アップロード対象 0x8:ダウンロード対象 0x10:期限切れ対象 0x20:ガベージ対象 */
            public IntPtr pOwnerId;/*!< 登録所有者ID */
            public uint ownerIdCount;/*!< 登録所有者ID配列数 */
            public uint ownerType;/*!< 所有者種別 */
            public IntPtr pDestinationId;/*!< 関係者クーラユーザID(フレンド) */
            public uint destinationIdCount;/*!< 関係者クーラユーザID配列数 */
            public ushort dataType;/*!< 検索対象のデータ種別 0xffff:種別指定なし */
            /// <summary>
            /// pad0 must match the public struct's pad0 so both layouts stay aligned alike.
            /// </summary>
            public ushort pad0;
            public IntPtr pCreatedAfter;/*!< 選択日付(登録日時～)：作成日時の時刻以降で検索 */
            public IntPtr pCreatedBefore;/*!< 選択日付(～登録日時)：作成日時の時刻以前で検索 */
            public IntPtr pUpdatedAfter;/*!< 選択日付(更新日時～)：データが更新された時刻以降のデータを検索対象とする */
            public IntPtr pUpdatedBefore;/*!< 選択日付(～更新日時)：データが更新された時刻以前のデータを検索対象とする */
            public uint sortOrderColumn;/*!< ソート優先度1の列選択 0x1:登録日時 0x2:更新日時 0x4:残存数 0x8:使用数 0x10:オーナーID(作成者ID) 0x20:データ名(32バイト以内) 0x40:ストレージ上のデータサイズ 0x100:データ保持日数 0x200:レーティング0 0x400:レーティング1 0x800:レーティング2 0x1000:レーティング3 0x2000:レーティング4 0x4000:レーティング5 0x8000:レーティング6 0x10000:レーティング7 0x20000:最終使用日時 0x40000:アクセス日時 0x80000:使用離脱日時 */
            public uint sortOrder;/*!< 並び順０：降順 １：昇順 */
            public IntPtr pResultRange;/*!< 取得順位情報 */
            public uint resultOption;/*!< 検索で返却される付加情報を設定 bit単位でフィルタリングON/OFF 現在対応しているのは0bit目と1bit目 0x1:持ち主情報取得対象指定 0x2:データ数取得対象指定 */
            public IntPtr pTags;/*!< 検索対象のタグ情報 */
            public uint tagsCount;/*!< 検索対象のタグ情報の配列数 */
            public uint minimalRatingFrequency;/*!< 検索結果の最低使用回数。0を指定した場合はバックエンド側の設定値を使用する。 */
        }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTORETOUCHPARAM
    {
        public ulong dataId;    /*!< データID */
        public ulong accessPassword;/*!< アクセスキー */
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_DATASTOREUPDATEPARAM
    {
        /* 型{ulong,<anonymous>,<anonymous>,uint} */
        public ulong dataId;/*!< ロケータ登録情報の取得時に取得したデータID */
        public ulong updatePassword;/*!< 更新アクセスキー(ロケータ登録情報の取得時に取得したもの) */
        public uint size;       /*!< データスロット0バイナリサイズ */

    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WUNP_GETCACHEDTOPXRANKINGS
    {
        /// <summary>
        /// When useOneRankingOrderParam is true, one ranking order covers every category. Otherwise
        /// countRankingOrderParams should equal countCategories.
        /// </summary>
        public bool useOneRankingOrderParam;/*!< 1つのrankingOrderParam(uniqueId,offset,total)が配列categoriesの各要素の条件になる。 */
        public uint countCategories;/*!< 対象者の配列数 */
        public uint[] pCategories;/*!< ランキングカテゴリ配列 */
        public uint countRankingOrderParams;/*!< ランキング条件の配列数 */
        public WUNP_RANKINGORDER[] pRankingOrderParams;/*!< ランキング条件 */
    }

        /// <summary>
        /// In this layout the bool is a 4-byte int. The order otherwise matches the public struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct WUNP_GETCACHEDTOPXRANKINGS_INT
        {
            public int useOneRankingOrderParam;/*!< 1つのrankingOrderParam(uniqueId,offset,total)が配列categoriesの各要素の条件になる。 */
            public uint countCategories;/*!< 対象者の配列数 */
            public IntPtr pCategories;/*!< ランキングカテゴリ配列 */
            public uint countRankingOrderParams;/*!< ランキング条件の配列数 */
            public IntPtr pRankingOrderParams;/*!< ランキング条件 */
        }

#endregion
}
