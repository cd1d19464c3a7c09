/*
 * Tracks one timed status effect and reports on it by dispatching events. update adds elapsed time
 * and dispatches AFFECT_END once the duration is reached. If fixedSchedule has set a period,
 * update also dispatches AFFECT_SCHEDULE each time that period passes. A negative duration means
 * the effect never expires, and reAffect decides whether a reapplied effect replaces the current
 * one.
 */
using tdpvp.util.events;

namespace tdpvp.skill {
    public class Affecting : EventDispatcher {
        /// <summary>
        /// Type ids compared against getAffectType; the values are not contiguous.
        /// </summary>
        public static int AFFECT_STUN = 1;
        public static int AFFECT_CAUSE_MULTIPLY_DAME = 2;
        public static int AFFECT_TELEPORTING = 3;
        public static int AFFECT_WEAKNESS_TOTEM = 4;
        public static int AFFECT_POISON = 5;
        public static int AFFECT_SILENT = 7;
        public static int AFFECT_WRATH_OF_FOREST = 8;
        public static int AFFECT_ELDRITCH_DOOM = 11;
        public static int AFFECT_TORNADO = 12;
        public static int AFFECT_INVISIBLE = 16;
        public static int AFFECT_PICKPOCKET = 17;
        public static int AFFECT_BLEEDING = 20;
        public static int AFFECT_BURROWS = 21;
        public static int AFFECT_FROZEN = 29;
        public static int AFFECT_DEATH_AURA = 30;
        public static int AFFECT_BONE_SKULLS = 32;
        public static int AFFECT_BURNING = 33;
        public static int AFFECT_LIFE_TIME = 38;
        public static int AFFECT_DISEASE = 40;
        public static int AFFECT_DREAD_AURA = 41;
        public static int AFFECT_KRAKEN = 42;
        public static int AFFECT_SPRINGSAP = 43;
        public static int AFFECT_IGNORE_RESIS = 44;
        public static int AFFECT_HEAL_COMBAT = 45;
        public static int AFFECT_DECREASE_COST = 46;
        public static int AFFECT_ZEAL = 47;

        private int _affectType;
        private float _affectTime; //affect time (seconds)
        private float _currentAffectTime;
        private float _affectValue;
        /// <summary>
        /// Period of the repeating schedule event; 0 means no schedule runs.
        /// </summary>
        private float _fixedSchedulTime;
        private float _currentFixedSchedulTime;
        private Event _scheduleEvent;
        public Affecting(int type, float duration) : this( type, duration, 0 ) {
        }

        public Affecting( int type, float duration, float value ) {
            _affectType = type;
            _affectTime = duration;
            _affectValue = value;
            _fixedSchedulTime = 0f;
            _currentAffectTime = 0f;
            _currentFixedSchedulTime = 0f;
            _scheduleEvent = null;
        }

        /// <summary>
        /// A finite reapply never replaces a permanent effect. Otherwise the new duration and value
        /// take over only if the new duration is permanent or longer than the time left. Example:
        /// with duration 5 and 3 elapsed, 2 remain, so a reapply of 4 restarts the effect at 4, but
        /// a reapply of 1 is ignored, value included.
        /// </summary>
        public void reAffect( float duration, float value ) {
            if (_affectTime < 0 && duration >= 0){
                //already effect forever => return
                return;
            }
            if( duration < 0 || _affectTime - _currentAffectTime < duration ) {
                _currentAffectTime = 0;
                _affectTime = duration;
                _affectValue = value;
            }
        }
        public void update( float dt ) {
            // Once the elapsed time reaches the duration, AFFECT_END is dispatched and this call
            // returns before the schedule tick. Permanent effects skip this block and only tick
            // the schedule.
            if( _affectTime >= 0 ) {
                _currentAffectTime += dt;
                if (_affectTime >= 0){
                    if (_currentAffectTime >= _affectTime) {
                        onEndAffect();
                        return;
                    }
                }
            }
            if( _fixedSchedulTime > 0 ) {
                _currentFixedSchedulTime += dt;
                // The counter resets to zero instead of subtracting the period, so surplus time is
                // dropped. With a 1 second period and 0.4 second steps, the event fires on the
                // third step and the extra 0.2 is lost.
                if( _currentFixedSchedulTime >= _fixedSchedulTime ) {
                    _currentFixedSchedulTime = 0;
                    dispatchEvent(_scheduleEvent);
                }
            }
        }

        public bool isStillAffect() {
            return _affectTime < 0 || _currentAffectTime < _affectTime;
        }

        public int getAffectType() {
            return _affectType;
        }

        public float duration() {
            return _affectTime;
        }

        public float getAffectValue() {
            return _affectValue;
        }

        /// <summary>
        /// Each call overwrites the period and adds another AFFECT_SCHEDULE handler, while the
        /// event object is created once and then reused.
        /// </summary>
        public void fixedSchedule( float seconds, BaseInternalEventHandler eve ) {
            _fixedSchedulTime = seconds;
            addEventHandler( EventCommand.AFFECT_SCHEDULE, eve );
            if( _scheduleEvent == null ) {
                _scheduleEvent = new Event( EventCommand.AFFECT_SCHEDULE );
            }
        }
        public float getScheduleTime() {
            return _fixedSchedulTime;
        }
        protected void onEndAffect() {
            Event eve = new Event( EventCommand.AFFECT_END );
            dispatchEvent( eve );
        }
    }
}
