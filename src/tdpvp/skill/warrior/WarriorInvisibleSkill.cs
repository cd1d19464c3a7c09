/*
 * A warrior skill that gives its owner the invisible affect when enabled. It calls invisible() at
 * the start of any execute step in which that affect is missing.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.warrior
{
public class WarriorInvisibleSkill : BaseSkill
{

	public WarriorInvisibleSkill (BaseEntity container) : base (container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
	}

    public override void onEnable()
    {
        // Passes duration -1, as the other passive affects here do.
        _baseEntity.addAffect(Affecting.AFFECT_INVISIBLE, -1f, 0);
    }

    public override void onStartExecute(float delta)
    {
        base.onStartExecute(delta);
        // base.onStartExecute runs before this check.
        if (!_baseEntity.haveAffect(Affecting.AFFECT_INVISIBLE))
        {
            _baseEntity.invisible();
        }
    }
	#endregion
}
}
