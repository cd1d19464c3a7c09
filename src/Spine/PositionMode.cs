/*
 * Two position modes: Fixed has the value 0 and Percent has the value 1.
 */
namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
