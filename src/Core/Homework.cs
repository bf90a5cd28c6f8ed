/*
 * Homework rows in tblHomework are loaded, created, saved, grouped for display and exchanged with
 * the server through this class. LoadNew or LoadData fills the inherited _Task fields and then
 * calls SaveState to snapshot them. SaveData writes the fields back as an insert or an update,
 * chosen by IsNew, and stamps the InSync state. Import applies a downloaded row and saves it with
 * SyncState.OK, while AllDataForUpload and JSONRow turn every row whose InSync column isn't 1 into
 * an upload row. The static list queries run against MessageBoard.DataManager and feed
 * HomeworkList, which groups the results by due date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lanvoza.Core
{
    public class Homework : _Task, IExportData
    {
        /// <summary>
        /// _approvedBy holds the approver's stored ID; _approverName caches that guardian's full
        /// name and is filled by the ApprovedBy setter.
        /// </summary>
        private string _approvedBy, _approverName;

        #region properties

        public DateTime ApprovedOn { get; set; }
        public bool IsSignedOff { get; set; }

        /// <summary>Derived property handling ApproverName and ApproverText.</summary>
        public string ApprovedBy
        {
            // we save the real ID of a homework's approver in database, but need it displayed as 
            // text in the view controller. Convert it as it's stored in the local variable
            get { return (_approvedBy); }
            // Every assignment, including the one in LoadData, loads a Guardian record to refresh
            // the cached name. While _isImporting is set the name is left as it was, and null
            // clears it to an empty string.
            set
            {
                _approvedBy = value;
                if (_isImporting) return; //won't have a name yet, will be updated later

                // calculate the approver name
                if (_approvedBy == null) { _approverName = ""; return; }
                Guardian approver = new Guardian();
                approver.LoadData(_approvedBy);
                _approverName = approver.FullName;
            }
        }

        public string ApproverName { get { return (_approverName); } }
        public string ApprovedByText
        {
            get
            {
                // Fills the localized "approved by" and "on" format strings with the cached name
                // and ApprovedOn, then joins the two on a newline.
                string name = string.Format(Localized.Item("HomeworkVC.ApprovedBy"), ApproverName);
                string when = string.Format(Localized.Item("HomeworkVC.On"), ApprovedOn.formatDateTimeAt());
                return (String.Format("{0}\n{1}", name, when));
            }
        }

        public string SignatoryText
        {
            get
            {
                // Builds the same two-line name-and-date text as ApprovedByText.
                string name = string.Format(Localized.Item("HomeworkVC.ApprovedBy"), ApproverName);
                string when = string.Format(Localized.Item("HomeworkVC.On"), ApprovedOn.formatDateTimeAt());
                return (name + "\n" + when);
            }
        }

        /// <summary>Non-persisted variables.</summary>
        private string StartedStudents { get; set; }
        private string CompletedStudents { get; set; }
        private string SignedOffStudents { get; set; }

        public string Status
        {
            get
            {
                string info;

                // The checks run in this order, so an approved homework reports its approval date
                // even when it is also completed and started. With none of the three dates set the
                // result is null.
                if (ApprovedOn != DateTime.MinValue)
                    info = string.Format("{0}: {1}", Localized.Item("Approved"), ApprovedOn.formatDateDue());
                else if (IsCompleted)
                    info = string.Format("{0}: {1}", Localized.Item("Completed"), Completed.formatDateDue());
                else if (Started != DateTime.MinValue)
                    info = string.Format("{0}: {1}", Localized.Item("Started"), Started.formatDateDue());
                else
                    info = null;
                return (info);
            }
        }

        public bool IsApproved { get { return (ApprovedOn.IsSomething()); } }

        #endregion

        #region overrides

        /// <summary>All titles (teachers) are impacted if homework or any sort is updated.</summary>
        public override SyncFlags ImpactedFlags { get { return (SyncFlags.Homework); } }

        #endregion

        #region public methods

        /// <summary>
        /// Sets up an unsaved homework with a fresh ID, the current user as creator, Opened set to
        /// now and SyncState.New, then snapshots it with SaveState. Nothing is written until
        /// SaveData is called.
        /// </summary>
        public void LoadNew()
        {
            DateTime nextDay;

            // set due date to tomorrow unless it's Fri (use Monday) or Sat (skip)
            switch (DateTime.Today.DayOfWeek)
            {
                // Friday adds 3 days and Saturday adds 2, so both land on Monday; every other day
                // adds 1, so Sunday also gives Monday and Wednesday gives Thursday.
                case DayOfWeek.Friday:
                    {
                        nextDay = DateTime.Today.AddDays(3);
                        break;
                    }
                case DayOfWeek.Saturday:
                    {
                        nextDay = DateTime.Today.AddDays(2);
                        break;
                    }
                default:
                    {
                        nextDay = DateTime.Today.AddDays(1);
                        break;
                    }
            }
            IsNew = true;
            ID = Utils.NewID();
            IsDeleted = false;
            Task = null;
            FullDescription = null;
            Resources = null;
            Due = nextDay;
            Started = DateTime.MinValue;
            Completed = DateTime.MinValue;
            ApprovedOn = DateTime.MinValue;
            // Assigning null through the setter also clears the cached approver name, unless an
            // import is in progress.
            ApprovedBy = null;
            CreatorID = MessageBoard.CurrentUser.UserID;
            CreatedOn = DateTime.Now;
            ClassID = 0;
            InSync = SyncState.New;
            Opened = DateTime.Now;
            SaveState();
        }

        /// <summary>
        /// Reads one row by ID, and the column indices used below follow the order of the select
        /// list, so adding or moving a column means shifting every index after it. The row's values
        /// replace the current fields, IsNew becomes false and SaveState snapshots the loaded
        /// values. If CreateStatement returns null, nothing changes.
        /// </summary>
        public void LoadData(string forID)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(150);

            sb.Append("select");
            sb.Append("    IsDeleted,Task,FullDescription,Resources,Due,Started,Completed,ApprovedOn,");
            sb.Append("    ApprovedBy,CreatorID,CreatedOn,ClassID,InSync,");
            sb.Append("Opened");
            sb.Append("  from tblHomework");
            sb.Append(" where ID = ?");
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                statement.AddParameterWithString(forID);
                statement.Open();
                statement.ReadRow();
                IsNew = false;
                this.ID = forID;
                IsDeleted = statement.ColumnBool(0);
                Task = statement.ColumnString(1);
                FullDescription = statement.ColumnString(2);
                Resources = statement.ColumnString(3);
                Due = statement.ColumnDateTime(4);
                Started = statement.ColumnDateTime(5);
                Completed = statement.ColumnDateTime(6);
                ApprovedOn = statement.ColumnDateTime(7);
                // Going through the ApprovedBy setter loads the approver's Guardian record to fill
                // ApproverName.
                ApprovedBy = statement.ColumnString(8);
                CreatorID = statement.ColumnInt(9);
                CreatedOn = statement.ColumnDateTime(10);
                ClassID = statement.ColumnInt(11);
                // InSync is stored as the integer value of SyncState.
                InSync = (SyncState)(statement.ColumnInt(12));
                Opened = statement.ColumnDateTime(13);
                statement.Close();
                SaveState();
            }
        }

        /// <summary>
        /// A save made through this public overload marks the row as needing upload.
        /// </summary>
        public override void SaveData() { SaveData(SyncState.Required); }

        /// <summary>
        /// A row still in SyncState.New keeps that state, so JSONRow reports it as an add; any
        /// other row takes the given state, which is Required from the public overload or OK from
        /// Import. The SQL text and parameter order depend on IsNew: inserts bind ID first, updates
        /// bind it last for the where clause, and the other fourteen values go in the same order in
        /// both.
        /// </summary>
        private void SaveData(SyncState syncState)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(300);

            if (InSync != SyncState.New) InSync = syncState;
            if (this.IsNew)
            {
                sb.Append("insert into tblHomework (");
                sb.Append("  ID, IsDeleted,Task,FullDescription,Resources,");
                sb.Append("  Due,Started,Completed,ApprovedOn,ApprovedBy,");
                sb.Append("  CreatorID,CreatedOn,ClassID,");
                sb.Append("Opened,");
                sb.Append("  InSync)");
                sb.Append(" values (?, ?,?,?,?, ?,?,?,?,?, ?,?,?, ?,?)");
            }
            else
            {
                sb.Append("update tblHomework set");
                sb.Append("  IsDeleted = ?,Task = ?,FullDescription = ?,Resources = ?,");
                sb.Append("  Due = ?,Started = ?,Completed = ?,ApprovedOn = ?,ApprovedBy = ?,");
                sb.Append("  CreatorID = ?,CreatedOn = ?,ClassID = ?,");
                sb.Append("Opened = ?,");
                sb.Append("InSync = ?");
                sb.Append("  where ID = ?");
            }
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                if (this.IsNew)
                    statement.AddParameterWithString(this.ID);
                statement.AddParameterWithBool(this.IsDeleted);
                statement.AddParameterWithString(this.Task);
                statement.AddParameterWithString(this.FullDescription);
                statement.AddParameterWithString(this.Resources);
                // Due is bound as a date only, while the other timestamps keep their time part.
                statement.AddParameterWithDate(this.Due);
                statement.AddParameterWithDateTime(this.Started);
                statement.AddParameterWithDateTime(this.Completed);
                statement.AddParameterWithDateTime(this.ApprovedOn);
                statement.AddParameterWithString(this.ApprovedBy);
                statement.AddParameterWithInt(this.CreatorID);
                statement.AddParameterWithDateTime(this.CreatedOn);
                statement.AddParameterWithInt(this.ClassID);
                statement.AddParameterWithDateTime(Opened);
                statement.AddParameterWithInt((int)(this.InSync));
                if (!this.IsNew)
                    statement.AddParameterWithString(this.ID);
                // The statement is closed whether or not the command throws. A failure is
                // rethrown, so IsNew and the snapshot below stay unchanged.
                try
                {
                    statement.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    statement.Close();
                }
                // After a successful write the object is no longer new, so the next SaveData
                // issues an update, and the snapshot now matches what was stored.
                IsNew = false;
                SaveState();
            }
        }

        /// <summary>
        /// Passes this ID and the table name to the data manager's DisableRecord; the fields held
        /// by this object aren't changed.
        /// </summary>
        public void Delete()
        {
            dataManager.DisableRecord(this.ID, "tblHomework");
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Sets ApprovedOn and ApprovedBy on several rows in one statement. The list is split on
        /// commas and each piece gets its own placeholder, with spaces and single quotes trimmed
        /// off, so "12, '34'" binds "12" and "34". A null list becomes one empty ID. The approval
        /// time is written into the SQL text, so the guardian ID is the first bound value and the
        /// homework IDs follow it.
        /// </summary>
        public static void SignOff(string IDs, string guardianID)
        {
            // [IDs] is a comma separated list of homework IDs to sign-off
            string[] idList = (IDs ?? "").Split(',');
            string placeholders = string.Join(",", Enumerable.Repeat("?", idList.Length));
            string sql = string.Format("update tblHomework set ApprovedOn = '{0}', ApprovedBy = ? where ID in ({1})",
                                       DateTime.Now.formatAnsiDateTime(), placeholders);
            // Being static, this uses MessageBoard.DataManager rather than an instance's
            // dataManager.
            IDataStatement statement = MessageBoard.DataManager.CreateStatement(sql);
            if (statement != null)
            {
                statement.AddParameterWithString(guardianID);
                foreach (string id in idList)
                    statement.AddParameterWithString(id.Trim().Trim('\''));
                statement.ExecuteNonQuery();
                statement.Close();
            }
        }

        /// <summary>Count of all current homework (for Homework menu badge).</summary>
        public static int BadgeCount()
        {
            // Counts rows that were never opened, aren't completed and aren't deleted; an unset
            // date is compared as the DateTime.MinValue text.
            IDataManager theDB = MessageBoard.DataManager;
            int count = theDB.ExecuteValue("select count(*) from tblHomework where Opened = '0001-01-01 00:00:00' and Completed = '0001-01-01 00:00:00' and IsDeleted = 0");
            return (count);
        }

        /// <summary>
        /// Returns homework that isn't completed yet, earliest due date first.
        /// </summary>
        public static List<GroupHomework> CurrentHomework()
        {
            return (HomeworkList("select ID,Due from tblHomework where Completed = '0001-01-01 00:00:00' and IsDeleted = 0 order by Due,ID"));
        }

        /// <summary>
        /// Returns homework that is completed but not yet approved.
        /// </summary>
        public static List<GroupHomework> CompletedHomework()
        {
            return (HomeworkList("select ID,Due from tblHomework where Completed > '0001-01-01 00:00:00' and ApprovedOn = '0001-01-01 00:00:00' and IsDeleted = 0 order by Due,ID"));
        }

        /// <summary>
        /// Returns approved homework, latest due date first.
        /// </summary>
        public static List<GroupHomework> SignedHomework()
        {
            return (HomeworkList("select ID,Due from tblHomework where ApprovedOn > '0001-01-01 00:00:00' and IsDeleted = 0 order by Due DESC,ID"));
        }

        /// <summary>
        /// Turns a query that returns an ID and a key into groups, starting a new group whenever
        /// the key differs from the previous row's. This relies on the query ordering rows by that
        /// key: due dates A, A, B give two groups, but A, B, A would give three. Every caller uses
        /// the default forDueKey, where the key is the due date formatted as an ANSI date;
        /// otherwise column 1 is read as a string. No rows gives an empty list.
        /// </summary>
        private static List<GroupHomework> HomeworkList(string SQL, bool forDueKey = true)
        {
            IDataManager theDB = MessageBoard.DataManager;
            IDataStatement statement;
            Homework homework;
            List<GroupHomework> groups = new List<GroupHomework>(8);
            GroupHomework group = null;
            DateTime key = DateTime.MinValue;
            string lastKey = "";
            statement = theDB.CreateStatement(SQL);
            if (statement != null)
            {
                statement.Open();
                while (statement.ReadRow())
                {
                    string itemID = statement.ColumnString(0);
                    string thisKey;

                    if (forDueKey)
                    {
                        key = statement.ColumnDateTime(1);
                        thisKey = key.formatAnsiDate();
                    }
                    else
                        thisKey = statement.ColumnString(1);
                    homework = new Homework();
                    // Each row costs a full LoadData query, which also looks up the approver's
                    // name.
                    homework.LoadData(itemID);
                    // Every item is flagged as signed off, whichever list it is in.
                    homework.IsSignedOff = true;   // needed by cell generation
                    if (thisKey != lastKey)
                    {
                        // focused on a new grouping key (either Due date or Status)
                        if (forDueKey)
                            group = new GroupHomework(key);
                        else
                            group = new GroupHomework(thisKey);
                        groups.Add(group);
                    }
                    group.Items.Add(homework);
                    lastKey = thisKey;
                }
                statement.Close();
            }
            return(groups);
        }

        #endregion

        #region import/export

        /// <summary>
        /// An action of "D" deletes the row by ID. Otherwise the row is inserted when the action is
        /// "A" and updated for any other action. _isImporting is set first so the ApprovedBy setter
        /// skips the guardian lookup. InSync is set to OK before saving, so SaveData stores OK
        /// instead of keeping New. Failures are rethrown.
        /// </summary>
        public override void Import(Newtonsoft.Json.Linq.JObject row)
        {
            string action = sanitizeString(row, "ACTION");
            string jsonID = sanitizeString(row, "ID");

            if (action == "D") 
                dataManager.DeleteRecord(jsonID, "tblHomework");
            else
            {
                try
                {
                    _isImporting = true;
                    IsNew = (action == "A");
                    ID = jsonID;
                    IsDeleted = sanitizeBool(row, "IsDeleted");
                    Task = sanitizeString(row, "Task");
                    FullDescription = sanitizeString(row, "FullDescription");
                    Resources = sanitizeString(row, "Resources");
                    Due = sanitizeDateTime(row, "Due");
                    Started = sanitizeDateTime(row, "Started");
                    Completed = sanitizeDateTime(row, "Completed");
                    ApprovedOn = sanitizeDateTime(row, "ApprovedOn");
                    ApprovedBy = sanitizeString(row, "ApprovedBy");
                    CreatorID = sanitizeInt(row, "CreatorID");
                    CreatedOn = sanitizeDateTime(row, "CreatedOn");
                    ClassID = sanitizeInt(row, "ClassID");
                    InSync = SyncState.OK;
                    Opened = sanitizeDateTime(row, "Opened");
                    SaveData(SyncState.OK);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Collects every homework whose stored InSync isn't 1, loading each one by ID so that
        /// JSONRow can serialize it.
        /// </summary>
        public static List<IExportData> AllDataForUpload()
        {
            List<IExportData> data = new List<IExportData>(4);
            IDataManager theDB = MessageBoard.DataManager;
            IDataStatement statement;
            Homework homework;
            string ID;
            string sqlQry = "select ID from tblHomework where InSync != 1";

            statement = theDB.CreateStatement(sqlQry);
            if (statement != null)
            {
                statement.Open();
                while (statement.ReadRow())
                {
                    ID = statement.ColumnString(0);
                    homework = new Homework();
                    homework.LoadData(ID);
                    data.Add(homework);
                }
                statement.Close();
            }
            return (data);
        }

        /// <summary>
        /// A deleted homework sends only ACTION "D" and its ID. Otherwise the action is "A" for
        /// rows still in SyncState.New and "U" for the rest, followed by every field. Due goes out
        /// as a date only, and the optional dates pass through nullifyDateTime.
        /// </summary>
        public Dictionary<string, object> JSONRow()
        {
            Dictionary<string, object> jsonRow = new Dictionary<string, object>(14);
            string action;

            if (IsDeleted)
                action = "D";
            else
            {
                if (InSync == SyncState.New)
                    action = "A";
                else 
                    action = "U";
                jsonRow.Add("IsDeleted", IsDeleted);
                jsonRow.Add("Task", Task);
                jsonRow.Add("FullDescription", FullDescription);
                jsonRow.Add("Resources", Resources);
                jsonRow.Add("Due", Due.formatAnsiDate());
                jsonRow.Add("Started", nullifyDateTime(Started));
                jsonRow.Add("Completed", nullifyDateTime(Completed));
                jsonRow.Add("ApprovedOn", nullifyDateTime(ApprovedOn));
                jsonRow.Add("ApprovedBy", ApprovedBy);
                jsonRow.Add("CreatorID", CreatorID);
                jsonRow.Add("CreatedOn", CreatedOn.formatAnsiDateTime());
                jsonRow.Add("ClassID", ClassID);
                jsonRow.Add("Opened", Opened.formatAnsiDateTime());
            }
            jsonRow.Add("ACTION", action);
            jsonRow.Add("ID", ID);
            return (jsonRow);
        }

        #endregion
    }
}
