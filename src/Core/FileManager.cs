using System.IO;

namespace Lanvoza.Core
{
    public static class FileManager
    {
        /// <summary>The local folder of info documents, ending in a separator.</summary>
        public static string InfoPath()
        {
            return (Path.Combine(MessageBoard.DataFolder, "Info") + Path.DirectorySeparatorChar);
        }

        public static bool FileExists(string path)
        {
            return (File.Exists(path));
        }
    }
}
