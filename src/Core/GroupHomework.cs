using System;
using System.Collections.Generic;

namespace Lanvoza.Core
{
    /// <summary>The homework of one due date or one status, as the homework lists show it.</summary>
    public class GroupHomework
    {
        public GroupHomework(DateTime due) : this(due.formatAnsiDate()) { }

        public GroupHomework(string status)
        {
            Key = status;
            Items = new List<Homework>();
        }

        /// <summary>The due date (yyyy-MM-dd) or the status text.</summary>
        public string Key { get; private set; }
        public List<Homework> Items { get; private set; }
    }
}
