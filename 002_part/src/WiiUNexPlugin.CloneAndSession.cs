/*
 * Static wrappers that send clone, session, Inet and common-init requests to a native plugin
 * layer, converting managed arguments into unmanaged memory for each call. Most asynchronous
 * wrappers publish a fresh id with PublishAsyncId, write it to the caller's ref asyncId, and pass
 * the same id to the native call, so the caller can match that request to its completion. Clone
 * registration, unregistration and deletion work in two phases: entries are first staged one at a
 * time, then a single asynchronous call commits the batch. Session requests build "_INT" mirror
 * structs whose strings and arrays live in unmanaged buffers, marshal them into one block, and
 * release every buffer after the native call returns. Session_Initialize records the browsed-list
 * length that Session_GetSessionInfoList later uses to size its results, and Session_Update drains
 * native session events into a shared per-id cache and a callback.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
public partial class WiiUNexPlugin : MonoBehaviour
{
    public static bool Clone_Stop(ref uint asyncId)
    {
        // asyncId is written before the native call, so the caller holds the id even when the call
        // returns false.
        asyncId = PublishAsyncId();
        return Clone_StopInt(asyncId);
    }

    public static bool Clone_RegulateClock(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Clone_RegulateClockInt(asyncId);
    }

    public static CloneState Clone_GetCloneState()
    {
        // The native integer is cast straight to the enum, so a value with no matching member
        // passes through unchanged.
        return (CloneState)Clone_GetCloneStateInt();
    }

    public static CloneProtocolError Clone_GetCloneProtocolError()
    {
        return (CloneProtocolError)Clone_GetCloneProtocolErrorInt();
    }

    public static bool Clone_SearchSendClone(ref uint asyncId, uint cid)
    {
        asyncId = PublishAsyncId();
        return Clone_SearchSendCloneInt(asyncId, cid);
    }

    public static bool Clone_SearchAtomicSharingClone(ref uint asyncId, uint cid)
    {
        asyncId = PublishAsyncId();
        return Clone_SearchAtomicSharingCloneInt(asyncId, cid);
    }
    
    public static bool Clone_SearchSequentialSharingClone(ref uint asyncId, uint cid)
    {
        asyncId = PublishAsyncId();
        return Clone_SearchSequentialSharingCloneInt(asyncId, cid);
    }

    public static bool Clone_GetLockStatus(ref uint asyncId, uint cid)
    {
        asyncId = PublishAsyncId();
        return Clone_GetLockStatusInt(asyncId, cid);
    }

    public static bool Clone_TryLock(ref uint asyncId, uint cid)
    {
        asyncId = PublishAsyncId();
        return Clone_TryLockInt(asyncId, cid);
    }

    public static bool Clone_UnLock(ref uint asyncId, uint cid)
    {
        asyncId = PublishAsyncId();
        return Clone_UnLockInt(asyncId, cid);
    }

    public static bool Clone_SearchReceiveClone(ref uint asyncId, uint cid, uint sid)
    {
        // A station index at or above MAX_STATION_NUM is rejected before an id is published, so
        // asyncId keeps its previous value on this path.
        if (sid >= MAX_STATION_NUM) return false;
        asyncId = PublishAsyncId();
        // The native call takes the station index before the clone id, which is the reverse of
        // this method's parameter order.
        return Clone_SearchReceiveCloneInt(asyncId, sid, cid);
    }

    public static bool Clone_RegisterClone(ref uint asyncId, int cloneType, uint cid, uint sid = MAX_STATION_NUM)
    {
        // Only receive clones need a real station; the default sid of MAX_STATION_NUM fails this
        // check, so receive callers must pass sid explicitly, while other types may keep the
        // default.
        if ((int)SEND_RECV_CLONE_TYPE.SEND_RECV_CLONE_TYPE_RECV == cloneType)
        {
            if (sid >= MAX_STATION_NUM) return false;
        }
        // Staging the entry comes first, and an id is published only when staging succeeds; if
        // staging fails, asyncId is left untouched and no commit is sent.
        if (Clone_SetRegisterCloneInt(cloneType,cid,sid))
        {
            asyncId = PublishAsyncId();
            return Clone_RegisterCloneInt(asyncId);
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Batch form: cid and sid are indexed by cloneType.Length, so they must be at least as long.
    /// This overload does not check the receive-clone station range. With empty arrays nothing is
    /// staged, but an id is still published and the commit is still sent.
    /// </summary>
    public static bool Clone_RegisterClone(ref uint asyncId,int[] cloneType,uint[] cid, uint[] sid ) {
        var res = true;
        for (int i = 0; i < cloneType.Length; i++) {
            // res is always true when this line runs because any failure returns at once, so the
            // result depends only on this staging call. Entries staged before a failure are not
            // withdrawn here.
            res = res&Clone_SetRegisterCloneInt(cloneType[i], cid[i], sid[i]);
            if (!res) return false;
        }
        asyncId = PublishAsyncId(); 
        res = Clone_RegisterCloneInt(asyncId);
        return res;
    }

    /// <summary>
    /// Mirrors Clone_RegisterClone: the same receive-station check, staging first, and an id
    /// published only after staging succeeds.
    /// </summary>
    public static bool Clone_UnregisterClone(ref uint asyncId, int cloneType, uint cid, uint sid = MAX_STATION_NUM) {
        if ((int)SEND_RECV_CLONE_TYPE.SEND_RECV_CLONE_TYPE_RECV == cloneType)
        {
            if (sid >= MAX_STATION_NUM) return false;
        }
        if (Clone_SetUnregisterCloneInt(cloneType, cid, sid))
        {
            asyncId = PublishAsyncId();
            return Clone_UnregisterCloneInt(asyncId);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Batch form of unregistration. It stops at the first staging failure without publishing an
    /// id. With empty arrays, it goes straight to a commit.
    /// </summary>
    public static bool Clone_UnregisterClone(ref uint asyncId, int[] cloneType, uint[] cid, uint[] sid)
    {
        var res = true;
        for (int i = 0; i < cloneType.Length; i++)
        {
            res = res & Clone_SetUnregisterCloneInt(cloneType[i], cid[i], sid[i]);
            if (!res) return false;
        }
        asyncId = PublishAsyncId();
        res = Clone_UnregisterCloneInt(asyncId);
        return res;
    }

    /// <summary>
    /// Synchronous: no async id is published, and the native result is returned directly once the
    /// receive-station check passes.
    /// </summary>
    public static bool Clone_CreateClone(int cloneType,uint cid, uint sid = MAX_STATION_NUM) {
        if ((int)SEND_RECV_CLONE_TYPE.SEND_RECV_CLONE_TYPE_RECV == cloneType)
        {
            if (sid >= MAX_STATION_NUM) return false;
        }
        return Clone_CreateCloneInt(cloneType, cid, sid);
    }

    public static bool Clone_DeleteClone(ref uint asyncId, int cloneType, uint cid, uint sid = MAX_STATION_NUM) {
        if ((int)SEND_RECV_CLONE_TYPE.SEND_RECV_CLONE_TYPE_RECV == cloneType)
        {
            if (sid >= MAX_STATION_NUM) return false;
        }

        // The staging push's result is not examined, so the id is published and the commit sent
        // whenever the station check passes.
        Clone_PushDeleteCloneInt(cloneType, cid, sid);
        asyncId = PublishAsyncId();
        return Clone_DeleteCloneInt(asyncId);
    }
    /// <summary>
    /// The parameter order here is cid, sid, cloneType, unlike the other batch overloads. Iteration
    /// follows cloneType.Length, and there is no station check.
    /// </summary>
    public static bool Clone_DeleteClone(ref uint asyncId, uint[] cid, uint[] sid, int[] cloneType)
    {
        for (var i = 0; i < cloneType.Length; i++) {
            Clone_PushDeleteCloneInt(cloneType[i], cid[i], sid[i]);
        }
        asyncId = PublishAsyncId();
        return Clone_DeleteCloneInt(asyncId);
    }
    /// <summary>
    /// Each bulk operation needs only a fresh id; no staging step comes before it.
    /// </summary>
    public static bool Clone_DeleteAllClone(ref uint asyncId) {
        asyncId = PublishAsyncId();
        return Clone_DeleteAllCloneInt(asyncId);
    }
    public static bool Clone_UnregisterAllElement(ref uint asyncId) {
        asyncId = PublishAsyncId();
        return Clone_UnregisterAllElementInt(asyncId);
    }
    public static bool Clone_UnregisterAllClone(ref uint asyncId) {
        asyncId = PublishAsyncId();
        return Clone_UnregisterAllCloneInt(asyncId);
    }

    /// <summary>
    /// Copies one blittable or marshalable struct into a temporary unmanaged buffer of
    /// Marshal.SizeOf(T) bytes and hands its address to the native push. The buffer is freed as
    /// soon as the call returns, so the pointer is not valid after this method ends.
    /// </summary>
    public static bool Clone_SetElementValue<T>(T data, uint elementId, uint cid, uint sid, int cloneType) where T :struct
    {
        var res = false;
        int iSize = Marshal.SizeOf(typeof(T));
        IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: false);
        Marshal.StructureToPtr(data, ptr, fDeleteOld: false);
        res = Clone_PushElementValueInt(ptr, elementId, cid, sid, cloneType);
        Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: false);
        return res;
    }

    /// <summary>
    /// Unlike the register batch, this loop does not stop on failure: the non-short-circuit &amp;
    /// still pushes every entry. The method returns false if any push failed; for example, results
    /// true, false, true give false.
    /// </summary>
    public static bool Clone_SetElementValue<T>(T[] data, uint[] elementId, uint[] cid, uint[] sid, int[] cloneType) where T : struct
    {
        var res = true;
        for (int i = 0; i < elementId.Length; i++)
        {
            // One buffer is allocated and freed per element, so each native push sees its own
            // copy, which is released before the next element is marshaled.
            int iSize = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: false);
            Marshal.StructureToPtr(data[i], ptr, fDeleteOld: false);
            res = res & Clone_PushElementValueInt(ptr, elementId[i], cid[i], sid[i], cloneType[i]);
            Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: false);
        }
        return res;
    }
    /// <summary>
    /// Accepts buffers the caller has already filled and takes ownership of them: each one is freed
    /// right after its push, with the same isUnicode:false flag that the generic overloads use.
    /// Callers must not reuse or free these pointers afterward.
    /// </summary>
    public static bool Clone_SetElementValueIntPtr( IntPtr[] data, uint[] elementId, uint[] cid, uint[] sid, int[] cloneType)
    {
        var res = true;
        for (int i = 0; i < elementId.Length; i++)
        {
            // As in the generic batch, every element is pushed even after a failure, and the
            // combined result is false if any push failed.
            res = res & Clone_PushElementValueInt(data[i], elementId[i], cid[i], sid[i], cloneType[i]);
            Util_UnmanagedManager.FreeHGlobal(data[i], isUnicode: false);
        }
        return res;
    }






    public static bool InitializePiaCommon( ref uint asyncId)
    {
        // The native result is discarded, so this wrapper reports true regardless of what the
        // native layer did.
        asyncId = PublishAsyncId();
        InitializePiaCommonInt(asyncId);
        return true;
    }
    public static bool FinalizePiaCommon( ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return FinalizePiaCommonInt(asyncId);
    }

    public static bool Inet_InitializeAsync(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Inet_InitializeInt(asyncId);
    }
    public static bool Inet_FinalizeAsync( ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Inet_FinalizeInt(asyncId);
    }
    /// <summary>
    /// The void wrappers give callers only the published id, with no immediate success flag.
    /// </summary>
    public static void Inet_UpdateGatheringIdAsync( ref uint asyncId, uint gatheringId)
    {
        asyncId = PublishAsyncId();
        Inet_UpdateGatheringIdInt(asyncId, gatheringId);
    }
    public static void Inet_StopNatSessionAsync(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        Inet_StopNatSessionInt(asyncId);
    }
    public static void Inet_CleanupNatSessionAsync(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        Inet_CleanupNatSessionInt(asyncId);
    }


    /// <summary>
    /// Builds the native-layout create-session struct. Each string and byte array is copied into
    /// its own unmanaged buffer, and the result must later be passed to
    /// Free(WUPP_CREATE_SESSION_SETTING_INT) to release them.
    /// </summary>
    private static WUPP_CREATE_SESSION_SETTING_INT MakeWUPP_CREATE_SESSION_SETTING_INT(WUPP_CREATE_SESSION_SETTING setting)
    {
        WUPP_CREATE_SESSION_SETTING_INT result = new WUPP_CREATE_SESSION_SETTING_INT();

        result.maxParticipants = setting.maxParticipants;
        result.minParticipants = setting.minParticipants;
        result.gameMode = setting.gameMode;
        result.sessionType = setting.sessionType;
        result.userPasswordLength = setting.userPasswordLength;
        result.applicationDataSize = setting.applicationDataSize;
        result.applicationDataInternalOffset = setting.applicationDataInternalOffset;
        // The native struct carries flags as integers, so true becomes 1 and false becomes 0.
        result.openParticipation = setting.openParticipation == true ? 1 : 0;
        // A terminating NUL is appended, and the size counts two bytes per UTF-16 char; for
        // example, "abc" becomes four chars and eight bytes. A null description concatenates to a
        // lone terminator, giving two bytes.
        var description = setting.pDescription + '\0';
        int descriptionSize = sizeof(char) * description.Length;
        result.pDescription = Util_UnmanagedManager.AllocHGlobal(descriptionSize, isUnicode: true);

        var descriptionChars = description.ToCharArray();
        Marshal.Copy(descriptionChars, 0, result.pDescription, descriptionChars.Length);

        // The password is handled the same way as the description: it is NUL-terminated UTF-16,
        // and a null password becomes an empty terminated string.
        var userPassword = setting.pUserPassword + '\0';
        int userPasswordSize = sizeof(char) * userPassword.Length;
        result.pUserPassword = Util_UnmanagedManager.AllocHGlobal(userPasswordSize, isUnicode: true);

        var userPasswordChars = userPassword.ToCharArray();
        Marshal.Copy(userPasswordChars, 0, result.pUserPassword, userPasswordChars.Length);

        // The pointer is preset to zero so that Free can tell an absent attribute array from an
        // allocated one.
        result.pAttribute = System.IntPtr.Zero;
        if (setting.pAttribute != null)
        {
            result.pAttribute = ConvertUintArrayIntoCUintArray(setting.pAttribute,setting.pAttribute.Length);
        }
        result.pApplicationDataBuffer = System.IntPtr.Zero;
        // Application data is copied only when non-empty. A null or zero-length array leaves the
        // pointer zero, and Free then skips it.
        if (setting.pApplicationDataBuffer != null && setting.pApplicationDataBuffer.Length > 0)
        {
            result.pApplicationDataBuffer = Util_UnmanagedManager.AllocHGlobal(setting.pApplicationDataBuffer.Length, isUnicode: true);
            Marshal.Copy(setting.pApplicationDataBuffer, 0, result.pApplicationDataBuffer, setting.pApplicationDataBuffer.Length);
        }
        return result;
    }


    /// <summary>
    /// The two string buffers are freed unconditionally because the Make method always allocates
    /// them. The optional buffers are freed only when their pointers are non-zero.
    /// </summary>
    private static void Free(WUPP_CREATE_SESSION_SETTING_INT result)
    {
        Util_UnmanagedManager.FreeHGlobal(result.pUserPassword, isUnicode: true);
        Util_UnmanagedManager.FreeHGlobal(result.pDescription, isUnicode: true);

        if (result.pAttribute != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttribute, isUnicode: true);
        }
        if (result.pApplicationDataBuffer != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pApplicationDataBuffer, isUnicode: true);
        }
    }
    /// <summary>
    /// Builds the native-layout join struct. Both passwords are always copied as NUL-terminated
    /// UTF-16 buffers, and the matching Free overload releases both.
    /// </summary>
    private static WUPP_JOIN_SESSION_SETTING_INT MakeWUPP_JOIN_SESSION_SETTING_INT(WUPP_JOIN_SESSION_SETTING setting)
    {
        WUPP_JOIN_SESSION_SETTING_INT result = new WUPP_JOIN_SESSION_SETTING_INT();

        result.sessionId = setting.sessionId;
        result.userPasswordLength = setting.userPasswordLength;
        result.systemPasswordLength = setting.systemPasswordLength;

        // The byte size is 2 × (length + 1). A null system password still yields a two-byte buffer
        // that holds only the terminator.
        var systemPassword = setting.pSystemPassword + '\0';
        int systemPasswordSize = sizeof(char) * systemPassword.Length;
        result.pSystemPassword = Util_UnmanagedManager.AllocHGlobal(systemPasswordSize, isUnicode: true);
        var systemPasswordChars = systemPassword.ToCharArray();
        Marshal.Copy(systemPasswordChars, 0, result.pSystemPassword, systemPasswordChars.Length);

        var userPassword = setting.pUserPassword + '\0';
        int userPasswordSize = sizeof(char) * userPassword.Length;
        result.pUserPassword = Util_UnmanagedManager.AllocHGlobal(userPasswordSize, isUnicode: true);

        var userPasswordChars = userPassword.ToCharArray();
        Marshal.Copy(userPasswordChars, 0, result.pUserPassword, userPasswordChars.Length);


        return result;
    }

    private static void Free(WUPP_JOIN_SESSION_SETTING_INT result)
    {
        Util_UnmanagedManager.FreeHGlobal(result.pUserPassword, isUnicode: true);
        Util_UnmanagedManager.FreeHGlobal(result.pSystemPassword, isUnicode: true);
    }

    /// <summary>
    /// Every pointer is zeroed first, so a null criteria object produces a struct with default
    /// numeric fields and no buffers, which the matching Free overload releases without freeing
    /// anything.
    /// </summary>
    private static WUPP_SESSION_SEARCH_CRITERIA_INT MakeWUPP_SESSION_SEARCH_CRITERIA_INT(WUPP_SESSION_SEARCH_CRITERIA criteria)
    {

        WUPP_SESSION_SEARCH_CRITERIA_INT result = new WUPP_SESSION_SEARCH_CRITERIA_INT();
        result.pAttributeList1 = System.IntPtr.Zero;
        result.pAttributeList2 = System.IntPtr.Zero;
        result.pAttributeList3 = System.IntPtr.Zero;
        result.pAttributeList4 = System.IntPtr.Zero;
        result.pAttributeList5 = System.IntPtr.Zero;
        result.pAttributeList6 = System.IntPtr.Zero;
        result.pAttributeSizeList = System.IntPtr.Zero;
        result.pAttributeRangeMin = System.IntPtr.Zero;
        result.pAttributeRangeMax = System.IntPtr.Zero;

        if (criteria == null) return result;

        result.gameMode = criteria.gameMode;
        result.sessionType = criteria.sessionType;
        result.selectionMethod = criteria.selectionMethod;
        result.maxParticipantsRangeMax = criteria.maxParticipantsRangeMax;
        result.maxParticipantsRangeMin = criteria.maxParticipantsRangeMin;
        result.maxParticipants = criteria.maxParticipants;
        result.minParticipantsRangeMax = criteria.minParticipantsRangeMax;
        result.minParticipantsRangeMin = criteria.minParticipantsRangeMin;
        result.resultRangeOffset = criteria.resultRangeOffset;
        result.resultRangeSize = criteria.resultRangeSize;
        result.minParticipants = criteria.minParticipants;
        // Each boolean filter is flattened to 1 or 0 for the native struct.
        result.excludeNonHostPid = criteria.excludeNonHostPid == true ? 1 : 0;
        result.excludeUserPasswordSet = criteria.excludeUserPasswordSet == true ? 1 : 0;
        result.setGameMode = criteria.setGameMode == true ? 1 : 0;
        result.jointSession = criteria.jointSession == true ? 1 : 0;
        result.openedOnly = criteria.openedOnly == true ? 1 : 0;
        result.vacantOnly = criteria.vacantOnly == true ? 1 : 0;
        result.minParticipantsMode = criteria.minParticipantsMode;
        result.maxParticipantsMode = criteria.maxParticipantsMode;
        // Only these two flags are logged. The other converted fields are not echoed.
        WUNP_LOG("result.excludeNonHostPid  " + result.excludeNonHostPid);
        WUNP_LOG("result.excludeUserPasswordSet  " + result.excludeUserPasswordSet);

        // Each optional attribute array is converted only when present. An absent list stays zero,
        // which both the native side's input and Free rely on to mean "no buffer".
        if (criteria.pAttributeList1!=null)
        {
            result.pAttributeList1 = ConvertUintArrayIntoCUintArray(criteria.pAttributeList1, criteria.pAttributeList1.Length);
        } else {
            result.pAttributeList1 = System.IntPtr.Zero;
        }
        if (criteria.pAttributeList2!=null) {
            result.pAttributeList2 = ConvertUintArrayIntoCUintArray(criteria.pAttributeList2, criteria.pAttributeList2.Length);
        }else{
            result.pAttributeList2 = System.IntPtr.Zero;
        }
        if (criteria.pAttributeList3!=null) {
            result.pAttributeList3 = ConvertUintArrayIntoCUintArray(criteria.pAttributeList3,criteria.pAttributeList3.Length);
        } else {
            result.pAttributeList3 = System.IntPtr.Zero;
        }
        if (criteria.pAttributeList4!=null) {
            result.pAttributeList4 = ConvertUintArrayIntoCUintArray(criteria.pAttributeList4, criteria.pAttributeList4.Length);
        } else {
            result.pAttributeList4 = System.IntPtr.Zero;
        }
        if (criteria.pAttributeList5!=null) {
            result.pAttributeList5 = ConvertUintArrayIntoCUintArray(criteria.pAttributeList5, criteria.pAttributeList5.Length);
        } else {
            result.pAttributeList5 = System.IntPtr.Zero;
        }
        if (criteria.pAttributeList6 != null)
        {
            result.pAttributeList6 = ConvertUintArrayIntoCUintArray(criteria.pAttributeList6, criteria.pAttributeList6.Length);
        }
        else
        {
            result.pAttributeList6 = System.IntPtr.Zero;
        }
        if (criteria.pAttributeSizeList!=null) {
            result.pAttributeSizeList = ConvertUintArrayIntoCUintArray(criteria.pAttributeSizeList,criteria.pAttributeSizeList.Length);
        } else {
            result.pAttributeSizeList = System.IntPtr.Zero;
        }
        if (criteria.pAttributeRangeMin != null)
        {
            result.pAttributeRangeMin = ConvertUintArrayIntoCUintArray(criteria.pAttributeRangeMin,criteria.pAttributeRangeMin.Length);
        }
        else
        {
            result.pAttributeRangeMin = System.IntPtr.Zero;
        }
        if (criteria.pAttributeRangeMax != null)
        {
            result.pAttributeRangeMax = ConvertUintArrayIntoCUintArray(criteria.pAttributeRangeMax, criteria.pAttributeRangeMax.Length);
        }
        else
        {
            result.pAttributeRangeMax = System.IntPtr.Zero;
        }
        return result;
    }

    /// <summary>
    /// Frees only the buffers that MakeWUPP_SESSION_SEARCH_CRITERIA_INT actually allocated, as
    /// shown by non-zero pointers. It is safe on a struct built from null criteria, which holds no
    /// buffers.
    /// </summary>
    private static void Free(WUPP_SESSION_SEARCH_CRITERIA_INT result)
    {
        if (result.pAttributeList1 != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeList1, isUnicode: true);
        }
        if (result.pAttributeList2 != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeList2,isUnicode: true);
        }
        if (result.pAttributeList3!=System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeList3, isUnicode: true);
        }
        if (result.pAttributeList4 != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeList4, isUnicode: true);
        }
        if (result.pAttributeList5 != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeList5, isUnicode: true);
        }
        if (result.pAttributeList6 != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeList6, isUnicode: true);
        }
        if (result.pAttributeSizeList != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeSizeList, isUnicode: true);
        }
        if (result.pAttributeRangeMin != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeRangeMin, isUnicode: true);
        }
        if (result.pAttributeRangeMax != System.IntPtr.Zero)
        {
            Util_UnmanagedManager.FreeHGlobal(result.pAttributeRangeMax, isUnicode: true);
        }
    }


    // session
    public static bool Session_GetSessionInfoList( ref WUPP_SESSION_INFO_LIST list)
    {
        // Result arrays are sized by s_BrowsedSessionInfoListNum, which Session_Initialize sets,
        // so that call must come first for the count to match the native list. These fresh arrays
        // make the null checks below always true.
        list.pGameMode = new uint[s_BrowsedSessionInfoListNum];
        list.pSessionId = new uint[s_BrowsedSessionInfoListNum];
        list.pCurrentParticipants = new uint[s_BrowsedSessionInfoListNum];
        list.pMaxParticipants = new uint[s_BrowsedSessionInfoListNum];
        var res = true;
        WUPP_SESSION_INFO_LIST_INT listInt = new WUPP_SESSION_INFO_LIST_INT();
        listInt.pGameMode = System.IntPtr.Zero;
        if (list.pGameMode != null)
        {
            listInt.pGameMode = ConvertUintArrayIntoCUintArray(list.pGameMode,list.pGameMode.Length);
        }
        listInt.pSessionId = System.IntPtr.Zero;
        if (list.pSessionId != null)
        {
            listInt.pSessionId = ConvertUintArrayIntoCUintArray( list.pSessionId, list.pSessionId.Length);
        }
        listInt.pCurrentParticipants = System.IntPtr.Zero;
        if (list.pCurrentParticipants != null)
        {
            listInt.pCurrentParticipants = ConvertUintArrayIntoCUintArray(list.pCurrentParticipants,list.pCurrentParticipants.Length);
        }
        listInt.pMaxParticipants = System.IntPtr.Zero;
        if (list.pMaxParticipants != null)
        {
            listInt.pMaxParticipants = ConvertUintArrayIntoCUintArray(list.pMaxParticipants, list.pMaxParticipants.Length);
        }

        // The list struct, which holds four array pointers, is itself marshaled into an unmanaged
        // block so the native call can fill the arrays behind those pointers.
        int iSize = Marshal.SizeOf(listInt);
        IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
        Marshal.StructureToPtr(listInt, ptr, fDeleteOld: false);
        res = GetSessionInfoListInt(ptr);
        // The struct is read back after the call and its pointers are used for the copy, so any
        // pointer the native side wrote into the block is honored instead of the originals.
        WUPP_SESSION_INFO_LIST_INT listReadBack = (WUPP_SESSION_INFO_LIST_INT)Marshal.PtrToStructure(ptr, typeof(WUPP_SESSION_INFO_LIST_INT));
        // deep copy.
        IntPtr pGameMode = listReadBack.pGameMode;
        IntPtr pSessionId = listReadBack.pSessionId;
        IntPtr pCurrentParticipants = listReadBack.pCurrentParticipants;
        IntPtr pMaxParticipants = listReadBack.pMaxParticipants;
        // Each array is walked in steps of Marshal.SizeOf(uint), which is four bytes. With a count
        // of 3, entries are read at byte offsets 0, 4 and 8 from each array start.
        for (var i = 0; i < s_BrowsedSessionInfoListNum; i++)
        {
            list.pGameMode[i] = (uint)Marshal.PtrToStructure(pGameMode, typeof(uint));
            list.pSessionId[i] = (uint)Marshal.PtrToStructure(pSessionId, typeof(uint));
            list.pCurrentParticipants[i] = (uint)Marshal.PtrToStructure(pCurrentParticipants, typeof(uint));
            list.pMaxParticipants[i] = (uint)Marshal.PtrToStructure(pMaxParticipants, typeof(uint));


            pGameMode = new IntPtr(pGameMode.ToInt64() + Marshal.SizeOf(typeof(uint)));
            pSessionId = new IntPtr(pSessionId.ToInt64() + Marshal.SizeOf(typeof(uint)));
            pCurrentParticipants = new IntPtr(pCurrentParticipants.ToInt64() + Marshal.SizeOf(typeof(uint)));
            pMaxParticipants = new IntPtr(pMaxParticipants.ToInt64() + Marshal.SizeOf(typeof(uint)));
        }
        // The cleanup frees the buffers this method allocated (listInt), not any pointers read
        // back, so memory the native side supplied is not freed here.
        Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: true);

        if (list.pMaxParticipants != null)
        {
            Util_UnmanagedManager.FreeHGlobal(listInt.pMaxParticipants, isUnicode: true);
        }
        if (list.pCurrentParticipants != null)
        {
            Util_UnmanagedManager.FreeHGlobal(listInt.pCurrentParticipants, isUnicode: true);
        }
        if (list.pSessionId != null)
        {
            Util_UnmanagedManager.FreeHGlobal(listInt.pSessionId, isUnicode: true);
        }
        if (list.pGameMode != null)
        {
            Util_UnmanagedManager.FreeHGlobal(listInt.pGameMode, isUnicode: true);
        }


        return res;
    }


    public static void Session_Update()
    {
        // Drains every pending native session event in one call and stops when the native side
        // reports UPDATE_ALL_END. Presetting type to that value also ends the loop if the native
        // call leaves type unchanged.
        while (true)
        {
            UInt64 id = 0;
            int type = (int)(SESSION_CALLBACK_TYPE.SESSION_CALLBACK_UPDATE_ALL_END);
            UpdatePiaSessionInt(ref id, ref type);
            if (type == (int)(SESSION_CALLBACK_TYPE.SESSION_CALLBACK_UPDATE_ALL_END)) break;

            WUPP_SESSION_UPDATEDATA data;
            // For station connect-status events, fresh station data is fetched for this id and
            // replaces any cached entry.
            if (type == (int)(SESSION_CALLBACK_TYPE.SESSION_CALLBACK_SEND_STATION_CONNECT_STATUS))
            {

                WUPP_STATION_DATA sData = new WUPP_STATION_DATA();
                sData.sId = id;

                WiiUNexPlugin.Transport_GetStationData(ref sData);
                data = new WUPP_SESSION_UPDATEDATA();
                data.stationData = sData;

            }
            else if (s_UpdateData.ContainsKey(id))
            {
                data = s_UpdateData[id];
            }
            else
            {
                data = new WUPP_SESSION_UPDATEDATA();
            }
            // The updated entry is written back to s_UpdateData, so the change is stored whether
            // WUPP_SESSION_UPDATEDATA is a struct or a class. Entries are never removed here, so
            // the cache grows by one per new id.
            data.type = type;
            s_UpdateData[id] = data;

            // Each drained event reaches the callback, if one is set, after the cache has been
            // updated.
            if (Session_UpdateCallback != null)
            {
                WiiUNexPlugin.Session_UpdateCallback.Invoke(data);
            }
        }
    }
    public static bool Session_Initialize(WUPP_SESSION_SETTING setting, ref uint asyncId) {
        asyncId = PublishAsyncId();
        // The browse count is recorded before the native call, so it is stored even if
        // initialization fails.
        s_BrowsedSessionInfoListNum = setting.browsedSessionInfoListNum;
        bool res;
        int iSize = Marshal.SizeOf(setting);
        IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
        Marshal.StructureToPtr(setting, ptr, fDeleteOld: false);
        res = InitializePiaSessionInt(ptr, asyncId);
        Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: true);
        // The native result in res is ignored, so the method always returns true.
        return true;
    }
    public static bool Session_Finalize(ref uint asyncId) {
        asyncId = PublishAsyncId();
        return Session_FinalizeInt(asyncId);
    }




    /// <summary>
    /// Token, key and optional data are each copied into temporary unmanaged buffers that are valid
    /// only for the duration of StartupSessionInt; all of them are freed before this method
    /// returns.
    /// </summary>
    public static bool Session_StartupSession(uint matchMakeGameId, bool bUsingHostMigration,
                                           byte[] pToken, byte[] pKey, int cryptoMode, ref uint asyncId,
        short[] pData = null,
                                           byte language = 0,
                                           uint maxSilenceTime = 10000u,
                                           uint keepAliveSendingInterval = 1000u)
    {
        asyncId = PublishAsyncId();
        bool res;

        IntPtr ptr = System.IntPtr.Zero;
        IntPtr ptrKey = System.IntPtr.Zero;
        IntPtr ptrData = System.IntPtr.Zero;

        if (pToken != null)
        {
            ptr = Util_UnmanagedManager.AllocHGlobal(pToken.Length, isUnicode: true);
            Marshal.Copy(pToken, 0, ptr, pToken.Length);
        }
        if (pKey != null)
        {
            ptrKey = Util_UnmanagedManager.AllocHGlobal(pKey.Length, isUnicode: true);
            Marshal.Copy(pKey, 0, ptrKey, pKey.Length);
        }
        int dataSize = 0;
        // A null or empty pData leaves ptrData zero and dataSize 0. Otherwise the buffer holds
        // Marshal.SizeOf(short) bytes per element.
        if (pData != null && pData.Length > 0) {
            dataSize =  pData.Length;
            ptrData = Util_UnmanagedManager.AllocHGlobal(Marshal.SizeOf(typeof(short))*pData.Length, isUnicode: true);
            Marshal.Copy(pData,0,ptrData, pData.Length);

        }

        // dataSize is passed as a byte, so it is the element count modulo 256; for example, 300
        // elements are reported as 44.
        res = StartupSessionInt(matchMakeGameId, bUsingHostMigration, ptr, ptrKey, cryptoMode, ptrData, language,(byte)dataSize, maxSilenceTime, keepAliveSendingInterval, asyncId);


        if (pToken != null)
        {
            Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: true);
        }
        if (pKey != null)
        {
            Util_UnmanagedManager.FreeHGlobal(ptrKey, isUnicode: true);
        }
        if (pData != null)
        {
            Util_UnmanagedManager.FreeHGlobal(ptrData, isUnicode: true);

        }
        return res;
    }
    public static bool Session_CleanupSession(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Session_CleanupSessionInt(asyncId);
    }


    /// <summary>
    /// Buffers are released in two steps after the native call: the outer struct block first, then
    /// the nested strings and arrays through Free. None of these pointers survives this method.
    /// </summary>
    public static bool Session_CreateSessionAsync(WUPP_CREATE_SESSION_SETTING pSetting, ref UInt32 asyncId)
    {
        asyncId = PublishAsyncId();

        bool res;


        WUPP_CREATE_SESSION_SETTING_INT result = MakeWUPP_CREATE_SESSION_SETTING_INT(pSetting);
        int iSize = Marshal.SizeOf(result);
        IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
        Marshal.StructureToPtr(result, ptr, fDeleteOld: false);
        res = Session_CreateSessionAsyncInt(asyncId, ptr);
        Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: true);

        Free(result);
        return res;
    }


    public static bool Session_BrowseSession(WUPP_SESSION_SEARCH_CRITERIA pSetting, ref UInt32 asyncId)
    {
        asyncId = PublishAsyncId();
        bool res;
        // A null pSetting still produces a zeroed criteria struct, which is marshaled and passed,
        // so the native side always receives a non-zero pointer here.
        WUPP_SESSION_SEARCH_CRITERIA_INT result = MakeWUPP_SESSION_SEARCH_CRITERIA_INT(pSetting);
        int iSize = Marshal.SizeOf(result);
        IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
        Marshal.StructureToPtr(result, ptr, fDeleteOld: false);
        res = Session_BrowseSessionAsyncInt(asyncId, ptr);
        Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: true);

        Free(result);
        return res;
    }
    public static bool Session_JoinSessionAsync(WUPP_JOIN_SESSION_SETTING pSetting, ref UInt32 asyncId)
    {
        asyncId = PublishAsyncId();
        bool res;
        WUPP_JOIN_SESSION_SETTING_INT result = MakeWUPP_JOIN_SESSION_SETTING_INT(pSetting);
        int iSize = Marshal.SizeOf(result);

        IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
        Marshal.StructureToPtr(result, ptr, fDeleteOld: false);

        res = Session_JoinSessionAsyncInt(asyncId, ptr);
        Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: true);
        Free(result);
        return res;
    }

    public static bool Session_LeaveSessionAsync(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return Session_LeaveSessionAsyncInt(asyncId);
    }

    /// <summary>
    /// The create setting is always marshaled. Each search criteria is optional, and a null one is
    /// passed to the native call as IntPtr.Zero rather than as a zeroed struct.
    /// </summary>
    public static bool Session_JoinRandomSessionAsync( WUPP_CREATE_SESSION_SETTING pSetting, WUPP_SESSION_SEARCH_CRITERIA pSearchSetting1,WUPP_SESSION_SEARCH_CRITERIA pSearchSetting2, ref UInt32 asyncId)
    {
        asyncId = PublishAsyncId();
        bool res;
        WUPP_CREATE_SESSION_SETTING_INT result = MakeWUPP_CREATE_SESSION_SETTING_INT(pSetting);
        int iSize = Marshal.SizeOf(result);
        IntPtr ptr = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
        Marshal.StructureToPtr(result, ptr, fDeleteOld: false);


        IntPtr ptr1 = System.IntPtr.Zero;
        // The Make method runs even for null criteria, but in that case it allocates nothing. This
        // is why Free for result1 and result2 is skipped when the matching setting is null.
        WUPP_SESSION_SEARCH_CRITERIA_INT result1 = MakeWUPP_SESSION_SEARCH_CRITERIA_INT(pSearchSetting1);
        if (pSearchSetting1 != null) {
            iSize = Marshal.SizeOf(result1);
            ptr1 = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
            Marshal.StructureToPtr(result1, ptr1, fDeleteOld: false);
        }

        IntPtr ptr2 = System.IntPtr.Zero;
        WUPP_SESSION_SEARCH_CRITERIA_INT result2 = MakeWUPP_SESSION_SEARCH_CRITERIA_INT(pSearchSetting2);
        if (pSearchSetting2 != null)
        {
            iSize = Marshal.SizeOf(result2);
            ptr2 = Util_UnmanagedManager.AllocHGlobal(iSize, isUnicode: true);
            Marshal.StructureToPtr(result2, ptr2, fDeleteOld: false);
        }
        // All three blocks and their nested buffers must stay allocated until this call returns.
        // They are released only after it.
        res = Session_JoinRandomSessionInt(asyncId, ptr, ptr1, ptr2);
        Util_UnmanagedManager.FreeHGlobal(ptr, isUnicode: true);
        Free(result);

        if (pSearchSetting1 != null) {
            Free(result1);
            Util_UnmanagedManager.FreeHGlobal(ptr1, isUnicode: true);
        }
        if (pSearchSetting2 != null)
        {
            Free(result2);
            Util_UnmanagedManager.FreeHGlobal(ptr2, isUnicode: true);
        }
        return res;
    }
}
