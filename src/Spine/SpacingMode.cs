/*
 * Three spacing modes in which Fixed has the value 1, unlike PositionMode where Fixed is 0, so the
 * two enums cannot be cast into each other.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
