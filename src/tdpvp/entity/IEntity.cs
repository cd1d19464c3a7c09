/*
 * Contract for battle entities: an init method, step methods that each take a float delta,
 * separate move and attack targets given as BaseEntity, integer and float stat getters, an enabled
 * flag, and idle and death checks.
 */
using tdpvp.logger;

namespace tdpvp.entity
{
    public interface IEntity
    {
        void init();
        void affectUpdate(float delta);
        void bulletsUpdate(float delta);
        void move(float delta);
        void startSkills(float delta);
        void attack(float delta);
        void endSkills(float delta);
        void gameLoop(float delta);
        void setMoveToTarget(BaseEntity target);
        void setAttackTarget(BaseEntity target);

        int getMaxHp();
        int getLive();
        int getCoin();
        int getAttackDamage();
        int getMaxAttackDamage();
        int getArmor();
        int getResistance();
        float getBulletSpeed();
        float getRange();
        float getBoundingRange();
        bool isEnable();
        void setEnable(bool enable);
        bool isDied();
        bool isIdle();

        /// <summary>
        /// A BaseBattle is stored with setExtension and read back with getExtension.
        /// </summary>
        void setExtension(BaseBattle ext);
        BaseBattle getExtension();
    }
}
