/*
 * Rows of tblInfoGroup, the groups that hold info list entries, are loaded, saved and imported
 * here. LoadData fills the fields for an integer ID, and SaveData inserts or updates depending on
 * IsNew. Import applies a server row and then calls SaveData. TopGroupID finds the group flagged
 * as the top one, which InfoList.Items uses to decide how to build its list.
 */
using Newtonsoft.Json.Linq;
using System.Text;

namespace Lanvoza.Core
{
    public class InfoGroup : App4ImportObject
    {

        #region properties

        public bool IsNew { get; set; }
        public int ID { get; set; }
        public string GroupName { get; set; }
        public int Sequence { get; set; }
        public bool IsTopGroup { get; set; }

        #endregion

        #region overrides

        /// <summary>All titles (teachers) are impacted if info is updated.</summary>
        public override SyncFlags ImpactedFlags { get { return (SyncFlags.Info); } }

        #endregion

        #region public methods

        /// <summary>
        /// Reads the row for forID and marks the object as existing. The column indices follow the
        /// select list, and nothing changes if CreateStatement returns null.
        /// </summary>
        public void LoadData(int forID)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(139);

            sb.Append("select GroupName,Sequence,IsTopGroup");
            sb.Append("  from tblInfoGroup");
            sb.Append(" where ID = ?");
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                statement.AddParameterWithInt(forID);
                statement.Open();
                statement.ReadRow();
                IsNew = false;
                this.ID = forID;
                GroupName = statement.ColumnString(0);
                Sequence = statement.ColumnInt(1);
                IsTopGroup = statement.ColumnBool(2);
                statement.Close();
            }
        }

        /// <summary>
        /// Inserts bind ID first and updates bind it last for the where clause. After the write
        /// IsNew is false, so a second call updates the same row.
        /// </summary>
        public void SaveData()
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(139);

            if (this.IsNew)
            {
                sb.Append("insert into tblInfoGroup (");
                sb.Append("  ID, GroupName,Sequence,IsTopGroup)");
                sb.Append(" values (?, ?,?,?)");
            }
            else
            {
                sb.Append("update tblInfoGroup set");
                sb.Append("  GroupName = ?,Sequence = ?,IsTopGroup = ?");
                sb.Append("  where ID = ?");
            }
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                if (this.IsNew)
                    statement.AddParameterWithInt(this.ID);
                statement.AddParameterWithString(this.GroupName);
                statement.AddParameterWithInt(this.Sequence);
                statement.AddParameterWithBool(this.IsTopGroup);
                if (!this.IsNew)
                    statement.AddParameterWithInt(this.ID);
                statement.ExecuteNonQuery();
                statement.Close();
                IsNew = false;
            }
        }

        #endregion

        #region import/export

        /// <summary>
        /// "D" deletes by ID; "A" saves as a new row, and any other action saves as an update. No
        /// sync state is kept for groups.
        /// </summary>
        public override void Import(JObject row)
        {
            string action = sanitizeString(row, "ACTION");
            int jsonID = sanitizeInt(row, "ID");

            if (action == "D")
                dataManager.DeleteRecord(jsonID, "tblInfoGroup");
            else
            {
                this.IsNew = (action == "A");
                this.ID = jsonID;
                this.GroupName = sanitizeString(row, "GroupName");
                this.Sequence = sanitizeInt(row, "Sequence");
                this.IsTopGroup = sanitizeBool(row, "IsTopGroup");
                SaveData();
            }
        }

        #endregion

        #region public static methods

        /// <summary>Returns the ID of the top level "untitled" group.</summary>
        public static int TopGroupID()
        {
            IDataManager theDB = MessageBoard.DataManager;
            IDataStatement statement;
            // Falls back to 1 when no group is flagged or the statement can't be created.
            int groupID = 1;

            // limit 1 returns a single ID even if several groups carry the flag.
            statement = theDB.CreateStatement("select ID from tblInfoGroup where IsTopGroup = 1 limit 1");
            if (statement != null)
            {
                statement.Open();
                if (statement.ReadRow()) groupID = statement.ColumnInt(0);
                statement.Close();
            }
            return (groupID);
        }

        #endregion
    }
}
