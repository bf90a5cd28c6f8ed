using Newtonsoft.Json.Linq;

namespace Lanvoza.Core
{
    /// <summary>An object that takes one row of a sync download.</summary>
    public interface IImportData
    {
        SyncFlags ImpactedFlags { get; }
        void Import(JObject row);
    }
}
