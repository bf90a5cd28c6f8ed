using System;

namespace Lanvoza.Core
{
    /// <summary>The kinds of data an import touched (who must be told of the change).</summary>
    [Flags]
    public enum SyncFlags
    {
        None = 0,
        Homework = 1,
        Info = 2,
        Journal = 4
    }
}
