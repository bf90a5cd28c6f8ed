/*
 * Runs one SqliteCommand behind IDataStatement. Parameters are bound to ? in the order added.
 * Dates, bools and nulls are turned into SQLite text and integers on the way in, and back again on
 * the way out.
 */
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Lanvoza.Core
{
    /// <summary>IDataStatement on SQLite: a DateTime is stored as yyyy-MM-dd HH:mm:ss, a Date as yyyy-MM-dd, a bool as 0/1.</summary>
    public class SqliteDataStatement : IDataStatement
    {
        private readonly SqliteCommand _command;
        private SqliteDataReader _reader;

        public SqliteDataStatement(SqliteCommand command)
        {
            _command = command;
        }

        #region parameters

        private void AddParameter(object value)
        {
            // The parameters are unnamed, so their order decides which ? each fills; a null is
            // bound as SQL NULL.
            _command.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
        }

        public void AddParameterWithString(string value) { AddParameter(value); }
        public void AddParameterWithBool(bool value) { AddParameter(value ? 1 : 0); }
        public void AddParameterWithInt(int value) { AddParameter(value); }
        /// <summary>
        /// For example, 14 Dec 2026 is bound as "2026-12-14" with no time part.
        /// </summary>
        public void AddParameterWithDate(DateTime value) { AddParameter(value.formatAnsiDate()); }
        public void AddParameterWithDateTime(DateTime value) { AddParameter(value.formatAnsiDateTime()); }

        #endregion

        #region reading

        public void Open()
        {
            _reader = _command.ExecuteReader();
        }

        public bool ReadRow()
        {
            return (_reader.Read());
        }

        public string ColumnString(int index)
        {
            // NULL gives null; other values are converted with the invariant culture, so an
            // integer 5 reads as "5".
            return (_reader.IsDBNull(index) ? null : Convert.ToString(_reader.GetValue(index), CultureInfo.InvariantCulture));
        }

        public int ColumnInt(int index)
        {
            // NULL reads as 0, so ColumnBool reads it as false.
            return (_reader.IsDBNull(index) ? 0 : Convert.ToInt32(_reader.GetValue(index)));
        }

        public bool ColumnBool(int index)
        {
            return (ColumnInt(index) != 0);
        }

        public DateTime ColumnDateTime(int index)
        {
            string value = ColumnString(index);
            // "2026-12-13 18:00:00" parses back to that moment; NULL gives DateTime.MinValue,
            // which IsSomething treats as no date.
            return (value == null ? DateTime.MinValue : DateTime.Parse(value, CultureInfo.InvariantCulture));
        }

        #endregion

        public void ExecuteNonQuery()
        {
            _command.ExecuteNonQuery();
        }

        public void Close()
        {
            // The reader exists only after Open, so a statement that only ran ExecuteNonQuery just
            // disposes its command.
            if (_reader != null) _reader.Close();
            _command.Dispose();
        }
    }
}
