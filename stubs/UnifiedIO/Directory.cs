// Stand-in for Unified IO's Directory: creates folders under the host's data folder (see Storage).
namespace UnifiedIO
{
    public static class Directory
    {
        public static void Create(string path)
        {
            System.IO.Directory.CreateDirectory(Storage.FullPath(path));
        }
    }
}
