/*
 * Entries of tblInfoList, each a caption and a URL of a given content type inside an info group,
 * are loaded, saved and imported here. Import saves the server row and, for document entries,
 * queues a download when the file isn't in the local info folder. Items builds the display list
 * for one group. For the top group it mixes that group's entries with header rows for the other
 * groups, using InfoGroup.TopGroupID to tell which group is the top one.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Collections.Generic;

namespace Lanvoza.Core
{
    public class InfoList : App4ImportObject
    {

        #region properties

        public bool IsNew { get; set; }
        public int ID { get; set; }
        public InfoContent ContentType { get; set; }
        public string Caption { get; set; }
        public string URL { get; set; }
        public int Sequence { get; set; }
        public int GroupID { get; set; }

        #endregion

        #region overrides

        /// <summary>All titles (teachers) are impacted if info is updated.</summary>
        public override SyncFlags ImpactedFlags { get { return (SyncFlags.Info); } }

        #endregion

        #region public methods

        /// <summary>
        /// Reads the row for forID; the indices follow the select list, and ContentType is stored
        /// as the InfoContent integer value.
        /// </summary>
        public void LoadData(int forID)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(80);

            sb.Append("select");
            sb.Append("    ContentType,Caption,URL,Sequence,GroupID");
            sb.Append("  from tblInfoList");
            sb.Append(" where ID = ?");
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                statement.AddParameterWithInt(forID);
                statement.Open();
                statement.ReadRow();
                IsNew = false;
                this.ID = forID;
                ContentType = (InfoContent)statement.ColumnInt(0);
                Caption = statement.ColumnString(1);
                URL = statement.ColumnString(2);
                Sequence = statement.ColumnInt(3);
                GroupID = statement.ColumnInt(4);
                statement.Close();
            }
        }

        /// <summary>
        /// Inserts bind ID first and updates bind it last for the where clause. Any failure is
        /// rethrown as a new Exception that carries only the original message, and the statement is
        /// closed either way.
        /// </summary>
        public void SaveData()
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(100);


            if (this.IsNew)
            {
                sb.Append("insert into tblInfoList (");
                sb.Append("  ID, ContentType,Caption,URL ,Sequence,GroupID)");
                sb.Append(" values (?, ?,?,?, ?,?)");
            }
            else
            {
                sb.Append("update tblInfoList set");
                sb.Append("  ContentType = ?,Caption = ?,URL = ?,Sequence = ?, GroupID = ?");
                sb.Append("  where ID = ?");
            }
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                if (this.IsNew)
                    statement.AddParameterWithInt(this.ID);
                statement.AddParameterWithInt((int)ContentType);
                statement.AddParameterWithString(this.Caption);
                statement.AddParameterWithString(this.URL);
                statement.AddParameterWithInt(this.Sequence);
                statement.AddParameterWithInt(this.GroupID);
                if (!this.IsNew)
                    statement.AddParameterWithInt(this.ID);
                try
                {
                    statement.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw(new Exception(e.Message));
                }
                finally
                {
                    statement.Close();
                }
                // This is reached only after a successful write.
                IsNew = false;
            }
        }

        #endregion

        #region import/export

        /// <summary>
        /// "D" deletes by ID and returns at once. Otherwise the row is saved as an insert for "A"
        /// and as an update for anything else.
        /// </summary>
        public override void Import(JObject row)
        {
            string action = sanitizeString(row, "ACTION");
            int jsonID = sanitizeInt(row, "ID");
            string documentFile;

            if (action == "D")
            {
                dataManager.DeleteRecord(jsonID, "tblInfoList");
                return;
            }
            else
            {
                this.IsNew = (action == "A");
                this.ID = jsonID;
                ContentType = (InfoContent)sanitizeInt(row, "ContentType");
                Caption = sanitizeString(row, "Caption");
                URL = sanitizeString(row, "URL");
                Sequence = sanitizeInt(row, "Sequence");
                GroupID = sanitizeInt(row, "GroupID");
            }
            SaveData();

            // initiate a download if this is a document (and we don't already have it)
            if (ContentType == InfoContent.Document)
            {
                documentFile = string.Format("{0}{1}", FileManager.InfoPath(), URL);
                if (!FileManager.FileExists(documentFile))
                {
                    string remoteFile = string.Format("{0}{1}", MessageBoard.School.InfoPath, URL);
                    FileTransferItem.AddNew(FileTransferItem.Download, remoteFile, documentFile, SyncFlags.Info);
                }
            }
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Returns WebReference rows for one group. For the top group the query unions that group's
        /// entries (header flag 0) with one row for each other group (header flag 1, caption from
        /// GroupName, content type 0, no URL), then sorts by column 6 and then column 7. Entries
        /// carry the top group's Sequence followed by their own, and headers carry their group's
        /// Sequence followed by 0. So with the top group at 0 holding entries 1 and 2, and group B
        /// at 5, the order is entry 1, entry 2, header B. Any other group returns just its entries,
        /// ordered by Sequence.
        /// </summary>
        public static List<WebReference> Items(int forGroup)
        {
            StringBuilder sb;
            IDataManager theDB = MessageBoard.DataManager;
            IDataStatement statement;
            WebReference webRef;
            int groupID0 = InfoGroup.TopGroupID();  // ID of the top "untitled" group always comes first
            List<WebReference> items = new List<WebReference>(20);

            sb = new StringBuilder(300);
            if (forGroup == groupID0)
            {
                // top-level - show the items of the top group together with the other groups as headers
                sb.Append("select i.ID,i.Caption,i.ContentType,i.URL,0,g.Sequence,i.Sequence");
                sb.Append("  from tblInfoList i");
                sb.Append("  left join tblInfoGroup g on i.GroupID = g.ID");
                sb.AppendFormat(" where i.GroupID = {0} ", groupID0);
                sb.Append("union");
                sb.AppendFormat(" select ID,GroupName,0,null,1,Sequence,0 from tblInfoGroup where ID != {0}", groupID0);
                sb.Append("  order by 6,7");
            }
            else
                sb.AppendFormat("select ID,Caption,ContentType,URL,0 from tblInfoList where GroupID = {0} order by Sequence", forGroup);
            statement = theDB.CreateStatement(sb.ToString());
            if (statement != null)
            {
                statement.Open();
                while (statement.ReadRow())
                {
                    webRef = new WebReference();
                    webRef.ID = statement.ColumnInt(0);
                    webRef.Caption = statement.ColumnString(1);
                    webRef.ContentType = (InfoContent)statement.ColumnInt(2);
                    webRef.URL = statement.ColumnString(3);
                    webRef.IsGroupHeader = statement.ColumnBool(4);
                    items.Add(webRef);
                }
                statement.Close();
            }
            return (items);
        }

        #endregion
    }
}
