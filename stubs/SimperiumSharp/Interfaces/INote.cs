// Stand-in for SimperiumSharp, which no registry serves: only what Notation uses.
namespace SimperiumSharp.Interfaces
{
    /// <summary>
    /// A note object kept in Simperium's "note" bucket.
    /// </summary>
    public interface INote
    {
        string Id { get; set; }

        int? Version { get; set; }
    }
}
