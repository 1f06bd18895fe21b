/*
 * Runs ranking operations through WiiUNexPlugin (fetch a ranking, upload or delete a score,
 * upload, fetch or delete common data, fetch stats) on a Unity component built on WUNC_Core, and
 * draws a fetched ranking as an IMGUI board. After checking for a callback, every public *Async
 * method calls InitializeNexs. If a prerequisite (Pia common, NEX, Pia inet, transport or session,
 * login) or a requested unique-ID lookup is still pending, it starts that step and parks the
 * argument struct in the operation's pending list under the step's async id. The step's callback
 * then finds that entry, calls the same *Async method again and removes the entry. Once the plugin
 * request itself starts, the struct is parked under the request's id, and Update matches
 * s_AsyncResultList entries against the lists, calls back, calls InitAsyncResultByAsyncId and
 * drops the entry. m_GetResult, m_RnkResult and m_CommonLabel carry the latest results from Update
 * to the drawing code.
 */
#define K_RVL_PLATFORM_WUP
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;

public class WUNA_Ranking : WUNC_Core
{

    /// <summary>
    /// Default pixel width and height of the ranking board, used only to initialize m_RnkBoardSize.
    /// </summary>
    private const int MENU_WIDTH = 480;
    private const int MENU_HEIGHT = 440;
    
    /// <summary>
    /// Default column widths in pixels; only the UID column starts at the wider COLUMN_SIZE_L.
    /// </summary>
    private const int COLUMN_SIZE = 128;
    private const int COLUMN_SIZE_L = 192;
    
    /*-------------
     * ランキング取得パラメータ
     --------------*/
    public bool m_DataListObject = false;
	/// <summary>
	/// Scroll offset of the result list, kept in a field because IMGUI needs the previous frame's
	/// value passed back into BeginScrollView to keep the scroll position between OnGUI calls.
	/// </summary>
	private Vector2 m_ScrollBarPosition;

    /// <summary>
    /// Last PID parsed by GetInspectorPID; it is overwritten on each call, and 0 also stands for a
    /// string that did not parse.
    /// </summary>
    private uint m_GetRankPid = 0;
    public bool m_GetParamFold = false;
    /// <summary>
    /// These m_Get* fields are inspector inputs that GetOrderParam turns into a ranking order
    /// struct; the text fields are parsed and fall back to 0 when they are not valid unsigned
    /// numbers.
    /// </summary>
    public RANKING_MODE m_GetMode = RANKING_MODE.MODE_RANGE;
    public string m_StrGetRankPid = "0";
    public string m_GetCategory = "0";//カテゴリ指定
    public ORDER_CALCULATION m_GetOrdercalc = ORDER_CALCULATION.CALCULATION_113;        //加算方法
    /// <summary>
    /// Copied into a byte field, so values above 255 wrap; the default 64 passes unchanged.
    /// </summary>
    public int m_GetGroupnum = 64;                                      //グループ抽出数
    public RANKING_FLAG m_GetFlag = RANKING_FLAG.TOTAL;                 //ふるまい
    public FILTER_GROUP_INDEX m_GetGroupindex = FILTER_GROUP_INDEX.INDEX_NONE;      //グループフィルタ
    public TIME_SCOPE m_GetTimescope = TIME_SCOPE.SCOPE_ALL;            //時間フィルタ
    public string m_GetOffset = "0";                                    //抽出するデータからのオフセット
    /// <summary>
    /// Also narrowed to a byte by GetOrderParam: for example 300 becomes 44 and -1 becomes 255.
    /// </summary>
    public int m_GetLength = 10;                                        //抽出するデータ数
    /*-------------
     * ランキングデータ更新パラメータ
     --------------*/
    public bool m_UpParamFold = false;
    /// <summary>
    /// The m_Up* fields feed GetScoreParam; m_UpCategory and m_UpParam are text that becomes 0 when
    /// it does not parse as uint and ulong respectively.
    /// </summary>
    public string m_UpCategory = "0";
    public ORDER_BY m_UpOrderby = ORDER_BY.BY_DESC;         //ソート方向
    public UPDATE_MODE m_UpMode = UPDATE_MODE.MODE_NORMAL;         //モード
    /// <summary>
    /// Both group values are cast to byte when copied into the score struct, so only 0 to 255
    /// survive unchanged.
    /// </summary>
    public int m_UpGroup0 = 0;                              //グループ0
    public int m_UpGroup1 = 0;                              //グループ1
    public string m_UpParam = "0";                                    //添付データ
    /*-------------
     * ランキングGUIパラメータ
     --------------*/
    public bool    m_GuiFold = false;
    /// <summary>
    /// Text of the title box drawn over the whole board; when m_CommonGui is set, the fetched
    /// common label is appended after " : ".
    /// </summary>
    public string  m_ScoreboardTitle = "title";
    /// <summary>
    /// Pixels reserved at the top of the board for the title; the list area starts this far below
    /// the board's top edge and is this much shorter.
    /// </summary>
    public int     m_TitleHeight = 24;
    public bool    m_CommonGui = false;
    /// <summary>
    /// Bit mask of visible columns; the default combines PID (1), ORDER (8) and SCORE (16) into 25,
    /// so only those three columns are drawn.
    /// </summary>
    public GUIINDEX m_GuiIndex = (GUIINDEX.PID | GUIINDEX.ORDER | GUIINDEX.SCORE);
    /// <summary>
    /// Optional skin; when null, whatever GUI.skin is current stays in effect.
    /// </summary>
    public GUISkin m_GuiSkin;

    /// <summary>
    /// Any value other than ALIGN places the board at m_RnkBoardPosition; ALIGN recomputes the
    /// position from the two alignments and margins on every draw.
    /// </summary>
    public GUIPOSITION_TYPE m_GuiPosType = GUIPOSITION_TYPE.INPUT;
    /// <summary>
    /// Margins in pixels on the aligned side: measured from the top or left edge, added as an
    /// offset when centered, and measured inward from the bottom or right edge.
    /// </summary>
    public int              m_GuiPosMargin_v = 0;
    public int              m_GuiPosMargin_h = 0;
    public GUIPOSITION_ALIGN_V  m_GuiPosAlign_v = GUIPOSITION_ALIGN_V.CENTER;
    public GUIPOSITION_ALIGN_H m_GuiPosAlign_h = GUIPOSITION_ALIGN_H.CENTER;

    /// <summary>
    /// PIXEL takes the board size from m_RnkBoardSize; PERCENTAGE scales the current screen size by
    /// m_RnkBoardPercentage.
    /// </summary>
    public GUISIZE_TYPE     m_GuiSizeType = GUISIZE_TYPE.PIXEL;
    public Vector2      m_RnkBoardPosition = new Vector2((int)(0f), (int)(0f));
    public Vector2      m_RnkBoardSize = new Vector2(MENU_WIDTH, MENU_HEIGHT);
    /// <summary>
    /// Percentages of Screen.width and Screen.height used when m_GuiSizeType is PERCENTAGE; 100 by
    /// 100 fills the screen.
    /// </summary>
    public Vector2      m_RnkBoardPercentage = new Vector2((int)(100f), (int)(100f));
    
    /// <summary>
    /// Each column has a priority, a width and a header; lower priorities are placed further left,
    /// and the priorities are read only in Start, when the column order is built.
    /// </summary>
    public int          m_ColumnPidPriority = 10;
    public int          m_ColumnPid = COLUMN_SIZE;
    public string       m_ColumnPidTitle = "PID";

    public int          m_ColumnUidPriority = 20;
    public int          m_ColumnUid = COLUMN_SIZE_L;
    public string       m_ColumnUidTitle = "UID";

    public int          m_ColumnCategoryPriority = 30;
    public int          m_ColumnCategory = COLUMN_SIZE;
    public string       m_ColumnCategoryTitle = "Category";

    /// <summary>
    /// The defaults 10 through 90 yield, left to right, PID, UID, Category, Order, Score, Group0,
    /// Group1, Param and Common.
    /// </summary>
    public int          m_ColumnOrderPriority = 40;
    public int          m_ColumnOrder = COLUMN_SIZE;
    public string       m_ColumnOrderTitle = "Order";

    public int          m_ColumnScorePriority = 50;
    public int          m_ColumnScore = COLUMN_SIZE;
    public string       m_ColumnScoreTitle = "Score";

    public int          m_ColumnGroup0Priority = 60;
    public int          m_ColumnGroup0 = COLUMN_SIZE;
    public string       m_ColumnGroup0Title = "Group0";

    public int          m_ColumnGroup1Priority = 70;
    public int          m_ColumnGroup1 = COLUMN_SIZE;
    public string       m_ColumnGroup1Title = "Group1";

    public int          m_ColumnParamPriority = 80;
    public int          m_ColumnParam = COLUMN_SIZE;
    public string       m_ColumnParamTitle = "Param";

    public int          m_ColumnCommonPriority = 90;
    public int          m_ColumnCommon = COLUMN_SIZE;
    public string       m_ColumnCommonTitle = "Common";

    /// <summary>
    /// One entry of the column order: which column to draw and the priority it was sorted by.
    /// </summary>
    private struct COLUMN_ARG
    {
        public GUIINDEX_NUM     indexType;
        public int              priority;
    }
    /// <summary>
    /// Column order built by Start and walked by InrRankingGUI on every draw; kept sorted by
    /// ascending priority.
    /// </summary>
    private List<COLUMN_ARG> m_ColumnList = new List<COLUMN_ARG>();

    /*-------------
     * ユーザが利用する引数と戻り値
     --------------*/
    public struct GETRANK_ARG
    {
        /// <summary>
        /// Overwritten internally with whatever async id the entry is parked under, so any value
        /// the caller sets here is replaced.
        /// </summary>
        public uint asyncId;
        public WiiUNexPlugin.WUNP_RANKINGORDER param;  //引数

        /// <summary>
        /// When true, the unique ID is fetched with GetUniqueIDAsync before the request;
        /// RankingGetUidCallBack stores it in uniqueId and clears this flag so the re-entered call
        /// goes straight to the request.
        /// </summary>
        public bool uniqueIdUseCurrentLogin;    //引数:ユニークIdをログインしているNASIDで取得する場合はtrue
        public ulong uniqueId;                  //引数:ユニークIdをログインしていないNASIDで取得する場合に指定

        /// <summary>
        /// When true, principalId is replaced with GetPid() just before the request is sent; a
        /// login step that runs first also writes the login PID here.
        /// </summary>
        public bool principalIdUseCurrentLogin;    //引数:PrincipalIdをログインしているNASIDで取得する場合はtrue
        public uint principalId;           //引数:PrincipalIdをログインしていないNASIDで取得する場合に指定

        /// <summary>
        /// Required: GetRankAsync logs and returns without doing anything when this is null.
        /// </summary>
        public RankingGetCB callback;
    }
    /// <summary>
    /// Draws the board from m_GetResult. The first call in state NONE starts one fetch with getArg,
    /// calls while the state is NOW draw nothing, and once the state is SUCCESS or ERROR every call
    /// draws the stored m_RnkResult or the error board. Repeated calls, such as one per OnGUI pass,
    /// start no second fetch until ResetGUI sets the state back to NONE.
    /// </summary>
    public void RankingGUI(GETRANK_ARG getArg)
    {
        if(m_GetResult == GETRNK_PROGRESS.NONE)
        {
            // Set before starting, so a failure callback that runs inside GetRankAsync can still
            // move the state to ERROR afterwards.
            m_GetResult = GETRNK_PROGRESS.NOW;
            RankingGetCB userCallback = getArg.callback;
            if (userCallback != null)
            {
                // Wraps the caller's callback so that failures reported outside Update (an init,
                // login or unique-ID step, or a plugin call that fails at once) also move the
                // state to ERROR; SUCCESS is set only in Update when the request completes.
                getArg.callback = delegate(bool ret, WiiUNexPlugin.WUNP_RANKINGRESULT result, uint neterrcode, int returncode)
                {
                    if (!ret)
                    {
                        m_GetResult = GETRNK_PROGRESS.ERROR;
                    }
                    userCallback(ret, result, neterrcode, returncode);
                };
            }
            // getArg is a struct passed by value, so the wrapped callback lives only in the copy
            // that GetRankAsync parks in its pending list.
            GetRankAsync(getArg);
        }
        else if( m_GetResult == GETRNK_PROGRESS.NOW)
        {
            ;// いま呼び出し中なので何もしない
        }
        else if (m_GetResult == GETRNK_PROGRESS.ERROR)
        {
            InrRankingGUIError(m_RnkResult);
        }
        else if (m_GetResult == GETRNK_PROGRESS.SUCCESS)
        {
            InrRankingGUI(m_RnkResult);
        }
    }
    /// <summary>
    /// Draws a result the caller already holds, without touching m_GetResult or starting a fetch.
    /// </summary>
    public void RankingGUI(WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult)
    {
        InrRankingGUI(rnkResult);
    }
    void InrRankingGUI(WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult)
    {
        // Width and height stay 0 if m_GuiSizeType is neither PIXEL nor PERCENTAGE, and each
        // position stays 0 for an alignment value not handled below.
        float rangeWidth = 0.0f;
        float rangeHeight = 0.0f;
        float posX = 0.0f;
        float posY = 0.0f;

        if (m_GuiSkin != null)
        {
            GUI.skin = m_GuiSkin;
        }

        if (m_GuiSizeType == GUISIZE_TYPE.PIXEL)
        {
            rangeWidth = m_RnkBoardSize.x;
            rangeHeight = m_RnkBoardSize.y;
        }
        else if(m_GuiSizeType == GUISIZE_TYPE.PERCENTAGE)
        {
            // Example: on a 1280 by 720 screen with percentages 50 and 50, the board is 640 by
            // 360.
            rangeWidth = Screen.width * (m_RnkBoardPercentage.x / 100.0f);
            rangeHeight = Screen.height * (m_RnkBoardPercentage.y / 100.0f);
        }

        if (m_GuiPosType == GUIPOSITION_TYPE.ALIGN)
        {
            if(m_GuiPosAlign_v == GUIPOSITION_ALIGN_V.TOP)
            {
                posY = (float)m_GuiPosMargin_v;
            }
            else if(m_GuiPosAlign_v == GUIPOSITION_ALIGN_V.CENTER)
            {
                // Screen.height / 2 is integer division before the float math: height 720, board
                // 360 and margin 0 give posY = 360 - 180 = 180, which centers the board; a
                // positive margin pushes it down.
                posY = Screen.height / 2 - rangeHeight / 2 + m_GuiPosMargin_v;
            }
            else if (m_GuiPosAlign_v == GUIPOSITION_ALIGN_V.BOTTOM)
            {
                // Here the margin is subtracted, so it lifts the board off the bottom edge: 720 -
                // 360 - 20 = 340.
                posY = Screen.height - rangeHeight - m_GuiPosMargin_v;
            }

            if (m_GuiPosAlign_h == GUIPOSITION_ALIGN_H.LEFT)
            {
                posX = (float)m_GuiPosMargin_h;
            }
            else if (m_GuiPosAlign_h == GUIPOSITION_ALIGN_H.CENTER)
            {
                // Same centering rule horizontally: width 1280 and board 640 give posX = 640 - 320
                // = 320, plus the margin.
                posX = Screen.width / 2 - rangeWidth / 2 + m_GuiPosMargin_h;
            }
            else if (m_GuiPosAlign_h == GUIPOSITION_ALIGN_H.RIGHT)
            {
                posX = Screen.width - rangeWidth - m_GuiPosMargin_h;
            }
        }
        else
        {
            posX = m_RnkBoardPosition.x;
            posY = m_RnkBoardPosition.y;
        }
        // window_area covers the whole board including the title strip; list_area is the part
        // below m_TitleHeight that holds the columns.
        Rect window_area = new Rect(posX, posY, rangeWidth, rangeHeight);
        Rect list_area = new Rect(posX, posY + m_TitleHeight, rangeWidth, rangeHeight - m_TitleHeight);

        GUILayout.BeginArea(window_area);

        if (m_CommonGui)
        {
            // The box is sized to the full board, so it serves as the board's background with the
            // title at its top, and the list area drawn next overlaps it.
            GUILayout.Box(m_ScoreboardTitle + " : " + m_CommonLabel, GUILayout.Width(rangeWidth), GUILayout.Height(rangeHeight));
        }
        else
        {
            GUILayout.Box(m_ScoreboardTitle, GUILayout.Width(rangeWidth), GUILayout.Height(rangeHeight));
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(list_area);

        // A result whose count is 0 shows a single placeholder line instead of the scroll view and
        // columns.
        if (rnkResult.rankDataCount > 0)
        {
            m_ScrollBarPosition = GUILayout.BeginScrollView(m_ScrollBarPosition, GUILayout.Width(rangeWidth), GUILayout.Height(rangeHeight - m_TitleHeight));
            // All columns sit side by side in one horizontal group, and each column is a vertical
            // group of labels, so rows line up only because every column draws one label per entry
            // in the same order.
            GUILayout.BeginHorizontal("box");



            // Walks columns in priority order, but a column appears only when its bit is set in
            // m_GuiIndex: the list decides the order, the mask decides visibility.
            foreach (COLUMN_ARG columnData in m_ColumnList)
            {
                switch (columnData.indexType)
                {
                    case GUIINDEX_NUM.ORDER:
                        if ((m_GuiIndex & GUIINDEX.ORDER) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnOrder));
                            GUILayout.Label(m_ColumnOrderTitle);
                            // Each column draws its header label and then one label per element of
                            // rankData.
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].order);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.PID:
                        if ((m_GuiIndex & GUIINDEX.PID) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnPid));
                            GUILayout.Label(m_ColumnPidTitle);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].principalId);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.UID:
                        if ((m_GuiIndex & GUIINDEX.UID) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnUid));
                            GUILayout.Label(m_ColumnUidTitle);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].nexUniqueId);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.CATEGORY:
                        if ((m_GuiIndex & GUIINDEX.CATEGORY) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnCategory));
                            GUILayout.Label(m_ColumnCategoryTitle);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].category);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.SCORE:
                        if ((m_GuiIndex & GUIINDEX.SCORE) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnScore));
                            GUILayout.Label(m_ColumnScoreTitle);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].score);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.GROUP0:
                        if ((m_GuiIndex & GUIINDEX.GROUP0) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnGroup0));
                            GUILayout.Label(m_ColumnGroup0Title);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].group0);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.GROUP1:
                        if ((m_GuiIndex & GUIINDEX.GROUP1) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnGroup1));
                            GUILayout.Label(m_ColumnGroup1Title);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].group1);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.PARAM:
                        if ((m_GuiIndex & GUIINDEX.PARAM) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnParam));
                            GUILayout.Label(m_ColumnParamTitle);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                GUILayout.Label("" + rnkResult.rankData[i].param);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.COMMON:
                        if ((m_GuiIndex & GUIINDEX.COMMON) > 0)
                        {
                            GUILayout.BeginVertical("box", GUILayout.Width((float)m_ColumnCommon));
                            GUILayout.Label(m_ColumnCommonTitle);
                            for (int i = 0; i < rnkResult.rankData.Length; ++i)
                            {
                                // Common data is raw bytes decoded as UTF-16 little-endian
                                // (Encoding.Unicode), matching how GetCommonParam encodes
                                // m_CommonText; an entry whose data is null shows an empty label.
                                string chr = "";
                                if (rnkResult.rankData[i].commonData.data != null)
                                {
                                    chr = Encoding.Unicode.GetString(rnkResult.rankData[i].commonData.data);
                                }
                                GUILayout.Label("" + chr);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                }

            }
            GUILayout.EndHorizontal();
            GUILayout.EndScrollView();
        }
        else {
            // Placeholder for an empty result; the EndArea below closes list_area in both
            // branches.
            GUILayout.BeginVertical("box");
            GUILayout.Label("None Ranking Result");
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();
    }
    /// <summary>
    /// Error board: the same title box, but position and size always come from m_RnkBoardPosition
    /// and m_RnkBoardSize, whatever the alignment and size-type settings are.
    /// </summary>
    void InrRankingGUIError(WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult)
    {
        if (m_GuiSkin != null)
        {
            GUI.skin = m_GuiSkin;
        }

        // Example: position (0,0), size 480 by 440 and title height 24 give a list area at (0,24)
        // sized 480 by 416.
        Rect window_area = new Rect(m_RnkBoardPosition.x, m_RnkBoardPosition.y, m_RnkBoardSize.x, m_RnkBoardSize.y);
        Rect list_area = new Rect(m_RnkBoardPosition.x, m_RnkBoardPosition.y + m_TitleHeight, m_RnkBoardSize.x, m_RnkBoardSize.y - m_TitleHeight);

        GUILayout.BeginArea(window_area);

        if (m_CommonGui)
        {
            GUILayout.Box(m_ScoreboardTitle + " : " + m_CommonLabel, GUILayout.Width(m_RnkBoardSize.x), GUILayout.Height(m_RnkBoardSize.y));
        }
        else
        {
            GUILayout.Box(m_ScoreboardTitle, GUILayout.Width(m_RnkBoardSize.x), GUILayout.Height(m_RnkBoardSize.y));
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(list_area);
        GUILayout.BeginVertical("box");
        GUILayout.Label("Error Get Ranking");
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Arguments for UploadAsync; param carries the score struct, which GetScoreParam can prefill
    /// from the inspector fields.
    /// </summary>
    public struct UPLOADRANK_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_RANKINGSCORE param;  //引数

        /// <summary>
        /// Same rule as in GETRANK_ARG: when true, the unique ID is looked up first, stored in
        /// uniqueId, and this flag is cleared before the upload is re-entered.
        /// </summary>
        public bool uniqueIdUseCurrentLogin;    //引数:ユニークIdをログインしているNASIDで取得する場合はtrue
        public ulong uniqueId;                  //引数:ユニークIdをログインしていないNASIDで取得する場合に指定

        public RankingUploadCB callback;
    }
    /// <summary>
    /// Fills a ranking order struct from the inspector fields. Text fields are parsed with TryParse
    /// and fall back to 0, while enum and int fields are cast; in C#'s default unchecked context
    /// the narrowing byte casts wrap instead of throwing.
    /// </summary>
    public void GetOrderParam(ref WiiUNexPlugin.WUNP_RANKINGORDER pRnkOrder)
    {
        pRnkOrder.mode = (uint)m_GetMode;

        uint category = 0;
        if (!UInt32.TryParse(m_GetCategory, out category))
        {
            category = 0;
        }
        pRnkOrder.category = category;

        // The order struct's score is always set to 0 here; no inspector field feeds it.
        pRnkOrder.score = 0;
        pRnkOrder.flags = (uint)m_GetFlag;
        pRnkOrder.orderCalc = (byte)m_GetOrdercalc;
        pRnkOrder.groupIndex = (byte)m_GetGroupindex;
        // Example: m_GetGroupnum 64 stays 64, while 256 would become 0.
        pRnkOrder.groupNum = (byte)m_GetGroupnum;
        pRnkOrder.timeScope = (byte)m_GetTimescope;
        uint offset = 0;
        if (!UInt32.TryParse(m_GetOffset, out offset))
        {
            offset = 0;
        }
        pRnkOrder.offset = offset;
        pRnkOrder.length = (byte)m_GetLength;
    }
    /// <summary>
    /// Parses m_StrGetRankPid (0 when empty or not a valid uint), caches the value in m_GetRankPid
    /// and returns it.
    /// </summary>
    public uint GetInspectorPID()
    {
        uint pid = 0;
        if (!UInt32.TryParse(m_StrGetRankPid, out pid))
        {
            pid = 0;
        }
        m_GetRankPid = pid;
        return m_GetRankPid;
    }

    /// <summary>
    /// Fills an upload score struct from the m_Up* fields with the same parse-or-0 rule; the score
    /// field is set to 0 and not taken from any field here.
    /// </summary>
    public void GetScoreParam(ref WiiUNexPlugin.WUNP_RANKINGSCORE pRnkScore)
    {
        uint category = 0;
        if (!UInt32.TryParse(m_UpCategory, out category))
        {
            category = 0;
        }
        pRnkScore.category = category;

        pRnkScore.score = 0;
        pRnkScore.orderBy = (byte)m_UpOrderby;
        pRnkScore.updateMode = (byte)m_UpMode;
        pRnkScore.group0 = (byte)m_UpGroup0;
        pRnkScore.group1 = (byte)m_UpGroup1;

        ulong param = 0;
        // Parsed as an unsigned 64-bit value, so any text up to 18446744073709551615 is accepted;
        // anything larger or non-numeric gives 0.
        if (!UInt64.TryParse(m_UpParam, out param))
        {
            param = 0;
        }
        pRnkScore.param = param;
    }

    /*-------------
     * ResetCommonParam
     * 入力した文字列をm_CommonDataにセット。
     --------------*/
    public string m_CommonText = "";
    /// <summary>
    /// Decoded text from the last successful common-data fetch handled in Update; shown after the
    /// title when m_CommonGui is on, and empty until then.
    /// </summary>
    private string m_CommonLabel = "";
    /// <summary>
    /// Re-encodes m_CommonText into the private m_CommonData; a later get-common completion in
    /// Update replaces m_CommonData with the fetched struct.
    /// </summary>
    public void ResetCommonParam()
    {
        GetCommonParam(ref m_CommonData);
    }

    /*-------------
     * 文字列をWUNP_RANKINGCOMMONに変換
     --------------*/
    public void GetCommonParam(ref WiiUNexPlugin.WUNP_RANKINGCOMMON pCommon)
    {
        // Encoding.Unicode writes two bytes per UTF-16 code unit, so the byte count is Length * 2:
        // "abc" gives 6 bytes.
        pCommon.data = Encoding.Unicode.GetBytes(m_CommonText);
        // The size is narrowed to a byte, so it wraps once the text exceeds 127 code units: 128
        // characters give 256, stored as 0, while data still holds all 256 bytes.
        pCommon.size = (byte)((m_CommonText.Length)*2);
    }

    /// <summary>
    /// Arguments for UploadCommonAsync; param can be filled by GetCommonParam from m_CommonText.
    /// </summary>
    public struct UPLOADCOMMON_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_RANKINGCOMMON param;  //引数

        public bool uniqueIdUseCurrentLogin;    //引数:ユニークIdをログインしているNASIDで取得する場合はtrue
        public ulong uniqueId;                  //引数:ユニークIdをログインしていないNASIDで取得する場合に指定

        public UploadCommonCB callback;
    }

    /*-------------
     * GetCommonDataのパラメータ
     --------------*/
    public struct GETCOMMON_ARG
    {
        /// <summary>
        /// As in the other argument structs, asyncId is assigned internally and the callback is
        /// required.
        /// </summary>
        public uint asyncId;
        public bool uniqueIdUseCurrentLogin;    //引数:ユニークIdをログインしているNASIDで取得する場合はtrue
        public ulong uniqueId;                  //引数:ユニークIdをログインしていないNASIDで取得する場合に指定

        public GetCommonCB callback;
    }

    /*-------------
     * DeleteCommonDataのパラメータ
     --------------*/
    public struct DELETECOMMON_ARG
    {
        /// <summary>
        /// Same pattern as GETCOMMON_ARG: the flag triggers a unique-ID lookup, after which
        /// uniqueId holds the fetched value.
        /// </summary>
        public uint asyncId;
        public bool uniqueIdUseCurrentLogin;    //引数:ユニークIdをログインしているNASIDで取得する場合はtrue
        public ulong uniqueId;                  //引数:ユニークIdをログインしていないNASIDで取得する場合に指定

        public DeleteCommonCB callback;
    }

    /*-------------
     * DeleteScoreのパラメータ
     --------------*/
    public struct DELETERANK_ARG
    {
        /// <summary>
        /// Arguments for DeleteAsync; only the unique ID identifies what is deleted, with no score
        /// or order struct.
        /// </summary>
        public uint asyncId;
        public bool uniqueIdUseCurrentLogin;    //引数:ユニークIdをログインしているNASIDで取得する場合はtrue
        public ulong uniqueId;                  //引数:ユニークIdをログインしていないNASIDで取得する場合に指定

        public RankingDeleteCB callback;
    }

    /*-------------
     * 各機能用のコールバック
     --------------*/
    public delegate void RankingGetCB(bool ret, WiiUNexPlugin.WUNP_RANKINGRESULT result, uint neterrcode, int returncode);
    /// <summary>
    /// All result delegates share one shape: ret is true only from Update, when the network error
    /// code is NET_OK and both the return code and the error code pass QSUCCEEDED; on failures that
    /// happen before any request is issued, neterrcode and returncode can both be 0.
    /// </summary>
    public delegate void RankingUploadCB(bool ret, uint neterrcode, int returncode);
    public delegate void GetCommonCB(bool ret, WiiUNexPlugin.WUNP_RANKINGCOMMON common, uint neterrcode, int returncode);
    public delegate void UploadCommonCB(bool ret, uint neterrcode, int returncode);
    public delegate void DeleteCommonCB(bool ret, uint neterrcode, int returncode);
    public delegate void RankingDeleteCB(bool ret, uint neterrcode, int returncode);


    /*-------------
     * 一時記憶
     --------------*/
    private WiiUNexPlugin.WUNP_RANKINGCOMMON m_CommonData = new WiiUNexPlugin.WUNP_RANKINGCOMMON();
    /// <summary>
    /// Last ranking result, stored by Update after every get-ranking completion, including failed
    /// ones, where it becomes an empty struct; RankingGUI draws from it once the state is SUCCESS.
    /// </summary>
    private WiiUNexPlugin.WUNP_RANKINGRESULT m_RnkResult = new WiiUNexPlugin.WUNP_RANKINGRESULT();
    /// <summary>
    /// Returns the board to NONE so the next RankingGUI call starts a new fetch; the previous
    /// m_RnkResult stays stored until Update replaces it.
    /// </summary>
    public void ResetGUI()
    {
        m_GetResult = GETRNK_PROGRESS.NONE;
    }
    /// <summary>
    /// Progress of the fetch started by RankingGUI: NONE becomes NOW when the fetch starts, then
    /// SUCCESS or ERROR.
    /// </summary>
    private enum GETRNK_PROGRESS
    {
        NONE = 0,
        NOW,
        SUCCESS,
        ERROR,
        INVALID
    }
    /// <summary>
    /// Written by RankingGUI, its wrapping callback, Update, ResetGUI and Awake; Update sets it on
    /// any get-ranking completion, not only the fetch that RankingGUI started.
    /// </summary>
    private GETRNK_PROGRESS m_GetResult = GETRNK_PROGRESS.NONE;

    /// <summary>
    /// One pending list per operation. An entry sits under the async id of whatever is running for
    /// it (an init step, login, a unique-ID lookup or the request itself) and is removed when that
    /// step's callback or Update handles that id.
    /// </summary>
    private List<GETRANK_ARG> m_GetRnkAsyncStructList = new List<GETRANK_ARG>();
    private List<UPLOADRANK_ARG> m_UploadRnkAsyncStructList = new List<UPLOADRANK_ARG>();
    private List<DELETERANK_ARG> m_DeleteRnkAsyncStructList = new List<DELETERANK_ARG>();
    private List<UPLOADCOMMON_ARG> m_UploadCommonAsyncStructList = new List<UPLOADCOMMON_ARG>();
    private List<GETCOMMON_ARG> m_GetCommonAsyncStructList = new List<GETCOMMON_ARG>();
    private List<DELETECOMMON_ARG> m_DeleteCommonAsyncStructList = new List<DELETECOMMON_ARG>();
    
    /// <summary>
    /// Starts the board in state NONE so the first RankingGUI call begins a fetch.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        m_GetResult = GETRNK_PROGRESS.NONE;
    }

    /// <summary>
    /// Builds m_ColumnList once from the priority fields. Order goes in first with Add and the rest
    /// through CreateColumn; with default priorities the list grows as [Order 40], [PID 10, Order],
    /// [PID, UID 20, Order], [PID, UID, Category 30, Order], and Score through Common are appended
    /// because each is larger than every existing priority.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // Cleared first, so running Start again rebuilds the order instead of duplicating columns.
        m_ColumnList.Clear();
        COLUMN_ARG columnOrder = new COLUMN_ARG();
        columnOrder.indexType = GUIINDEX_NUM.ORDER;
        columnOrder.priority = m_ColumnOrderPriority;
        m_ColumnList.Add(columnOrder);

        COLUMN_ARG columnPid = new COLUMN_ARG();
        columnPid.indexType = GUIINDEX_NUM.PID;
        columnPid.priority = m_ColumnPidPriority;
        CreateColumn(ref columnPid);

        COLUMN_ARG columnUid = new COLUMN_ARG();
        columnUid.indexType = GUIINDEX_NUM.UID;
        columnUid.priority = m_ColumnUidPriority;
        CreateColumn(ref columnUid);

        COLUMN_ARG columnCategory = new COLUMN_ARG();
        columnCategory.indexType = GUIINDEX_NUM.CATEGORY;
        columnCategory.priority = m_ColumnCategoryPriority;
        CreateColumn(ref columnCategory);

        COLUMN_ARG columnScore = new COLUMN_ARG();
        columnScore.indexType = GUIINDEX_NUM.SCORE;
        columnScore.priority = m_ColumnScorePriority;
        CreateColumn(ref columnScore);

        COLUMN_ARG columnGroup0 = new COLUMN_ARG();
        columnGroup0.indexType = GUIINDEX_NUM.GROUP0;
        columnGroup0.priority = m_ColumnGroup0Priority;
        CreateColumn(ref columnGroup0);

        COLUMN_ARG columnGroup1 = new COLUMN_ARG();
        columnGroup1.indexType = GUIINDEX_NUM.GROUP1;
        columnGroup1.priority = m_ColumnGroup1Priority;
        CreateColumn(ref columnGroup1);

        COLUMN_ARG columnParam = new COLUMN_ARG();
        columnParam.indexType = GUIINDEX_NUM.PARAM;
        columnParam.priority = m_ColumnParamPriority;
        CreateColumn(ref columnParam);

        COLUMN_ARG columnCommon = new COLUMN_ARG();
        columnCommon.indexType = GUIINDEX_NUM.COMMON;
        columnCommon.priority = m_ColumnCommonPriority;
        CreateColumn(ref columnCommon);

    }

    /// <summary>
    /// Inserts before the first entry with a strictly larger priority, so among equal priorities
    /// the newer entry lands after the older one; if no entry is larger, it goes at the end.
    /// </summary>
    private void CreateColumn(ref COLUMN_ARG columnArg)
    {
        bool inserted = false;
        for(int loop = 0;loop < m_ColumnList.Count;++loop)
        {
            if(m_ColumnList[loop].priority > columnArg.priority)
            {
                m_ColumnList.Insert(loop,columnArg);
                inserted = true;
                break;
            }
        }

        if(!inserted)
        {
            m_ColumnList.Add(columnArg);
        }
    }

    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }

    /*-------------
     * Update
     --------------*/
    public override void Update()
    {
        // Polls completions every frame. For each entry in s_AsyncResultList whose num is not -1,
        // num selects the operation kind and its pending list, which is scanned from the end for
        // the matching asyncId. The matching entry gets its outcome through its callback,
        // InitAsyncResultByAsyncId is called for its id, and the entry is removed; scanning
        // backwards keeps the remaining indices valid across removals.
        base.Update();

        bool           retBool = false;

        foreach (WUNC_ASYNCRESULT res in s_AsyncResultList)
        {
            retBool = false;
            if (res.num == -1) continue;

            switch (res.num)
            {
                // The three get-ranking event numbers differ only in their log text and share the
                // pending list and handling below.
                case (int)eEVENT_ASYNCFUNC.RANKING_GETRANKING:
                case (int)eEVENT_ASYNCFUNC.RANKING_GETRANKINGPID:
                case (int)eEVENT_ASYNCFUNC.RANKING_GETRANKINGUID:
                {
                    if (res.num == (int)eEVENT_ASYNCFUNC.RANKING_GETRANKING)
                    {
                        WUNC_LOG(string.Format("WUNA:: GetRankAsync End res.asyncId:{0}", res.asyncId));
                    }
                    else if (res.num == (int)eEVENT_ASYNCFUNC.RANKING_GETRANKINGPID)
                    {
                        WUNC_LOG(string.Format("WUNA:: GetRankPIDAsync End res.asyncId:{0}", res.asyncId));
                    }
                    else if (res.num == (int)eEVENT_ASYNCFUNC.RANKING_GETRANKINGUID)
                    {
                        WUNC_LOG(string.Format("WUNA:: GetRankUIDAsync End res.asyncId:{0}", res.asyncId));
                    }
                    WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList.Count:{0}", m_GetRnkAsyncStructList.Count));

                    for (int loop = m_GetRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetRnkAsyncStructList[loop].asyncId != res.asyncId) continue;

                        WiiUNexPlugin.WUNP_RANKINGRESULT rankingResult = new WiiUNexPlugin.WUNP_RANKINGRESULT();
                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        // The request failed if any of three checks fails: the network error code
                        // is not NET_OK, or QSUCCEEDED rejects the return code or the error code.
                        // Every operation below uses the same test.
                        if ((m_NetErrCode != (uint)WiiUNexPlugin.eNetErrCode.NET_OK) || QSUCCEEDED(m_ReturnCode) == false || QSUCCEEDED(m_ErrCode) == false)
                        {
                            retBool = false;
                            m_GetResult = GETRNK_PROGRESS.ERROR;
                            WUNC_LOG(string.Format("WUNA:: *** NetworkErrorCode:{0}", m_NetErrCode));
                            WUNC_LOG(string.Format("WUNA:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                        }
                        else
                        {
                            retBool = true;
                            m_GetResult = GETRNK_PROGRESS.SUCCESS;
                            // Only on success is the native result at pParam1 converted into
                            // rankingResult; on failure the callback receives the
                            // default-constructed struct.
                            WiiUNexPlugin.Ranking_ExchangeRankingResult(ref rankingResult, res.pParam1);
                        }
                        // By the time the callback runs, the native data has already been copied
                        // into rankingResult, and InitAsyncResultByAsyncId is called only
                        // afterwards.
                        if (m_GetRnkAsyncStructList[loop].callback != null)
                        {
                            m_GetRnkAsyncStructList[loop].callback(retBool, rankingResult, m_NetErrCode, m_ReturnCode);
                        }

                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_GetRnkAsyncStructList[loop].asyncId);
                        m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));

                        // Stored for RankingGUI even after a failure, which replaces any earlier
                        // result with an empty one.
                        m_RnkResult = rankingResult;

                    }
                    break;
                }
                case (int)eEVENT_ASYNCFUNC.RANKING_INPUTSCORE:
                {
                    WUNC_LOG(string.Format("WUNA:: UploadAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList.Count:{0}", m_UploadRnkAsyncStructList.Count));

                    for (int loop = m_UploadRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_UploadRnkAsyncStructList[loop].asyncId != res.asyncId) continue;

                        // Upload, delete and common-data uploads report only the outcome and the
                        // codes; no payload is converted for them.
                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        if ((m_NetErrCode != (uint)WiiUNexPlugin.eNetErrCode.NET_OK) || QSUCCEEDED(m_ReturnCode) == false || QSUCCEEDED(m_ErrCode) == false)
                        {
                            retBool = false;
                            WUNC_LOG(string.Format("WUNA:: *** NetworkErrorCode:{0}", m_NetErrCode));
                            WUNC_LOG(string.Format("WUNA:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                        }
                        else
                        {
                            retBool = true;
                        }

                        if (m_UploadRnkAsyncStructList[loop].callback != null)
                        {
                            m_UploadRnkAsyncStructList[loop].callback(retBool, m_NetErrCode, m_ReturnCode);
                        }

                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_UploadRnkAsyncStructList[loop].asyncId);
                        // Removal follows the callback; a callback that starts another upload only
                        // appends to the list, beyond the indices still to be scanned.
                        m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
                    }
                    break;
                }
                case (int)eEVENT_ASYNCFUNC.RANKING_DELETESCORE:
                {
                    WUNC_LOG(string.Format("WUNA:: DeleteAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList.Count:{0}", m_DeleteRnkAsyncStructList.Count));

                    for (int loop = m_DeleteRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_DeleteRnkAsyncStructList[loop].asyncId != res.asyncId) continue;

                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        if ((m_NetErrCode != (uint)WiiUNexPlugin.eNetErrCode.NET_OK) || QSUCCEEDED(m_ReturnCode) == false || QSUCCEEDED(m_ErrCode) == false)
                        {
                            retBool = false;
                            WUNC_LOG(string.Format("WUNA:: *** NetworkErrorCode:{0}", m_NetErrCode));
                            WUNC_LOG(string.Format("WUNA:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                        }
                        else
                        {
                            retBool = true;
                        }

                        if (m_DeleteRnkAsyncStructList[loop].callback != null)
                        {
                            m_DeleteRnkAsyncStructList[loop].callback(retBool, m_NetErrCode, m_ReturnCode);
                        }

                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_DeleteRnkAsyncStructList[loop].asyncId);
                        m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
                    }
                    break;
                }
                case (int)eEVENT_ASYNCFUNC.RANKING_INPUTCOMMONSCORE:
                {
                    WUNC_LOG(string.Format("WUNA:: UploadCommonAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList.Count:{0}", m_UploadCommonAsyncStructList.Count));

                    for (int loop = m_UploadCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_UploadCommonAsyncStructList[loop].asyncId != res.asyncId) continue;

                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        if ((m_NetErrCode != (uint)WiiUNexPlugin.eNetErrCode.NET_OK) || QSUCCEEDED(m_ReturnCode) == false || QSUCCEEDED(m_ErrCode) == false)
                        {
                            retBool = false;
                            WUNC_LOG(string.Format("WUNA:: *** NetworkErrorCode:{0}", m_NetErrCode));
                            WUNC_LOG(string.Format("WUNA:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                        }
                        else
                        {
                            retBool = true;
                        }

                        if (m_UploadCommonAsyncStructList[loop].callback != null)
                        {
                            m_UploadCommonAsyncStructList[loop].callback(retBool, m_NetErrCode, m_ReturnCode);
                        }

                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_UploadCommonAsyncStructList[loop].asyncId);
                        m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
                    }
                    break;
                }
                case (int)eEVENT_ASYNCFUNC.RANKING_GETCOMMONSCORE:
                {
                    WUNC_LOG(string.Format("WUNA:: GetCommonAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList.Count:{0}", m_GetCommonAsyncStructList.Count));

                    for (int loop = m_GetCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetCommonAsyncStructList[loop].asyncId != res.asyncId) continue;

                        WiiUNexPlugin.WUNP_RANKINGCOMMON rankingResult = new WiiUNexPlugin.WUNP_RANKINGCOMMON();
                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        if ((m_NetErrCode != (uint)WiiUNexPlugin.eNetErrCode.NET_OK) || QSUCCEEDED(m_ReturnCode) == false || QSUCCEEDED(m_ErrCode) == false)
                        {
                            retBool = false;
                            WUNC_LOG(string.Format("WUNA:: *** NetworkErrorCode:{0}", m_NetErrCode));
                            WUNC_LOG(string.Format("WUNA:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                        }
                        else
                        {
                            retBool = true;
                            // Only on success is the native common data at pParam1 converted; on
                            // failure the callback gets the empty struct created above.
                            WiiUNexPlugin.Ranking_ExchangeCommonData(ref rankingResult,res.pParam1);

                            if (rankingResult.data != null)
                            {
                                // The fetched bytes are decoded as UTF-16 into m_CommonLabel for
                                // the board title; when data is null, the previous label is kept.
                                m_CommonLabel = Encoding.Unicode.GetString(rankingResult.data);
                                WUNC_LOG(string.Format("WUNA:: *** Common Text:") + m_CommonLabel);
                            }

                        }
                        if (m_GetCommonAsyncStructList[loop].callback != null)
                        {
                            m_GetCommonAsyncStructList[loop].callback(retBool, rankingResult, m_NetErrCode, m_ReturnCode);
                        }

                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_GetCommonAsyncStructList[loop].asyncId);
                        m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));

                        // m_CommonData is replaced even after a failure, with the empty struct
                        // created above.
                        m_CommonData = rankingResult;

                    }
                    break;
                }
                case (int)eEVENT_ASYNCFUNC.RANKING_DELETECOMMONSCORE:
                {
                    WUNC_LOG(string.Format("WUNA:: DeleteCommonAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList.Count:{0}", m_DeleteCommonAsyncStructList.Count));

                    for (int loop = m_DeleteCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_DeleteCommonAsyncStructList[loop].asyncId != res.asyncId) continue;

                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        if ((m_NetErrCode != (uint)WiiUNexPlugin.eNetErrCode.NET_OK) || QSUCCEEDED(m_ReturnCode) == false || QSUCCEEDED(m_ErrCode) == false)
                        {
                            retBool = false;
                            WUNC_LOG(string.Format("WUNA:: *** NetworkErrorCode:{0}", m_NetErrCode));
                            WUNC_LOG(string.Format("WUNA:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                        }
                        else
                        {
                            retBool = true;
                        }

                        if (m_DeleteCommonAsyncStructList[loop].callback != null)
                        {
                            m_DeleteCommonAsyncStructList[loop].callback(retBool, m_NetErrCode, m_ReturnCode);
                        }

                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_DeleteCommonAsyncStructList[loop].asyncId);
                        m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
                    }
                    break;
                }
                case (int)eEVENT_ASYNCFUNC.RANKING_GETSTATS:
                {
                    WUNC_LOG(string.Format("WUNA:: GetStatsAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_LOG(string.Format("WUNA:: m_GetStatsAsyncStructList.Count:{0}", m_GetStatsAsyncStructList.Count));

                    for (int loop = m_GetStatsAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetStatsAsyncStructList[loop].asyncId != res.asyncId) continue;

                        // Stays default-constructed on failure, so the callback always receives a
                        // struct.
                        WiiUNexPlugin.WUNP_RANKINGSTATS result = new WiiUNexPlugin.WUNP_RANKINGSTATS();
                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        if ((m_NetErrCode != (uint)WiiUNexPlugin.eNetErrCode.NET_OK) || QSUCCEEDED(m_ReturnCode) == false || QSUCCEEDED(m_ErrCode) == false)
                        {
                            retBool = false;
                            WUNC_LOG(string.Format("WUNA:: *** NetworkErrorCode:{0}", m_NetErrCode));
                            WUNC_LOG(string.Format("WUNA:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                        }
                        else
                        {
                            retBool = true;    
                            // Stats are copied straight from native memory with
                            // Marshal.PtrToStructure rather than through a plugin exchange helper.
                            result = (WiiUNexPlugin.WUNP_RANKINGSTATS)Marshal.PtrToStructure(res.pParam1, typeof(WiiUNexPlugin.WUNP_RANKINGSTATS));
                        }
                        if (m_GetStatsAsyncStructList[loop].callback != null)
                        {
                            m_GetStatsAsyncStructList[loop].callback(retBool, result, m_NetErrCode, m_ReturnCode);
                        }

                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_GetStatsAsyncStructList[loop].asyncId);
                        m_GetStatsAsyncStructList.Remove(m_GetStatsAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetStatsAsyncStructList Remove Count:{0}", m_GetStatsAsyncStructList.Count));
                    }
                    break;

                }
            }
        }
    }
 
    /*----------------------------------
     * LateUpdate
     ----------------------------------*/
    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    /// <summary>
    /// Starts a ranking fetch that may span several frames. InitializeNexs either reports
    /// everything ready (0), starts a prerequisite step (positive: the arg is parked under that
    /// step's id until its callback calls this method again) or fails (negative: the caller gets
    /// false with codes 0). When ready, the principal ID and unique ID are resolved if requested,
    /// then the plugin request is issued and parked for Update.
    /// </summary>
    public void GetRankAsync(GETRANK_ARG getrnkarg)
    {
        bool ret = false;
        uint neterrcode = 0;
        int returncode = 0;
        uint async_id = 0;
        int initret = 0;

        if (getrnkarg.callback == null)
        {
            WUNC_LOG(string.Format("WUNA::GetRankAsync: Error! no callback"));
            return;
        }

        // Empty result handed to the callback on every failure path in this method.
        WiiUNexPlugin.WUNP_RANKINGRESULT result = new WiiUNexPlugin.WUNP_RANKINGRESULT();
        initret = InitializeNexs((int)eEVENT_ASYNCFUNC.RANKING_GETRANKING, ref async_id);
        // Positive: a prerequisite step has started. The arg is parked in the get-ranking list
        // under that step's id, which is where NexInitCallBack, PiaInitCallBack and
        // RankingLoginCallBack look when async_num is RANKING_GETRANKING.
        if (initret > 0)
        {
            getrnkarg.asyncId = async_id;
            m_GetRnkAsyncStructList.Add(getrnkarg);
            return;
        }
        else if (initret < 0)
        {
            if (getrnkarg.callback != null)
            {
                // Negative: no step could be started, so the caller hears false at once with both
                // codes still 0.
                getrnkarg.callback(ret, result, neterrcode, returncode);
            }
            return;
        }

        // Runs on every pass that reaches this point, including re-entries from the callbacks,
        // because nothing clears principalIdUseCurrentLogin.
        if(getrnkarg.principalIdUseCurrentLogin)
        {
            getrnkarg.principalId = GetPid();
        }
        if (getrnkarg.uniqueIdUseCurrentLogin)
        {
            // The unique-ID lookup is one more asynchronous hop: the arg is parked under the
            // lookup's id, and RankingGetUidCallBack fills uniqueId, clears the flag and calls
            // this method again.
            GETUID_ARG arg = new GETUID_ARG();
            // async_num tells RankingGetUidCallBack which pending list to search, so it must match
            // the list the arg is parked in below.
            arg.async_num = (int)eEVENT_ASYNCFUNC.RANKING_GETRANKING;
            arg.callback = new GetUIDCB(RankingGetUidCallBack);
            if (GetUniqueIDAsync(ref arg))
            {
                getrnkarg.asyncId = arg.async_id;
                m_GetRnkAsyncStructList.Add(getrnkarg);
                WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList Add Count:{0}", m_GetRnkAsyncStructList.Count));
            }
            else
            {
                // If the lookup cannot be started, the caller gets whatever codes were last stored
                // in m_NetErrCode and m_ReturnCode.
                neterrcode = m_NetErrCode;
                returncode = m_ReturnCode;
                if (getrnkarg.callback != null)
                {
                    getrnkarg.callback(ret, result, neterrcode, returncode);
                }
            }
            return;
        }

		// The plugin writes the request's id through the ref asyncId; that id is what Update later
		// matches in s_AsyncResultList, and the copy added to the list below carries it.
		ret = WiiUNexPlugin.Ranking_GetRankingAsync(ref getrnkarg.param, getrnkarg.uniqueId, getrnkarg.principalId, ref getrnkarg.asyncId);

        if (ret == true)
        {
            // Each issued request is recorded in the five-minute access window.
            GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            m_GetRnkAsyncStructList.Add(getrnkarg);
            WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList Add Count:{0}", m_GetRnkAsyncStructList.Count));

        }
        else
        {
            // An immediate failure takes its codes from GetNetErrCode and GetReturnCode rather
            // than from the fields set by callbacks.
            neterrcode = GetNetErrCode();
            returncode = GetReturnCode();
            if(neterrcode != 0)         // 通信を行ったので消費する
            {
                GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            }
            if (getrnkarg.callback != null)
            {
                getrnkarg.callback(ret, result, neterrcode, returncode);
            }
        }
    }

    /// <summary>
    /// Uploads a score with the same staged flow as GetRankAsync: required callback,
    /// InitializeNexs, an optional unique-ID lookup, then Ranking_UploadScoreAsync parked for
    /// Update. No principal ID is involved.
    /// </summary>
    public void UploadAsync(UPLOADRANK_ARG uploadarg)
    {
        bool ret = false;
        uint neterrcode = 0;
        int returncode = 0;
        uint async_id = 0;
        int initret = 0;

        if (uploadarg.callback == null)
        {
            WUNC_LOG(string.Format("WUNA::UploadAsync: Error! no callback"));
            return;
        }

        // Prerequisite steps park the arg in m_UploadRnkAsyncStructList, which the init, login and
        // unique-ID callbacks search when async_num is RANKING_INPUTSCORE.
        initret = InitializeNexs((int)eEVENT_ASYNCFUNC.RANKING_INPUTSCORE, ref async_id);
        if (initret > 0)
        {
            uploadarg.asyncId = async_id;
            m_UploadRnkAsyncStructList.Add(uploadarg);
            return;
        }
        else if (initret < 0)
        {
            if (uploadarg.callback != null)
            {
                uploadarg.callback(ret, neterrcode, returncode);
            }
            return;
        }
        if(uploadarg.uniqueIdUseCurrentLogin)
        {
            GETUID_ARG arg = new GETUID_ARG();
            arg.async_num = (int)eEVENT_ASYNCFUNC.RANKING_INPUTSCORE;
            arg.callback = new GetUIDCB(RankingGetUidCallBack);
            if(GetUniqueIDAsync(ref arg))
            {
                uploadarg.asyncId = arg.async_id;
                m_UploadRnkAsyncStructList.Add(uploadarg);
                WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList Add Count:{0}", m_UploadRnkAsyncStructList.Count));
            }
            else
            {
                neterrcode = m_NetErrCode;
                returncode = m_ReturnCode;
                if (uploadarg.callback != null)
                {
                    uploadarg.callback(ret, neterrcode, returncode);
                }
            }
            return;
        }

		// The score struct is passed by reference from this local copy, and the plugin writes the
		// request id into uploadarg.asyncId before the copy is parked.
		ret = WiiUNexPlugin.Ranking_UploadScoreAsync(ref uploadarg.param, uploadarg.uniqueId, ref uploadarg.asyncId);

        if (ret == true)
        {
            m_UploadRnkAsyncStructList.Add(uploadarg);
            GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList Add Count:{0}", m_UploadRnkAsyncStructList.Count));
        }
        else
        {
            neterrcode = GetNetErrCode();
            returncode = GetReturnCode();
            if (neterrcode != 0)         // 通信を行ったので消費する
            {
                GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            }
            if (uploadarg.callback != null)
            {
                uploadarg.callback(ret, neterrcode, returncode);
            }
        }
    }

    /// <summary>
    /// Deletes the score tied to uniqueId with the same staged flow; when uniqueIdUseCurrentLogin
    /// is set, the lookup supplies the ID first.
    /// </summary>
    public void DeleteAsync(DELETERANK_ARG deletearg)
    {
        bool ret = false;
        uint neterrcode = 0;
        int returncode = 0;
        uint async_id = 0;
        int initret = 0;

        if (deletearg.callback == null)
        {
            WUNC_LOG(string.Format("WUNA::DeleteAsync: Error! no callback"));
            return;
        }

        initret = InitializeNexs((int)eEVENT_ASYNCFUNC.RANKING_DELETESCORE, ref async_id);
        if (initret > 0)
        {
            deletearg.asyncId = async_id;
            m_DeleteRnkAsyncStructList.Add(deletearg);
            return;
        }
        else if (initret < 0)
        {
            if (deletearg.callback != null)
            {
                deletearg.callback(ret, neterrcode, returncode);
            }
            return;
        }
        if (deletearg.uniqueIdUseCurrentLogin)
        {
            GETUID_ARG arg = new GETUID_ARG();
            arg.async_num = (int)eEVENT_ASYNCFUNC.RANKING_DELETESCORE;
            arg.callback = new GetUIDCB(RankingGetUidCallBack);
            if (GetUniqueIDAsync(ref arg))
            {
                deletearg.asyncId = arg.async_id;
                m_DeleteRnkAsyncStructList.Add(deletearg);
                WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList Add Count:{0}", m_DeleteRnkAsyncStructList.Count));
            }
            else
            {
                neterrcode = m_NetErrCode;
                returncode = m_ReturnCode;
                if (deletearg.callback != null)
                {
                    deletearg.callback(ret, neterrcode, returncode);
                }
            }
            return;
        }

		// Only the unique ID is sent; the id written into deletearg.asyncId is what Update matches
		// later.
		ret = WiiUNexPlugin.Ranking_DeleteScoreAsync(deletearg.uniqueId, ref deletearg.asyncId);

        if (ret == true)
        {
            m_DeleteRnkAsyncStructList.Add(deletearg);
            GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList Add Count:{0}", m_DeleteRnkAsyncStructList.Count));
        }
        else
        {
            neterrcode = GetNetErrCode();
            returncode = GetReturnCode();
            if (neterrcode != 0)         // 通信を行ったので消費する
            {
                GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            }
            if(deletearg.callback != null)
            {
                deletearg.callback(ret, neterrcode, returncode);
            }
        }
    }

    /// <summary>
    /// Uploads the common data in commonarg.param with the same staged flow; the struct goes to the
    /// plugin by reference from this local copy.
    /// </summary>
    public void UploadCommonAsync(UPLOADCOMMON_ARG commonarg)
    {
        bool ret = false;
        uint neterrcode = 0;
        int returncode = 0;
        uint async_id = 0;
        int initret = 0;

        if (commonarg.callback == null)
        {
            WUNC_LOG(string.Format("WUNA::UploadCommonAsync: Error! no callback"));
            return;
        }

        initret = InitializeNexs((int)eEVENT_ASYNCFUNC.RANKING_INPUTCOMMONSCORE, ref async_id);
        if (initret > 0)
        {
            commonarg.asyncId = async_id;
            m_UploadCommonAsyncStructList.Add(commonarg);
            return;
        }
        else if (initret < 0)
        {
            if (commonarg.callback != null)
            {
                commonarg.callback(ret, neterrcode, returncode);
            }
            return;
        }
        if (commonarg.uniqueIdUseCurrentLogin)
        {
            GETUID_ARG arg = new GETUID_ARG();
            arg.async_num = (int)eEVENT_ASYNCFUNC.RANKING_INPUTCOMMONSCORE;
            arg.callback = new GetUIDCB(RankingGetUidCallBack);
            if (GetUniqueIDAsync(ref arg))
            {
                commonarg.asyncId = arg.async_id;
                m_UploadCommonAsyncStructList.Add(commonarg);
                WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList Add Count:{0}", m_UploadCommonAsyncStructList.Count));
            }
            else
            {
                neterrcode = m_NetErrCode;
                returncode = m_ReturnCode;
                if (commonarg.callback != null)
                {
                    commonarg.callback(ret, neterrcode, returncode);
                }
            }
            return;
        }

		ret = WiiUNexPlugin.Ranking_UploadCommonDataAsync(ref commonarg.param, commonarg.uniqueId, ref commonarg.asyncId);

        if (ret == true)
        {
            m_UploadCommonAsyncStructList.Add(commonarg);
            GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList Add Count:{0}", m_UploadCommonAsyncStructList.Count));
        }
        else
        {
            neterrcode = GetNetErrCode();
            returncode = GetReturnCode();
            if (neterrcode != 0)         // 通信を行ったので消費する
            {
                GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            }
            if(commonarg.callback != null)
            {
                commonarg.callback(ret, neterrcode, returncode);
            }
        }
    }

    /// <summary>
    /// Fetches common data with the same staged flow; besides calling back, Update decodes the
    /// bytes into m_CommonLabel and stores the struct in m_CommonData.
    /// </summary>
    public void GetCommonAsync(GETCOMMON_ARG getCommonarg)
    {
        bool ret = false;
        uint neterrcode = 0;
        int returncode = 0;
        uint async_id = 0;
        int initret = 0;

        if (getCommonarg.callback == null)
        {
            WUNC_LOG(string.Format("WUNA::GetCommonAsync: Error! no callback"));
            return;
        }

        // Empty struct returned to the callback on every failure path here.
        WiiUNexPlugin.WUNP_RANKINGCOMMON result = new WiiUNexPlugin.WUNP_RANKINGCOMMON();
        initret = InitializeNexs((int)eEVENT_ASYNCFUNC.RANKING_GETCOMMONSCORE, ref async_id);
        if (initret > 0)
        {
            getCommonarg.asyncId = async_id;
            m_GetCommonAsyncStructList.Add(getCommonarg);
            return;
        }
        else if (initret < 0)
        {
            if (getCommonarg.callback != null)
            {
                getCommonarg.callback(ret, result, neterrcode, returncode);
            }
            return;
        }
        if (getCommonarg.uniqueIdUseCurrentLogin)
        {
            GETUID_ARG arg = new GETUID_ARG();
            arg.async_num = (int)eEVENT_ASYNCFUNC.RANKING_GETCOMMONSCORE;
            arg.callback = new GetUIDCB(RankingGetUidCallBack);
            if (GetUniqueIDAsync(ref arg))
            {
                getCommonarg.asyncId = arg.async_id;
                m_GetCommonAsyncStructList.Add(getCommonarg);
                WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList Add Count:{0}", m_GetCommonAsyncStructList.Count));
            }
            else
            {
                neterrcode = m_NetErrCode;
                returncode = m_ReturnCode;
                if (getCommonarg.callback != null)
                {
                    getCommonarg.callback(ret, result, neterrcode, returncode);
                }
            }
            return;
        }

		ret = WiiUNexPlugin.Ranking_GetCommonDataAsync(getCommonarg.uniqueId, ref getCommonarg.asyncId);

        if (ret == true)
        {
            m_GetCommonAsyncStructList.Add(getCommonarg);
            GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList Add Count:{0}", m_GetCommonAsyncStructList.Count));

        }
        else
        {
            neterrcode = GetNetErrCode();
            returncode = GetReturnCode();
            if (neterrcode != 0)         // 通信を行ったので消費する
            {
                GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            }
            if(getCommonarg.callback != null)
            {
                getCommonarg.callback(ret, result, neterrcode, returncode);
            }
        }
    }

    /// <summary>
    /// Deletes common data with the same staged flow as the other common-data calls.
    /// </summary>
    public void DeleteCommonAsync(DELETECOMMON_ARG delCommonarg)
    {
        bool ret = false;
        uint neterrcode = 0;
        int returncode = 0;
        uint async_id = 0;
        int initret = 0;

        if (delCommonarg.callback == null)
        {
            WUNC_LOG(string.Format("WUNA::DeleteCommonAsync: Error! no callback"));
            return;
        }

        initret = InitializeNexs((int)eEVENT_ASYNCFUNC.RANKING_DELETECOMMONSCORE, ref async_id);
        if (initret > 0)
        {
            delCommonarg.asyncId = async_id;
            m_DeleteCommonAsyncStructList.Add(delCommonarg);
            return;
        }
        else if (initret < 0)
        {
            if (delCommonarg.callback != null)
            {
                delCommonarg.callback(ret, neterrcode, returncode);
            }
            return;
        }
        if (delCommonarg.uniqueIdUseCurrentLogin)
        {
            GETUID_ARG arg = new GETUID_ARG();
            arg.async_num = (int)eEVENT_ASYNCFUNC.RANKING_DELETECOMMONSCORE;
            arg.callback = new GetUIDCB(RankingGetUidCallBack);
            if (GetUniqueIDAsync(ref arg))
            {
                delCommonarg.asyncId = arg.async_id;
                m_DeleteCommonAsyncStructList.Add(delCommonarg);
                WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList Add Count:{0}", m_DeleteCommonAsyncStructList.Count));
            }
            else
            {
                neterrcode = m_NetErrCode;
                returncode = m_ReturnCode;
                if (delCommonarg.callback != null)
                {
                    delCommonarg.callback(ret, neterrcode, returncode);
                }
            }
            return;
        }

		// Only the unique ID is sent; the resulting id parks the entry for Update.
		ret = WiiUNexPlugin.Ranking_DeleteCommonDataAsync(delCommonarg.uniqueId, ref delCommonarg.asyncId);

        if (ret == true)
        {
            m_DeleteCommonAsyncStructList.Add(delCommonarg);
            GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList Add Count:{0}", m_DeleteCommonAsyncStructList.Count));
        }
        else
        {
            neterrcode = GetNetErrCode();
            returncode = GetReturnCode();
            if (neterrcode != 0)         // 通信を行ったので消費する
            {
                GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            }
            if (delCommonarg.callback != null)
            {
                delCommonarg.callback(ret, neterrcode, returncode);
            }
        }
        return;
    }


    /*-------------
     * GetStatsのパラメータ
     --------------*/
    public struct GETSTATS_ARG
    {
        /// <summary>
        /// Unlike the other argument structs, there is no unique-ID option; the stats request takes
        /// only the order struct.
        /// </summary>
        public uint asyncId;
        public WiiUNexPlugin.WUNP_RANKINGORDER param;  //引数

        public GetStatsCB callback;
    }

    /// <summary>
    /// Pending list for stats requests, handled by Update and by the init and login callbacks, but
    /// not by RankingGetUidCallBack.
    /// </summary>
    private List<GETSTATS_ARG> m_GetStatsAsyncStructList = new List<GETSTATS_ARG>();

    public delegate void GetStatsCB(bool ret, WiiUNexPlugin.WUNP_RANKINGSTATS result, uint neterrcode, int returncode);

    /// <summary>
    /// Requests ranking stats: required callback, then InitializeNexs with the same three outcomes,
    /// then Ranking_GetStatsAsync. There is no unique-ID hop, so the init and login callbacks
    /// re-enter this method directly.
    /// </summary>
    public void GetStatsAsync(GETSTATS_ARG statsArg)
    {
        bool ret = false;
        uint neterrcode = 0;
        int returncode = 0;
        uint async_id = 0;
        int initret = 0;
        if (statsArg.callback == null)
        {
            WUNC_LOG(string.Format("WUNA::GetStatsAsync: Error! no callback"));
            return;
        }

        WiiUNexPlugin.WUNP_RANKINGSTATS result = new WiiUNexPlugin.WUNP_RANKINGSTATS();
        initret = InitializeNexs((int)eEVENT_ASYNCFUNC.RANKING_GETSTATS, ref async_id);
        if (initret > 0)
        {
            statsArg.asyncId = async_id;
            m_GetStatsAsyncStructList.Add(statsArg);
            return;
        }
        else if (initret < 0)
        {
            if (statsArg.callback != null)
            {
                statsArg.callback(ret, result, neterrcode, returncode);
            }
            return;
        }

		ret = WiiUNexPlugin.Ranking_GetStatsAsync(ref statsArg.param, ref statsArg.asyncId);

        if (ret == true)
        {
            m_GetStatsAsyncStructList.Add(statsArg);
            GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            WUNC_LOG(string.Format("WUNA:: m_GetStatsAsyncStructList Add Count:{0}", m_GetStatsAsyncStructList.Count));
        }
        else
        {
            neterrcode = GetNetErrCode();
            returncode = GetReturnCode();
            if (neterrcode != 0)         // 通信を行ったので消費する
            {
                GuidelineSafeRanking((int)GUIDELINE_RANKING.RANKING_CLIENT);
            }
            if (statsArg.callback != null)
            {
                statsArg.callback(ret, result, neterrcode, returncode);
            }
        }
    }

    /*-------------
     * 内部関数
     --------------*/
    // 戻り値: >0:非同期関数処理中。すぐに戻ってくる 0:処理完了 <0:エラー終了 ログインしないと通信できない機能だとログインしてから、復帰
    int InitializeNexs(int async_num, ref uint async_id)
    {
		// Checks prerequisites in a fixed order and starts only the first one not yet initialized:
		// Pia common (when m_PiaLib), NEX, then with m_PiaLib Pia inet, transport and session, and
		// finally login. A started step returns 1 with async_id set to its id, and its callback
		// re-enters the operation, which calls this method again; with m_PiaLib and nothing
		// initialized, that is up to six hops before 0 is returned.
		bool ret = false;
        
        if ( m_PiaLib && !WiiUNexPlugin.IsCommonInitialized())
        {
            PIACOMMON_INIT_ARG arg = new PIACOMMON_INIT_ARG();
            // Each step's arg carries the operation's async_num so that its callback knows which
            // pending list holds the parked entry.
            arg.async_num = async_num;
            arg.callback = new PiaCommonInitCB(this.PiaInitCallBack);
            ret = InitPiaCommonAsync(ref arg);
            if(ret)
            {
                async_id = arg.async_id;
                return 1; // 1:非同期処理中
            }
            return -1; // -1 fatal error
        }
        
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            NEXINIT_ARG arg = new NEXINIT_ARG();
            arg.async_num = async_num;
            arg.callback = new NexInitCB(NexInitCallBack);
            // This branch returns 1 after starting NEX init and has no -1 outcome; async_id is
            // whatever the call left in arg.async_id.
            NexInitAsync(ref arg);
            async_id = arg.async_id;
            return 1; // 非同期処理中
        }
        
        // piaの初期化をする
        if(m_PiaLib)
        {
            if (!WiiUNexPlugin.IsInetInitialized())
            {
                PIAINET_INIT_ARG arg = new PIAINET_INIT_ARG();
                arg.async_num = async_num;
                arg.callback = new PiaInetInitCB(this.PiaInitCallBack);
                ret = InitPiaInetAsync(ref arg);
                if (ret)
                {
                    async_id = arg.async_id;
                    return 1; // 1:非同期処理中
                }
                return -1; // -1 fatal error
            }
            if(!WiiUNexPlugin.IsTransportInitialized())
            {
                PIATRANSPORT_INIT_ARG arg = new PIATRANSPORT_INIT_ARG();
                arg.async_num = async_num;
                arg.callback = new PiaTransportInitCB(this.PiaInitCallBack);
                ret = InitPiaTransportAsync(ref arg);
                if (ret)
                {
                    async_id = arg.async_id;
                    return 1; // 1:非同期処理中
                }
                return -1; // -1 fatal error
            }
            if(!WiiUNexPlugin.IsSessionInitialized())
            {
                PIASESSION_INIT_ARG arg = new PIASESSION_INIT_ARG();
                arg.async_num = async_num;
                arg.callback = new PiaSessionInitCB(this.PiaInitCallBack);
                ret = InitPiaSessionAsync(ref arg);
                if (ret)
                {
                    async_id = arg.async_id;
                    return 1; // 1:非同期処理中
                }
                return -1; // -1 fatal error
            }
        }

        // ログインしていないならログインする
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG arg = new LOGIN_ARG();
            arg.async_num = async_num;
            // The login callback is RankingLoginCallBack, which can also hand the login PID to a
            // parked fetch.
            arg.callback = new NGSLoginCB(RankingLoginCallBack);
            ret = LoginAsync(ref arg);
            if(ret)
            {
                async_id = arg.async_id;
                return 1;   // 1:非同期処理中
            }
            return -1; // -1 fatal error
        }

        return 0; // 0:初期化完了
    }

    // nexの初期化が完了したら呼ぶ
    void NexInitCallBack(bool ret, int async_num, uint neterrcode, int returncode, uint async_id)
    {
        // Runs when NEX init ends. It stores the codes, then for the operation kind in async_num
        // finds the entry parked under async_id. On success it calls the operation again so
        // InitializeNexs can move to the next step; on failure it reports false with an empty
        // result. The entry is removed either way, because a re-entered call parks a new copy
        // under its new id.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;
        WUNC_LOG(string.Format("WUNA:: Ranking:: Nex Init Async End"));
        WUNC_LOG(string.Format("WUNA:: ret             :") + ret);
        WUNC_LOG(string.Format("WUNA:: Async Num       :") + async_num);
        WUNC_LOG(string.Format("WUNA:: NetworkErrorCode:{0}", neterrcode));
        WUNC_LOG(string.Format("WUNA:: ReturnCode      :0x{0:x}", returncode));
        WUNC_LOG(string.Format("WUNA:: Async ID        :{0}", async_id));

        int loop;

        switch (async_num)
        {
            case (int)eEVENT_ASYNCFUNC.RANKING_GETRANKING:
			{
				WUNC_LOG(string.Format("WUNA:: For GetRanking:{0}", m_GetRnkAsyncStructList.Count));
				// Scanning from the end allows removal inside the loop, and entries appended by
				// the re-entered call land beyond the current index, so they are not visited again
				// here.
				for (loop = m_GetRnkAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_GetRnkAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						GETRANK_ARG arg = m_GetRnkAsyncStructList[loop];
						GetRankAsync(arg);
					}
					else
					{
						if (m_GetRnkAsyncStructList[loop].callback != null)
						{
							m_GetRnkAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGRESULT(), neterrcode, returncode);
						}
					}
					// GetRankAsync itself only appends to this list, so index loop still refers to
					// the entry just handled when it is removed.
					m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Upload Score:{0}", m_UploadRnkAsyncStructList.Count));
				for (loop = m_UploadRnkAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_UploadRnkAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						UploadAsync(m_UploadRnkAsyncStructList[loop]);
					}
					else
					{
						if (m_UploadRnkAsyncStructList[loop].callback != null)
						{
							m_UploadRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
				}					
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETESCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Delete Score:{0}", m_DeleteRnkAsyncStructList.Count));
				for (loop = m_DeleteRnkAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_DeleteRnkAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						DeleteAsync(m_DeleteRnkAsyncStructList[loop]);
					}
					else
					{
						if (m_DeleteRnkAsyncStructList[loop].callback != null)
						{
							m_DeleteRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTCOMMONSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Upload Common:{0}", m_UploadCommonAsyncStructList.Count));
				for (loop = m_UploadCommonAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_UploadCommonAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						UploadCommonAsync(m_UploadCommonAsyncStructList[loop]);
					}
					else
					{
						if (m_UploadCommonAsyncStructList[loop].callback != null)
						{
							m_UploadCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_GETCOMMONSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Get Common:{0}", m_GetCommonAsyncStructList.Count));
				for (loop = m_GetCommonAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_GetCommonAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						GetCommonAsync(m_GetCommonAsyncStructList[loop]);
					}
					else
					{
						if (m_GetCommonAsyncStructList[loop].callback != null)
						{
							m_GetCommonAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGCOMMON(), neterrcode, returncode);
						}
					}
					m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETECOMMONSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Delete Common:{0}", m_DeleteCommonAsyncStructList.Count));
				for (loop = m_DeleteCommonAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_DeleteCommonAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						DeleteCommonAsync(m_DeleteCommonAsyncStructList[loop]);
					}
					else
					{
						if (m_DeleteCommonAsyncStructList[loop].callback != null)
						{
							m_DeleteCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_GETSTATS:
			{
				WUNC_LOG(string.Format("WUNA:: For Get Stats:{0}", m_GetStatsAsyncStructList.Count));
				for (loop = m_GetStatsAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_GetStatsAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						GetStatsAsync(m_GetStatsAsyncStructList[loop]);
					}
					else
					{
						if (m_GetStatsAsyncStructList[loop].callback != null)
						{
							m_GetStatsAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGSTATS(), neterrcode, returncode);
						}
					}
					m_GetStatsAsyncStructList.Remove(m_GetStatsAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_GetStatsAsyncStructList Remove Count:{0}", m_GetStatsAsyncStructList.Count));
				}					
				break;
			}
        }
    }

    // ランキングでログインしたときの戻り
    void RankingLoginCallBack(bool ret, int async_num, uint pid, uint neterrcode, int returncode, uint async_id)
    {
        // Runs when login ends. Dispatch works as in NexInitCallBack, with the login PID as an
        // extra.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;
        WUNC_LOG(string.Format("WUNA:: Ranking:: Login Async End"));
        WUNC_LOG(string.Format("WUNA:: ret             :") + ret);
        WUNC_LOG(string.Format("WUNA:: Async Num       :")+async_num);
        WUNC_LOG(string.Format("WUNA:: PID             : {0}",pid));
        WUNC_LOG(string.Format("WUNA:: NetworkErrorCode:{0}", neterrcode));
        WUNC_LOG(string.Format("WUNA:: ReturnCode      :0x{0:x}", returncode));
        WUNC_LOG(string.Format("WUNA:: Async ID        :{0}", async_id));

        int loop;

        switch (async_num)
        {
            case (int)eEVENT_ASYNCFUNC.RANKING_GETRANKING:
			{
				WUNC_LOG(string.Format("WUNA:: For GetRanking:{0}", m_GetRnkAsyncStructList.Count));
				for (loop = m_GetRnkAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_GetRnkAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						GETRANK_ARG arg = m_GetRnkAsyncStructList[loop];

						// For a fetch that asked for the current login, principalId takes the PID
						// just returned; because the flag stays set, GetRankAsync assigns GetPid()
						// again once it reaches the request.
						if (arg.principalIdUseCurrentLogin)
						{
							arg.principalId = pid;
						}

						GetRankAsync(arg);
					}
					else
					{
						if (m_GetRnkAsyncStructList[loop].callback != null)
						{
							m_GetRnkAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGRESULT(), neterrcode, returncode);
						}
					}
					m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Upload Score:{0}", m_UploadRnkAsyncStructList.Count));
				for (loop = m_UploadRnkAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_UploadRnkAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						UploadAsync(m_UploadRnkAsyncStructList[loop]);
					}
					else
					{
						if (m_UploadRnkAsyncStructList[loop].callback != null)
						{
							m_UploadRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETESCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Delete Score:{0}", m_DeleteRnkAsyncStructList.Count));
				for (loop = m_DeleteRnkAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_DeleteRnkAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						DeleteAsync(m_DeleteRnkAsyncStructList[loop]);
					}
					else
					{
						if (m_DeleteRnkAsyncStructList[loop].callback != null)
						{
							m_DeleteRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTCOMMONSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Upload Common:{0}", m_UploadCommonAsyncStructList.Count));
				for (loop = m_UploadCommonAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_UploadCommonAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						UploadCommonAsync(m_UploadCommonAsyncStructList[loop]);
					}
					else
					{
						if (m_UploadCommonAsyncStructList[loop].callback != null)
						{
							m_UploadCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_GETCOMMONSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Get Common:{0}", m_GetCommonAsyncStructList.Count));
				for (loop = m_GetCommonAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_GetCommonAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						GetCommonAsync(m_GetCommonAsyncStructList[loop]);
					}
					else
					{
						if (m_GetCommonAsyncStructList[loop].callback != null)
						{
							m_GetCommonAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGCOMMON(), neterrcode, returncode);
						}
					}
					m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETECOMMONSCORE:
			{
				WUNC_LOG(string.Format("WUNA:: For Delete Common:{0}", m_DeleteCommonAsyncStructList.Count));
				for (loop = m_DeleteCommonAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_DeleteCommonAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						DeleteCommonAsync(m_DeleteCommonAsyncStructList[loop]);
					}
					else
					{
						if (m_DeleteCommonAsyncStructList[loop].callback != null)
						{
							m_DeleteCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
						}
					}
					m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
				}
				break;
			}
            case (int)eEVENT_ASYNCFUNC.RANKING_GETSTATS:
			{
				WUNC_LOG(string.Format("WUNA:: For Get Stats:{0}", m_GetStatsAsyncStructList.Count));
				for (loop = m_GetStatsAsyncStructList.Count - 1; loop >= 0; --loop)
				{
					if (m_GetStatsAsyncStructList[loop].asyncId != async_id) continue;
					if (ret)
					{
						GetStatsAsync(m_GetStatsAsyncStructList[loop]);
					}
					else
					{
						if (m_GetStatsAsyncStructList[loop].callback != null)
						{
							m_GetStatsAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGSTATS(), neterrcode, returncode);
						}
					}
					m_GetStatsAsyncStructList.Remove(m_GetStatsAsyncStructList[loop]);
					WUNC_LOG(string.Format("WUNA:: m_GetStatsAsyncStructList Remove Count:{0}", m_GetStatsAsyncStructList.Count));
				}					
				break;
			}
        }
    }

    // PIAが初期化できたら呼ばれる
    void PiaInitCallBack(bool ret, int async_num, uint neterrcode, int returncode, uint async_id)
    {
        // Shared callback for all four Pia stages (common, inet, transport, session). The stage is
        // not distinguished, because re-entering the operation makes InitializeNexs pick the next
        // stage that is not yet initialized.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;
        WUNC_LOG(string.Format("WUNA:: Ranking:: Pia Init Async End"));
        WUNC_LOG(string.Format("WUNA:: ret             :") + ret);
        WUNC_LOG(string.Format("WUNA:: Async Num       :") + async_num);
        WUNC_LOG(string.Format("WUNA:: NetworkErrorCode:{0}", neterrcode));
        WUNC_LOG(string.Format("WUNA:: ReturnCode      :0x{0:x}", returncode));
        WUNC_LOG(string.Format("WUNA:: Async ID        :{0}", async_id));

        int loop;

        switch (async_num)
        {
            case (int)eEVENT_ASYNCFUNC.RANKING_GETRANKING:
            {
                    WUNC_LOG(string.Format("WUNA:: For GetRanking:{0}", m_GetRnkAsyncStructList.Count));
                    for (loop = m_GetRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetRnkAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            GETRANK_ARG arg = m_GetRnkAsyncStructList[loop];
                            GetRankAsync(arg);
                        }
                        else
                        {
                            if (m_GetRnkAsyncStructList[loop].callback != null)
                            {
                                m_GetRnkAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGRESULT(), neterrcode, returncode);
                            }
                        }
                        m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Upload Score:{0}", m_UploadRnkAsyncStructList.Count));
                    for (loop = m_UploadRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_UploadRnkAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            UploadAsync(m_UploadRnkAsyncStructList[loop]);
                        }
                        else
                        {
                            if (m_UploadRnkAsyncStructList[loop].callback != null)
                            {
                                m_UploadRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETESCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Delete Score:{0}", m_DeleteRnkAsyncStructList.Count));
                    for (loop = m_DeleteRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_DeleteRnkAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            DeleteAsync(m_DeleteRnkAsyncStructList[loop]);
                        }
                        else
                        {
                            if (m_DeleteRnkAsyncStructList[loop].callback != null)
                            {
                                m_DeleteRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTCOMMONSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Upload Common:{0}", m_UploadCommonAsyncStructList.Count));
                    for (loop = m_UploadCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_UploadCommonAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            UploadCommonAsync(m_UploadCommonAsyncStructList[loop]);
                        }
                        else
                        {
                            if (m_UploadCommonAsyncStructList[loop].callback != null)
                            {
                                m_UploadCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_GETCOMMONSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Get Common:{0}", m_GetCommonAsyncStructList.Count));
                    for (loop = m_GetCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetCommonAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            GetCommonAsync(m_GetCommonAsyncStructList[loop]);
                        }
                        else
                        {
                            if (m_GetCommonAsyncStructList[loop].callback != null)
                            {
                                m_GetCommonAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGCOMMON(), neterrcode, returncode);
                            }
                        }
                        m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETECOMMONSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Delete Common:{0}", m_DeleteCommonAsyncStructList.Count));
                    for (loop = m_DeleteCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_DeleteCommonAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            DeleteCommonAsync(m_DeleteCommonAsyncStructList[loop]);
                        }
                        else
                        {
                            if (m_DeleteCommonAsyncStructList[loop].callback != null)
                            {
                                m_DeleteCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_GETSTATS:
            {
                    WUNC_LOG(string.Format("WUNA:: For Get Stats:{0}", m_GetStatsAsyncStructList.Count));
                    for (loop = m_GetStatsAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetStatsAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            GetStatsAsync(m_GetStatsAsyncStructList[loop]);
                        }
                        else
                        {
                            if (m_GetStatsAsyncStructList[loop].callback != null)
                            {
                                m_GetStatsAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGSTATS(), neterrcode, returncode);
                            }
                        }
                        m_GetStatsAsyncStructList.Remove(m_GetStatsAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetStatsAsyncStructList Remove Count:{0}", m_GetStatsAsyncStructList.Count));
                    }
                    break;
            }
        }
    }

    // ユニークIDが取得できたら呼ばれる
    void RankingGetUidCallBack(bool ret, int async_num, ulong uid, uint neterrcode, int returncode, uint async_id)
    {
        // Runs when a unique-ID lookup ends. On success the parked arg gets uid and its flag is
        // cleared before re-entry, so the next pass issues the request instead of another lookup;
        // on failure the caller gets false. There is no stats case, since stats never asks for a
        // unique ID.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;
        WUNC_LOG(string.Format("WUNA:: Ranking:: GetUniqueIDAsync End"));
        WUNC_LOG(string.Format("WUNA:: ret             :") + ret);
        WUNC_LOG(string.Format("WUNA:: Async Num       :")+ async_num);
        WUNC_LOG(string.Format("WUNA:: UID             : {0}", uid));
        WUNC_LOG(string.Format("WUNA:: NetworkErrorCode:{0}",neterrcode));
        WUNC_LOG(string.Format("WUNA:: ReturnCode      :0x{0:x}",returncode));

        int loop;

        switch (async_num)
        {
            case (int)eEVENT_ASYNCFUNC.RANKING_GETRANKING:
            {
                    WUNC_LOG(string.Format("WUNA:: For GetRanking:{0}", m_GetRnkAsyncStructList.Count));
                    for (loop = m_GetRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetRnkAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            GETRANK_ARG arg = m_GetRnkAsyncStructList[loop];
                            // Clearing the flag is what ends the lookup; if it stayed true, the
                            // re-entered call would start another GetUniqueIDAsync.
                            arg.uniqueIdUseCurrentLogin = false;
                            arg.uniqueId = uid;
                            GetRankAsync(arg);
                        }
                        else
                        {
                            if (m_GetRnkAsyncStructList[loop].callback != null)
                            {
                                m_GetRnkAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGRESULT(), neterrcode, returncode);
                            }
                        }
                        m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Upload Score:{0}",m_UploadRnkAsyncStructList.Count));
                    for (loop = m_UploadRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_UploadRnkAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            UPLOADRANK_ARG arg = m_UploadRnkAsyncStructList[loop];
                            arg.uniqueIdUseCurrentLogin = false;
                            arg.uniqueId = uid;
                            UploadAsync(arg);
                        }
                        else
                        {
                            if (m_UploadRnkAsyncStructList[loop].callback != null)
                            {
                                m_UploadRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETESCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Delete Score:{0}",m_DeleteRnkAsyncStructList.Count));
                    for (loop = m_DeleteRnkAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_DeleteRnkAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            DELETERANK_ARG arg = m_DeleteRnkAsyncStructList[loop];
                            arg.uniqueIdUseCurrentLogin = false;
                            arg.uniqueId = uid;
                            DeleteAsync(arg);
                        }
                        else
                        {
                            if (m_DeleteRnkAsyncStructList[loop].callback != null)
                            {
                                m_DeleteRnkAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_INPUTCOMMONSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Upload Common:{0}",m_UploadCommonAsyncStructList.Count));
                    for (loop = m_UploadCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_UploadCommonAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            UPLOADCOMMON_ARG arg = m_UploadCommonAsyncStructList[loop];
                            arg.uniqueIdUseCurrentLogin = false;
                            arg.uniqueId = uid;
                            UploadCommonAsync(arg);
                        }
                        else
                        {
                            if (m_UploadCommonAsyncStructList[loop].callback != null)
                            {
                                m_UploadCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_GETCOMMONSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Get Common:{0}", m_GetCommonAsyncStructList.Count));
                    for (loop = m_GetCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_GetCommonAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            GETCOMMON_ARG arg = m_GetCommonAsyncStructList[loop];
                            arg.uniqueIdUseCurrentLogin = false;
                            arg.uniqueId = uid;
                            GetCommonAsync(arg);
                        }
                        else
                        {
                            if (m_GetCommonAsyncStructList[loop].callback != null)
                            {
                                m_GetCommonAsyncStructList[loop].callback(ret, new WiiUNexPlugin.WUNP_RANKINGCOMMON(), neterrcode, returncode);
                            }
                        }
                        m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));
                    }
                    break;
            }
            case (int)eEVENT_ASYNCFUNC.RANKING_DELETECOMMONSCORE:
            {
                    WUNC_LOG(string.Format("WUNA:: For Delete Common:{0}", m_DeleteCommonAsyncStructList.Count));
                    for (loop = m_DeleteCommonAsyncStructList.Count - 1; loop >= 0; --loop)
                    {
                        if (m_DeleteCommonAsyncStructList[loop].asyncId != async_id) continue;
                        if (ret)
                        {
                            DELETECOMMON_ARG arg = m_DeleteCommonAsyncStructList[loop];
                            arg.uniqueIdUseCurrentLogin = false;
                            arg.uniqueId = uid;
                            DeleteCommonAsync(arg);
                        }
                        else
                        {
                            if (m_DeleteCommonAsyncStructList[loop].callback != null)
                            {
                                m_DeleteCommonAsyncStructList[loop].callback(ret, neterrcode, returncode);
                            }
                        }
                        m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[loop]);
                        WUNC_LOG(string.Format("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
                    }
                    break;
            }
        }       
    }

    /*-------------
     * ランキングサーバへのアクセス頻度チェック
     * 5分間に15回を超えたらtrue
     --------------*/
    private bool GuidelineSafeRanking(int type)
    {
        // Records one access and reports whether more than 15 accesses of this type fall within
        // the last 300 seconds of realtimeSinceStartup. Entries are kept newest first, so trimming
        // stops at the first entry more than 300 s older than the newest and drops it and
        // everything after it.
        bool over = false;

        GUIDELINE_ACCESS_FREQUENCY access = new GUIDELINE_ACCESS_FREQUENCY();
        access.type = type;
        access.time = Time.realtimeSinceStartup;
        s_SafeGuidelineRankingList.Insert(0, access);

        // 5分より古い記録は捨てる
        for (int loop = 0; loop < s_SafeGuidelineRankingList.Count; ++loop)
        {
            // Example: times [400, 250, 90] after inserting 400. Since 400 - 250 = 150, that entry
            // is kept; 400 - 90 = 310 exceeds 300, so everything from index 2 on is removed.
            if (s_SafeGuidelineRankingList[0].time - s_SafeGuidelineRankingList[loop].time > 300.0f)
            {
                s_SafeGuidelineRankingList.RemoveRange(loop, s_SafeGuidelineRankingList.Count - loop);
                break;
            }
        }

        // Only entries of the same type are counted; entries of other types stay in the list and
        // age out with it.
        int count = 0;
        for (int loop = 0; loop < s_SafeGuidelineRankingList.Count; ++loop)
        {
            if (s_SafeGuidelineRankingList[loop].type == type)
            {
                ++count;
            }
        }

        // The 16th access within the window is the first to return true; exactly 15 returns false.
        if (count > 15)
        {
            over = true;
            if (type == (int)GUIDELINE_RANKING.RANKING_CLIENT)
            {
                WUNC_LOG(string.Format("The ranking server was accessed more than 15 times in five minutes."));
            }
        }
        return over;
    }
    
    /*-------------
     * GUIの設定
     --------------*/
    public enum GUIINDEX
    {
        /// <summary>
        /// Flag bits for m_GuiIndex, one per column; combine them with | and InrRankingGUI tests
        /// each one with &amp;.
        /// </summary>
        PID         = ((int)(1     )),
        UID         = ((int)(1 <<  1)),
        CATEGORY    = ((int)(1 <<  2)),
        ORDER       = ((int)(1 <<  3)),
        SCORE       = ((int)(1 <<  4)),
        GROUP0      = ((int)(1 <<  5)),
        GROUP1      = ((int)(1 <<  6)),
        PARAM       = ((int)(1 <<  7)),
        COMMON      = ((int)(1 <<  8))
    }
    private enum GUIINDEX_NUM
    {
        /// <summary>
        /// Column identities stored in m_ColumnList; these are plain sequence values unrelated to
        /// the GUIINDEX bits, so InrRankingGUI maps each one to its bit by name.
        /// </summary>
        ORDER = 0,
        PID ,
        UID ,
        CATEGORY,
        SCORE,
        GROUP0,
        GROUP1,
        PARAM,
        COMMON,

        MAX
    }
    public enum GUIPOSITION_TYPE
    {
        /// <summary>
        /// Read by InrRankingGUI; only ALIGN uses the alignment fields.
        /// </summary>
        ALIGN = 0,
        INPUT
    }
    public enum GUIPOSITION_ALIGN_V
    {
        TOP = 0,
        CENTER,
        BOTTOM
    }
    public enum GUIPOSITION_ALIGN_H
    {
        LEFT = 0,
        CENTER,
        RIGHT
    }
    public enum GUISIZE_TYPE
    {
        /// <summary>
        /// Read by InrRankingGUI to choose between m_RnkBoardSize and m_RnkBoardPercentage.
        /// </summary>
        PIXEL = 0,
        PERCENTAGE
    }

    /*-------------
     * UpdateScore用のパラメータ
     --------------*/
    public enum UPDATE_MODE
    {
        /// <summary>
        /// Cast to byte into updateMode by GetScoreParam.
        /// </summary>
        MODE_NORMAL = 0,
        MODE_DELETE_OLD
    }

    /*-------------
     * GetRanking用のパラメータ
     --------------*/
    public enum RANKING_MODE
    {
        /// <summary>
        /// Cast to uint into the order struct's mode by GetOrderParam.
        /// </summary>
        MODE_RANGE = 0,
        MODE_NEAR,
        MODE_FRIEND_RANGE,
        MODE_FRIEND_NEAR,
        MODE_USER
    }
    public enum ORDER_BY
    {
        /// <summary>
        /// Cast to byte into orderBy by GetScoreParam.
        /// </summary>
        BY_ASC = 0,
        BY_DESC
    }
    public enum RANKING_FLAG
    {
        /// <summary>
        /// Bit values, cast to uint for the order struct's flags, so several can be combined.
        /// </summary>
        TOTAL       = ((int)(1     )),
        SUM         = ((int)(1 <<  1)),
        MIN         = ((int)(1 <<  2)),
        MAX         = ((int)(1 <<  3)),
        AVERAGE     = ((int)(1 <<  4))
    }
    public enum ORDER_CALCULATION
    {
        /// <summary>
        /// Cast to byte into orderCalc by GetOrderParam.
        /// </summary>
        CALCULATION_113 = 0,
        CALCULATION_123
    }
    public enum TIME_SCOPE
    {
        /// <summary>
        /// Cast to byte into timeScope by GetOrderParam.
        /// </summary>
        SCOPE_CUSTOM_0 = 0,
        SCOPE_CUSTOM_1,
        SCOPE_ALL
    }
    public enum FILTER_GROUP_INDEX : int
    {
        /// <summary>
        /// INDEX_NONE is 255, the largest value that the byte cast into groupIndex keeps unchanged.
        /// </summary>
        INDEX_0 = 0,
        INDEX_1,
        INDEX_NONE = 255
    }
}
