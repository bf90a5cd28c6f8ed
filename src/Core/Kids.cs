/*
 * Student records, keyed by ID together with SchoolIdentifier, are kept in tblKids through the
 * system data manager inherited from App4SystemObject. LoadData reads one record for that key
 * pair, and SaveData inserts or updates it. Import fills the fields from a server row and asks
 * IsNewStudent whether the pair already exists before saving. List loads every record, ordered by
 * school and name, for the in-memory list. ImpactedFlags reports SyncFlags.None, and the class has
 * no upload methods.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Text;

namespace Lanvoza.Core
{
    /// <summary>NOTE! stored in tblKids which is the SYSTEM DB (not data DB)</summary>
    public class Kids : App4SystemObject, IImportData
    {
        #region properties

        public bool IsNew { get; set; }
        public int ID { get; set; }
        public string SchoolIdentifier { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PreferredName { get; set; }
        public string ParentUserKey { get; set; }
        public string ParentPassword { get; set; }
        public string ParentPIN { get; set; }
        public string ADPassword { get; set; }
        public string GuardianKey { get; set; }
        public bool HasData { get; set; }
        /// <summary>
        /// Combines the first, preferred and last names through Utils.FullAndPreferredName.
        /// </summary>
        public string FullName { get { return (Utils.FullAndPreferredName(FirstName, PreferredName, LastName)); } }

        #endregion

        #region IImportData interface

        public SyncFlags ImpactedFlags { get { return (SyncFlags.None); } }

        #endregion

        #region public methods

        /// <summary>
        /// Both the ID and the school identifier must match. With no matching row the fields keep
        /// their earlier values. IsNew isn't set here.
        /// </summary>
        public void LoadData(int forID, string inSchool)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(180);

            sb.Append("select");
            sb.Append("    SchoolIdentifier,FirstName,LastName,PreferredName,ParentUserKey,");
            sb.Append("    ParentPassword,ParentPIN,ADPassword,GuardianKey,HasData");
            sb.Append("  from tblKids");
            sb.Append(" where ID = ? and SchoolIdentifier = ?");
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                statement.AddParameterWithInt(forID);
                statement.AddParameterWithString(inSchool);
                statement.Open();
                if (statement.ReadRow())
                {
                    ID = forID;
                    SchoolIdentifier = statement.ColumnString(0);
                    FirstName = statement.ColumnString(1);
                    LastName = statement.ColumnString(2);
                    PreferredName = statement.ColumnString(3);
                    ParentUserKey = statement.ColumnString(4);
                    ParentPassword = statement.ColumnString(5);
                    ParentPIN = statement.ColumnString(6);
                    ADPassword = statement.ColumnString(7);
                    GuardianKey = statement.ColumnString(8);
                    HasData = statement.ColumnBool(9);
                }
                statement.Close();
            }
        }

        /// <summary>
        /// HasData isn't among the written columns, so an update leaves it untouched. On update the
        /// where clause uses the SchoolIdentifier now held, the same value bound in the set list,
        /// so the row matched is the one keyed by the current ID and school pair.
        /// </summary>
        public void SaveData()
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(180);

            if (this.IsNew)
            {
                sb.Append(" insert into tblKids (");
                sb.Append("  ID, SchoolIdentifier,FirstName,LastName,PreferredName,");
                sb.Append("  ParentUserKey,ParentPassword,ParentPIN,ADPassword,GuardianKey)");
                sb.Append(" values (?, ?,?,?,?, ?,?,?,?,?)");
            }
            else
            {
                sb.Append("update tblKids set");
                sb.Append("  SchoolIdentifier = ?,FirstName = ?,LastName = ?,PreferredName = ?,");
                sb.Append("  ParentUserKey = ?,ParentPassword = ?,ParentPIN = ?,ADPassword = ?,GuardianKey = ?");
                sb.Append("  where ID = ? and SchoolIdentifier = ?");
            }
            statement = dataManager.CreateStatement(sb.ToString());
            if (statement != null)
            {
                if (this.IsNew)
                    statement.AddParameterWithInt(this.ID);
                statement.AddParameterWithString(SchoolIdentifier);
                statement.AddParameterWithString(FirstName);
                statement.AddParameterWithString(LastName);
                statement.AddParameterWithString(PreferredName);
                statement.AddParameterWithString(ParentUserKey);
                statement.AddParameterWithString(ParentPassword);
                statement.AddParameterWithString(ParentPIN);
                statement.AddParameterWithString(ADPassword);
                statement.AddParameterWithString(GuardianKey);
                if (!this.IsNew)
                {
                    statement.AddParameterWithInt(this.ID);
                    statement.AddParameterWithString(SchoolIdentifier);
                }
                statement.ExecuteNonQuery();
                statement.Close();
                IsNew = false;
            }
        }

        #endregion

        #region import/export

        /// <summary>
        /// The ID comes from the StudentID field, and no ACTION is read, so an import always
        /// inserts or updates and never deletes. Whether to insert is decided by IsNewStudent,
        /// which needs ID and SchoolIdentifier to be assigned first, as they are above.
        /// </summary>
        public void Import(JObject row)
        {
            ID = sanitizeInt(row, "StudentID");
            SchoolIdentifier = sanitizeString(row, "SchoolIdentifier");
            FirstName = sanitizeString(row, "FirstName");
            LastName = sanitizeString(row, "LastName");
            PreferredName = sanitizeString(row, "PreferredName");
            ParentUserKey = sanitizeString(row, "ParentUserKey");
            ParentPassword = sanitizeString(row, "ParentPassword");
            ParentPIN = sanitizeString(row, "ParentPIN");
            ADPassword = sanitizeString(row, "ADPassword");
            GuardianKey = sanitizeString(row, "GuardianKey");
            IsNew = IsNewStudent();
            SaveData();
        }

        /// <summary>
        /// Returns true when no row matches the current ID and SchoolIdentifier pair, and false as
        /// soon as one row is found.
        /// </summary>
        private bool IsNewStudent()
        {
            bool isNew = true;
            string sql = "select ID from tblKids where ID = ? and SchoolIdentifier = ?";
            IDataStatement statement = dataManager.CreateStatement(sql);

            statement.AddParameterWithInt(ID);
            statement.AddParameterWithString(SchoolIdentifier);
            statement.Open();
            if (statement.ReadRow())
                isNew = false;
            statement.Close();
            return (isNew);
        }
        
        #endregion

        #region public static methods

        /// <summary>Utility function used by LoadMessageBoard to create the in-memory list.</summary>
        public static List<object> List()
        {
            Kids kid;
            IDataStatement statement;
            int ID;
            string SchIdent;
            // Runs against the system data manager. Each row triggers another query in LoadData,
            // and the list holds Kids objects typed as object.
            IDataManager theDB = MessageBoard.SystemDataManager;
            List<object> list = new List<object>(5);
            StringBuilder sb = new StringBuilder(200);

            sb.AppendLine("select ID,SchoolIdentifier");
            sb.AppendLine("  from tblKids");
            // Records are ordered by school identifier, then by last name and first name.
            sb.AppendLine(" order by SchoolIdentifier,LastName,FirstName");
            statement = theDB.CreateStatement(sb.ToString());
            if (statement != null)
            {
                statement.Open();
                while (statement.ReadRow())
                {
                    ID = statement.ColumnInt(0);
                    SchIdent = statement.ColumnString(1);
                    kid = new Kids();
                    kid.LoadData(ID, SchIdent);
                    list.Add(kid);
                }
                statement.Close();
            }
            return (list);
        }

        #endregion
    }
}
