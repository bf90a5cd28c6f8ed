/*
 * Checks Homework end to end on the test databases: saving and loading, soft delete, guardian
 * sign-off, grouping into lists, and which rows the upload picks up. The helpers import rows as
 * the sync download would, load by ID, and map each upload row's ID to its ACTION.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvoza.Core;
using Xunit;

namespace Lanvoza.Tests
{
    public class HomeworkTests : DataTest
    {
        private static readonly DateTime Day = new DateTime(2026, 12, 14);

        private static void Import(string action, string id, DateTime due, string completed = null, string approvedOn = null, bool deleted = false)
        {
            // The row has ID, Task "Task " plus the ID, and Due as yyyy-MM-dd; the optional
            // columns stay null and IsDeleted defaults to false.
            new Homework().Import(Row(new { ACTION = action, ID = id, Task = "Task " + id, Due = due.formatAnsiDate(), Completed = completed, ApprovedOn = approvedOn, IsDeleted = deleted }));
        }

        private static Homework Load(string id)
        {
            Homework homework = new Homework();
            homework.LoadData(id);
            return (homework);
        }

        private static Dictionary<string, string> UploadActions()
        {
            // ToDictionary throws if two upload rows share an ID.
            return (Homework.AllDataForUpload().Select(d => d.JSONRow()).ToDictionary(r => (string)r["ID"], r => (string)r["ACTION"]));
        }

        [Fact]
        public void NewHomeworkIsSavedLoadedAndSoftDeleted()
        {
            Homework homework = new Homework();
            // A row made with LoadNew and saved is stamped with CreatorID 42 from the user set in
            // DataTest.
            homework.LoadNew();
            homework.Task = "Read chapter 3";
            homework.Started = new DateTime(2026, 12, 13, 9, 30, 0);
            homework.SaveData();

            // The Task and Started values come back from the database, while FullDescription was
            // never set and reads back as null.
            Homework loaded = Load(homework.ID);
            Assert.Equal("Read chapter 3", loaded.Task);
            Assert.Null(loaded.FullDescription);
            Assert.Equal(homework.Due, loaded.Due);
            Assert.Equal(homework.Started, loaded.Started);
            Assert.False(loaded.IsCompleted);
            Assert.Equal(42, loaded.CreatorID);
            // A locally made row starts as New, so it still counts as a pending upload.
            Assert.Equal(SyncState.New, loaded.InSync);

            // Delete is a soft delete: the row stays, flagged IsDeleted, and goes up with action
            // "D".
            loaded.Delete();
            Assert.True(Load(homework.ID).IsDeleted);
            Assert.Equal("D", UploadActions()[homework.ID]);
        }

        [Fact]
        public void SignOffApprovesTheHomeworkInTheGuardiansName()
        {
            // The guardian row goes into the system database so that sign-off can find Jane Brown
            // by ID G1.
            IDataStatement statement = MessageBoard.SystemDataManager.CreateStatement("insert into tblGuardian (ID,FirstName,LastName) values (?,?,?)");
            statement.AddParameterWithString("G1");
            statement.AddParameterWithString("Jane");
            statement.AddParameterWithString("Brown");
            statement.ExecuteNonQuery();
            statement.Close();
            Import("A", "h1", Day);
            // h2 has a completion time, h1 only gets a start time, and h3 stays untouched, so each
            // status is checked in turn.
            Import("A", "h2", Day, completed: "2026-12-13 18:00:00");
            Import("A", "h3", Day);
            Homework started = Load("h1");
            started.Started = new DateTime(2026, 12, 13, 17, 0, 0);
            started.SaveData();
            Assert.Equal("Started: " + started.Started.formatDateDue(), Load("h1").Status);
            Assert.Equal("Completed: " + new DateTime(2026, 12, 13).formatDateDue(), Load("h2").Status);
            // A homework that is neither started, completed nor approved has no status.
            Assert.Null(Load("h3").Status);

            // The list mixes bare and quoted IDs; both h2 and h3 are approved, and h1 is left out.
            Homework.SignOff("h2,'h3'", "G1");

            Assert.False(Load("h1").IsApproved);
            foreach (string id in new[] { "h2", "h3" })
            {
                Homework approved = Load(id);
                Assert.True(approved.IsApproved);
                Assert.Equal("G1", approved.ApprovedBy);
                Assert.Equal("Jane Brown", approved.ApproverName);
                // The approval text has two lines: the guardian's name, then the time of approval.
                Assert.Equal("Approved by Jane Brown\non " + approved.ApprovedOn.formatDateTimeAt(), approved.ApprovedByText);
                Assert.Equal("Approved: " + approved.ApprovedOn.formatDateDue(), approved.Status);
            }
        }

        [Fact]
        public void ListsGroupHomeworkByDueDate()
        {
            Import("A", "c1", Day.AddDays(1));
            Import("A", "c2", Day);
            Import("A", "c3", Day);
            Import("A", "done", Day, completed: "2026-12-13 18:00:00");
            Import("A", "signed", Day, completed: "2026-12-13 18:00:00", approvedOn: "2026-12-13 20:00:00");
            // Six imports: c1 is due a day later, c2 and c3 are due on Day, done is completed,
            // signed is also approved, and gone is deleted; a locally made row is added due on the
            // later day.
            Import("A", "gone", Day, deleted: true);
            Homework opened = new Homework();
            opened.LoadNew();
            opened.Due = Day.AddDays(1);
            opened.SaveData();

            List<GroupHomework> current = Homework.CurrentHomework();
            // Groups are keyed by due date and come in ascending order, so the 14th comes before
            // the 15th.
            Assert.Equal(new[] { "2026-12-14", "2026-12-15" }, current.Select(g => g.Key));
            Assert.Equal(new[] { "c2", "c3" }, current[0].Items.Select(h => h.ID));
            // Within a group the items are in ordinal ID order, so the GUID of the new row is
            // sorted against c1.
            Assert.Equal(new[] { "c1", opened.ID }.OrderBy(id => id, StringComparer.Ordinal), current[1].Items.Select(h => h.ID));
            // A completed homework moves to the completed list, and an approved one moves to the
            // signed list, not to the current list.
            Assert.Equal("done", Homework.CompletedHomework().Single().Items.Single().ID);
            Assert.Equal("signed", Homework.SignedHomework().Single().Items.Single().ID);
            Assert.Equal(3, Homework.BadgeCount());
        }

        [Fact]
        public void ImportedRowsStayOutOfTheUploadUntilChanged()
        {
            Import("A", "h1", Day);
            Import("A", "h2", Day);
            Import("A", "h3", Day);
            // An imported "U" row overwrites Task and Due, and an imported "D" row removes h2
            // entirely, unlike the soft delete done by Delete.
            new Homework().Import(Row(new { ACTION = "U", ID = "h1", Task = "Changed", Due = "2026-12-15" }));
            new Homework().Import(Row(new { ACTION = "D", ID = "h2" }));
            Assert.Equal("Changed", Load("h1").Task);
            Assert.Equal(new DateTime(2026, 12, 15), Load("h1").Due);
            Assert.Equal(0, MessageBoard.DataManager.ExecuteValue("select count(*) from tblHomework where ID = 'h2'"));
            // Rows that came from the download are not sent back up until they are changed here.
            Assert.Empty(UploadActions());

            Homework added = new Homework();
            added.LoadNew();
            added.SaveData();
            Homework changed = Load("h1");
            changed.Task = "Changed here";
            changed.SaveData();
            Load("h3").Delete();

            Dictionary<string, string> actions = UploadActions();
            // Three local changes give three upload rows: "A" for the new row, "U" for the edited
            // import and "D" for the soft delete.
            Assert.Equal(3, actions.Count);
            Assert.Equal("A", actions[added.ID]);
            Assert.Equal("U", actions["h1"]);
            Assert.Equal("D", actions["h3"]);
            Dictionary<string, object> row = changed.JSONRow();
            Assert.Equal("Changed here", row["Task"]);
            // Due is written as a date with no time, and a missing completion is written as null.
            Assert.Equal("2026-12-15", row["Due"]);
            Assert.Null(row["Completed"]);
        }
    }
}
