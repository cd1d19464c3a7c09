/*
 * Three rotate modes; with no Flags attribute, Chain and ChainScale are separate values and cannot
 * be combined.
 */
namespace Spine {
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
