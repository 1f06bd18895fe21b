// Engine module CS File
// Platform Support : NINTENDO


using System;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin: MonoBehaviour{

    /// <summary>
    /// Numbered from 0 upward after PARTICIPATE, so DISCONNECT is 1 and MESBIN is 16; NONE sits at
    /// -1, outside that range.
    /// </summary>
    public enum WUNP_NOTIFICATION_TYPE {
      WUNP_NOTIFICATION_TYPE_NONE = -1,
      WUNP_NOTIFICATION_TYPE_PARTICIPATE = 0,
      WUNP_NOTIFICATION_TYPE_DISCONNECT,
      WUNP_NOTIFICATION_TYPE_ENDPARTICIPATION,
      WUNP_NOTIFICATION_TYPE_OWNERSSHIPCHANGE,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION1,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION2,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION3,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION4,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION5,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION6,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION7,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION8,
      WUNP_NOTIFICATION_TYPE_GATHERINGUNREGISTERED,
      WUNP_NOTIFICATION_TYPE_HOSTCHANGE,
      WUNP_NOTIFICATION_TYPE_GAMENOTIFICATIONLOGOUT,
      WUNP_NOTIFICATION_TYPE_MESTEXT,
      WUNP_NOTIFICATION_TYPE_MESBIN,
      /// <summary>
      /// Takes the value 17, the count of real notification types, so it can serve as an array
      /// length or loop bound; inserting a member shifts every later value.
      /// </summary>
      WUNP_NOTIFICATION_TYPE_MAX
    };

    /// <summary>
    /// Same fields as the public WUPP_CLONE_SETTING, in the same order; with no pointers, the two
    /// match field for field.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_CLONE_SETTING_INT
    {
      public uint clockPerFrame;
      public float clockPerSec;
      public float clockRegulationRate;
      public uint clockType;
      public uint dataCompressionLevel;
      public uint clockPriorityJudgeMethod;
    }

    public struct WUPP_CLONE_SETTING
    {
      public uint clockPerFrame;
      public float clockPerSec;
      public float clockRegulationRate;
      public uint clockType;
      public uint dataCompressionLevel;
      public uint clockPriorityJudgeMethod;
    }

    /// <summary>
    /// The value itself is not stored inline: pVal points to unmanaged storage, such as a buffer
    /// from WiiUNexPluginUser.GetElementIntPtr, which sizes it by an element type number.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_CLONE_ELEMENTVALUE_INT
    {
      public uint id;
      public int clone_type;
      public int element_type;
      public IntPtr pVal;
    }

    /// <summary>
    /// Sequential layout fixes fields in declared order, so native code reads them by offset;
    /// reordering or retyping any field changes the layout.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_SYNC_SETTING_INT
    {
      public int dataCompressionLevel;
      /// <summary>
      /// Points to an unmanaged array; dataUnitSizeNum holds its element count.
      /// </summary>
      public IntPtr pDataUnitSize;
      public uint dataUnitSizeNum;
      /// <summary>
      /// Kept as int rather than bool so the field is a fixed four bytes.
      /// </summary>
      public int isUsingChangeDelay;
      public uint maxDelay;
      public uint timeoutFrame;
    }

    /// <summary>
    /// Pointer form of WUPP_SESSION_INFO_LIST; each IntPtr here matches one uint[] field there.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_SESSION_INFO_LIST_INT
    {
      public IntPtr pGameMode;
      public IntPtr pSessionId;
      public IntPtr pCurrentParticipants;
      public IntPtr pMaxParticipants;
    }

    public struct WUPP_SESSION_INFO_LIST
    {
      public uint[] pGameMode;
      public uint[] pSessionId;
      public uint[] pCurrentParticipants;
      public uint[] pMaxParticipants;
    }

    /// <summary>
    /// Field order is part of the layout, so minParticipants must stay after the result range
    /// fields, not beside the other participant fields.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_SESSION_SEARCH_CRITERIA_INT
    {
      public uint gameMode;
      public uint sessionType;
      public uint selectionMethod;
      public uint maxParticipantsRangeMax;
      public uint maxParticipantsRangeMin;
      public uint maxParticipants;
      public uint minParticipantsRangeMax;
      public uint minParticipantsRangeMin;
      public uint resultRangeOffset;
      public uint resultRangeSize;
      public uint minParticipants;
      /// <summary>
      /// These six flags are ints, four bytes each, rather than bools, keeping their width fixed in
      /// the layout.
      /// </summary>
      public int excludeNonHostPid;
      public int excludeUserPasswordSet;
      public int setGameMode;
      public int jointSession;
      public int openedOnly;
      public int vacantOnly;
      /// <summary>
      /// Six attribute list pointers, then pointers for their sizes and range bounds; all are raw
      /// addresses and need unmanaged memory behind them.
      /// </summary>
      public IntPtr pAttributeList1;
      public IntPtr pAttributeList2;
      public IntPtr pAttributeList3;
      public IntPtr pAttributeList4;
      public IntPtr pAttributeList5;
      public IntPtr pAttributeList6;
      public IntPtr pAttributeSizeList;
      public IntPtr pAttributeRangeMin;
      public IntPtr pAttributeRangeMax;
      public uint minParticipantsMode;
      public uint maxParticipantsMode;
    }

    /// <summary>
    /// Has no pointer fields and no private counterpart here.
    /// </summary>
    public struct WUPP_SESSION_SETTING
    {
      public int networkTopology;
      public int networkFactory;
      public int browsedSessionInfoListNum;
    }

    /// <summary>
    /// Three counts, then three buffer pointers; the public WUPP_TRANSPORT_PROTOCOL holds the same
    /// data as uint arrays.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_TRANSPORT_PROTOCOL_INT
    {
      public int reliableBroadcastNum;
      public int unreliableProtocolNum;
      public int reliableProtocolNum;
      public IntPtr pReliableSendBufNum;
      public IntPtr pReliableRecvBufNum;
      public IntPtr pUnreliableRecvBufNum;
    }

    public struct WUPP_TRANSPORT_PROTOCOL
    {
      public int reliableBroadcastNum;
      public int unreliableProtocolNum;
      public int reliableProtocolNum;
      public uint[] pReliableSendBufNum;
      public uint[] pReliableRecvBufNum;
      public uint[] pUnreliableRecvBufNum;
    }

    public struct WUPP_TRANSPORT_SETTING
    {
      public int networkFactory;
      public int analysisInterval;
      public uint maxReceiveThreadBufferNum;
      public uint maxSendThreadBufferNum;
      public uint maxStationNum;
    }

    /// <summary>
    /// token is a managed array, and length is a byte, so it holds at most 255.
    /// </summary>
    public struct WUPP_STATION_DATA
    {
      public ulong sId;
      public string name;
      public byte[] token;
      public uint language;
      public uint pId;
      public byte length;
    }

    public struct WUPP_SESSION_UPDATEDATA
    {
      public WUPP_STATION_DATA stationData;
      public int type;
    }

    /// <summary>
    /// count and max sit beside the pInfo array; nothing here ties them to its length.
    /// </summary>
    public struct WUPP_STATION
    {
      public uint count;
      public uint max;
      public WUPP_STATION_DATA[] pInfo;
    }

    /// <summary>
    /// Strings, arrays and the bool here become IntPtr and int fields in
    /// WUPP_CREATE_SESSION_SETTING_INT, so this form is not laid out for native code.
    /// </summary>
    public struct WUPP_CREATE_SESSION_SETTING
    {
      public uint maxParticipants;
      public uint minParticipants;
      public uint gameMode;
      public uint sessionType;
      /// <summary>
      /// The password length is a separate field from the string, not derived from it here.
      /// </summary>
      public uint userPasswordLength;
      public string pDescription;
      public string pUserPassword;
      public uint[] pAttribute;
      public byte[] pApplicationDataBuffer;
      public uint applicationDataSize;
      public uint applicationDataInternalOffset;
      public bool openParticipation;
    }

    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_CREATE_SESSION_SETTING_INT
    {
      public uint maxParticipants;
      public uint minParticipants;
      public uint gameMode;
      public uint sessionType;
      public uint userPasswordLength;
      public IntPtr pDescription;
      public IntPtr pUserPassword;
      public IntPtr pAttribute;
      public IntPtr pApplicationDataBuffer;
      public uint applicationDataSize;
      public uint applicationDataInternalOffset;
      /// <summary>
      /// The int here stands for the bool openParticipation of the public form.
      /// </summary>
      public int openParticipation;
    }

    /// <summary>
    /// Public form of WUPP_JOIN_SESSION_SETTING_INT, with strings where that form has pointers.
    /// </summary>
    public struct WUPP_JOIN_SESSION_SETTING
    {
      public uint sessionId;
      public uint userPasswordLength;
      public uint systemPasswordLength;
      public string pUserPassword;
      public string pSystemPassword;
    }

    [StructLayout (LayoutKind.Sequential)]
    private struct WUPP_JOIN_SESSION_SETTING_INT
    {
      public uint sessionId;
      public uint userPasswordLength;
      public uint systemPasswordLength;
      public IntPtr pUserPassword;
      public IntPtr pSystemPassword;
    }

    public struct WUPP_TRANSPORT_UPDATEDATA
    {
      public int offset;
      public int bufSize;
      public int state;
    }

    /// <summary>
    /// Each IntPtr points to a separate unmanaged record; the public WUNP_RANKINGCACHEDRESULT holds
    /// those records by value.
    /// </summary>
    [StructLayout (LayoutKind.Sequential)]
    private struct WUNP_RANKINGCACHEDRESULT_INT
    {
      public uint maxLength;
      public IntPtr pCreatedTime;
      public IntPtr pExpiredTime;
      public IntPtr pRankingResult;
    }

    [StructLayout (LayoutKind.Sequential)]
    private struct WUNP_RANKINGCACHEDRESULTS_INT
    {
      public uint countResults;
      /// <summary>
      /// Points to countResults consecutive WUNP_RANKINGCACHEDRESULT_INT records.
      /// </summary>
      public IntPtr pResults;

    }

    public struct WUNP_RANKINGCACHEDRESULTS
    {
      public uint countResults;
      public WUNP_RANKINGCACHEDRESULT[] pResults;
    }

    public struct WUNP_RANKINGCACHEDRESULT
    {
      public uint maxLength;
      public WUNP_DATETIME pCreatedTime;
      public WUNP_DATETIME pExpiredTime;
      public WUNP_RANKINGRESULT pRankingResult;
    }

    //nn::ranking::RankingCommon
    [StructLayout (LayoutKind.Sequential)]
    private struct WUNP_RANKINGCOMMON_INT
    {
      /// <summary>
      /// The common data lives behind this pointer; size holds its byte count, capped at 255 by the
      /// byte type.
      /// </summary>
      public IntPtr pData;
      public byte size;
      /// <summary>
      /// pad0 and pad1 add three bytes after size, making the tail one byte plus three of padding.
      /// </summary>
      public byte pad0;
      public short pad1;
    }

    //nn::ranking::RankingCommon
    public struct WUNP_RANKINGCOMMON
    {
      public byte[] data;
      public byte size;
      public byte pad0;
      public short pad1;
    }

    //nn::ranking::RankingRankData
    [StructLayout (LayoutKind.Sequential)]
    private struct WUNP_RANKINGRANKDATA_INT
    {
      public uint principalId;
      public uint order;
      public ulong nexUniqueId;
      public uint category;
      public uint score;
      public ulong param;
      public byte group0;
      public byte group1;
      /// <summary>
      /// Two bytes after group0 and group1 fill the 4-byte block that begins at offset 32.
      /// </summary>
      public short pad0;
      /// <summary>
      /// The common data is reached by pointer here but held by value in the public
      /// WUNP_RANKINGRANKDATA.
      /// </summary>
      public IntPtr pCommonData;
    }

    //nn::ranking::RankingRankData
    public struct WUNP_RANKINGRANKDATA
    {
      public uint principalId;
      public uint order;
      public ulong nexUniqueId;
      public uint category;
      public uint score;
      public ulong param;
      public byte group0;
      public byte group1;
      public short pad0;
      public WUNP_RANKINGCOMMON commonData;
    }

    //nn::ranking::RankingResult
    [StructLayout (LayoutKind.Sequential)]
    private struct WUNP_RANKINGRESULT_INT
    {
      public uint totalCount;
      /// <summary>
      /// Points to rankDataCount consecutive rank records; pSinceTime is a second, separate
      /// pointer.
      /// </summary>
      public IntPtr pRankData;
      public uint rankDataCount;
      public IntPtr pSinceTime;
    }

    //nn::ranking::RankingResult
    public struct WUNP_RANKINGRESULT
    {
      public uint totalCount;
      public WUNP_RANKINGRANKDATA[] rankData;
      public uint rankDataCount;
      public WUNP_DATETIME sinceTime;
    }

    //nn::ranking::RankingOrderParam
    public struct WUNP_RANKINGORDER
    {
      public uint mode;
      public uint category;
      public uint score;
      public uint flags;
      public byte orderCalc;
      public byte groupIndex;
      public byte groupNum;
      public byte timeScope; //TimeScope
      public uint offset;
      public byte length;
      public byte pad0;
      public short pad1;
    }

    //nn::ranking::RankingScoreData
    public struct WUNP_RANKINGSCORE
    {
      public uint category;
      public uint score;
      public byte orderBy;
      public byte updateMode;
      public byte group0;
      public byte group1;
      /// <summary>
      /// pad0 fills offsets 12 to 15 after the four bytes at 8 to 11, so param begins at 16 and the
      /// struct is 24 bytes.
      /// </summary>
      public uint pad0;
      public ulong param;
    }

    //nn::ranking::RankingChangeAttribute
    public struct WUNP_RANKINGCHANGEATTRB
    {
      public byte modifiFlag; // ValueModifyFlag
      public byte group0;
      public byte group1;
      public byte pad0;
      /// <summary>
      /// pad0 and pad1 fill offsets 3 to 7, so param starts at 8 and the struct is 16 bytes.
      /// </summary>
      public uint pad1;
      public ulong param;
    }

    //nn::ranking::RankingPrincipalIdList
    [StructLayout (LayoutKind.Sequential)]
    private struct WUNP_RANKINGPIDLIST_INT
    {
      public uint count;
      /// <summary>
      /// Points to count consecutive uint principal ids.
      /// </summary>
      public IntPtr pPrincipalId;
    }

    //nn::ranking::RankingPrincipalIdList
    public struct WUNP_RANKINGPIDLIST
    {
      public uint count;
      public uint[] principalId;
    }

    //nn::ranking::RankingUniqueIdList
    [StructLayout (LayoutKind.Sequential)]
    private struct WUNP_RANKINGUIDLIST_INT
    {
      public uint count;
      /// <summary>
      /// Padding after the 4-byte count puts the next field at offset 8; the public form keeps it
      /// too, so the two match field for field.
      /// </summary>
      public uint pad0;
      public IntPtr pNexUniqueId;
    }

    //nn::ranking::RankingUniqueIdList
    public struct WUNP_RANKINGUIDLIST
    {
      public uint count;
      public uint pad0;
      public ulong[] nexUniqueId;
    }

    //nn::ranking::RankingStats
    //0x28 bytes
    public struct WUNP_RANKINGSTATS
    {
      /// <summary>
      /// Five 8-byte doubles give the stated 0x28 bytes; a sixth field would make it 0x30.
      /// </summary>
      public double total;
      public double sum;
      public double min;
      public double max;
      public double avr;
    }

}
