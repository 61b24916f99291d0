/*
 * Holds one note for syncing and storage. Server fields map to lowercase JSON names and are left
 * out when null, while Id, Version, IsSynced and FileName are never written to JSON. Both dates
 * are stored as nullable offsets read and written through DateTimeEpochConverter, and the plain
 * DateTime properties Modified and Created wrap those offsets. CompareTo sorts notes by
 * modification time, newest first.
 */
using System;
using System.Collections.Generic;
using SimperiumSharp.Interfaces;
using SimperiumSharp.Json;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Notation
{
    [Serializable, JsonObject]
    public class Note : INote, IComparable
    {
        [JsonIgnore]
        public string Id { get; set; }

        [JsonIgnore]
        public int? Version { get; set; }

        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Tags { get; set; }

        [JsonProperty("deleted", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Deleted { get; set; }

        [JsonProperty("shareURL", NullValueHandling = NullValueHandling.Ignore)]
        public string ShareURL { get; set; }

        [JsonProperty("publishURL", NullValueHandling = NullValueHandling.Ignore)]
        public string PublishURL { get; set; }

        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        [JsonProperty("systemTags", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> SystemTags { get; set; }

        [JsonProperty("modificationDate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DateTimeEpochConverter))]
        [XmlIgnore]
        public DateTimeOffset? ModifiedOffset { get; set; }

        [JsonProperty("creationDate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DateTimeEpochConverter))]
        [XmlIgnore]
        public DateTimeOffset? CreatedOffset { get; set; }

        [JsonIgnore]
        public bool IsSynced { get; set; }

        [JsonIgnore]
        public DateTime Modified
        {
            // Reading this throws InvalidOperationException while ModifiedOffset is null;
            // .DateTime keeps the clock time and drops the offset.
            get { return ModifiedOffset.Value.DateTime; }
            // The DateTime converts implicitly to DateTimeOffset, taking the local offset for
            // Local or Unspecified kinds and zero for Utc.
            set { ModifiedOffset = value; }
        }

        [JsonIgnore]
        public DateTime Created
        {
            get { return CreatedOffset.Value.DateTime; }
            set { CreatedOffset = value; }
        }
        [JsonIgnore,XmlIgnore]
        public string FileName { get; set; }

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                // Any note sorts after null.
                return 1;
            }
            // The argument is compared against this, reversing the usual order: if this was
            // modified at 10:00 and obj at 12:00, the result is 1, so the newer note comes first.
            // A non-Note argument throws InvalidCastException, and a null ModifiedOffset on either
            // side throws.
            var note = (Note)obj;
            return note.ModifiedOffset.Value.DateTime.CompareTo(this.ModifiedOffset.Value.DateTime);
        }

        public override string ToString()
        {
            return Content;
        }
    }
}
