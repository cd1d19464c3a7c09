/*
 * Parameterless factory delegate that returns a T and takes no arguments.
 */
namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T>();
}
