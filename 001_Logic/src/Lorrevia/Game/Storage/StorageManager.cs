/*
 * Gives each player a folder under Unity's persistent data path as their storage container, and
 * runs posted work on it synchronously. Instance is created on first access. AskForStorageDevice
 * answers at once with a device for the signed-in gamer, or with null. Post builds a fresh
 * container on every call and runs the action and then the optional onEnd before it returns.
 * GetContainer with null gives the shared top folder.
 */
using System;
using System.IO;
using UnityEngine;

namespace Lorrevia.Game.Storage
{
    /// <summary>
    /// Saved files live under Application.persistentDataPath: each player's in a folder of their
    /// own ("Player1" for PlayerIndex.One), shared ones at the top. The console's storage is always
    /// present, so posted work runs at once, in the order posted.
    /// </summary>
    public class StorageManager
    {
        private static StorageManager instance;

        public static StorageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StorageManager();
                }
                return instance;
            }
        }

        public bool PlayerStorageDeviceReady(PlayerIndex playerIndex)
        {
            // There is no device to wait for, so every player counts as ready.
            return true;
        }

        public void AskForStorageDevice(PlayerIndex playerIndex, Action<IStorageDevice, PlayerIndex> callback)
        {
            ISignedInGamer gamer = PlatformInterface.Instance.GetGamer(playerIndex);
            // The callback runs before this method returns; it gets null when nobody is signed in
            // at that index.
            callback(gamer != null ? new StorageDevice(gamer) : null, playerIndex);
        }

        public void Post(PlayerIndex playerIndex, Action<IStorageFile, object> action, object parameters)
        {
            Post(playerIndex, action, parameters, null);
        }

        /// <summary>
        /// Runs action on the player's container, then onEnd with the same parameters.
        /// </summary>
        public void Post(PlayerIndex playerIndex, Action<IStorageFile, object> action, object parameters, Action<object> onEnd)
        {
            // Both run on the caller's thread, one after the other, so onEnd sees whatever the
            // action left in parameters.
            action(GetContainer(playerIndex), parameters);
            if (onEnd != null)
            {
                onEnd(parameters);
            }
        }

        internal IStorageFile GetContainer(PlayerIndex? playerIndex)
        {
            string path = Application.persistentDataPath;
            if (playerIndex.HasValue)
            {
                // PlayerIndex is zero-based and the folder number one-based: Two gives "Player2".
                path = Path.Combine(path, "Player" + ((int)playerIndex.Value + 1));
            }
            return new FolderStorage(path);
        }

        private class FolderStorage : IStorageFile
        {
            private string path;

            public FolderStorage(string path)
            {
                this.path = path;
            }

            public bool FileExists(string fileName)
            {
                return File.Exists(Path.Combine(path, fileName));
            }

            public Stream OpenFile(string fileName, FileMode mode)
            {
                // The folder is only made when a file is opened, so a player who never saved has
                // none.
                Directory.CreateDirectory(path);
                // Only FileMode.Open is read-only; every other mode requests read-write access.
                FileAccess access = mode == FileMode.Open ? FileAccess.Read : FileAccess.ReadWrite;
                return new FileStream(Path.Combine(path, fileName), mode, access);
            }

            public void DeleteFile(string fileName)
            {
                File.Delete(Path.Combine(path, fileName));
            }
        }

        private class StorageDevice : IStorageDevice
        {
            private ISignedInGamer gamer;

            public StorageDevice(ISignedInGamer gamer)
            {
                this.gamer = gamer;
            }

            public ISignedInGamer Gamer
            {
                get { return gamer; }
            }
        }
    }
}
