/*
 * Delegate that calls a method on a target with a params argument array and returns TResult.
 */
namespace Newtonsoft.Json.Utilities
{
	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
