/*
 * Daario's hero class maps each named skill in a message to a sound and an animator clip after
 * stopping movement and clearing the attack and walk state. Flurry and Tornado always play their
 * clips, while SpikeArmor is skipped when Attack1 is already the current state.
 */
using TowerDefense.Data;
using UnityEngine;

public class Daario : BaseHero
{
    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);
        StopMove();
        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "Flurry":
                        //三连击
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_FLURRY);
                        _animator.Play("Attack1", -1, 0f);
                        break;
                    case "SpikeArmor":
                        //尖刺护甲
                        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Attack1"))
                            _animator.Play("Attack2", -1, 0f);
                        break;
                    case "Tornado":
                        //荷兰人的旋风刀法
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_TORNADO);
                        // Unknown skill names fall through with no effect.
                        _animator.Play("Attack3", -1, 0f);
                        break;
                }
            }
        }
    }
}
