// Stand-in for SimperiumSharp, which no registry serves: only what Notation uses.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SimperiumSharp.Objects
{
    /// <summary>
    /// One page of a bucket's index: {"index":[{"id":"…","v":3}],"mark":"…"}. A mark means that
    /// more pages follow.
    /// </summary>
    public class Index
    {
        [JsonProperty("mark")]
        public string Mark { get; set; }

        [JsonProperty("index")]
        public List<IndexItem> Items { get; set; }
    }

    public class IndexItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("v")]
        public int Version { get; set; }
    }
}
