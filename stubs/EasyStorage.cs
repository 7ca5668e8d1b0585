// Replacement for the EasyStorage library (an Xbox storage-device helper that is not to be had
// here): a GameComponent that selects a folder on disk and writes and reads the named file in
// the named container folder. The folder is the user's data folder, or TRAIL_SAVE_DIR if set.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Storage
{
}

namespace EasyStorage
{
    public delegate void FileAction(Stream stream);

    public enum Language
    {
        English,
        French,
        Spanish,
    }

    public enum SaveDeviceEventResponse
    {
        Force,
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response;
    }

    public static class EasyStorageSettings
    {
        /// <summary>
        /// The languages of the device prompt; a folder on disk has no prompt to translate.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        bool IsBusy { get; }
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, FileAction loadAction);
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }

    public abstract class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        string folder;
        bool promptPending;
        volatile bool busy;

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        protected SaveDevice()
            : base(null)
        {
        }

        public bool IsReady
        {
            get { return folder != null; }
        }

        public bool IsBusy
        {
            get { return busy; }
        }

        /// <summary>
        /// Only asks: the device is selected on the next Update.
        /// </summary>
        public void PromptForDevice()
        {
            promptPending = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (promptPending)
            {
                promptPending = false;
                string root = Environment.GetEnvironmentVariable("TRAIL_SAVE_DIR");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrailOfFearsPC");
                Directory.CreateDirectory(root);
                folder = root;
                if (DeviceSelected != null)
                    DeviceSelected(this, EventArgs.Empty);
            }
        }

        string PathOf(string containerName, string fileName)
        {
            return Path.Combine(folder, containerName, fileName);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// Writes on another thread; IsBusy is true until the file is closed.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            string path = PathOf(containerName, fileName);
            busy = true;
            Task.Run(() =>
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (FileStream stream = File.Create(path))
                    {
                        saveAction(stream);
                    }
                }
                finally
                {
                    busy = false;
                }
            });
        }
    }

    /// <summary>
    /// One device shared by every player.
    /// </summary>
    public class SharedSaveDevice : SaveDevice
    {
    }
}
