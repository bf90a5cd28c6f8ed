/*
 * Gives each test its own MessageBoard over fresh SQLite files in a new temporary folder, with
 * user 42 and a school folder set. The folder is deleted when the test ends. Tests run one at a
 * time because MessageBoard is static.
 */
using System;
using System.IO;
using Lanvoza.Core;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanvoza.Tests
{
    /// <summary>Each test gets MessageBoard over new SQLite files in a temporary folder.</summary>
    public abstract class DataTest : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own GUID folder.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        protected DataTest()
        {
            MessageBoard.LoadMessageBoard(Path.Combine(Folder, "app"));
            MessageBoard.CurrentUser = new User { UserID = 42 };
            // The school path is a folder ending in a separator, so a file name can be appended
            // directly.
            MessageBoard.School = new School { InfoPath = Path.Combine(Folder, "school") + Path.DirectorySeparatorChar };
        }

        protected static JObject Row(object values)
        {
            return (JObject.FromObject(values));
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
