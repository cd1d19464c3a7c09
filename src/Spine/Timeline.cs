/*
 * Applies a timeline to a skeleton between lastTime and time, taking an alpha value and a list
 * that receives events.
 */
namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
