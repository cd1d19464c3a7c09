/*
 * Three texture wrap modes, numbered 0 to 2 in declared order.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
