/*
 * A tower skill whose attack bonus grows with each tower built of the same type as its owner.
 * onEnable registers a nested BUILD_TOWER handler on the owner. Each matching event increments
 * _count and re-adds the attack and max attack bonuses, using this skill's name, with _count times
 * _percent.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.tower
{
public class BrillianceSkill : BaseSkill
{
    private float _percent;
    private int _count;
    /// <summary>
    /// Created once in the constructor, so onEnable registers this same instance.
    /// </summary>
    private BaseInternalEventHandler _eventBuildTower;

    class EventBuildTower : BaseInternalEventHandler
    {
        private BrillianceSkill parent;

        public EventBuildTower (BrillianceSkill parent)
        {
            this.parent = parent;
        }

        public override void execute (Event eve)
        {
            BaseTower tower = (BaseTower)eve.getParams (EventCommandKey.TOWER);
            // Towers of another type leave _count and the bonuses unchanged.
            if (tower.type == parent._baseEntity.type) {
                parent._count++;
                // The percentage is cumulative. With _percent 0.05, the third matching build gives
                // 0.15, added under the same name as before.
                parent._baseEntity.addBonus (BonusStats.BONUS_ATK, parent.getName (), new BonusStats (0, parent._count * parent._percent));
                parent._baseEntity.addBonus (BonusStats.BONUS_MAX_ATK, parent.getName (), new BonusStats (0, parent._count * parent._percent));
            }
        }
    }

	public BrillianceSkill (BaseEntity container) : base(container) {
        _eventBuildTower = new EventBuildTower (this);
        _count = 0;
	}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_percent = obj.GetFloat ("percent");
	}

    public override void onEnable ()
    {
        _baseEntity.addEventHandler (EventCommand.BUILD_TOWER, _eventBuildTower);
    }
	#endregion
}
}
