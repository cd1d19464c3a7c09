/*
 * Base event handler whose execute does nothing until overridden; its battle reference comes from
 * the constructor or setBaseBattleExtension, and each instance owns its own System.Random.
 */
using System;

namespace tdpvp.util.events
{
	public class BaseInternalEventHandler : IEventHandler
	{
		protected BaseBattle _battleExtesion;
		public Random Random = new Random();

		public BaseInternalEventHandler()
		{
		}

		public BaseInternalEventHandler(BaseBattle baseBattle)
		{
			_battleExtesion = baseBattle;
		}

		public virtual void execute (Event eve)
		{
		}

		public void setBaseBattleExtension(BaseBattle baseBattle)
		{
			_battleExtesion = baseBattle;
		}

		public virtual BaseBattle getBattleExtension()
		{
			return _battleExtesion;
		}
	}
}
