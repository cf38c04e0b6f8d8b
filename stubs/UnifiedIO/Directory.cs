// Stand-in for Unified IO's Directory: creates and lists folders under the host's data folder (see Storage).
namespace UnifiedIO
{
    public static class Directory
    {
        public static void Create(string path)
        {
            System.IO.Directory.CreateDirectory(Storage.FullPath(path));
        }

        public static bool Exists(string path)
        {
            return System.IO.Directory.Exists(Storage.FullPath(path));
        }

        /// <summary>The paths (as File takes them) of the files in the folder that match the pattern, such as "*.gam".</summary>
        public static string[] GetFiles(string path, string searchPattern)
        {
            string[] files = System.IO.Directory.GetFiles(Storage.FullPath(path), searchPattern);
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = path.TrimEnd('/') + "/" + System.IO.Path.GetFileName(files[i]);
            }
            return files;
        }
    }
}
