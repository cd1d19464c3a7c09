namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Represents the method that handles the <see cref="E:Newtonsoft.Json.Linq.INotifyPropertyChanging.PropertyChanging"/> event.
	/// </summary>
	/// <param name="sender">The source of the event. </param><param name="e">A <see cref="T:Newtonsoft.Json.ObservableSupport.PropertyChangingEventArgs"/> that contains the event data.</param>
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
