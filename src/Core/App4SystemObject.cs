namespace Lanvoza.Core
{
    /// <summary>Base for objects persisted in the SYSTEM DB (not data DB).</summary>
    public class App4SystemObject : App4BaseObject
    {
        private readonly IDataManager _dataManager;

        public App4SystemObject()
        {
            // Bound once at construction, so every subclass instance reads and writes the system
            // DB, never the data DB.
            _dataManager = MessageBoard.SystemDataManager;
        }

        protected IDataManager dataManager { get { return (_dataManager); } }
    }
}
