namespace Lanvoza.Core
{
    /// <summary>One database: makes statements and runs the common record operations.</summary>
    public interface IDataManager
    {
        IDataStatement CreateStatement(string sql);
        void DisableRecord(string id, string table);
        void DeleteRecord(string id, string table);
        void DeleteRecord(int id, string table);
        int ExecuteValue(string sql);
        string Clone(string value);
    }
}
