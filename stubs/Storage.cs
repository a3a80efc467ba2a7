// Replacement for XNA's Microsoft.Xna.Framework.Storage (the Xbox storage device selector and its
// containers), which MonoGame does not have. The selector completes at once with a device backed by
// a folder: PATHOFKINGARTHUR_SAVE_DIR if set, else a per-user data folder. A container is a
// subfolder named after it, and its file calls work on the files there.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    class CompletedResult : IAsyncResult
    {
        public CompletedResult(object state, object value) { AsyncState = state; Value = value; }
        public object Value { get; }
        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }

    public class StorageDevice
    {
        private readonly string folder;

        private StorageDevice(string folder) { this.folder = folder; }

        public bool IsConnected { get { return true; } }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            string folder = Environment.GetEnvironmentVariable("PATHOFKINGARTHUR_SAVE_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PathOfKingArthur");
            return Complete(callback, new CompletedResult(state, new StorageDevice(folder)));
        }

        /// <summary>
        /// The player index is ignored in this stub. XNA shows the selector to that player.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowSelector(callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string path = Path.Combine(folder, displayName);
            Directory.CreateDirectory(path);
            return Complete(callback, new CompletedResult(state, new StorageContainer(path)));
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }

        /// <summary>
        /// The callback runs here, before Begin… returns. In XNA it runs later, once the selector
        /// closes.
        /// </summary>
        private static IAsyncResult Complete(AsyncCallback callback, IAsyncResult result)
        {
            if (callback != null) callback(result);
            return result;
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string path) { this.path = path; }

        public bool FileExists(string file) { return File.Exists(Path.Combine(path, file)); }

        public Stream OpenFile(string file, FileMode mode) { return File.Open(Path.Combine(path, file), mode); }

        public Stream CreateFile(string file) { return File.Create(Path.Combine(path, file)); }

        public void DeleteFile(string file) { File.Delete(Path.Combine(path, file)); }

        public string[] GetFileNames()
        {
            return Array.ConvertAll(Directory.GetFiles(path), Path.GetFileName);
        }

        /// <summary>
        /// Does nothing in this stub. In XNA, disposing a container commits its changes.
        /// </summary>
        public void Dispose() { }
    }
}
