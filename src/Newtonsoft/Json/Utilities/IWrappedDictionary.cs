/*
 * Non-generic IDictionary that also exposes its underlying object as UnderlyingDictionary.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
	{
		object UnderlyingDictionary { get; }
	}
}
