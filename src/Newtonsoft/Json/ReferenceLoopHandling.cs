namespace Newtonsoft.Json
{
	/// <summary>
	/// Specifies reference loop handling options for the <see cref="JsonSerializer"/>.
	/// </summary>
	public enum ReferenceLoopHandling
	{
		/// <summary>
		/// Throw a <see cref="JsonSerializationException"/> when a loop is encountered.
		/// </summary>
		Error,
		/// <summary>
		/// Ignore loop references and do not serialize.
		/// </summary>
		Ignore,
		/// <summary>
		/// Serialize loop references.
		/// </summary>
		Serialize
	}
}
