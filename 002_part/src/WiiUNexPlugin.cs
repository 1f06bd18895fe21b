/*
 * Declares the constants and native entry points that Unity scripts use to drive the WiiUNexPlugin
 * native library: server login, stored data objects, rankings, matchmaking sessions, clone and
 * sync data sharing, and peer transport. Every extern is a P/Invoke into that one library, and no
 * managed logic runs here. Most long-running calls take a caller-chosen asyncId. Result fields for
 * an asyncId can be zeroed with InitAsyncResultByAsyncId, and UpdateNexPiaPlugin fills an async
 * result record, a network error code and a return code through ref arguments. Parameter blocks
 * passed as IntPtr must already sit in unmanaged memory. Each subsystem (common, inet, session,
 * transport, sync, clone) has its own initialize, finalize and is-initialized entry points.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// WiiUNexライブラリ Ver.03.00.15 t3 対応
/// Nintendo Wii U SDK 1.2.4 対応
/// </summary>
public partial class WiiUNexPlugin : MonoBehaviour
{
    //全体定義
    public const int WUNP_VERSION = 119; // 1.1.9

    /// <summary>
    /// The six INVALID_DATE_TIME fields together spell out 9999-12-31 23:59:59. That is the last
    /// day of the year and the last second of the day. The year needs a short, while each other
    /// part fits in a byte.
    /// </summary>
    public const short INVALID_DATE_TIME_YEAR = 9999;
    public const byte INVALID_DATE_TIME_MONTH = 12;
    public const byte INVALID_DATE_TIME_DAY = 31 ;
    public const byte INVALID_DATE_TIME_HOUR = 23 ;
    public const byte INVALID_DATE_TIME_MINUTE = 59 ;
    public const byte INVALID_DATE_TIME_SECOND = 59 ;

    // 以降、ライブラリで使用される定数定義
    // ライブラリのバージョンは Ver.2.0.0
    // uint の最大値 0xFFFFFFFF
    private const uint CONVERT_UINT_MAX = uint.MaxValue;

    // DataStore_TouchObject() で使用される値。セットされている期限情報を更新する
    public const ushort MAX_PERIOD	= 365;

    // メタデータサイズの最大バイト数。1024 バイト。
    public const uint MAX_METABIN_SIZE	= 1024;

    // データストアの認可操作の際に指定するリストの PID の最大数は 100
    public const uint DATASTOREPERMISSION_RECIPIENTIDS_MAX = 100;

    // 無効な PID の定義値
    public const uint INVALID_PRINCIPALID = 0;

    // DataStore API 用
    public const ulong INVALID_UNIQUEID = 0;
    /// <summary>
    /// INVALID_DATAID shares the value 0 with INVALID_UNIQUEID, INVALID_PRINCIPALID and
    /// INVALID_PASSWORD, so any of these fields left zero-initialized compares equal to its invalid
    /// constant.
    /// </summary>
    public const ulong INVALID_DATAID = 0;
    /// <summary>
    /// Unlike the zero-valued ID sentinels, this one is ushort.MaxValue (65535). A zero-filled data
    /// type field therefore does not match it.
    /// </summary>
    public const ushort INVALID_DATA_TYPE = 65535;
    public const ulong INVALID_PASSWORD		 = 0;
    /// <summary>
    /// MAX_NAME_LENGTH (64) and MAX_TAG_LENGTH (24) are separate limits: one for an object's name
    /// and one for each of its tags.
    /// </summary>
    public const uint MAX_NAME_LENGTH 			 = 64;
    /// <summary>
    /// A normal search may return up to 100 results, the same figure as BATCH_PROCESSING_CAPACITY.
    /// The any-offset search below is capped at 20, which equals RESULTRANGE_DEFAULT_SIZE.
    /// </summary>
    public const uint MAX_SEARCH_RESULT_SIZE 	 = 100;
    public const uint MAX_SEARCH_ANY_RESULT_SIZE = 20;
    /// <summary>
    /// There are 16 tag slots and 16 rating slots. RATING_SLOT_MAX (15) is the highest slot index,
    /// matching the sort columns RATING0 through RATING15.
    /// </summary>
    public const uint NUM_TAG_SLOT 		   = 16;
    public const uint RATING_SLOT_MAX 		   = 15;
    public const uint NUM_RATING_SLOT 		   = 16;
    public const uint MAX_TAG_LENGTH 	 	   = 24;
    /// <summary>
    /// DEFAULT_PERIOD (90) lies inside the MAX_PERIOD ceiling of 365. Both are ushort, so a period
    /// fits in 16 bits.
    /// </summary>
    public const ushort DEFAULT_PERIOD 		   = 90;

    /// <summary>
    /// With 16 persistence slots, an in-range slot ID is far below the 65535 sentinel, which is
    /// ushort.MaxValue, so the two can never collide.
    /// </summary>
    public const ushort INVALID_PERSISTENCE_SLOT_ID	= 65535;
    public const ushort NUM_PERSISTENCE_SLOT = 16;

    /// <summary>
    /// Permission values are sequential, not bit flags, and exactly one is chosen. For example,
    /// PERMISSION_SPECIFIED_FRIEND is 4, not FRIEND | SPECIFIED, because that OR gives 3, which is
    /// PERMISSION_PRIVATE.
    /// </summary>
    public const uint PERMISSION_PUBLIC = 0;
    public const uint PERMISSION_FRIEND = 1;
    public const uint PERMISSION_SPECIFIED = 2;
    public const uint PERMISSION_PRIVATE = 3;
    public const uint PERMISSION_SPECIFIED_FRIEND = 4;

    /// <summary>
    /// Rating flags are single bits that combine with OR. For example, RATING_FLAG_MODIFIABLE |
    /// RATING_FLAG_DISABLE_SELF_RATING gives 0x14.
    /// </summary>
    public const uint RATING_FLAG_MODIFIABLE	= 0x04;	// 投稿後でもレーティング対象とするかどうか
    public const uint RATING_FLAG_ROUND_MINUS	= 0x08;	// 丸め方が正負対象の丸めとなるかどうか
    public const uint RATING_FLAG_DISABLE_SELF_RATING = 0x10;	// 自分に対する評価を無視するかどうか	

    // 同時に処理できる最大値、投稿オブジェクトの場合
    public const uint BATCH_PROCESSING_CAPACITY_POST_OBJECT = 16;

    // 同時に処理できる最大値、投稿オブジェクト以外の場合(更新/取得/検索/削除など)
    public const uint BATCH_PROCESSING_CAPACITY	= 100;

    // フラグの定義
    public const uint DATA_FLAG_NONE 						= 0x00000000;	// フラグなし
    /// <summary>
    /// Each DATA_FLAG is a distinct bit from 0x01 to 0x40, so several can be ORed into one flag
    /// word. For example, NEED_REVIEW | USE_READ_LOCK gives 0x05, and DATA_FLAG_NONE (0) clears
    /// them all.
    /// </summary>
    public const uint DATA_FLAG_NEED_REVIEW 				= 0x00000001;	// 投稿されたデータを編集者に肯定的評価(あるいは否定的評価)を受けるまで非表示にしておく(査読機能)
    public const uint DATA_FLAG_PERIOD_FROM_LAST_REFERRED 	= 0x00000002;	// 保存期間をTouch時から計算する(デフォルトは作成時から) 
    public const uint DATA_FLAG_USE_READ_LOCK 				= 0x00000004;	// 読み取り専用のロック機能を行う
    public const uint DATA_FLAG_USE_NOTIFICATION_ON_POST 	= 0x00000008;	// 投稿時に通知機能を使用する
    public const uint DATA_FLAG_USE_NOTIFICATION_ON_UPDATE 	= 0x00000010;	// 更新時に通知機能を使用する
    public const uint DATA_FLAG_NOT_USE_FILESERVER 			= 0x00000020;   // FileServerにポストしない
    public const uint DATA_FLAG_NEED_COMPLETION 			= 0x00000040;   // 投稿を完了させる

    // 追加のフラグ定義
    public const uint DATA_STATUS_NONE				= 0x00000000;	// フラグなし
    /// <summary>
    /// Status values are compared as whole numbers rather than tested as bits. REJECTED is 5
    /// (binary 101), which is not a single bit, so a mask test would not isolate it.
    /// </summary>
    public const uint DATA_STATUS_PENDING			= 0x00000002;	// 査読機能
    public const uint DATA_STATUS_REJECTED			= 0x00000005;	// 査読で否定的評価を受けた

    // 検索条件の定義
    public const uint SEARCH_TYPE_PUBLIC = 0x00000001;	// 全体検索
    /// <summary>
    /// SEARCH_TYPE values count up from 1 to 0x0E and are chosen one at a time, not ORed. For
    /// example, 3 means SEND_SPECIFIED and is not PUBLIC combined with SEND_FRIEND.
    /// </summary>
    public const uint SEARCH_TYPE_SEND_FRIEND = 0x00000002;	// ３ＤＳフレンドの自分が投稿したデータの検索
    public const uint SEARCH_TYPE_SEND_SPECIFIED = 0x00000003;	// 特定の相手宛の自分が投稿したデータの検索
    public const uint SEARCH_TYPE_SEND_SPECIFIED_FRIEND = 0x00000004;	// ３ＤＳフレンドかつ特定の相手宛の自分が投稿したデータの検索
    public const uint SEARCH_TYPE_SEND = 0x00000005;	// 自分が投稿したデータの検索
    public const uint SEARCH_TYPE_FRIEND = 0x00000006;	// ３ＤＳフレンドの投稿したデータの検索
    public const uint SEARCH_TYPE_RECEIVED_SPECIFIED = 0x00000007;	// 特定の相手宛に投稿されたデータの検索
    public const uint SEARCH_TYPE_RECEIVED = 0x00000008;	// 相手宛に投稿されたデータの検索
    public const uint SEARCH_TYPE_PRIVATE = 0x00000009;	// 個人検索(共有可能?)
    public const uint SEARCH_TYPE_OWN = 0x0000000A;	// 自分だけが参照できるデータの検索
    public const uint SEARCH_TYPE_PUBLIC_EXCLUDE_FRIEND = 0x0000000B;	// ３ＤＳフレンドの投稿したデータを除いた全体検索
    public const uint SEARCH_TYPE_OWN_PENDING =0x0000000C;	// 査読中のフラグ
    public const uint SEARCH_TYPE_OWN_REJECTED =0x0000000D;	// 否定評価を受けたフラグ
    public const uint SEARCH_TYPE_OWN_ALL =0x0000000E;
    /// <summary>
    /// SEARCH_TARGET values form their own set, numbered 0 to 2. This set is separate from the
    /// SEARCH_TYPE numbering, so equal numbers in the two sets mean different things.
    /// </summary>
    public const uint SEARCH_TARGET_ANYBODY = 0x00000000;	// DATA_FLAG_NEED_REVIEW の場合は「自分の肯定的評価の対象」。
    public const uint SEARCH_TARGET_FRIEND = 0x00000001;	// DATA_FLAG_NEED_REVIEW の場合は「自分の肯定的評価の対象」、かつ「ターゲットがフレンド」。
    public const uint SEARCH_TARGET_EXCLUDE_SPECIFIED_IDS = 0x00000002;

    // データ検索の際のソートの条件
    // 下位１６ビットの定義
    public const uint SEARCH_SORT_COLUMN_DATAID = 0x00000000;
    /// <summary>
    /// Sort column identifiers fill the low 16 bits. DATAID is 0, and the created and updated times
    /// are 5 and 6.
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_CREATED_TIME = 0x00000005;
    public const uint SEARCH_SORT_COLUMN_UPDATED_TIME = 0x00000006;
    /// <summary>
    /// Per-slot rating columns are 64 plus the slot index, for rating slots 0 to 15. For example,
    /// rating slot 5 sorts by column 69, and slot 15 by column 79.
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_RATING0    = 64;
    public const uint SEARCH_SORT_COLUMN_RATING1    = 65;
    public const uint SEARCH_SORT_COLUMN_RATING2    = 66;
    public const uint SEARCH_SORT_COLUMN_RATING3    = 67;
    public const uint SEARCH_SORT_COLUMN_RATING4    = 68;
    public const uint SEARCH_SORT_COLUMN_RATING5    = 69;
    public const uint SEARCH_SORT_COLUMN_RATING6    = 70;
    public const uint SEARCH_SORT_COLUMN_RATING7    = 71;
    public const uint SEARCH_SORT_COLUMN_RATING8    = 72;
    public const uint SEARCH_SORT_COLUMN_RATING9    = 73;
    public const uint SEARCH_SORT_COLUMN_RATING10   = 74;
    public const uint SEARCH_SORT_COLUMN_RATING11   = 75;
    public const uint SEARCH_SORT_COLUMN_RATING12   = 76;
    public const uint SEARCH_SORT_COLUMN_RATING13   = 77;
    public const uint SEARCH_SORT_COLUMN_RATING14   = 78;
    public const uint SEARCH_SORT_COLUMN_RATING15   = 79;
    /// <summary>
    /// Average-rating columns are 96 plus the slot index, 32 above the matching raw rating column.
    /// For example, slot 5 gives 101 here versus 69 for RATING5.
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE0 = 96;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE1 = 97;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE2 = 98;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE3 = 99;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE4 = 100;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE5 = 101;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE6 = 102;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE7 = 103;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE8 = 104;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE9 = 105;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE10 = 106;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE11 = 107;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE12 = 108;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE13 = 109;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE14 = 110;	
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE15 = 111;	
    // 昇順降順の定義
    public const uint SEARCH_SORT_ORDER_ASC = 0x00000000;
    /// <summary>
    /// Sort order takes one of two values, 0 for ascending and 1 for descending. The ranking
    /// ORDER_BY_ASC/DESC byte constants use the same numbers.
    /// </summary>
    public const uint SEARCH_SORT_ORDER_DESC = 0x00000001;

    // 検索時に返す情報制限
    public const uint RESULT_FLAG_TAGS = 0x00000001;
    /// <summary>
    /// Result flags are separate bits that select which optional fields a search returns. For
    /// example, TAGS | RATINGS | METABINARY gives 0x07, and adding PERMITTED_IDS gives 0x0F.
    /// </summary>
    public const uint RESULT_FLAG_RATINGS = 0x00000002;
    public const uint RESULT_FLAG_METABINARY = 0x00000004;
    public const uint RESULT_FLAG_PERMITTED_IDS = 0x00000008;

    // 検索結果の件数取得方法
    public const uint SEARCH_RESULT_TOTAL_EXACT = 0x00000000;
    /// <summary>
    /// The total-count mode is a single value, 0, 1 or 2. It sets how exactly the search reports
    /// its total hit count.
    /// </summary>
    public const uint SEARCH_RESULT_TOTAL_MINIMUM = 0x00000001;
    public const uint SEARCH_RESULT_TOTAL_ESTIMATE = 0x00000002;

    // 列挙型相当の定義値
    public const ulong RESULTRANGE_ANY_OFFSET = uint.MaxValue;
    /// <summary>
    /// ANY_OFFSET is typed ulong but holds uint.MaxValue (4294967295), so it still fits in 32 bits.
    /// DEFAULT_SIZE of 20 matches MAX_SEARCH_ANY_RESULT_SIZE.
    /// </summary>
    public const uint RESULTRANGE_DEFAULT_SIZE = 20;

    // 変更要求の種類(ModifyObjectAttributesの返す値の定義)
    public const uint MODIFICATION_FLAG_NONE		           		= 0x0000;
    /// <summary>
    /// Modification flags are bits from 0x0001 to 0x0200 and are combined with OR to report or
    /// request several changed fields at once. For example, NAME | TAGS gives 0x0021.
    /// </summary>
    public const uint MODIFICATION_FLAG_NAME		           		= 0x0001;
    public const uint MODIFICATION_FLAG_ACCESS_PERMISSION      		= 0x0002;
    public const uint MODIFICATION_FLAG_UPDATE_PERMISSION      		= 0x0004;
    public const uint MODIFICATION_FLAG_PERIOD		           		= 0x0008;
    public const uint MODIFICATION_FLAG_METABINARY	           		= 0x0010;
    public const uint MODIFICATION_FLAG_TAGS		           		= 0x0020;
    public const uint MODIFICATION_FLAG_UPDATED_TIME           		= 0x0040;
    public const uint MODIFICATION_FLAG_DATA_TYPE		           	= 0x0080;
    public const uint MODIFICATION_FLAG_REFERRED_CNT           		= 0x0100;
    public const uint MODIFICATION_FLAG_STATUS		           		= 0x0200;

    // 比較のための ComparisonFlag の定義
    public const uint COMPARISON_FLAG_NONE 							= 0x0000;
    /// <summary>
    /// Comparison flags follow the modification flags only up to TAGS (0x0020). This set has no
    /// UPDATED_TIME bit, so DATA_TYPE is 0x0040 here but 0x0080 in the modification set. The two
    /// sets cannot be swapped bit for bit.
    /// </summary>
    public const uint COMPARISON_FLAG_NAME 							= 0x0001;
    public const uint COMPARISON_FLAG_ACCESS_PERMISSION 			= 0x0002;
    public const uint COMPARISON_FLAG_UPDATE_PERMISSION 			= 0x0004;
    public const uint COMPARISON_FLAG_PERIOD 						= 0x0008;
    public const uint COMPARISON_FLAG_METABINARY 					= 0x0010;
    public const uint COMPARISON_FLAG_TAGS 							= 0x0020;
    public const uint COMPARISON_FLAG_DATA_TYPE 					= 0x0040;
    public const uint COMPARISON_FLAG_REFERRED_CNT 					= 0x0080;
    public const uint COMPARISON_FLAG_STATUS 						= 0x0100;

    /// <summary>
    /// COMPARISON_FLAG_ALL sets all 16 low bits. It therefore covers every comparison bit defined
    /// above, from 0x0001 to 0x0100.
    /// </summary>
    public const uint COMPARISON_FLAG_ALL							= 0xFFFF;

    // Ranking_UploadCommonData()で扱える共通データのバッファサイズ
    public const byte MAX_COMMON_DATA_SIZE = 255;

    // ランキング取得時の上限値。Ranking_GetRanking()、Ranking_GetApproxOrder()、Ranking_GetRankingByPIDList()、Ranking_GetRankingByUIDList()に対して有効です。
    public const uint MAX_RANGE_RANKING_ORDER = 1000;

    // Order Param に指定するソート順の定数。
    public const byte ORDER_BY_ASC  = 0;
    /// <summary>
    /// These byte values match SEARCH_SORT_ORDER_ASC and DESC (0 and 1) but are typed byte for the
    /// ranking order parameter.
    /// </summary>
    public const byte ORDER_BY_DESC = 1; 

    // Order Param に指定する更新モードの定数。
    public const byte UPDATE_MODE_NORMAL     = 0;
    /// <summary>
    /// The update mode is a byte stored in the ranking order parameter next to the sort order.
    /// </summary>
    public const byte UPDATE_MODE_DELETE_OLD = 1; 

    // ランキング取得タイプ
    public const uint RANKING_MODE_RANGE 			= 0; 			// 範囲取得
    /// <summary>
    /// Ranking modes are sequential values from 0 to 4, and exactly one selects how a ranking
    /// request picks its entries.
    /// </summary>
    public const uint RANKING_MODE_NEAR 			= 1; 			// 近くの100人
    public const uint RANKING_MODE_FRIEND_RANGE 	= 2; 			// フレンド全員から範囲取得
    public const uint RANKING_MODE_FRIEND_NEAR 		= 3; 			// フレンドの近くの100人を検索
    public const uint RANKING_MODE_USER 			= 4; 			// 自分の情報のみ取得

    //-----------------------------------------------------------------------------
    public const byte ORDER_CALCULATION_113        = 0; 			// 1.1.3以前と計算順を同じにする
    /// <summary>
    /// This byte picks which calculation order the ranking uses. It is 0 or 1, one value per listed
    /// release behavior.
    /// </summary>
    public const byte ORDER_CALCULATION_123        = 1; 			// 1.2.3と計算順を同じにする

    //-----------------------------------------------------------------------------
    // ・フィルタを使用しない場合は、WUNP_ORDERの各groupのindexに、FILTER_GROUP_INDEX_NONEを設定してください。
    // ・１つのencorで、４つのグループまで指定が可能です。
    // ・４グループのAND(同時成立する必要あり)検索を想定しています。
    public const byte FILTER_GROUP_INDEX_0    = 0;
    /// <summary>
    /// Indices 0 to 3 address the four filter groups. FILTER_GROUP_INDEX_NONE is byte.MaxValue
    /// (255), which cannot collide with a real group index.
    /// </summary>
    public const byte FILTER_GROUP_INDEX_1    = 1;
    public const byte FILTER_GROUP_INDEX_2    = 2;
    public const byte FILTER_GROUP_INDEX_3    = 3;
    public const byte FILTER_GROUP_INDEX_NONE = 255;

    //-----------------------------------------------------------------------------
    public const byte TIME_SCOPE_CUSTOM_0  = 0;
    /// <summary>
    /// TIME_SCOPE_ALL (2) follows the two custom scopes, 0 and 1, in one byte-valued selector.
    /// </summary>
    public const byte TIME_SCOPE_CUSTOM_1  = 1;
    public const byte TIME_SCOPE_ALL       = 2;

    //-----------------------------------------------------------------------------
    public const uint STATS_FLAG_TOTAL     = 1;
    /// <summary>
    /// Stats flags are powers of two, so several statistics can be requested together. For example,
    /// TOTAL | SUM | AVERAGE gives 19.
    /// </summary>
    public const uint STATS_FLAG_SUM       = 2;
    public const uint STATS_FLAG_MIN       = 4;
    public const uint STATS_FLAG_MAX       = 8;
    public const uint STATS_FLAG_AVERAGE   = 16;

    //-----------------------------------------------------------------------------
    public const byte MODIFICATION_FLAG_GROUP0  = 0x01;
    /// <summary>
    /// GROUPn equals 1 &lt;&lt; n for n from 0 to 3, so each filter group index has its own bit,
    /// and PARAM takes the next bit, 0x10. These are bytes and are separate from the uint
    /// MODIFICATION_FLAG_ data store constants above.
    /// </summary>
    public const byte MODIFICATION_FLAG_GROUP1  = 0x02;
    public const byte MODIFICATION_FLAG_GROUP2  = 0x04;
    public const byte MODIFICATION_FLAG_GROUP3  = 0x08;
    public const byte MODIFICATION_FLAG_PARAM   = 0x10;

    // マッチメイクのライブラリで使用される定数定義
    /// <summary>
    /// ライブラリのバージョンは Ver.3.0.2 t1
    /// </summary>
    /// 開催ID用無効値
    public const uint INVALID_GATHERINGID = 0;

    /// マッチメイクセッション内属性数
    public const uint NUM_MATCHMAKE_SESSION_ATTRIBUTES = 6; 

    /// マッチメイクでprotocol通信時に使用される文字列の長さ
    public const uint MATCHMAKE_STRING_MAX_LENGTH = 256;

    // マッチメイクバッファサイズ
    public const uint MATCHMAKE_BUFFER_MAX_LENGTH = 512;

    //============================================================================================
    /*! P2P署名データの最大長(バイト) */
    public const uint MAX_P2P_SIGNATURE_KEY_LEN = 32;

    //-----------------------------------------------------------------------------
    /** @name SystemType
     */
    //@{
    public const uint MATCHMAKE_SYSTEM_TYPE_INVALID = 0;
    /// <summary>
    /// System types are sequential from 0 to 7. INVALID is 0, and END (7) comes after the last
    /// listed type, OLV_COMMUNITY (6).
    /// </summary>
    public const uint MATCHMAKE_SYSTEM_TYPE_ANYBODY = 1;
    public const uint MATCHMAKE_SYSTEM_TYPE_FRIEND = 2;
    public const uint MATCHMAKE_SYSTEM_TYPE_FRIEND_INVITE = 3;
    public const uint MATCHMAKE_SYSTEM_TYPE_ANYBODY_INVITE = 4;
    public const uint MATCHMAKE_SYSTEM_TYPE_PERSISTENT_GATHERING = 5;
    public const uint MATCHMAKE_SYSTEM_TYPE_OLV_COMMUNITY = 6;
    public const uint MATCHMAKE_SYSTEM_TYPE_END = 7;
    //@}

    //-----------------------------------------------------------------------------
    /**
     * @brief アプリケーションフラグ
     */

    /** ホスト引継ぎを行う(DEPRECATED) */
    public const uint MigrateOwner = 0x0010;

    /**
      * @brief セッションフルにならないセッションを定義する。
      * 回線切断によって参加できなかったユーザーはセッションに復帰できない。
      * @note 恒久化セッション。
      */
    public const uint NoPersistentParticipation = 0x0040;

    /**
     * @brief 他の部屋に入っているプレイヤーも含む、全ての人に対して招待を行う。
     * @note 招待FPSモードのみ
     *       anybody_invite_fpsモードでこのオプションがない場合は、町に入っている人のみ招待が可能。
     */
    public const uint AllowNoParticipant = 0x0080;

    //-----------------------------------------------------------------------------
    /**
     * @brief 検索条件の定義
     */
    public const uint MATCHMAKE_SELECTION_METHOD_RANDOM = 0;
    /// <summary>
    /// Selection methods are single values from 0 to 4, not bits. The last one names a combination
    /// of methods 2 and 3 but has its own number.
    /// </summary>
    public const uint MATCHMAKE_SELECTION_METHOD_NEAREST_NEIGHBOR = 1;
    public const uint MATCHMAKE_SELECTION_METHOD_BROADEN_RANGE = 2;
    public const uint MATCHMAKE_SELECTION_METHOD_PROGRESS_SCORE = 3;
    public const uint MATCHMAKE_SELECTION_METHOD_BROADEN_RANGE_WITH_PROGRESS_SCORE = 4;
   
    //-----------------------------------------------------------------------------
    /**
     * @brief セッションの検索条件
     */
    public const uint WUNP_MATCHMAKESEARCHCRITERIA_TYPE_NONE = 0;
    /// <summary>
    /// Criteria types are 0 (none), 1 (normal match) and 2 (range match), and exactly one is set
    /// per search criterion.
    /// </summary>
    public const uint WUNP_MATCHMAKESEARCHCRITERIA_TYPE_NORMAL = 1;
    public const uint WUNP_MATCHMAKESEARCHCRITERIA_TYPE_RANGE = 2;

    //-----------------------------------------------------------------------------
    /**
     * @brief 恒久化セッションのタイプ変更。
     * @see Matchmake_ModifyPersistentGatheringParamAsync()
     */
    public const uint MATCHMAKE_PERSISTENTGATHERINGTYPE_OPEN = 0;
    /// <summary>
    /// Persistent gathering type is one of three sequential values, 0 to 2, chosen singly.
    /// </summary>
    public const uint MATCHMAKE_PERSISTENTGATHERINGTYPE_PASSWORDLOCKED = 1;
    public const uint MATCHMAKE_PERSISTENTGATHERINGTYPE_OFFICIAL = 2;

    // PIA文字列
    public const uint KEY_SIZE = 16;

    // 通信プロトコルで使用される定数定義
    /// <summary>
    /// ライブラリバージョンVer.3.0.1
    /// </summary>

    // PIAパケットサイズの最大数
    public const uint PACKET_SIZE_MAX = 1462;

    // PIAパケットのヘッダーサイズ
    public const uint PACKET_HEADER_SIZE = 12;

    // PIAパケットのペイロードサイズの最大数
    public const uint PACKET_PAYLOAD_SIZE_MAX = 1450;

    // PIAプロトコルメッセージサイズの最大数
    public const uint PROTOCOL_MESSAGE_SIZE_MAX = 1450;

    // PIAプロトコルメッセージのヘッダーサイズ
    public const uint PROTOCOL_MESSAGE_HEADER_SIZE = 20;

    // PIAプロトコルメッセージのペイロードサイズの最大数
    public const uint PROTOCOL_MESSGAE_PAYLOAD_SIZE_MAX = 1430;

    //------------------------------------------------------------------------------------------
    // 通信セッションで使用されるマクロ定義
    // 通信セッションステーションの最大値
    public const uint MAX_STATION_NUM = 32;


    //-------------------------------------------------------------------------
    // 開始処理タイムアウト
    public const  uint NN_PIA_SESSION_JOIN_TIMEOUT_DEFAULT = 30 * 1000;		// 30 sec

    // 破棄処理タイムアウト
    public const  uint NN_PIA_SESSION_DESTROY_TIMEOUT_DEFAULT = 5 * 1000; // 5 sec

    // 脱退処理タイムアウト
    public const  uint NN_PIA_SESSION_LEAVE_TIMEOUT_DEFAULT = 5 * 1000;	  // 5 sec

    // キープアライブパケットを送信する間隔
    public const  uint NN_PIA_SESSION_KEEP_ALIVE_INTERVAL_DEFAULT = 1 * 1000;	  // 1 sec

    // 接続断検出条件 (この時間メッセージを受信しない状態が続いた場合に接続断と判定)
    public const  int NN_PIA_SESSION_MAX_SILENCE_TIME_DEFAULT = 10 * 1000;	  // 10 sec
    // 最大の RTT (500ms)
    public const  ushort NN_PIA_SESSION_MAX_RTT_DEFAULT = 500;

    /// システムパスワードの長さ
    public const uint SESSION_SYSTEM_PASSWORD_LENGTH = 16;

    // トークンの最大長さ
    public const uint IDENTIFICATION_TOKEN_MAX_DATA_SIZE = 32;

    // プレイヤー名の最大長さ
    public const uint PLAYER_NAME_MAX_DATA_SIZE = 17;

    // ライブラリのバージョンは Ver.1.0.0
    // 無効なステーションID
    public const ulong STATION_ID_INVALID = 0xFFFFFFFFFFFFFFFD;

    // セッションホストのステーションID
    public const ulong STATION_ID_HOST = 0xFFFFFFFFFFFFFFFE;

    // 全ステーションIDが対象であることを意味するステーションID
    public const ulong STATION_ID_ALL = 0xFFFFFFFFFFFFFFFF;

    // 通信セッションIDの無効値
    public const uint INVALID_SESSION_ID = 0;

    // Clone通信で使用される定数定義
    //--------------------------------
    // ライブラリのバージョンは Ver.3.0.12 t2

    // 圧縮レベル
    public const uint COMPRESSION_LEVEL_HIGH = 9;
    /// <summary>
    /// The levels are declared out of numeric order. Their values run NONE 0, LOW 1, MIDDLE 5, HIGH
    /// 9.
    /// </summary>
    public const uint COMPRESSION_LEVEL_LOW = 1;
    public const uint COMPRESSION_LEVEL_MIDDLE = 5;
    public const uint COMPRESSION_LEVEL_NONE = 0;

    // ライブラリで扱えるデータ数の最大値
    public const uint DATA_ID_NUM = 16;

    // データ更新周期(1～0x20)
    public const byte FRAME_DELAY_MAX = 0x20;

    /// <summary>
    /// RESERVED_DATA_ID_NUM is 1 and is kept as its own constant next to the total DATA_ID_NUM of
    /// 16.
    /// </summary>
    public const uint RESERVED_DATA_ID_NUM = 0x01;

    /// <summary>
    /// Clone types are plain int values from 0 to 3, passed as the cloneType argument of the Clone_
    /// externs. Clone_GetElementData instead reports cloneType as a uint.
    /// </summary>
    public const int WUPP_CLONE_CLONETYPE_SEND = 0;
    public const int WUPP_CLONE_CLONETYPE_RECEIVE = 1;
    public const int WUPP_CLONE_CLONETYPE_ATMSHARING = 2;
    public const int WUPP_CLONE_CLONETYPE_SEQSHARING = 3;

    /// <summary>
    /// Element types from 0 to 3 are passed as the elementType argument of
    /// Clone_SetRegisterElementInt, which is an int, while Clone_GetElementValue takes elementType
    /// as a uint.
    /// </summary>
    public const int WUPP_CLONE_ELEMENTTYPE_UNRELIABLE = 0;
    public const int WUPP_CLONE_ELEMENTTYPE_RELIABLE = 1;
    public const int WUPP_CLONE_ELEMENTTYPE_EVENT = 2;
    public const int WUPP_CLONE_ELEMENTTYPE_RECKON = 3;

    /// <summary>
    /// The field is static, so a single sync setting is shared by every WiiUNexPlugin component in
    /// the scene rather than held per instance.
    /// </summary>
    private static WUPP_SYNC_SETTING s_Sync_Setting;


    //----------------------------------------------------------------------------------------------------------------
    // ライブラリ全体設定

    /// <summary>
    /// ライブラリ全体の設定をする
    /// <para>呼び出し前に、SetStartupParam関数で状態をセットしておくこと</para>
    ///<para>libFlagの値は、以下を組み合わせて使用します</para>
    /// <para>60系と61系の共有を行うか？(SHARE_LIB)</para>
    /// <para>Ｐ２Ｐを行うか？(USE_PIA)</para>
    /// <para>NGSを行うか？(USE_NGS)</para>
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern void SetLibFlag(uint libFlag = 0x00000007 );

    /// <summary>
    /// ライブラリ全体の設定を取得する
    /// <para>SetLibFlag関数で状態をセットしておくこと</para>
    /// <para>返り値：libFlag</para>
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern uint GetLibFlag();

    /// <summary>
    /// ライブラリ(新)の初期化されているか？
    /// <para>true時に初期化されています</para>
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsInitializedNex();

    /// <summary>
    /// ライブラリ(新)の初期化用関数(各機能未セットアップ時の呼び出し関数)
    /// <para>返り値：true:成功  false:失敗</para>
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool InitializeNex( uint libFlag, uint asyncId );
    /// <summary>
    /// ライブラリ(新)の終了 用関数(各機能セットアップ中に呼ばれてもキャンセルされます)
    /// <para>返り値：true:成功  false:失敗</para>
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool FinalizeNex( uint libFlag, uint asyncId );

    //----------------------------------------------------------------------------------------------------------------
    // WiiU NGS 関連の処理

    /// <summary>
    /// ログイン処理を行うか?
    /// <para>返り値：true:ログイン済み</para>
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsNGSLogined();

    /// <summary>
    /// EntryPoint binds the native export NGSLoginAsync to a private method with an Int suffix, so
    /// the C# name differs from the exported one. Unlike most calls here, the login info is passed
    /// as a WUNP_NGSINFO struct rather than through an IntPtr.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="NGSLoginAsync")]
    private static extern bool NGSLoginAsyncInt( WUNP_NGSINFO info, uint asyncId );

    /// <summary>
    /// Takes only an asyncId. Any unique ID it obtains has to be read back through the async
    /// result.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetNexUniqueIDAsync")]
    private static extern bool GetNexUniqueIDAsyncInt( uint asyncId );

    /// <summary>
    /// Logout needs nothing beyond the asyncId, matching the parameterless IsNGSLogined check.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="NGSLogoutAsync")]
    private static extern bool NGSLogoutAsyncInt(uint asyncId);


    //----------------------------------------------------------------------------------------------------------------
    // ライブラリ全体設定

    // スレッドをスタートさせて、メモリを確保する
    // reserverMemSizeを指定した場合は、WUNP_MALLOC_STARTで確保されます (0:確保しない)
    // asyncIdがなくても、同期で処理をします
    [DllImport("WiiUNexPlugin")]
    public static extern bool StartNexThread(uint memSize, uint reserveMemSize);

    // スレッドを終了させる
    [DllImport("WiiUNexPlugin")]
    public static extern bool EndNexThread();


    /// <summary>
    /// エラーコードとエラーサマリー、エラーリザルトを 0 の値にします。
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern void InitAsyncResultByAsyncId(uint asyncId);

    //----------------------------------------------------------------------------------------------------------------
    // データストア関連の処理

    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_PostMetaAsync")]
    private static extern bool DataStore_PostMetaAsyncInt(  IntPtr pUpParam,
                                                            uint asyncId );

    /// <summary>
    /// PostObject takes two unmanaged pointers, the upload parameters and the data buffer. Both
    /// must point at memory the native side can read.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_PostObjectAsync")]
    private static extern bool DataStore_PostObjectAsyncInt(
        IntPtr pUpParam,
        IntPtr pUpBuf,
        uint asyncId
    );

    /// <summary>
    /// The ByDataList variants take one pointer to a list in place of a single parameter block.
    /// Batches are bounded by BATCH_PROCESSING_CAPACITY_POST_OBJECT (16) for posting and
    /// BATCH_PROCESSING_CAPACITY (100) otherwise.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_PostObjectAsyncByDataList")]
    private static extern bool DataStore_PostObjectAsyncByDataListInt(
        IntPtr pUpParam,
        uint asyncId
    );

    /// <summary>
    /// The ID list is a raw pointer, so its element count travels separately in dataIdListCount and
    /// must match the number of IDs written there.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_CompleteSuspendedPostObjectAsync")]
    private static extern bool DataStore_CompleteSuspendedPostObjectAsyncInt(
        IntPtr dataIdList,
        uint dataIdListCount,
        uint asyncId
    );

    /// <summary>
    /// The search parameters are passed through one pointer. Result size and offset limits such as
    /// MAX_SEARCH_RESULT_SIZE and RESULTRANGE_ANY_OFFSET apply to the values placed there.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_SearchObjectAsync")]
    private static extern bool DataStore_SearchObjectAsyncInt(
        IntPtr pSearchParam,
        uint asyncId
    );

    /// <summary>
    /// Single delete takes one parameter pointer, while the ByDataList form below takes a list.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_DeleteObjectAsync")]
    private static extern bool DataStore_DeleteObjectAsyncInt(
        IntPtr pDelParam,
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_DeleteObjectAsyncByDataList")]
    private static extern bool DataStore_DeleteObjectAsyncByDataListInt(
        IntPtr pDelParam,
        uint asyncId
    );

    /// <summary>
    /// Update pairs the parameter block with a separate data buffer, the same shape as PostObject.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_UpdateObjectAsync")]
    private static extern bool DataStore_UpdateObjectAsyncInt(
        IntPtr pUpdateParam,
        IntPtr bufAddress,
        uint asyncId
    );

    /// <summary>
    /// Get passes the buffer capacity as getBufSize, so the native side knows how much room it may
    /// use.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetObjectAsync")]
    private static extern bool DataStore_GetObjectAsyncInt(
        IntPtr pGetParam,
        uint getBufSize,
        uint asyncId
    );

    /// <summary>
    /// Touch takes a single parameter pointer. The MAX_PERIOD comment above ties it to refreshing
    /// an object's period.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_TouchObjectAsync")]
    private static extern bool DataStore_TouchObjectAsyncInt(
        IntPtr pTouchParam,
        uint asyncId
    );

    /// <summary>
    /// Meta reads come in single and list forms. Each takes just a pointer and an asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetMetaAsync")]
    private static extern bool DataStore_GetMetaAsyncInt(
        IntPtr pGetMetaParam,
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetMetaAsyncByDataList")]
    private static extern bool DataStore_GetMetaAsyncByDataListInt(
        IntPtr pGetMetaParam,
        uint asyncId
    );

    /// <summary>
    /// ChangeMeta's parameter pointer is where the MODIFICATION_FLAG and COMPARISON_FLAG bit sets
    /// above apply.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_ChangeMetaAsync")]
    private static extern bool DataStore_ChangeMetaAsyncInt(
        IntPtr pChangeMetaParam,
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_ChangeMetaAsyncByDataList")]
    private static extern bool DataStore_ChangeMetaAsyncByDataListInt(
        IntPtr pChangeMetaParam,
        uint asyncId
    );

    /// <summary>
    /// RateObject takes two pointers: the target object and the rating parameters.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_RateObjectAsync")]
    private static extern bool DataStore_RateObjectAsyncInt(
        IntPtr pTarget,
        IntPtr pRateParam,
        uint asyncId
    );

    /// <summary>
    /// The list form folds target and rating into one list pointer.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_RateObjectAsyncByDataList")]
    private static extern bool DataStore_RateObjectAsyncByDataListInt(
        IntPtr pDataList,
        uint asyncId
    );

    /// <summary>
    /// GetRating sends the access password by value as a ulong, with INVALID_PASSWORD equal to 0.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetRatingAsync")]
    private static extern bool DataStore_GetRatingAsyncInt(
        IntPtr pTarget,
        ulong accessPassword,
        uint asyncId
    );

    /// <summary>
    /// ResetRating has the same target-plus-password shape as GetRating.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_ResetRatingAsync")]
    private static extern bool DataStore_ResetRatingAsyncInt(
        IntPtr pTarget,
        ulong accessPassword,
        uint asyncId
    );

    /// <summary>
    /// The list form carries targets and passwords inside one list pointer.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_ResetRatingAsyncByDataList")]
    private static extern bool DataStore_ResetRatingAsyncByDataListInt(
        IntPtr pTargetList,
        uint asyncId
    );

    /// <summary>
    /// Persistence is looked up by owner principalId and slotId. INVALID_PRINCIPALID is 0, and
    /// there are NUM_PERSISTENCE_SLOT (16) slots.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetPersistenceInfoAsync")]
    private static extern bool DataStore_GetPersistenceInfoAsyncInt(
        uint principalId,
        ushort slotId,
        uint asyncId
    );

    /// <summary>
    /// The list form bundles the principal and slot pairs behind one pointer.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetPersistenceInfoAsyncByDataList")]
    private static extern bool DataStore_GetPersistenceInfoAsyncByDataListInt(
        IntPtr pDataList,
        uint asyncId
    );

    /// <summary>
    /// The bool parameters use the default P/Invoke marshaling for bool, a 4-byte value, so the
    /// native side must declare them to match. The same applies to every bool return in this class.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_PerpetuateObjectAsync")]
    private static extern bool DataStore_PerpetuateObjectAsyncInt(
        ushort  slotId,
        ulong dataId,
        bool    deleteFlag,
        uint    asyncId
    );

    /// <summary>
    /// Unperpetuate needs only the slot and deleteFlag, with no dataId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_UnperpetuateObjectAsync")]
    private static extern bool DataStore_UnperpetuateObjectAsyncInt(
        ushort  slotId,
        bool    deleteFlag,
        uint    asyncId
    );

    /// <summary>
    /// Password info is requested by dataId alone.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetPasswordInfoAsync")]
    private static extern bool DataStore_GetPasswordInfoAsyncInt(
        ulong dataId,
        uint asyncId
    );

    /// <summary>
    /// The list form puts the data IDs behind a pointer.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DataStore_GetPasswordInfoAsyncByDataList")]
    private static extern bool DataStore_GetPasswordInfoAsyncByDataListInt(
        IntPtr pDataList,
        uint asyncId
    );

    //------------------------------------------------------------------
    // ランキング用関数

    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_UploadCommonDataAsync")]
    private static extern bool Ranking_UploadCommonDataAsyncInt(
        IntPtr pCommonData,
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// Deleting and getting common data key on nexUniqueId alone.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_DeleteCommonDataAsync")]
    private static extern bool Ranking_DeleteCommonDataAsyncInt(
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// Get takes no output buffer, so the common data has to come back through the async result
    /// path.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_GetCommonDataAsync")]
    private static extern bool Ranking_GetCommonDataAsyncInt(
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// Unlike the other ranking calls, the score goes by ref as a WUNP_RANKINGSCORE struct. No
    /// manual unmanaged allocation is needed for it.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_UploadScoreAsync")]
    private static extern bool Ranking_UploadScoreAsyncInt(
        ref WUNP_RANKINGSCORE pScoreParam,
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// Score deletion needs only the unique ID and asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_DeleteScoreAsync")]
    private static extern bool Ranking_DeleteScoreAsyncInt(
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// pOrder points at the order parameter holding the sort, update mode, filter group and
    /// calculation order bytes. principalId selects the player for the modes that rank around a
    /// user.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_GetRankingAsync")]
    private static extern bool Ranking_GetRankingAsyncInt(
        IntPtr pOrder,
        ulong nexUniqueId,
        uint principalId,
        uint asyncId
    );

    /// <summary>
    /// The PID list and UID list variants take the order pointer plus a list pointer.
    /// MAX_RANGE_RANKING_ORDER (1000) caps these requests.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_GetRankingByPIDListAsync")]
    private static extern bool Ranking_GetRankingByPIDListAsyncInt(
        IntPtr pOrder,
        IntPtr pPrincipalIdList,
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// This variant identifies players by unique IDs rather than principal IDs, so its list pointer
    /// must hold ulong values.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_GetRankingByUIDListAsync")]
    private static extern bool Ranking_GetRankingByUIDListAsyncInt(
        IntPtr pOrder,
        IntPtr pNexUniqueIdList,
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// Takes the same arguments as GetRanking, with MAX_RANGE_RANKING_ORDER listed as applying to
    /// it too.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_GetApproxOrderAsync")]
    private static extern bool Ranking_GetApproxOrderAsyncInt(
        IntPtr pOrder,
        ulong nexUniqueId,
        uint principalId,
        uint asyncId
    );

    /// <summary>
    /// Stats take only the order pointer. The statistics wanted are chosen with the STATS_FLAG
    /// bits.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_GetStatsAsync")]
    private static extern bool Ranking_GetStatsAsyncInt(
        IntPtr pOrder,
        uint asyncId
    );

    /// <summary>
    /// Changing attributes for one category needs a category pointer. The all-categories variant
    /// below drops it.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_ChangeAttributesAsync")]
    private static extern bool Ranking_ChangeAttributesAsyncInt(
        IntPtr pChangeAttrParam,
        IntPtr pCategory,
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// This variant has no category pointer and otherwise matches ChangeAttributes, with the
    /// MODIFICATION_FLAG_GROUP and PARAM bits selecting what changes.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_ChangeAttributesOfAllCategoriesAsync")]
    private static extern bool Ranking_ChangeAttributesOfAllCategoriesAsyncInt(
        IntPtr pChangeAttrParam,
        ulong nexUniqueId,
        uint asyncId
    );

    /// <summary>
    /// Cached rankings come back through the pRankings pointer with only an asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Ranking_GetCachedTopXRankingsAsync")]
    private static extern bool Ranking_GetCachedTopXRankingsAsyncInt(
        IntPtr pRankings,
        uint asyncId
    );

    //-----------------------------------------------------------------------------
    // NexCommon
    [DllImport("WiiUNexPlugin", EntryPoint="UpdateNexPiaPlugin")]
    private static extern bool UpdateNexPiaPluginInt(
        ref WUNP_ASYNCRESULT_INT pAsyncResult,
        ref uint pNetErrCode,
        ref int pReturnCode
    );

    /// <summary>
    /// Public and void, with no arguments and no result to check.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern void DumpMemory();

    /// <summary>
    /// SetRegisterElement carries every element parameter but no asyncId, while RegisterElement
    /// takes only an asyncId. The details therefore have to be staged with the Set call before
    /// RegisterElement is issued.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SetRegisterElement")]
    private static extern bool Clone_SetRegisterElementInt(
        int cloneType,
        int elementType,
        uint elementTypeNum,
        uint cid,
        uint sid,
        uint elementId
    );

    /// <summary>
    /// This call acts on whatever SetRegisterElement staged, since it passes no element data of its
    /// own.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="RegisterElement")]
    private static extern bool Clone_RegisterElementInt(
        uint asyncId
    );

    /// <summary>
    /// The staging call for unregistering takes cloneType last, while SetRegisterElement takes it
    /// first, so argument order differs between the pair.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SetUnregisterElement")]
    private static extern bool Clone_SetUnregisterElementInt(
        uint cid,
        uint sid,
        uint elementId,
        int cloneType
    );

    /// <summary>
    /// UnregisterElement likewise carries only an asyncId and acts on the element staged by
    /// SetUnregisterElement.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="UnregisterElement")]
    private static extern bool Clone_UnregisterElementInt(
        uint asyncId
    );

    /// <summary>
    /// Clone finalize and initialize mirror the other subsystems, and initialize takes a settings
    /// pointer.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="FinalizePiaClone")]
    private static extern bool Clone_FinalizeInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="InitializePiaClone")]
    private static extern bool Clone_InitializeInt(
        IntPtr pSetting,
        uint asyncId
    );

    /// <summary>
    /// Lets callers test the clone layer's state before issuing other clone calls.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsInitializedPiaClone();

    /// <summary>
    /// Start, stop and clock regulation take only an asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="StartClone")]
    private static extern bool Clone_StartCloneInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="Stop")]
    private static extern bool Clone_StopInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="RegulateClock")]
    private static extern bool Clone_RegulateClockInt(
        uint asyncId
    );

    /// <summary>
    /// State and protocol error come back as raw ints, with no enum declared here to name them.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetCloneState")]
    private static extern int Clone_GetCloneStateInt();

    [DllImport("WiiUNexPlugin", EntryPoint="GetCloneProtocolError")]
    private static extern int Clone_GetCloneProtocolErrorInt();

    /// <summary>
    /// The search calls take asyncId first and cid second, the reverse of most externs here.
    /// Callers must keep this order, because both are uint and a swap would still compile.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SearchSendClone")]
    private static extern bool Clone_SearchSendCloneInt(
        uint asyncId,
        uint cid
    );

    /// <summary>
    /// Same asyncId-then-cid order as SearchSendClone.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SearchAtomicSharingClone")]
    private static extern bool Clone_SearchAtomicSharingCloneInt(
        uint asyncId,
        uint cid
    );

    [DllImport("WiiUNexPlugin", EntryPoint="SearchSequentialSharingClone")]
    private static extern bool Clone_SearchSequentialSharingCloneInt(
        uint asyncId,
        uint cid
    );

    /// <summary>
    /// Lock status, try-lock and unlock all address a clone by cid alone.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetLockStatus")]
    private static extern bool Clone_GetLockStatusInt(
        uint asyncId,
        uint cid
    );

    [DllImport("WiiUNexPlugin", EntryPoint="TryLock")]
    private static extern bool Clone_TryLockInt(
        uint asyncId,
        uint cid
    );

    [DllImport("WiiUNexPlugin", EntryPoint="UnLock")]
    private static extern bool Clone_UnLockInt(
        uint asyncId,
        uint cid
    );

    /// <summary>
    /// SearchReceiveClone adds a station index, sidx, between asyncId and cid, because receiving is
    /// tied to a particular station.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SearchReceiveClone")]
    private static extern bool Clone_SearchReceiveCloneInt(
        uint asyncId,
        uint sidx,
        uint cid
    );

    /// <summary>
    /// RegisterClone follows the same staged pattern: SetRegisterClone supplies cloneType, cid and
    /// sid, and this call carries only the asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="RegisterClone")]
    private static extern bool Clone_RegisterCloneInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="SetRegisterClone")]
    private static extern bool Clone_SetRegisterCloneInt(
        int cloneType,
        uint cid,
        uint sid
    );

    /// <summary>
    /// SetUnregisterClone stages the clone that UnregisterClone, which takes only an asyncId, then
    /// acts on.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SetUnregisterClone")]
    private static extern bool Clone_SetUnregisterCloneInt(
        int cloneType,
        uint cid,
        uint sid
    );

    [DllImport("WiiUNexPlugin", EntryPoint="UnregisterClone")]
    private static extern bool Clone_UnregisterCloneInt(
        uint asyncId
    );

    /// <summary>
    /// CreateClone and PushDeleteClone take clone identity without an asyncId. DeleteClone then
    /// acts with only an asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="CreateClone")]
    private static extern bool Clone_CreateCloneInt(
        int cloneType,
        uint cid,
        uint sid
    );

    [DllImport("WiiUNexPlugin", EntryPoint="PushDeleteClone")]
    private static extern bool Clone_PushDeleteCloneInt(
        int cloneType,
        uint cid,
        uint sid
    );

    [DllImport("WiiUNexPlugin", EntryPoint="DeleteClone")]
    private static extern bool Clone_DeleteCloneInt(
        uint asyncId
    );

    /// <summary>
    /// Bulk removal calls need only an asyncId, since they do not name a clone or element.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="DeleteAllClone")]
    private static extern bool Clone_DeleteAllCloneInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="UnregisterAllElement")]
    private static extern bool Clone_UnregisterAllElementInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="UnregisterAllClone")]
    private static extern bool Clone_UnregisterAllCloneInt(
        uint asyncId
    );

    /// <summary>
    /// The value pointer is followed by the element and clone identity, with cloneType last as an
    /// int.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="PushElementValue")]
    private static extern bool Clone_PushElementValueInt(
        IntPtr pData,
        uint elementId,
        uint cid,
        uint sid,
        int cloneType
    );

    /// <summary>
    /// Public, reading a value into pData. elementType is uint here while the
    /// WUPP_CLONE_ELEMENTTYPE constants are int, so callers cast.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetElementValue")]
    public static extern bool Clone_GetElementValue(
        IntPtr pData,
        uint elementTypeNum,
        uint elementType
    );

    /// <summary>
    /// Reports one element's identity through six ref uint outputs. cloneType and elementType
    /// arrive as uint, although the matching constants above are int.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetElementData")]
    public static extern bool Clone_GetElementData(ref uint pElementId, ref uint pCid, ref uint pSid, ref uint pCloneType, ref uint pElementType, ref uint pElementTypeNum);

    // NEXのMatchMake部分
    //-----------------------------------------------------------------------------

    //------------------------------------------------------------------
    // 初期化
    [DllImport("WiiUNexPlugin", EntryPoint="InitializePiaCommon")]
    private static extern bool InitializePiaCommonInt(
        uint asyncId
    );

    /// <summary>
    /// Finalize mirrors InitializePiaCommon, each taking only an asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="FinalizePiaCommon")]
    private static extern bool FinalizePiaCommonInt(
        uint asyncId
    );

    /// <summary>
    /// Lets callers check the common layer before initializing the layers that follow it.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsCommonInitialized();

//--
    [DllImport("WiiUNexPlugin", EntryPoint="InitializePiaInet")]
    private static extern bool Inet_InitializeInt(
        uint asyncId
    );

    /// <summary>
    /// Inet finalize matches its initialize, taking only an asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="FinalizePiaInet")]
    private static extern bool Inet_FinalizeInt(
        uint asyncId
    );

    /// <summary>
    /// Both checks return bool with no arguments, for polling NAT session and startup state.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="IsStartedNatSession")]
    public static extern bool Inet_IsStartedNatSession();

    [DllImport("WiiUNexPlugin", EntryPoint="IsStartedUp")]
    public static extern bool Inet_IsStartedUp();

    /// <summary>
    /// This call and the two after it return void, so their outcome cannot be read from the call
    /// itself. INVALID_GATHERINGID is 0.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="UpdateGatheringId")]
    private static extern void Inet_UpdateGatheringIdInt(
        uint asyncId,
        uint gatheringId
    );

    /// <summary>
    /// Stop and cleanup are separate void calls on the NAT session.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="StopNatSession")]
    private static extern void Inet_StopNatSessionInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="CleanupNatSession")]
    private static extern void Inet_CleanupNatSessionInt(
        uint asyncId
    );

    /// <summary>
    /// Lets callers check that inet is initialized before using the session calls.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsInetInitialized();

    /// <summary>
    /// The session info list is written through pList, so the caller supplies unmanaged memory for
    /// it.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetSessionInfoList")]
    private static extern bool GetSessionInfoListInt(
        IntPtr pList
    );

    /// <summary>
    /// Both arguments are ref, so the native side writes a station ID and an int type back into the
    /// caller's variables. The station ID can be compared with STATION_ID_HOST, STATION_ID_ALL and
    /// STATION_ID_INVALID.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="UpdatePiaSession")]
    private static extern void UpdatePiaSessionInt(
        ref ulong stationId,
        ref int type
    );

    /// <summary>
    /// Session setup takes a settings pointer and an asyncId, like the other Initialize calls.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="InitializePiaSession")]
    private static extern bool InitializePiaSessionInt(
        IntPtr pSetting,
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="FinalizePiaSession")]
    private static extern bool Session_FinalizeInt(
        uint asyncId
    );

    /// <summary>
    /// The player data length is a byte, so at most 255 bytes can be described.
    /// PLAYER_NAME_MAX_DATA_SIZE (17) fits. The default timings above work out to 10 * 1000 = 10000
    /// for silence and 1 * 1000 = 1000 for keep-alive.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="StartupSession")]
    private static extern bool StartupSessionInt(
        uint matchMakeGameId,
        bool bUsingHostMigration,
        IntPtr pToken,
        IntPtr pKey,
        int cryptonMode,
        IntPtr pData,
        byte language,
        byte length,
        uint maxSilenceTime,
        uint keepAliveSendingInterval,
        uint asyncId
    );

    /// <summary>
    /// Cleanup takes only an asyncId, like the other teardown calls.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="CleanupSession")]
    private static extern bool Session_CleanupSessionInt(
        uint asynId
    );

    /// <summary>
    /// The create, browse and join calls put asyncId before the settings pointer, unlike
    /// InitializePiaSession, which puts the pointer first.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="CreateSession")]
    private static extern bool Session_CreateSessionAsyncInt(
        uint asyncId,
        IntPtr pSetting
    );

    [DllImport("WiiUNexPlugin", EntryPoint="BrowseSession")]
    private static extern bool Session_BrowseSessionAsyncInt(
        uint asyncId,
        IntPtr pSetting
    );

    [DllImport("WiiUNexPlugin", EntryPoint="JoinSession")]
    private static extern bool Session_JoinSessionAsyncInt(
        uint asyncId,
        IntPtr pSetting
    );

    /// <summary>
    /// Leaving needs no settings, only the asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="LeaveSession")]
    private static extern bool Session_LeaveSessionAsyncInt(
        uint asyncId
    );

    /// <summary>
    /// Random join takes the session settings plus two separate search setting pointers, each
    /// pointing at its own criteria block.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="JoinRandomSession")]
    private static extern bool Session_JoinRandomSessionInt(
        uint asyncId,
        IntPtr pSetting,
        IntPtr pSearchSetting1,
        IntPtr pSearchSetting2
    );

    /// <summary>
    /// Open and close participation take only an asyncId and act on the current session.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="OpenParticipationAsync")]
    private static extern bool Session_OpenParticipationAsyncInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="CloseParticipationAsync")]
    private static extern bool Session_CloseParticipationAsyncInt(
        uint asyncId
    );

    /// <summary>
    /// A synchronous bool query with no arguments.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="IsHost")]
    public static extern bool Session_IsHost();

    /// <summary>
    /// Writes a network error code and a return code into the two ref arguments, alongside the bool
    /// result.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="CheckConnection")]
    public static extern bool Session_CheckConnection(ref uint net, ref int ret);

    /// <summary>
    /// These getters return void and deliver their value only through the ref argument.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetHostStationId")]
    public static extern void Session_GetHostStationId(ref ulong stationId);

    [DllImport("WiiUNexPlugin", EntryPoint="GetSessionId")]
    public static extern void Session_GetSessionId(ref uint sessionId);

    [DllImport("WiiUNexPlugin", EntryPoint="GetLocalStationId")]
    public static extern void Session_GetLocalStationId(ref ulong stationId);

    /// <summary>
    /// Initialization and startup are separate states, each with its own check.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsSessionInitialized();

    [DllImport("WiiUNexPlugin")]
    public static extern bool IsSessionStartUped();

    /// <summary>
    /// attributeIndex picks one of the session attributes, which NUM_MATCHMAKE_SESSION_ATTRIBUTES
    /// counts as six, and newValue replaces it.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="ModifyAttribute")]
    private static extern bool Session_ModifyAttributeInt(
        uint asyncId,
        uint attributeIndex,
        uint newValue
    );

    /// <summary>
    /// Clearing needs only an asyncId, while generating also takes an output pointer.
    /// SESSION_SYSTEM_PASSWORD_LENGTH sets the password length at 16.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="ClearSystemPassword")]
    private static extern bool Session_ClearSystemPasswordInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="GenerateSystemPassword")]
    private static extern bool Session_GenerateSystemPasswordInt(
        uint asyncId,
        IntPtr pSystemPassword
    );

    //-----------------------------------------------------------------------------------------
    // 接続の判定
    [DllImport("WiiUNexPlugin", EntryPoint="GetSyncState")]
    private static extern int Sync_GetSyncStateInt();

    /// <summary>
    /// Sync state and last end reason come back as raw ints.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetLastEndReason")]
    private static extern int Sync_GetLastEndReasonInt();

    /// <summary>
    /// Sync finalize and initialize follow the usual shape, with a settings pointer for initialize.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="FinalizePiaSync")]
    private static extern bool Sync_FinalizeInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="InitializePiaSync")]
    private static extern bool Sync_InitializeInt(
        IntPtr pSetting,
        uint asyncId
    );

    /// <summary>
    /// Lets callers check sync before starting it.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsInitializedPiaSync();

    /// <summary>
    /// usingDataIdBitmap selects data IDs by bit, one bit per ID up to DATA_ID_NUM (16). For
    /// example, IDs 0 and 3 give 0x9.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="Start")]
    private static extern bool Sync_StartInt(
        uint asyncId,
        uint usingDataIdBitmap,
        int delay,
        int sendPeriod
    );

    /// <summary>
    /// End and EndAlone are separate calls, each taking only an asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="End")]
    private static extern bool Sync_EndInt(
        uint asyncId
    );

    [DllImport("WiiUNexPlugin", EntryPoint="EndAlone")]
    private static extern bool Sync_EndAloneInt(
        uint asyncId
    );

    /// <summary>
    /// A bool check for arrived data, taking no arguments.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetDataIsArrived")]
    private static extern bool Sync_GetDataIsArrivedInt();

    /// <summary>
    /// Returns void and takes the data length as an int alongside the buffer pointer.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SetSyncData")]
    private static extern void Sync_SetSyncDataInt(
        uint dataId,
        IntPtr pBuffer,
        int len
    );

    /// <summary>
    /// No length accompanies pBuffer, so the buffer must already be large enough for the data
    /// stored under that dataId. The station ID is written back through sid.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetSyncData")]
    private static extern bool Sync_GetSyncDataInt(
        uint sIdIndex,
        uint dataId,
        IntPtr pBuffer,
        ref ulong sid
    );

    //-----------------------------------------------------------------------------
    // 初期化
    [DllImport("WiiUNexPlugin", EntryPoint="InitializePiaTransport")]
    private static extern bool InitializePiaTransportInt(
        IntPtr pSetting,
        IntPtr pProtocol,
        uint asyncId
    );

    /// <summary>
    /// Transport initialize, which takes both a settings pointer and a protocol pointer, is paired
    /// with this finalize.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="FinalizePiaTransport")]
    private static extern bool FinalizePiaTransportInt(
        uint asyncId
    );

    /// <summary>
    /// bufSize is an int. The limits above work out to a packet payload of 1462 − 12 = 1450 bytes
    /// and a protocol message payload of 1450 − 20 = 1430 bytes.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SendUnreliable")]
    private static extern bool Transport_SendUnreliableInt(
        int handle,
        ulong sId,
        IntPtr pBuffer,
        int bufSize,
        uint asyncId
    );

    /// <summary>
    /// Reliable send takes the same arguments in the same order as unreliable send.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SendReliable")]
    private static extern bool Transport_SendReliableInt(
        int handle,
        ulong sId,
        IntPtr pBuffer,
        int bufSize,
        uint asyncId
    );

    /// <summary>
    /// Returns void and takes no arguments, so it gives no result.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="EraseData")]
    public static extern void Transport_EraseData();

    /// <summary>
    /// bufSize, station ID, error codes and the reliable flag are all ref. The native side writes
    /// them back, so the caller learns which kind of packet arrived and from whom.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="ReceiveData")]
    private static extern void Transport_ReceiveDataInt( 
        IntPtr pBuffer,
        ref int bufSize,
        ref ulong sId,
        ref uint pNetErrCode,
        ref int pReturnCode,
        ref bool reliable
    );

    /// <summary>
    /// Handle-specific receives report size, sender and error codes through ref arguments and also
    /// return a bool.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="ReceiveReliable")]
    private static extern bool Transport_ReceiveReliableInt(
        int handle,
        IntPtr pBuffer,
        ref int bufSize,
        ref ulong sId,
        ref uint pNetErrCode,
        ref int pReturnCode
    );

    /// <summary>
    /// Same shape as ReceiveReliable, for unreliable traffic.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="ReceiveUnreliable")]
    private static extern bool Transport_ReceiveUnreliableInt( 
        int handle,
        IntPtr pBuffer,
        ref int bufSize,
        ref ulong sId,
        ref uint pNetErrCode,
        ref int pReturnCode
    );

    /// <summary>
    /// Broadcast send adds an int offset and has no asyncId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="SendBroadcast")]
    private static extern bool Transport_SendBroadcastInt(
        int handle,
        IntPtr pBuffer,
        int bufSize,
        int offset
    );

    /// <summary>
    /// Broadcast receive names the sending station by sId.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="ReceiveBroadcast")]
    private static extern bool Transport_ReceiveBroadcastInt(
        int handle,
        ulong sId,
        IntPtr pBuffer,
        int bufSize
    );

    /// <summary>
    /// These broadcast controls return void and take only the handle.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="RejectRequestBroadcast")]
    public static extern void Transport_RejectRequestBroadcast( int handle );

    [DllImport("WiiUNexPlugin", EntryPoint="CancelBroadcast")]
    public static extern void Transport_CancelBroadcast( int handle );

    [DllImport("WiiUNexPlugin", EntryPoint="FinishSendEndlessBroadcast")]
    public static extern void Transport_FinishSendEndlessBroadcast( int handle );

    [DllImport("WiiUNexPlugin", EntryPoint="ResetBroadcast")]
    public static extern void Transport_ResetBroadcast( int handle );

    /// <summary>
    /// Transport update exchanges data through a single pointer.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="UpdatePiaTransport")]
    private static extern bool UpdatePiaTransportInt(
        IntPtr pData 
    );

    /// <summary>
    /// The station is looked up by index, and its ID comes back through sId. The name length
    /// arrives in the byte pSize. Buffers should fit PLAYER_NAME_MAX_DATA_SIZE (17) and
    /// IDENTIFICATION_TOKEN_MAX_DATA_SIZE (32).
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetStationDataByStationIndex")]
    private static extern bool GetStationDataByStationIndexInt( 
        IntPtr pName,
        ref byte pSize,
        ref uint pLanguage,
        ref uint pPrincipalId,
        IntPtr pIdentificationToken,
        uint sIdx,
        ref ulong sId
    );

    /// <summary>
    /// Same outputs as the index lookup but keyed by the station ID, which is passed in by value.
    /// </summary>
    [DllImport("WiiUNexPlugin", EntryPoint="GetStationData")]
    private static extern bool GetStationDataInt( 
        IntPtr pName,
        ref byte pSize,
        ref uint pLanguage,
        ref uint pPrincipalId,
        IntPtr pIdentificationToken,
        ulong sId
    );

    /// <summary>
    /// Lets callers check the transport layer before sending or receiving.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsTransportInitialized();

    /// <summary>
    /// No EntryPoint is given, so the native export has the same name as this private method.
    /// </summary>
    [DllImport("WiiUNexPlugin")]
    private static extern bool CheckReceiveData();
}
