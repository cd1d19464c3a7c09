/*
 * Timer entity that launches one enemy wave. setWave loads the wave and resets the clock, and
 * gameLoop adds elapsed time until it reaches the wave's delay. It then creates a SpawnEntity for
 * each sub-wave and disables itself. Each SpawnEntity's SUBWAVE_END lowers the remaining count,
 * and the last one dispatches WAVE_END; start lets a wave begin before its delay runs out.
 */
using Sfs2X.Entities.Data;
using tdpvp.manager.map;
using tdpvp.util.events;

namespace tdpvp.entity
{
	public class EnemyWavesEntity : BaseEntity
	{
		private MapInfo.Wave _enemyWaves;
		private float _delay;
		private int _subWaveRemain;

		private Event _eventWaveEnded;
		private BaseInternalEventHandler _eventSubWaveEnd;

		public EnemyWavesEntity()
		{
			_enemyWaves = null;
			_delay = 0;
			_subWaveRemain = 0;

			_eventWaveEnded = new Event(EventCommand.WAVE_END);
			_eventSubWaveEnd = new EventSubWaveEnd(this);

			// Stays disabled until setWave supplies a wave.
			_isEnable = false;
		}

		public bool isStarted()
		{
			return _delay >= _enemyWaves.delay;
		}

		public override void gameLoop(float delta)
		{
			_delay += delta;

			if (isStarted()) {
				foreach (MapInfo.SubWave subWave in _enemyWaves.subWaves) {
					SpawnEntity spawnEntity = new SpawnEntity(subWave.soliderSpecId, subWave.level,
						subWave.amount, subWave.startDelay, subWave.spawnDelay, subWave.pathGroupId);
					spawnEntity.playerId = playerId;
					spawnEntity.setPosition(subWave.position);

					_extension.addEntity(spawnEntity);
					// One shared handler instance serves every sub-wave, so all of them decrement
					// the same _subWaveRemain.
					spawnEntity.addEventHandler(EventCommand.SUBWAVE_END, _eventSubWaveEnd);
				}
				
				_isEnable = false;
			}
		}

		public void setWave(MapInfo.Wave wave)
		{
			_enemyWaves = wave;
			_delay = 0;
			// One SUBWAVE_END is expected for each sub-wave before isDone reports true.
			_subWaveRemain = _enemyWaves.subWaves.Count;

			_isEnable = true;
		}

		public float start()
		{
			// Returns the time skipped and moves the clock to the delay, so isStarted is true on
			// the next tick. Example: delay 10 with 3 elapsed returns 7.
			float delayStart = _enemyWaves.delay - _delay;
			_delay = _enemyWaves.delay;
			return delayStart;
		}

		public bool isDone()
		{
			return _subWaveRemain <= 0;
		}

		public override bool isDied()
		{
			return true;
		}

		public override void affectUpdate(float delta)
		{

		}

		public override void bulletsUpdate(float delta)
		{
		}

		public override void move(float dt)
		{

		}

		public override void startSkills(float delta)
		{

		}

		public override void endSkills(float delta)
		{

		}

		public override void setMoveToTarget(BaseEntity target)
		{

		}

		public override void setAttackTarget(BaseEntity target)
		{

		}

		public override int getMaxHp()
		{
			return 0;
		}

		public override int getLive()
		{
			return 0;
		}

		public override int getCoin()
		{
			return 0;
		}

		public override bool isIdle()
		{
			return true;
		}

		public override int getAttackDamage()
		{
			return 0;
		}

		public override int getMaxAttackDamage()
		{
			return 0;
		}

		public override int getArmor()
		{
			return 0;
		}

		public override int getResistance()
		{
			return 0;
		}

		public override float getBulletSpeed()
		{
			return 0;
		}

		public override float getRange()
		{
			return 0;
		}

		public override float getBoundingRange()
		{
			return 0;
		}

		public override ISFSObject toSFSObject()
		{
			return null;
		}

		private class EventSubWaveEnd : BaseInternalEventHandler
		{
			EnemyWavesEntity parent;

			public EventSubWaveEnd(EnemyWavesEntity parent)
			{
				this.parent = parent;
			}

			public override void execute(Event eve)
			{
				parent._subWaveRemain--;

				// Only the sub-wave that brings the count to zero triggers WAVE_END.
				if (parent._subWaveRemain <= 0) {
					parent.dispatchEvent(parent._eventWaveEnded);
				}
			}
		}
	}
}
