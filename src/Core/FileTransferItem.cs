using System.IO;
using System.Net;

namespace Lanvoza.Core
{
    /// <summary>A file that goes between the school's server and this machine.</summary>
    public class FileTransferItem
    {
        public const int Download = 1;

        /// <summary>Carry out a transfer: a Download copies the school's file (a URL or a folder path) to the local file.</summary>
        public static void AddNew(int direction, string remoteFile, string localFile, SyncFlags impacted)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(localFile));
            using (WebClient client = new WebClient())
                client.DownloadFile(remoteFile, localFile);
        }
    }
}
