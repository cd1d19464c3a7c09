/*
 * Provides a small in-process event system. An Event holds an id, the dispatching object and
 * string-keyed parameters. EventDispatcher keeps a list of handlers per event id, created on first
 * registration. dispatchEvent stamps itself as the event's target and calls the handlers in the
 * order they were added. EventCommand and EventCommandKey hold the shared ids and parameter keys.
 */
using System;
using System.Collections.Generic;

namespace tdpvp.util.events
{
	public class Event
	{
		public int eventId;
		public Object target; //dispatcher
		private Dictionary<object, object> _params;

		public Event (int eventId)
		{
			this.eventId = eventId;
			_params = new Dictionary<object, object>();
		}

		public void putParam(string key, Object value)
		{
			// Writing the same key again replaces the earlier value.
			_params[key] = value;
		}

		public Object getParams(string key)
		{
			// A missing key yields null instead of throwing.
			if(_params.ContainsKey(key))
				return _params[key];
			return null;
		}
	}

	public abstract class EventDispatcher {
		private Dictionary<int, List<BaseInternalEventHandler>> _handlerManager;
		protected EventDispatcher() {
		}

		public void addEventHandler(int eventId, BaseInternalEventHandler handler) {
			if(_handlerManager == null) {
				_handlerManager = new Dictionary<int, List<BaseInternalEventHandler>>();
			}

			List<BaseInternalEventHandler> handlerList;
			// The same handler is not checked for duplicates, so adding it twice makes it run
			// twice per dispatch.
			if(!_handlerManager.TryGetValue(eventId, out handlerList)) {
				handlerList = new List<BaseInternalEventHandler>();
				_handlerManager.Add(eventId, handlerList);
			}
			handlerList.Add(handler);
		}

		public void dispatchEvent(Event eve) {
			if(_handlerManager == null)
				return;

			List<BaseInternalEventHandler> handlerList;
			// With no handlers for this id, the method returns before setting target.
			_handlerManager.TryGetValue(eve.eventId, out handlerList);

			if (handlerList == null)
				return;
			
			eve.target = this;
			// The live list is enumerated, so a handler must not add handlers for the same id
			// while it runs, because List enumeration throws when the list changes.
			foreach (BaseInternalEventHandler handler in handlerList) {
				handler.execute(eve);
			}
		}

		public void removeEventHandlers(int eventId) {
			if (_handlerManager == null) {
				return;
			}
			// Removes every handler for the id and drops the dictionary once it is empty; a later
			// addEventHandler recreates it.
			_handlerManager.Remove(eventId);
			if (_handlerManager.Count == 0) {
				_handlerManager = null;
			}
		}
	}

	public class EventCommand
	{
		public EventCommand(){}

		/// <summary>
		/// These ids are mutable static fields, not constants, and the numbering skips 12.
		/// </summary>
		public static int PLAYER_DIED = 1;
		public static int BUILD_TOWER = 2;
		public static int SPAWN_SOLIDERS = 3;
		public static int REMOVE_TOWER = 4;
		public static int MOVE_COMPLETE = 5;
		public static int BROADCAST_POS = 6;
		public static int ATTACK_CMD = 7;
		public static int MOVETO_ATTACK_TARGET = 8;
		public static int ON_DIE = 9;
		public static int SOLIDER_CONTINUE_MOVE = 10;
		public static int TOWER_ATTACK = 11;
		public static int SOLIDER_MOVE_END = 13;
		public static int TOWER_CAMP = 14;
		public static int LEVELUP_TOWER = 15;
		public static int AFFECT_END = 16;
		public static int AFFECT_SCHEDULE = 17;
		public static int SOLDIER_SKILLS = 18;
		public static int SUBWAVE_END = 19;
		public static int WAVE_END = 20;
		public static int NEW_WAVE = 21;
		public static int MONSTER_DIE = 22;
		public static int TELEPORTED = 23;
		public static int SUMMON_COOLDOWN = 24;
		public static int USE_ITEM = 25;
		public static int SHIP_ANCHORED = 26;
		public static int SOLDIER_ATK = 27;
		public static int HERO_ADD_EXP = 28;
	}

	public class EventCommandKey
	{
		public EventCommandKey () {}

		/// <summary>
		/// Parameter keys used with putParam and getParams on Event.
		/// </summary>
		public static string TOWER = "tower";
		public static string SOLIDERS = "soliders";
		public static string BASE_ENTITY = "base_entity";
		public static string POSITION = "position";
		public static string SKILLS = "skills";
		public static string DURATION = "duration";
		public static string TARGET = "target";
		public static string MOVE_GROUP = "moveGroup";
		public static string DELAY = "delay";
		public static string WAVE_DATA = "waveData";
		public static string SUMMON_ID = "summonId";
		public static string ITEM_TYPE = "itemType";
	}

	public class EventExchange {
		public EventExchange () {}
	}
}
