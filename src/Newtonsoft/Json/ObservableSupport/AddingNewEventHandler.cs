namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Represents the method that handles the AddingNew event of a Newtonsoft.Json.Linq.IBindingList object.
	/// </summary>
	/// <param name="sender">The source of the event. </param><param name="e">An <see cref="T:Newtonsoft.Json.ObservableSupport.AddingNewEventArgs"/> that contains the event data. </param>
	public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
