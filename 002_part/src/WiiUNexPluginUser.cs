// Engine module CS File
// Platform Support : NINTENDO


using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Maps each element type number to a primitive size and gets an unmanaged buffer of that size, so
/// a caller can hold one element value outside the managed heap, as the IntPtr in
/// WUPP_CLONE_ELEMENTVALUE_INT does.
/// </summary>
public class WiiUNexPluginUser : MonoBehaviour{

    /// <summary>
    /// Type numbers 0 to 9 each select one primitive type in GetElementIntPtr, in the order SByte,
    /// Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double.
    /// </summary>
    public const int WUPP_USERCLONE_TYPENUM_00 = 0x00;
    public const int WUPP_USERCLONE_TYPENUM_01 = 0x01;
    public const int WUPP_USERCLONE_TYPENUM_02 = 0x02;
    public const int WUPP_USERCLONE_TYPENUM_03 = 0x03;
    public const int WUPP_USERCLONE_TYPENUM_04 = 0x04;
    public const int WUPP_USERCLONE_TYPENUM_05 = 0x05;
    public const int WUPP_USERCLONE_TYPENUM_06 = 0x06;
    public const int WUPP_USERCLONE_TYPENUM_07 = 0x07;
    public const int WUPP_USERCLONE_TYPENUM_08 = 0x08;
    public const int WUPP_USERCLONE_TYPENUM_09 = 0x09;
    /// <summary>
    /// Equals the count of defined type numbers (10), so it works as an upper bound;
    /// GetElementIntPtr has no branch for it.
    /// </summary>
    public const int WUPP_USERCLONE_TYPENUM_MAX = 0x0A;

    /// <summary>
    /// Checks the number against each constant in turn and takes the Marshal.SizeOf size of the
    /// matching type; for example 6 selects Int64 and gives 8 bytes, and 8 selects Single and gives
    /// 4.
    /// </summary>
    public static IntPtr GetElementIntPtr(uint elementTypeNum)
    {
        // Any number outside 0 to 9 matches no branch, so size stays 0 and is still passed to the
        // allocation below.
        int size = 0;
        if (elementTypeNum == WUPP_USERCLONE_TYPENUM_00)
        {
            size = Marshal.SizeOf(typeof(System.SByte));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_01)
        {
            size = Marshal.SizeOf(typeof(System.Byte));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_02)
        {
            size = Marshal.SizeOf(typeof(System.Int16));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_03)
        {
            size = Marshal.SizeOf(typeof(System.UInt16));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_04)
        {
            size = Marshal.SizeOf(typeof(System.Int32));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_05)
        {
            size = Marshal.SizeOf(typeof(System.UInt32));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_06)
        {
            size = Marshal.SizeOf(typeof(System.Int64));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_07)
        {
            size = Marshal.SizeOf(typeof(System.UInt64));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_08)
        {
            size = Marshal.SizeOf(typeof(System.Single));
        }
        else if (elementTypeNum == WUPP_USERCLONE_TYPENUM_09)
        {
            size = Marshal.SizeOf(typeof(System.Double));
        }


        return Util_UnmanagedManager.AllocHGlobal(size, false);
    }


}
