// Stand-in for Unified IO's storage root: the data folder under which UnifiedIO.File and UnifiedIO.Directory keep
// their files. The host names it (DataFolder); paths given to File and Directory are relative to it.
using System.IO;

namespace UnifiedIO
{
    public static class Storage
    {
        public static string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "PXWData");

        /// <summary>Maps a path such as "/games/x.gam" to its place under the data folder.</summary>
        internal static string FullPath(string path)
        {
            return Path.Combine(DataFolder, path.TrimStart('/', '\\'));
        }
    }
}
