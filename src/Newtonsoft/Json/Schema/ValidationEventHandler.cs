namespace Newtonsoft.Json.Schema
{
	/// <summary>
	/// Represents the method that will handle JSON schema validation events and the <see cref="T:Newtonsoft.Json.Schema.JsonValidatingReader"/>.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The <see cref="T:Newtonsoft.Json.Schema.ValidationEventArgs"/> instance containing the validation event data.</param>
	public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
