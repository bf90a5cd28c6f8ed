/*
 * Exercises the journal's per-day lifecycle and its sync with the server against the test data
 * store. Loading a date gives either a new empty entry or the saved one, and saving clears the
 * dirty flag. Imported server rows are applied by ID, but only local saves are queued for upload.
 */
using System;
using System.Linq;
using Lanvoza.Core;
using Xunit;

namespace Lanvoza.Tests
{
    public class JournalTests : DataTest
    {
        /// <summary>
        /// A fixed date keeps ForDate predictable, so a later Load of the same day reads back the
        /// same record.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 12, 14);

        /// <summary>
        /// Each call builds a fresh Journal, so a second Load reads what an earlier one saved
        /// instead of sharing its state.
        /// </summary>
        private static Journal Load(DateTime day)
        {
            Journal journal = new Journal();
            journal.LoadData(day);
            return (journal);
        }

        [Fact]
        public void EntryIsMadeSavedFoundAndRestored()
        {
            Journal journal = Load(Day);
            Assert.True(journal.IsNew);
            Assert.Null(journal.Entry);
            journal.Entry = "Spelling test on Friday";
            Assert.True(journal.IsDirty());
            journal.SaveData();
            Assert.False(journal.IsDirty());

            Journal found = Load(Day);
            Assert.False(found.IsNew);
            Assert.Equal(journal.ID, found.ID);
            Assert.Equal("Spelling test on Friday", found.Entry);
            found.Entry = "Something else";
            // Restore puts the entry back to its last loaded value and clears the dirty flag, as
            // the two asserts after it show.
            found.Restore();
            Assert.Equal("Spelling test on Friday", found.Entry);
            Assert.False(found.IsDirty());
            Assert.True(Load(Day.AddDays(1)).IsNew);
        }

        [Fact]
        public void ImportAndUpload()
        {
            // Actions A, U and D add, update and delete by ID: the U row replaces j1's entry and
            // the D row removes j2, which the next asserts check.
            new Journal().Import(Row(new { ACTION = "A", ID = "j1", ForDate = "2026-12-10", Entry = "From the server", CreatedOn = "2026-12-10 08:00:00" }));
            new Journal().Import(Row(new { ACTION = "A", ID = "j2", ForDate = "2026-12-11", Entry = "Gone soon" }));
            new Journal().Import(Row(new { ACTION = "U", ID = "j1", ForDate = "2026-12-10", Entry = "Changed on the server" }));
            new Journal().Import(Row(new { ACTION = "D", ID = "j2" }));
            Assert.Equal("Changed on the server", Load(new DateTime(2026, 12, 10)).Entry);
            Assert.True(Load(new DateTime(2026, 12, 11)).IsNew);
            // Imported rows are not queued, so upload stays empty until a local save.
            Assert.Empty(Journal.AllDataForUpload());

            Journal added = Load(Day);
            added.Entry = "New here";
            added.SaveData();
            Journal changed = Load(new DateTime(2026, 12, 10));
            changed.Entry = "Changed here";
            changed.SaveData();

            // Sorting by the ForDate string fixes the order: j1 on 2026-12-10 comes before the new
            // entry on 2026-12-14.
            var rows = Journal.AllDataForUpload().Select(d => d.JSONRow()).OrderBy(r => (string)r["ForDate"]).ToList();
            Assert.Equal(2, rows.Count);
            // A local edit of a server row uploads as U under its original ID, and ForDate comes
            // back with a zero time part.
            Assert.Equal(new object[] { "U", "j1", "2026-12-10 00:00:00", "Changed here" }, new[] { rows[0]["ACTION"], rows[0]["ID"], rows[0]["ForDate"], rows[0]["Entry"] });
            Assert.Equal(new object[] { "A", added.ID, "2026-12-14 00:00:00", "New here" }, new[] { rows[1]["ACTION"], rows[1]["ID"], rows[1]["ForDate"], rows[1]["Entry"] });
        }
    }
}
