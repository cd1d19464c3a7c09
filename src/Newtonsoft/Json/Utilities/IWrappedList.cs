/*
 * Non-generic IList that also exposes its underlying object as UnderlyingList.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedList : IList, ICollection, IEnumerable
	{
		object UnderlyingList { get; }
	}
}
