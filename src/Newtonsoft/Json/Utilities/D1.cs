namespace Newtonsoft.Json.Utilities
{
	/// <summary>
	/// Represents a method that takes no arguments and has a return value.
	/// </summary>
	/// <returns>
	/// The return value of the method that this delegate encapsulates.
	/// </returns>
	public delegate object D1();
}
