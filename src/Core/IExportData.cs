using System.Collections.Generic;

namespace Lanvoza.Core
{
    /// <summary>An object that gives one row of a sync upload.</summary>
    public interface IExportData
    {
        Dictionary<string, object> JSONRow();
    }
}
