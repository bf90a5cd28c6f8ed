namespace Lanvoza.Core
{
    /// <summary>The kids' school.</summary>
    public class School
    {
        /// <summary>Base path of the info documents on the school's server (a URL or a folder).</summary>
        public string InfoPath { get; set; }
    }
}
