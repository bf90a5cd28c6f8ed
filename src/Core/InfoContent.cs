namespace Lanvoza.Core
{
    /// <summary>What an info item opens: a plain link, or a document downloaded from the school.</summary>
    public enum InfoContent
    {
        Link = 0,
        Document = 1
    }
}
