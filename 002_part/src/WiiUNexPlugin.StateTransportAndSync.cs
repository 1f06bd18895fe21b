/*
 * Wraps the native transport, session and sync calls for managed callers. Methods that pass data
 * copy their managed arguments into zero-filled blocks from the nested Util_UnmanagedManager, make
 * the native call, and free those blocks before returning. Every Transport_, Session_ and Sync_
 * call that takes an async id gets a fresh one from PublishAsyncId and hands it back through its
 * ref parameter. Sync_Initialize keeps its setting in s_Sync_Setting, from which
 * Sync_GetSyncDataSize later reads the unit size of a data id, so initialisation must come first.
 * The structs mirror native layouts; packet lists and clone values hold unmanaged memory that
 * their Free methods release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class WiiUNexPlugin : MonoBehaviour
{
    //=============================================
    // 内部状態
    //=============================================
    private static uint m_AsyncId = 0;
    private static int s_BrowsedSessionInfoListNum = 0;
    private static Dictionary<ulong, WUPP_SESSION_UPDATEDATA> s_UpdateData = new Dictionary<ulong, WUPP_SESSION_UPDATEDATA>();
    public static UpdateDelegate Session_UpdateCallback = null;

    #region Enums

    public enum CloneState
    {
        STOPPED = 0,
        STARTED = 1,
    }

    public enum CloneProtocolError
    {
        NONE = 0,
    }

    public enum eNetErrCode
    {
        NET_OK = 0,
    }

    public enum NNET_ERROR_CODE
    {
        NN_NET_ERROR_NONE = 0,
    }

    /// <summary>
    /// A receive clone watches one station, so it is the clone type that needs a station index.
    /// </summary>
    public enum SEND_RECV_CLONE_TYPE
    {
        SEND_RECV_CLONE_TYPE_RECV = WUPP_CLONE_CLONETYPE_RECEIVE,
    }

    public enum PIA_CLONE_TYPE
    {
        /// <summary>
        /// Has the same value as SEND_RECV_CLONE_TYPE_RECV, so a value cast from one of these enums
        /// to the other names the receive clone in both.
        /// </summary>
        PIA_CLONE_FIBER = WUPP_CLONE_CLONETYPE_RECEIVE,
    }

    /// <summary>
    /// UpdatePiaSession reports these and the SESSION_CALLBACK_TYPE values through one int, so
    /// the two sets never share a value.
    /// </summary>
    public enum PIA_SESSION_EVENT_TYPE
    {
        PIA_SESSION_EVENT_SESSION_CREATED = 0,
        PIA_SESSION_EVENT_STATION_INFO_CHANGED = 1,
        PIA_SESSION_EVENT_FATAL_ERROR = 2,
        PIA_SESSION_EVENT_HOST_STATION_LEFT = 3,
        PIA_SESSION_EVENT_MASTER_STATION_CHANGED = 4,
        PIA_SESSION_EVENT_STATION_LEFT = 5,
    }

    public enum SESSION_CALLBACK_TYPE
    {
        /// <summary>
        /// -1 lies below every PIA_SESSION_EVENT_TYPE value and 16 lies above them, so the shared
        /// int never clashes with the event values 0 to 5.
        /// </summary>
        SESSION_CALLBACK_UPDATE_ALL_END = -1,
        SESSION_CALLBACK_SEND_STATION_CONNECT_STATUS = 16,
    }

    #endregion

    #region Structures

    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATETIME
    {
        /// <summary>
        /// With sequential layout the two-byte year comes first and the five single-byte fields
        /// follow, seven bytes of data in all.
        /// </summary>
        public short year;
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;
        public byte second;

        /// <summary>
        /// 9999-12-31 23:59:59, the date that marks a bound or a time as unset.
        /// </summary>
        public static readonly WUNP_DATETIME InitialInvalid = new WUNP_DATETIME(INVALID_DATE_TIME_YEAR, INVALID_DATE_TIME_MONTH,
            INVALID_DATE_TIME_DAY, INVALID_DATE_TIME_HOUR, INVALID_DATE_TIME_MINUTE, INVALID_DATE_TIME_SECOND);

        /// <summary>
        /// Stores the values as given with no range check, so a month of 13 or a day of 0 is kept
        /// unchanged.
        /// </summary>
        public WUNP_DATETIME(short year, byte month, byte day, byte hour, byte minute, byte second)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.hour = hour;
            this.minute = minute;
            this.second = second;
        }
    }

    public struct WUNP_DATASTOREPERMISSION
    {
        public uint permission;
        public uint[] recipientIds;
        public uint recipientIdCount;
    }

    /// <summary>
    /// Laid out like WUNP_DATASTORERATINGINIT: the key and its padding fill 4 bytes, so the 64-bit
    /// values sit at offsets 8 and 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORERATINGINFO
    {
        public sbyte key;       /*!< 評価スロット */
        public byte pad0;
        public ushort pad1;
        /// <summary>
        /// With key, pad0 and pad1 in bytes 0 to 3, getCount takes bytes 4 to 7, which puts
        /// totalVal on its 8-byte boundary; the whole struct is 24 bytes.
        /// </summary>
        public int getCount;    /*!< 評価回数 */
        public long totalVal;   /*!< 評価値の合計 */
        public long initialVal; /*!< 評価値の初期値 */
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPERSISTENCEINFO
    {
        public uint principalId;
        public ushort persistenceSlotId;
        /// <summary>
        /// pad0 pairs with persistenceSlotId to fill bytes 4 to 7, so dataId starts at offset 8.
        /// </summary>
        public ushort pad0;
        public ulong dataId;
        /// <summary>
        /// A bool field is marshalled as a 4-byte value by default, so isValid adds four bytes
        /// after dataId.
        /// </summary>
        public bool isValid;

        /// <summary>
        /// Writes all four fields on one line through WUNP_LOG.
        /// </summary>
        public void Trace()
        {
            WUNP_LOG("principalId " + principalId + " persistenceSlotId " + persistenceSlotId + " dataId " + dataId + " isValid " + isValid);
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPASSWORDINFO
    {
        public ulong dataId;
        public ulong accessPassword;
        public ulong updatePassword;
        public bool isValid;
    }

    public struct WUNP_DATASTOREMETAINFO
    {
        public ulong dataId;
        public uint ownerId;
        public uint size;
        public string name;
        public ushort dataType;
        public ushort period;
        public WUNP_DATASTOREPERMISSION accessPermission;
        public WUNP_DATASTOREPERMISSION updatePermission;
        public WUNP_DATETIME createTime;
        public WUNP_DATETIME updateTime;
        public uint dataStatus;
        public uint referredCount;
        public uint referDataId;
        public uint dataFlag;
        public WUNP_DATETIME referredTime;
        public WUNP_DATETIME expireTime;
        /// <summary>
        /// Each array here travels with its own count field (tagsCount, ratingCount, metaCount);
        /// nothing in this struct derives one from the other, so both must be set together.
        /// </summary>
        public string[] tags;
        public uint tagsCount;
        public WUNP_DATASTORERATINGINFO[] rating;
        public uint ratingCount;
        public byte[] meta;
        public uint metaCount;
        public bool isValid;
    }

    public struct WUNP_DATASTORERESULTS
    {
        public int countResult;
        public uint[] netErrCodes;
        public int[] returnErrCodes;
    }

    public struct WUPP_SYNC_SETTING
    {
        public int dataCompressionLevel;
        /// <summary>
        /// One unit size per data id, indexed by the id: Sync_Initialize sends its Length as the
        /// count, and Sync_GetSyncDataSize reads entries back from it.
        /// </summary>
        public uint[] pDataUnitSize;
        public bool isUsingChangeDelay;
        public uint maxDelay;
        public uint timeoutFrame;
    }

    /// <summary>
    /// A class, so that null can stand for "no criteria" in a random join.
    /// pAttributeRangeUsed stays on the managed side.
    /// </summary>
    public class WUPP_SESSION_SEARCH_CRITERIA
    {
        public uint gameMode;
        public uint sessionType;
        public uint selectionMethod;
        public uint maxParticipantsRangeMax;
        public uint maxParticipantsRangeMin;
        public uint maxParticipants;
        public uint minParticipantsRangeMax;
        public uint minParticipantsRangeMin;
        public uint minParticipants;
        public uint resultRangeOffset;
        public uint resultRangeSize;
        public uint minParticipantsMode;
        public uint maxParticipantsMode;
        public bool excludeNonHostPid;
        public bool excludeUserPasswordSet;
        public bool setGameMode;
        public bool jointSession;
        public bool openedOnly;
        public bool vacantOnly;
        public uint[] pAttributeList1;
        public uint[] pAttributeList2;
        public uint[] pAttributeList3;
        public uint[] pAttributeList4;
        public uint[] pAttributeList5;
        public uint[] pAttributeList6;
        public uint[] pAttributeSizeList;
        public uint[] pAttributeRangeMin;
        public uint[] pAttributeRangeMax;
        public bool[] pAttributeRangeUsed;
    }

    /// <summary>
    /// One received packet. pBuffer is a block of Util_UnmanagedManager that the list's Free
    /// releases.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUPP_TRANSPORT_UPDATEDATA_INT
    {
        public IntPtr pBuffer;
        public int size;
        public ulong sId;
        public uint netErrCode;
        public int returnCode;
        public bool reliable;
    }

    public struct WUPP_TRANSPORT_UPDATEDATA_LIST_INT
    {
        public int count;
        public IntPtr pDataList;

        /// <summary>
        /// Walks the count packets laid out back to back from pDataList, one Marshal.SizeOf of the
        /// packet struct apart, freeing each packet's pBuffer before the list block itself. For
        /// count 3 and a struct size s, packets are read at offsets 0, s and 2s. Zeroing the
        /// pointer and count afterwards makes a second Free on the same value do nothing; being a
        /// struct, a copy taken earlier still holds the old pointer.
        /// </summary>
        public void Free()
        {
            IntPtr p = pDataList;
            for (int i = 0; i < count && p != IntPtr.Zero; i++)
            {
                WUPP_TRANSPORT_UPDATEDATA_INT data = (WUPP_TRANSPORT_UPDATEDATA_INT)Marshal.PtrToStructure(p, typeof(WUPP_TRANSPORT_UPDATEDATA_INT));
                Util_UnmanagedManager.FreeHGlobal(data.pBuffer, true);
                p = new IntPtr(p.ToInt64() + Marshal.SizeOf(typeof(WUPP_TRANSPORT_UPDATEDATA_INT)));
            }
            if (pDataList != IntPtr.Zero)
            {
                Util_UnmanagedManager.FreeHGlobal(pDataList, true);
            }
            pDataList = IntPtr.Zero;
            count = 0;
        }
    }

    /// <summary>
    /// One received clone element. pVal holds one value of the type that element_typenum names
    /// (see WiiUNexPluginUser.GetElementIntPtr).
    /// </summary>
    public struct WUPP_CLONE_ELEMENTVALUE
    {
        public uint id;
        public uint cid;
        public uint sid;
        public uint clone_type;
        public uint element_type;
        public uint element_typenum;
        public IntPtr pVal;

        /// <summary>
        /// Takes its block from GetElementIntPtr; release it with Free, which goes through
        /// Util_UnmanagedManager.
        /// </summary>
        public void Alloc(uint elementTypeNum)
        {
            pVal = WiiUNexPluginUser.GetElementIntPtr(elementTypeNum);
        }

        /// <summary>
        /// Resetting pVal lets a repeated Free on this same value pass IntPtr.Zero, for which
        /// Marshal.FreeHGlobal does nothing.
        /// </summary>
        public void Free()
        {
            Util_UnmanagedManager.FreeHGlobal(pVal, false);
            pVal = IntPtr.Zero;
        }
    }

    #endregion

    /// <summary>
    /// Unmanaged blocks handed to the library. Every block starts zero-filled.
    /// </summary>
    public static class Util_UnmanagedManager
    {
        /// <summary>
        /// Marshal.AllocHGlobal leaves a new block's contents undefined, so a zeroed managed array
        /// of the same length is copied over it; a request for 8 bytes yields eight zero bytes.
        /// This allocates a temporary managed array of size bytes on each call.
        /// </summary>
        public static IntPtr AllocHGlobal(int size, bool isUnicode)
        {
            IntPtr p = Marshal.AllocHGlobal(size);
            Marshal.Copy(new byte[size], 0, p, size);
            return p;
        }

        /// <summary>
        /// Blocks from AllocHGlobal above must be released here, since both sides use the Marshal
        /// HGlobal pair.
        /// </summary>
        public static void FreeHGlobal(IntPtr p, bool isUnicode)
        {
            Marshal.FreeHGlobal(p);
        }
    }

    //=============================================
    // Transport
    //=============================================
    public static bool Transport_Initialize(WUPP_TRANSPORT_SETTING setting, ref WUPP_TRANSPORT_PROTOCOL protocol, ref uint asyncId)
    {
        // Copies the counts and turns the three managed count arrays into unmanaged ones; both
        // reliable arrays take reliableProtocolNum entries, the unreliable one takes
        // unreliableProtocolNum.
        WUPP_TRANSPORT_PROTOCOL_INT protocol_int = new WUPP_TRANSPORT_PROTOCOL_INT();
        protocol_int.reliableBroadcastNum = protocol.reliableBroadcastNum;
        protocol_int.unreliableProtocolNum = protocol.unreliableProtocolNum;
        protocol_int.reliableProtocolNum = protocol.reliableProtocolNum;
        protocol_int.pReliableSendBufNum = ConvertUintArrayIntoCUintArray(protocol.pReliableSendBufNum, protocol.reliableProtocolNum);
        protocol_int.pReliableRecvBufNum = ConvertUintArrayIntoCUintArray(protocol.pReliableRecvBufNum, protocol.reliableProtocolNum);
        protocol_int.pUnreliableRecvBufNum = ConvertUintArrayIntoCUintArray(protocol.pUnreliableRecvBufNum, protocol.unreliableProtocolNum);

        // The setting and the converted protocol each get their own block; fDeleteOld is false
        // because the fresh blocks hold no earlier structure.
        IntPtr pSetting = Util_UnmanagedManager.AllocHGlobal(Marshal.SizeOf(setting), true);
        Marshal.StructureToPtr(setting, pSetting, false);
        IntPtr pProtocol = Util_UnmanagedManager.AllocHGlobal(Marshal.SizeOf(protocol_int), true);
        Marshal.StructureToPtr(protocol_int, pProtocol, false);

        // The id is published just before the call and written back, so the caller gets the id the
        // request went out with even when the call returns false.
        asyncId = PublishAsyncId();
        bool res = InitializePiaTransportInt(pSetting, pProtocol, asyncId);

        // Every block is freed once the native call returns, whatever res is; the zero checks skip
        // any array the conversion left as IntPtr.Zero.
        Util_UnmanagedManager.FreeHGlobal(pProtocol, true);
        Util_UnmanagedManager.FreeHGlobal(pSetting, true);
        if (protocol_int.pReliableSendBufNum != IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(protocol_int.pReliableSendBufNum, true);
        }
        if (protocol_int.pReliableRecvBufNum != IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(protocol_int.pReliableRecvBufNum, true);
        }
        if (protocol_int.pUnreliableRecvBufNum != IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(protocol_int.pUnreliableRecvBufNum, true);
        }
        return res;
    }

    public static bool Transport_Finalize(ref uint asyncId)
    {
        // Needs no unmanaged data; only a fresh async id goes with the request.
        asyncId = PublishAsyncId();
        return FinalizePiaTransportInt(asyncId);
    }

    public static bool Transport_SendReliable(int handle, ulong sId, byte[] message, ref uint asyncId)
    {
        // The message is copied into a block of exactly message.Length bytes and freed right after
        // the call, so the caller's array can be reused at once; a null message throws at
        // message.Length before any id is published.
        IntPtr pBuffer = Util_UnmanagedManager.AllocHGlobal(message.Length, true);
        Marshal.Copy(message, 0, pBuffer, message.Length);
        asyncId = PublishAsyncId();
        bool res = Transport_SendReliableInt(handle, sId, pBuffer, message.Length, asyncId);
        Util_UnmanagedManager.FreeHGlobal(pBuffer, true);
        return res;
    }

    public static bool Transport_SendUnreliable(int handle, ulong sId, byte[] message, ref uint asyncId)
    {
        // Same copy and release steps as Transport_SendReliable, through the unreliable entry
        // point.
        IntPtr pBuffer = Util_UnmanagedManager.AllocHGlobal(message.Length, true);
        Marshal.Copy(message, 0, pBuffer, message.Length);
        asyncId = PublishAsyncId();
        bool res = Transport_SendUnreliableInt(handle, sId, pBuffer, message.Length, asyncId);
        Util_UnmanagedManager.FreeHGlobal(pBuffer, true);
        return res;
    }

    /// <summary>
    /// Reads the station that data.sId names. The name is UTF-16, data.length chars long.
    /// </summary>
    public static bool Transport_GetStationData(ref WUPP_STATION_DATA data)
    {
        // The name block holds PLAYER_NAME_MAX_DATA_SIZE UTF-16 chars plus one more, two bytes
        // each: a maximum of 10 chars gives 22 bytes. The token block is
        // IDENTIFICATION_TOKEN_MAX_DATA_SIZE bytes.
        IntPtr pName = Util_UnmanagedManager.AllocHGlobal(sizeof(char) * ((int)PLAYER_NAME_MAX_DATA_SIZE + 1), true);
        IntPtr pToken = Util_UnmanagedManager.AllocHGlobal((int)IDENTIFICATION_TOKEN_MAX_DATA_SIZE, true);
        bool res = GetStationDataInt(pName, ref data.length, ref data.language, ref data.pId, pToken, data.sId);
        // Only a successful call overwrites name and token; on failure they keep their old values,
        // though length, language and pId go by ref and may already have been written.
        if (res)
        {
            ExchangeStationData(ref data, pName, pToken);
        }
        Util_UnmanagedManager.FreeHGlobal(pToken, true);
        Util_UnmanagedManager.FreeHGlobal(pName, true);
        return res;
    }

    public static bool Transport_GetStationDataByStationIndex(ref WUPP_STATION_DATA data, uint stationIndex)
    {
        IntPtr pName = Util_UnmanagedManager.AllocHGlobal(sizeof(char) * ((int)PLAYER_NAME_MAX_DATA_SIZE + 1), true);
        IntPtr pToken = Util_UnmanagedManager.AllocHGlobal((int)IDENTIFICATION_TOKEN_MAX_DATA_SIZE, true);
        // Same as Transport_GetStationData, but the station is chosen by index and its sId comes
        // back through data.sId.
        bool res = GetStationDataByStationIndexInt(pName, ref data.length, ref data.language, ref data.pId, pToken, stationIndex, ref data.sId);
        if (res)
        {
            ExchangeStationData(ref data, pName, pToken);
        }
        Util_UnmanagedManager.FreeHGlobal(pToken, true);
        Util_UnmanagedManager.FreeHGlobal(pName, true);
        return res;
    }

    private static void ExchangeStationData(ref WUPP_STATION_DATA data, IntPtr pName, IntPtr pToken)
    {
        // PtrToStringUni reads exactly data.length chars, so no terminator is needed here; the
        // token is always copied at its full maximum size.
        data.name = Marshal.PtrToStringUni(pName, data.length);
        data.token = new byte[IDENTIFICATION_TOKEN_MAX_DATA_SIZE];
        Marshal.Copy(pToken, data.token, 0, data.token.Length);
    }

    //=============================================
    // Session
    //=============================================
    public static bool Session_OpenParticipationAsync(ref uint asyncId)
    {
        // Each open or close request gets its own fresh async id.
        asyncId = PublishAsyncId();
        return Session_OpenParticipationAsyncInt(asyncId);
    }

    public static bool Session_CloseParticipationAsync(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Session_CloseParticipationAsyncInt(asyncId);
    }

    //=============================================
    // Sync
    //=============================================
    /// <summary>
    /// Keeps the setting, so that the unit size of each data id is known when data is read.
    /// </summary>
    public static bool Sync_Initialize(WUPP_SYNC_SETTING setting, ref uint asyncId)
    {
        // Stored before conversion, so it stays in place even if the native call returns false.
        s_Sync_Setting = setting;
        WUPP_SYNC_SETTING_INT setting_int = new WUPP_SYNC_SETTING_INT();
        setting_int.dataCompressionLevel = setting.dataCompressionLevel;
        // pDataUnitSize must not be null: its Length gives both the count sent to the library and
        // the number of entries converted.
        setting_int.dataUnitSizeNum = (uint)setting.pDataUnitSize.Length;
        setting_int.pDataUnitSize = ConvertUintArrayIntoCUintArray(setting.pDataUnitSize, setting.pDataUnitSize.Length);
        // The bool goes over as an int, 1 for true and 0 for false.
        setting_int.isUsingChangeDelay = setting.isUsingChangeDelay ? 1 : 0;
        setting_int.maxDelay = setting.maxDelay;
        setting_int.timeoutFrame = setting.timeoutFrame;

        IntPtr pSetting = Util_UnmanagedManager.AllocHGlobal(Marshal.SizeOf(setting_int), true);
        Marshal.StructureToPtr(setting_int, pSetting, false);
        asyncId = PublishAsyncId();
        bool res = Sync_InitializeInt(pSetting, asyncId);
        // The setting block and the unit-size array are freed as soon as the call returns.
        Util_UnmanagedManager.FreeHGlobal(pSetting, true);
        if (setting_int.pDataUnitSize != IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(setting_int.pDataUnitSize, true);
        }
        return res;
    }

    public static bool Sync_Finalize(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Sync_FinalizeInt(asyncId);
    }

    public static bool Sync_Start(ref uint asyncId, uint usingDataIdBitmap, int delay, int sendPeriod)
    {
        // usingDataIdBitmap, delay and sendPeriod are passed through unchanged with the fresh id.
        asyncId = PublishAsyncId();
        return Sync_StartInt(asyncId, usingDataIdBitmap, delay, sendPeriod);
    }

    public static bool Sync_End(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Sync_EndInt(asyncId);
    }

    public static bool Sync_EndAlone(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Sync_EndAloneInt(asyncId);
    }

    public static bool Sync_GetDataIsArrived()
    {
        return Sync_GetDataIsArrivedInt();
    }

    public static SyncState Sync_GetSyncState()
    {
        // The int from the library is cast without a check, so a value outside SyncState's members
        // still comes back typed as SyncState.
        return (SyncState)Sync_GetSyncStateInt();
    }

    public static void Sync_SetSyncData(uint dataId, byte[] buffer)
    {
        // The data is copied into its own block and freed once Sync_SetSyncDataInt returns, so the
        // caller may change buffer afterwards.
        IntPtr pBuffer = Util_UnmanagedManager.AllocHGlobal(buffer.Length, true);
        Marshal.Copy(buffer, 0, pBuffer, buffer.Length);
        Sync_SetSyncDataInt(dataId, pBuffer, buffer.Length);
        Util_UnmanagedManager.FreeHGlobal(pBuffer, true);
    }

    /// <summary>
    /// Copies size bytes of the station's data into buffer. A buffer that is missing or too short
    /// is replaced by a new one.
    /// </summary>
    public static bool Sync_GetSyncData(int size, uint stationIndex, ref byte[] buffer, uint dataId, ref ulong sid)
    {
        // size is not passed to the library; it sets both the block and the number of bytes copied
        // out, and Sync_GetSyncDataSize gives the unit size of dataId.
        IntPtr pBuffer = Util_UnmanagedManager.AllocHGlobal(size, true);
        bool res = Sync_GetSyncDataInt(stationIndex, dataId, pBuffer, ref sid);
        if (res)
        {
            // A buffer already long enough is reused: with size 8 and a 16-byte buffer, bytes 8 to
            // 15 keep their old contents. On failure buffer is left as it was.
            if (buffer == null || buffer.Length < size)
            {
                buffer = new byte[size];
            }
            Marshal.Copy(pBuffer, buffer, 0, size);
        }
        Util_UnmanagedManager.FreeHGlobal(pBuffer, true);
        return res;
    }

    public static uint Sync_GetSyncDataSize(uint dataId)
    {
        // Reads the setting kept by Sync_Initialize; dataId indexes pDataUnitSize directly, so it
        // must be below the number of unit sizes given there or the lookup throws.
        return s_Sync_Setting.pDataUnitSize[dataId];
    }
}
