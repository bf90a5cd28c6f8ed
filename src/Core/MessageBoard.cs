using System.Collections.Generic;
using System.IO;

namespace Lanvoza.Core
{
    /// <summary>The app's shared state: its two databases, the current user, the school and the kids.</summary>
    public static class MessageBoard
    {
        public static IDataManager SystemDataManager { get; private set; }
        public static IDataManager DataManager { get; private set; }
        public static string DataFolder { get; private set; }
        public static List<object> KidList { get; private set; }

        /// <summary>Handed in by the caller (after its login).</summary>
        public static User CurrentUser { get; set; }

        /// <summary>Handed in by the caller (after its school set-up).</summary>
        public static School School { get; set; }

        /// <summary>Open the SYSTEM DB and the data DB in [folder] and list the kids.</summary>
        public static void LoadMessageBoard(string folder)
        {
            Directory.CreateDirectory(folder);
            DataFolder = folder;
            SystemDataManager = new SqliteDataManager(Path.Combine(folder, "System.db"), "System");
            DataManager = new SqliteDataManager(Path.Combine(folder, "Data.db"), "Data");
            KidList = Kids.List();
        }
    }
}
