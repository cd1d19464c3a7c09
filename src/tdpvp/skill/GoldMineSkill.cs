/*
 * Skill that pays gold to the owner of its entity on a cooldown, but only while it tracks no
 * enemies. Each onStartExecute adds soldiers found within the entity's range to _enemies and drops
 * those that died or were disabled. An enemy that leaves range stays tracked until one of those
 * happens, so income stays paused until then.
 */
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.entity.tower;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill
{
    public class GoldMineSkill : BaseSkill
    {
        private int _plusGold;
        private List<BaseEntity> _enemies;
        private int _previousEnemies;

        public GoldMineSkill( BaseEntity container) :base ( container )
        {
            _previousEnemies = 0;
            _enemies = new List<BaseEntity>();
        }

        public int getGoldPlus() {
            return _plusGold;
        }

        public override void getAttributes(ISFSObject obj)
        {
            _plusGold = SFSUtils.getInt( obj, "gold");
            _cooldownTime = SFSUtils.getFloat( obj, "cooldown");
        }

        public override void onStartExecute( float delta)
        {
            base.onStartExecute(delta);
            _previousEnemies = _enemies.Count;
            addNewEnemies();
            removeDiedEnemies();

            // Sends a notice through attackTarget, with no target and zero time, whenever the
            // tracked set switches between empty and non-empty.
            if ((_previousEnemies == 0 && _enemies.Count > 0)
                || (_previousEnemies > 0 && _enemies.Count == 0))
            {
                _isActived = true;
                _baseEntity.attackTarget(null, null, 0, getName());
            }

			// With cooldown 10 and gold 5, the owner gains 5 coins about every 10 seconds of
			// peaceful time. The animation notice is sent only when the entity is a tower.
			if (canActive() && _enemies.Count == 0 ) {
				_currentCoolDown = 0;
				Player user = _extension.getPlayer (_baseEntity.playerId);
				user.setCoin (user.getCoin () + _plusGold );
				//neu ko co ke dich va co duoc thu vang many -> bao cho client biet de chay animation
                if (_baseEntity is BaseTower) {
				    _isActived = true;
				    _baseEntity.attackTarget (null, null, 0, getName ());
                }
			}
        }

        private void removeDiedEnemies()
        {
            for (int i = _enemies.Count - 1; i >= 0; i--)
            {
                if (_enemies[i].isDied() || !_enemies[i].isEnable())
                {
                    _enemies.RemoveAt(i);
                }
            }
        }

        private void addNewEnemies()
        {
            List<BaseEntity> otherSoliders = _extension.findOtherSoliderInRange(_baseEntity.getRange(), _baseEntity.getPosition(), _baseEntity.playerId, false);
            foreach (BaseEntity soliderEntity in otherSoliders) {
                if (!_enemies.Contains(soliderEntity))
                {
                    _enemies.Add(soliderEntity);
                }
            }
        }

        public override ISFSObject getBasicData() {
            ISFSObject data = base.getBasicData();
            // The cooldown is reported under the duration key.
            data.PutFloat("duration", _cooldownTime);
            return data;
        }

        public override ISFSObject toSFSObject() {
            ISFSObject result = base.toSFSObject();
            // The enemy count and the gold amount go out under the numOfBullets and mnBomb keys.
            result.PutInt( "numOfBullets", _enemies.Count );
            result.PutInt( "mnBomb", _plusGold );
            return result;
        }
    }
}
