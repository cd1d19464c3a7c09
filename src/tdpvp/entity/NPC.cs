/*
 * Computer-controlled monster player that runs a fixed list of enemy waves through one
 * EnemyWavesEntity. newWave loads the next wave and announces it to listeners. The wave entity's
 * WAVE_END calls newWave again, so waves chain until the list runs out. Every soldier it creates
 * is tracked, and PLAYER_DIED is dispatched when the last one dies after the final wave has
 * finished.
 */
using System;
using System.Collections.Generic;
using tdpvp.manager.map;
using tdpvp.entity.solider;
using tdpvp.util.events;
using tdpvp.manager.solider;
using Sfs2X.Entities.Data;

namespace tdpvp.entity
{
	public class NPC : Player
	{
		public static int NPC_PLAYER_ID = 100;

		private List<BaseSolider> _soliders;
		private List<MapInfo.Wave> _enemyWaves;
		private int _currentWave;
		private EnemyWavesEntity _waveEntity;

		private Event _eventNewWaves;
		private BaseInternalEventHandler _eventMonsterDie;
		private BaseInternalEventHandler _eventWaveEnd;

		public NPC(int playerId, int playerOrder, List<MapInfo.Wave> enemyWaves, EnemyWavesEntity waveEntity)
			: base(playerOrder, playerId)
		{
			setPlayerClass(PlayerClass.MONSTER);
			_enemyWaves = enemyWaves;
			_currentWave = 0;
			_waveEntity = waveEntity;
			_soliders = new List<BaseSolider>();

			_eventNewWaves = new Event(EventCommand.NEW_WAVE);
			_eventMonsterDie = new OnMonsterDied(this);
			_eventWaveEnd = new OnWaveEnd(this);

			// Chains the waves: each WAVE_END from the wave entity loads the next wave.
			_waveEntity.addEventHandler(EventCommand.WAVE_END, _eventWaveEnd);
		}

		public override BaseHeroSolider createHero()
		{
			// Monster players have no hero.
			return null;
		}

		public float startWave()
		{
			// Returns 0 when the current wave is already running or finished. Otherwise it skips
			// the countdown and returns the seconds skipped.
			if (_waveEntity.isStarted() || _waveEntity.isDone())
				return 0;
			
			return _waveEntity.start();
		}

		public void newWave()
		{
			if (_currentWave >= _enemyWaves.Count)
				return;
			
			MapInfo.Wave nextWave = _enemyWaves[_currentWave];
			_waveEntity.setWave(nextWave);
			// Incremented after loading, so it equals the number of waves handed out and reaches
			// _enemyWaves.Count once the last wave is loaded.
			_currentWave++;
			dispatchNewWave(nextWave);
		}

		private void dispatchNewWave(MapInfo.Wave nextWave)
		{
			Dictionary<int, ISFSObject> subWaveMap = new Dictionary<int, ISFSObject>();
			
			foreach (MapInfo.SubWave subWave in nextWave.subWaves) {
				// Only the first sub-wave of each path group is announced, with that sub-wave's
				// position and amount. Example: two sub-waves on group 1 and one on group 2 give
				// two entries.
				if (!subWaveMap.ContainsKey(subWave.pathGroupId)) {
					// The spec is fetched at level 0 only to read moveType; any value other than
					// "0" marks a flying unit.
					bool isFlyUnit = !SoliderSpecificationManager.instance.getSpec(subWave.soliderSpecId, 0).moveType.Equals("0");

					ISFSObject subsWaveData = new SFSObject();
					subsWaveData.PutFloat("x", subWave.position.x);
					subsWaveData.PutFloat("y", subWave.position.y);
					subsWaveData.PutInt("amount", subWave.amount);
					subsWaveData.PutBool("flyUnit", isFlyUnit);

					subWaveMap.Add(subWave.pathGroupId, subsWaveData);
				}
			}


			ISFSArray waveArray = new SFSArray();
			foreach (ISFSObject subWaveData in subWaveMap.Values) {
				waveArray.AddSFSObject(subWaveData);
			}

			_eventNewWaves.putParam(EventCommandKey.DELAY, nextWave.delay);
			_eventNewWaves.putParam(EventCommandKey.WAVE_DATA, waveArray);
			dispatchEvent(_eventNewWaves);
		}

		public override BaseSolider createSolider(SoliderSpecification soliderSpec, int level)
		{
			BaseSolider solider = base.createSolider(soliderSpec, level);
			if (solider != null) {
				// Every soldier reports its death back to this NPC so defeat can be detected.
				solider.addEventHandler(EventCommand.MONSTER_DIE, _eventMonsterDie);
				_soliders.Add(solider);
			}

			return solider;
		}

		private class OnMonsterDied : BaseInternalEventHandler
		{
			NPC parent;

			public OnMonsterDied(NPC parent)
			{
				this.parent = parent;
			}

			public override void execute(Event eve)
			{
				if (eve.target != null && eve.target is BaseEnemySolider) {
					parent._soliders.Remove((BaseEnemySolider)eve.target);

					// Defeat needs all three conditions: no tracked soldiers left, every wave
					// loaded, and every sub-wave of the current wave ended.
					if (parent._soliders.Count == 0 && parent._currentWave >= parent._enemyWaves.Count
						&& parent._waveEntity.isDone()) {
						parent.dispatchEvent(new Event(EventCommand.PLAYER_DIED));
					}
				}
			}
		}

		private class OnWaveEnd : BaseInternalEventHandler
		{
			NPC parent;

			public OnWaveEnd(NPC parent)
			{
				this.parent = parent;
			}

			public override void execute(Event eve)
			{
				parent.newWave();
			}
		}
	}
}
