/*
 * One diary entry per date is kept in tblJournal and handled here. LoadData looks up the entry for
 * a date or prepares a new one with defaults, and SaveState snapshots ForDate and Entry so that
 * IsDirty and Restore can compare against them or roll back. SaveData writes the entry with a sync
 * state, and Import applies server rows with SyncState.OK. AllDataForUpload and JSONRow gather the
 * entries whose InSync isn't 1 for sending.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Text;

namespace Lanvoza.Core
{
    public class Journal : App4ImportObject, IExportData
    {
        /// <summary>
        /// Snapshot of ForDate and Entry, taken by SaveState and used by Restore and IsDirty.
        /// </summary>
        private DateTime zForDate;
        private string zEntry;

        #region properties

        public bool IsNew { get; set; }
        public string ID { get; set; }
        public DateTime ForDate { get; set; }
        public string Entry { get; set; }
        public DateTime CreatedOn { get; set; }

        public SyncState InSync { get; set; }

        #endregion

        #region overrides

        public override SyncFlags ImpactedFlags { get { return (SyncFlags.Journal); } }

        #endregion

        #region public methods

        /// <summary>Load an existing journal entry OR create a new one (using defaults).</summary>
        /// <param name="forDate"></param>
        public void LoadData(DateTime forDate)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(80);

            sb.Append("select ID,Entry,CreatedOn,InSync");
            sb.Append("  from tblJournal");
            sb.Append(" where ForDate = ?");
            statement = dataManager.CreateStatement(sb.ToString());
            // IsNew starts true, so a missing row and a null statement both fall through to the
            // defaults below.
            IsNew = true;
            if (statement != null)
            {
                statement.AddParameterWithDate(forDate);
                statement.Open();
                if (statement.ReadRow())
                {
                    IsNew = false;
                    ForDate = forDate;
                    ID = statement.ColumnString(0);
                    Entry = statement.ColumnString(1);
                    CreatedOn = statement.ColumnDateTime(2);
                    InSync = (SyncState)statement.ColumnInt(3);
                }
                statement.Close();
            }
            // A new entry gets a fresh ID and SyncState.New but isn't written until SaveData is
            // called.
            if (IsNew)
            {
                ForDate = forDate;
                ID = Utils.NewID();
                Entry = null;
                CreatedOn = DateTime.Now;
                InSync = SyncState.New;
            }
            SaveState();
        }

        /// <summary>Save the entry, flagging it as requiring a sync.</summary>
        public void SaveData() { SaveData(SyncState.Required); }

        /// <summary>
        /// A row still in SyncState.New keeps that state so JSONRow reports an add; otherwise the
        /// given state is stored. Inserts bind ID first and updates bind it last. Failures are
        /// rethrown as a new Exception with only the message, and the statement is closed either
        /// way.
        /// </summary>
        public void SaveData(SyncState syncState)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(80);

            if (InSync != SyncState.New) InSync = syncState;
            if (this.IsNew)
            {
                sb.Append("insert into tblJournal (");
                sb.Append("  ID, ForDate,Entry,CreatedOn, InSync)");
                sb.Append(" values (?, ?,?,?, ?)");
            }
            else
            {
                sb.Append("update tblJournal set");
                sb.Append("  ForDate = ?,Entry = ?,CreatedOn = ?,InSync = ?");
                sb.Append("  where ID = ?");
            }
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                if (this.IsNew)
                    statement.AddParameterWithString(this.ID);
                statement.AddParameterWithDate(this.ForDate);
                statement.AddParameterWithString(this.Entry);
                statement.AddParameterWithDateTime(this.CreatedOn);
                statement.AddParameterWithInt((int)(this.InSync));
                if (!this.IsNew)
                    statement.AddParameterWithString(this.ID);
                try 
                {
                    statement.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message);
                }
                finally
                {
                    statement.Close();
                }
                // After a successful write, the next save becomes an update and the snapshot
                // matches the stored values.
                IsNew = false;
                SaveState();
            }
        }

        /// <summary>Most common request to save all the current variables so we can compare later to see if any changes were made.</summary>
        public void SaveState()
        {
            zForDate = ForDate;
            // Entry goes through dataManager.Clone, while ForDate, a DateTime value, is copied by
            // assignment.
            zEntry = dataManager.Clone(Entry);
        }

        /// <summary>Restore variables to last saved state.</summary>
        public void Restore()
        {
            Entry = dataManager.Clone(zEntry);
            ForDate = zForDate;
        }

        /// <summary>Did any of the persisted variables change since the last saved state?</summary>
        public bool IsDirty() { return (Entry != zEntry); }

        #endregion

        #region import/export

        /// <summary>
        /// "D" deletes by ID; otherwise the entry is inserted for "A" and updated for anything
        /// else. InSync is set to OK first, so SaveData stores OK instead of keeping New.
        /// </summary>
        public override void Import(JObject row)
        {
            string action = sanitizeString(row, "ACTION");
            string jsonID = sanitizeString(row, "ID");

            if (action == "D")
                dataManager.DeleteRecord(jsonID, "tblJournal");
            else 
            {
                IsNew = (action == "A");
                ID = jsonID;
                ForDate = sanitizeDateTime(row, "ForDate");
                Entry = sanitizeString(row, "Entry");
                CreatedOn = sanitizeDateTime(row, "CreatedOn");
                InSync = SyncState.OK;
                SaveData(SyncState.OK);
            }
        }

        #endregion

        #region import/export

        /// <summary>
        /// Each entry is loaded by its ForDate rather than its ID, since LoadData finds the row
        /// through the date.
        /// </summary>
        public static List<IExportData> AllDataForUpload()
        {
            List<IExportData> data = new List<IExportData>(4);
            IDataManager theDB = MessageBoard.DataManager;
            IDataStatement statement;
            Journal journal;
            DateTime ForDate;
            string sqlQry = "select ForDate from tblJournal where InSync != 1";

            statement = theDB.CreateStatement(sqlQry);
            if (statement != null)
            {
                statement.Open();
                while (statement.ReadRow())
                {
                    ForDate = statement.ColumnDateTime(0);
                    journal = new Journal();
                    journal.LoadData(ForDate);
                    data.Add(journal);
                }
                statement.Close();
            }
            return (data);
        }

        /// <summary>
        /// CreatedOn is sent only for entries still in SyncState.New, and it goes as the raw
        /// DateTime value, while ForDate is formatted as an ANSI date-time string. ID, ForDate and
        /// Entry are sent for every action.
        /// </summary>
        public Dictionary<string, object> JSONRow()
        {
            Dictionary<string, object> jsonRow = new Dictionary<string, object>(6);
            string action;

            if (InSync == SyncState.New)
            {
                action = "A";
                jsonRow.Add("CreatedOn", CreatedOn);
            }
            else
                action = "U";
            jsonRow.Add("ACTION", action);
            jsonRow.Add("ID", ID);
            jsonRow.Add("ForDate", ForDate.formatAnsiDateTime());
            jsonRow.Add("Entry", Entry);
            return (jsonRow);
        }

        #endregion
    }
}
