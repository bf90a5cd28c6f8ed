namespace Lanvoza.Core
{
    /// <summary>Stored in the InSync columns: rows not OK go up at the next upload.</summary>
    public enum SyncState
    {
        New = 0,
        Required = 2,
        OK = 1
    }
}
