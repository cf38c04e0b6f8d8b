// Stand-in for Unified IO's File: writes and reads text files under the host's data folder (see Storage).
namespace UnifiedIO
{
    public static class File
    {
        public static void WriteText(string path, string content)
        {
            System.IO.File.WriteAllText(Storage.FullPath(path), content);
        }

        public static string ReadText(string path)
        {
            return System.IO.File.ReadAllText(Storage.FullPath(path));
        }
    }
}
