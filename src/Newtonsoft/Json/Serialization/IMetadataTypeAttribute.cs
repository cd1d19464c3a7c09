/*
 * Declares one read-only property, MetadataClassType, returning the Type an implementer supplies.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
	internal interface IMetadataTypeAttribute
	{
		Type MetadataClassType { get; }
	}
}
