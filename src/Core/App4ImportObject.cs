using Newtonsoft.Json.Linq;

namespace Lanvoza.Core
{
    /// <summary>Base for objects persisted in the data DB and filled by the sync download.</summary>
    public abstract class App4ImportObject : App4BaseObject, IImportData
    {
        private readonly IDataManager _dataManager;

        public App4ImportObject()
        {
            _dataManager = MessageBoard.DataManager;
        }

        protected IDataManager dataManager { get { return (_dataManager); } }

        public abstract SyncFlags ImpactedFlags { get; }
        public abstract void Import(JObject row);
    }
}
