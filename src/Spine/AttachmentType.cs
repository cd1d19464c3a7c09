/*
 * Five attachment kinds, whose numeric values follow declaration order starting at zero.
 */
namespace Spine {
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path
	}
}
