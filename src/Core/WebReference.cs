namespace Lanvoza.Core
{
    /// <summary>One row of an info list: an item, or the header of another group.</summary>
    public class WebReference
    {
        public int ID { get; set; }
        public string Caption { get; set; }
        public InfoContent ContentType { get; set; }
        public string URL { get; set; }
        public bool IsGroupHeader { get; set; }
    }
}
