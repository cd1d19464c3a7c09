namespace Newtonsoft.Json.Converters
{
	/// <summary>
	/// Specifies how DateTimes are written when serialized to JSON.
	/// </summary>
	public enum JsonDateTimeSerializationMode
	{
		/// <summary>
		/// DateTimes will be treated as local time.
		/// </summary>
		Local,
		/// <summary>
		/// Local DateTimes will be converted to UTC DateTimes before writing to JSON.
		/// </summary>
		Utc,
		/// <summary>
		/// DateTimes will be written simply as ISO 8601 strings without timezone information. After deserializing the Kind will always be Unspecified.
		/// </summary>
		Unspecified,
		/// <summary>
		/// DateTimes will always be written as an ISO 8601 string, appended with a timezone offset if they are Local or Unspecified, or with
		/// a trailing 'Z' if UTC. After deserializing Kind will be set appropriately as Roundtrip.
		/// </summary>
		RoundtripKind
	}
}
