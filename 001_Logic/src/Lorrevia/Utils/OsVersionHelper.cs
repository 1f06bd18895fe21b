/*
 * Reports a 64-bit operating system by always returning true.
 */
namespace Lorrevia.Utils
{
    public static class OsVersionHelper
    {
        public static bool Is64BitOperatingSystem()
        {
            return true;
        }
    }
}
