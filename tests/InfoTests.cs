/*
 * Checks the info groups and items: their import, the choice of the top group, the one-time
 * download of documents, and the order of the combined list. The helpers build rows as the sync
 * download sends them. The school folder from DataTest stands for the school's server.
 */
using System.IO;
using System.Linq;
using Lanvoza.Core;
using Xunit;

namespace Lanvoza.Tests
{
    public class InfoTests : DataTest
    {
        private static void ImportGroup(string action, int id, string name, int sequence, bool isTop = false)
        {
            new InfoGroup().Import(Row(new { ACTION = action, ID = id, GroupName = name, Sequence = sequence, IsTopGroup = isTop }));
        }

        private static void ImportItem(string action, int id, string caption, InfoContent type, string url, int sequence, int group)
        {
            new InfoList().Import(Row(new { ACTION = action, ID = id, ContentType = (int)type, Caption = caption, URL = url, Sequence = sequence, GroupID = group }));
        }

        [Fact]
        public void GroupsAreImportedAndTheTopGroupFound()
        {
            // With no groups imported yet, the top group defaults to 1.
            Assert.Equal(1, InfoGroup.TopGroupID());
            ImportGroup("A", 5, null, 2, true);
            ImportGroup("A", 6, "Uniform", 1);
            ImportGroup("A", 7, "Old", 3);
            // A "U" row updates the name and sequence, and IsTopGroup falls back to false; the "D"
            // row removes group 7, leaving 2 rows.
            ImportGroup("U", 6, "School uniform", 4);
            ImportGroup("D", 7, null, 0);

            Assert.Equal(5, InfoGroup.TopGroupID());
            InfoGroup group = new InfoGroup();
            group.LoadData(6);
            Assert.Equal("School uniform", group.GroupName);
            Assert.Equal(4, group.Sequence);
            Assert.False(group.IsTopGroup);
            Assert.Equal(2, MessageBoard.DataManager.ExecuteValue("select count(*) from tblInfoGroup"));
        }

        [Fact]
        public void DocumentsAreDownloadedOnce()
        {
            // The school's InfoPath here is a local folder, which FileTransferItem copies through
            // WebClient.
            Directory.CreateDirectory(MessageBoard.School.InfoPath);
            File.WriteAllText(MessageBoard.School.InfoPath + "terms.pdf", "term dates");
            ImportItem("A", 1, "Term dates", InfoContent.Document, "terms.pdf", 1, 5);
            // A Link item is only stored and nothing is downloaded for it.
            ImportItem("A", 0, "Website", InfoContent.Link, "http://school.example/", 2, 5);
            string local = FileManager.InfoPath() + "terms.pdf";
            Assert.Equal("term dates", File.ReadAllText(local));

            File.WriteAllText(MessageBoard.School.InfoPath + "terms.pdf", "new term dates");
            ImportItem("U", 1, "Term dates 2027", InfoContent.Document, "terms.pdf", 1, 5);
            // An update to an item whose local copy already exists keeps the old file, while the
            // caption still changes.
            Assert.Equal("term dates", File.ReadAllText(local));
            InfoList item = new InfoList();
            item.LoadData(1);
            Assert.Equal("Term dates 2027", item.Caption);

            // The "D" row removes item 1, and the reused object then loads item 0, leaving one
            // row.
            ImportItem("D", 1, null, InfoContent.Link, null, 0, 0);
            item.LoadData(0);
            Assert.Equal("Website", item.Caption);
            Assert.Equal(1, MessageBoard.DataManager.ExecuteValue("select count(*) from tblInfoList"));
        }

        [Fact]
        public void ItemsListTheTopGroupWithOtherGroupsAsHeaders()
        {
            ImportGroup("A", 5, null, 2, true);
            ImportGroup("A", 6, "Uniform", 1);
            ImportGroup("A", 7, "Sport", 3);
            ImportItem("A", 1, "Calendar", InfoContent.Link, "http://calendar", 2, 5);
            ImportItem("A", 2, "Contacts", InfoContent.Link, "http://contacts", 1, 5);
            ImportItem("A", 3, "Prices", InfoContent.Link, "http://prices", 2, 6);
            ImportItem("A", 4, "Shop", InfoContent.Link, "http://shop", 1, 6);

            var top = InfoList.Items(5);
            // The top group 5 has sequence 2, so its items sit between Uniform (1) and Sport (3).
            // Within it, Contacts (sequence 1) comes before Calendar (sequence 2).
            Assert.Equal(new[] { "Uniform", "Contacts", "Calendar", "Sport" }, top.Select(w => w.Caption));
            Assert.Equal(new[] { true, false, false, true }, top.Select(w => w.IsGroupHeader));
            Assert.Equal("http://contacts", top[1].URL);
            // Group 6 is ordered by Sequence, so Shop (ID 4, sequence 1) comes before Prices (ID
            // 3, sequence 2).
            Assert.Equal(new[] { 4, 3 }, InfoList.Items(6).Select(w => w.ID));
        }
    }
}
