namespace tdpvp.entity
{
    /// <summary>
    /// The rest of BaseEntity: the stats and targeting of IEntity, which each kind of entity answers
    /// for itself.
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
    }
}
