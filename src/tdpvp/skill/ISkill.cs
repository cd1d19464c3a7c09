/*
 * Skill lifecycle: init, onEnable, and the start and end of execution. Hooks cover attacks, bullet
 * arrival, damage and death, alongside the ISFSObject methods, level-up and an enabled check.
 */
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill
{
    public interface ISkill
    {
        void init();
        void onEnable();
        void onStartExecute(float delta);
        void onEndExecute();
        bool onAttack(BaseEntity target);
        bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill);
        int onDamage(BaseEntity attacker, int damage);
        void onDie();
        bool isIgnoreBasicDamage();

        ISFSObject toSFSObject();
        void getAttributes(ISFSObject obj);
        bool levelUp();
        bool isEnabled();
    }
}
