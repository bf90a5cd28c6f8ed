using System;

namespace Lanvoza.Core
{
    /// <summary>Base of a task to do (homework): the persisted values shared by all tasks.</summary>
    public abstract class _Task : App4ImportObject
    {
        protected bool _isImporting;
        private bool zIsDeleted;
        private string zTask, zFullDescription, zResources;
        private DateTime zDue, zStarted, zCompleted, zOpened;

        #region properties

        public bool IsNew { get; set; }
        public string ID { get; set; }
        public bool IsDeleted { get; set; }
        public string Task { get; set; }
        public string FullDescription { get; set; }
        public string Resources { get; set; }
        public DateTime Due { get; set; }
        public DateTime Started { get; set; }
        public DateTime Completed { get; set; }
        public bool IsCompleted { get { return (Completed.IsSomething()); } }
        public int CreatorID { get; set; }
        public DateTime CreatedOn { get; set; }
        public int ClassID { get; set; }
        public SyncState InSync { get; set; }
        public DateTime Opened { get; set; }

        #endregion

        public abstract void SaveData();

        /// <summary>Save all the current variables so we can compare later to see if any changes were made.</summary>
        public void SaveState()
        {
            zIsDeleted = IsDeleted;
            zTask = dataManager.Clone(Task);
            zFullDescription = dataManager.Clone(FullDescription);
            zResources = dataManager.Clone(Resources);
            zDue = Due;
            zStarted = Started;
            zCompleted = Completed;
            zOpened = Opened;
        }
    }
}
