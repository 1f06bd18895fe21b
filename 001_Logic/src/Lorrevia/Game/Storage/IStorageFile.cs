using System.IO;

namespace Lorrevia.Game.Storage
{
    /// <summary>
    /// A storage container: the files of one player (or the shared ones), by file name.
    /// </summary>
    public interface IStorageFile
    {
        bool FileExists(string fileName);

        Stream OpenFile(string fileName, FileMode mode);

        void DeleteFile(string fileName);
    }
}
