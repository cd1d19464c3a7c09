/*
 * Four blend modes with lowercase member names, so any name-based parsing must match that case.
 */
namespace Spine {
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
