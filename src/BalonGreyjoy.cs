/*
 * Balon Greyjoy's hero class turns skill messages into effects. After the same stop-and-reset
 * steps used by the other heroes, it walks the skill entries and runs one case per known name.
 * Looting shows a coin at the target point, RumAndBang fires a pooled bullet at a live target, and
 * ReleaseTheKraken places a kraken effect that explodes after the skill's own delay. Each effect
 * is deactivated by a DOTween sequence once its timing has run out.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class BalonGreyjoy : BaseHero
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
                BaseBullet bullet;
                switch (bulletData.Skills[i].Name)
                {
                    case "Looting":
                        //搜集
                        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_PICKPOCKET);
                        GameObject coin = EffectPool.Instance.GetEffect(ResourceManager.GOLDMINE_COIN);
                        coin.transform.position = bulletData.targetPos;
                        Sequence seq = DOTween.Sequence();
                        // The state info is read right after the coin is taken from the pool, so
                        // the wait equals the length of whatever state its animator reports at
                        // that moment.
                        AnimatorStateInfo stateInfo = coin.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                        seq.AppendInterval(stateInfo.length).AppendCallback(()=>{
                            coin.SetActive(false);
                        });
                        break;
                    case "RumAndBang":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_RUM_AND_BANG);
                        GetComponent<Animator>().Play("Attack2", -1, 0f);
                        AliveObject aliveObj = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
                        // No bullet is fired when the target id has no live object; the sound and
                        // animation still play.
                        if (aliveObj != null)
                        {
                            bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.RUM_AND_BANG);
                            bullet.transform.position = GetBulletAppearPos();
                            // The flight time comes straight from bulletData.Duaration rather than
                            // from distance.
                            bullet.FireTo(bulletData.Duaration, bulletData.targetPos, aliveObj);
                        }
                        break;
                    case "ReleaseTheKraken":
                        //释放海妖
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_RELEASE_THE_KRAKEN);
                        GetComponent<Animator>().Play("Attack1", -1, 0f);
                        GameObject kraken = EffectPool.Instance.GetEffect(ResourceManager.RELEASE_THE_KRAKEN);
                        kraken.transform.position = bulletData.targetPos;
                        // The first wait uses this skill entry's own Duaration, not the message's.
                        DOTween.Sequence()
                            .AppendInterval(bulletData.Skills[i].Duaration)
                            .AppendCallback(() =>
                            {
                                kraken.GetComponent<Animator>().SetTrigger("explosion");
                            })
                            .AppendInterval(kraken.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                            .AppendCallback(() =>
                            {
                                kraken.SetActive(false);
                            });
                        break;
                }
            }
        }
    }
}
