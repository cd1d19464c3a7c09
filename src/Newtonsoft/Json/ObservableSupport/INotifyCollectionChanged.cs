namespace Newtonsoft.Json.ObservableSupport
{
	/// <summary>
	/// Notifies clients that a collection of <see cref="T:Newtonsoft.Json.Linq.JToken"/> objects has changed.
	/// </summary>
	public interface INotifyCollectionChanged
	{
		/// <summary>
		/// Occurs when the items list of the collection has changed, or the collection is reset.
		/// </summary>
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}
}
