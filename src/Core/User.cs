namespace Lanvoza.Core
{
    /// <summary>The user who is logged in.</summary>
    public class User
    {
        public int UserID { get; set; }
    }
}
