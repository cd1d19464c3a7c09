using tdpvp.skill;
using tdpvp.util;

namespace tdpvp.entity
{
    /// <summary>
    /// The rest of BaseEntity: the stats and targeting of IEntity, which each kind of entity answers
    /// for itself, and the short forms of addAffect and attackTarget.
    /// </summary>
    public abstract partial class BaseEntity
    {
        public abstract void setMoveToTarget(BaseEntity target);
        public abstract void setAttackTarget(BaseEntity target);
        public abstract int getMaxHp();
        public abstract int getLive();
        public abstract int getCoin();
        public abstract int getAttackDamage();
        public abstract int getMaxAttackDamage();
        public abstract int getArmor();
        public abstract int getResistance();
        public abstract float getBulletSpeed();
        public abstract float getRange();
        public abstract float getBoundingRange();
        public abstract bool isIdle();

        /// <summary>
        /// An affect without a value, such as a mark or a state; -1 keeps it until removed.
        /// </summary>
        public Affecting addAffect(int type, float duration)
        {
            return addAffect(type, duration, 0);
        }

        /// <summary>
        /// A basic shot, not tied to any skill.
        /// </summary>
        public void attackTarget(BaseEntity target, Vector2 position)
        {
            attackTarget(target, position, null);
        }
    }
}
