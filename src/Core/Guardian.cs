/*
 * Loads a guardian's first and last name from tblGuardian by ID with one parameterised query.
 * FullName joins the two names, leaving out any empty part.
 */
using System.Text;

namespace Lanvoza.Core
{
    /// <summary>A kid's guardian, who signs off homework. NOTE! stored in tblGuardian, the SYSTEM DB.</summary>
    public class Guardian : App4SystemObject
    {
        public string ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// No preferred name is passed, so "Jane" and "Brown" give "Jane Brown".
        /// </summary>
        public string FullName { get { return (Utils.FullAndPreferredName(FirstName, null, LastName)); } }

        public void LoadData(string forID)
        {
            IDataStatement statement;
            StringBuilder sb = new StringBuilder(80);

            sb.Append("select FirstName,LastName");
            sb.Append("  from tblGuardian");
            sb.Append(" where ID = ?");
            statement = dataManager.CreateStatement(sb.ToString());
            // With no statement, nothing is loaded and every property keeps its value.
            if (statement != null)
            {
                statement.AddParameterWithString(forID);
                statement.Open();
                // An unknown ID reads no row, so ID stays as it was rather than taking forID.
                if (statement.ReadRow())
                {
                    ID = forID;
                    FirstName = statement.ColumnString(0);
                    LastName = statement.ColumnString(1);
                }
                // Close releases both the reader and the command.
                statement.Close();
            }
        }
    }
}
