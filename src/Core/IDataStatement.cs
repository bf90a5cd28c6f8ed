/*
 * A statement is used in a fixed order: add one parameter per ? in order, then either Open and
 * loop on ReadRow reading columns, or ExecuteNonQuery, and lastly Close.
 */
using System;

namespace Lanvoza.Core
{
    /// <summary>One SQL statement: its ? parameters are added in order.</summary>
    public interface IDataStatement
    {
        void AddParameterWithString(string value);
        void AddParameterWithBool(bool value);
        void AddParameterWithInt(int value);
        void AddParameterWithDate(DateTime value);
        void AddParameterWithDateTime(DateTime value);
        void Open();
        bool ReadRow();
        string ColumnString(int index);
        int ColumnInt(int index);
        bool ColumnBool(int index);
        DateTime ColumnDateTime(int index);
        void ExecuteNonQuery();
        void Close();
    }
}
