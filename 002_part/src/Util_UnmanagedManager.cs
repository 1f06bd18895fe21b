using System;

/// <summary>
/// The same blocks as WiiUNexPlugin.Util_UnmanagedManager, for code outside WiiUNexPlugin.
/// </summary>
public static class Util_UnmanagedManager
{
    public static IntPtr AllocHGlobal(int size, bool isUnicode)
    {
        return WiiUNexPlugin.Util_UnmanagedManager.AllocHGlobal(size, isUnicode);
    }
}
