using System;

/// <summary>
/// Unmanaged blocks that stay allocated across frames, such as the async result arrays of
/// WUNC_Core. Every block starts zero-filled.
/// </summary>
public static class WUNA_UnmanagedManager
{
    public static IntPtr AllocHGlobal(int size)
    {
        return WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(size, false);
    }

    public static void FreeHGlobal(IntPtr p)
    {
        WiiUNexPlugin.Util_UnmanagedManager.FreeHGlobal(p, false);
    }
}
