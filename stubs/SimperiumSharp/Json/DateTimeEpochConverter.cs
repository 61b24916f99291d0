// Stand-in for SimperiumSharp, which no registry serves: only what Notation uses.
using System;
using Newtonsoft.Json;

namespace SimperiumSharp.Json
{
    /// <summary>
    /// Converts between DateTimeOffset? and Unix epoch seconds as numbers, fractions allowed,
    /// as Simperium sends them. Read dates come in the machine's local offset.
    /// </summary>
    public class DateTimeEpochConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTimeOffset) || objectType == typeof(DateTimeOffset?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            double seconds = Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
            return DateTimeOffset.FromUnixTimeMilliseconds((long)Math.Round(seconds * 1000)).ToLocalTime();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((DateTimeOffset)value).ToUnixTimeMilliseconds() / 1000.0);
        }
    }
}
