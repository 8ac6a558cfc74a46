// Stand-in for XNA 3.1's storage (Microsoft.Xna.Framework.Storage), which MonoGame does not have.
// A device is always connected; each container is a real folder named after it, under the folder
// that the environment variable XNA_STORAGE_ROOT names, or else under the user's local data folder
// (~/.local/share/XnaStorage on Linux).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XnaStorage");
            string path = System.IO.Path.Combine(root, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        public StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}
