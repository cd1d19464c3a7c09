/*
 * Meleys is a dragon hero that fires a pooled dragon bullet on normal attacks, timed by distance
 * over the spec's bullet speed. Its skills run after a stop-and-reset step. BlazingBreath and
 * FieryMist aim particle emitters so they cross to the target point in one particle lifetime and
 * then drop a ground effect there. Feast places a short effect on each live target.
 * WildfireBarrage hands a bezier path its start, end and duration. Move orders play one of three
 * confirm voices unless one is already sounding, and death stops those voices before the death
 * sound.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class Meleys : BaseHero
{
    /// <summary>
    /// Offset passed to GetBulletAppearPos for the emitter of both BlazingBreath and FieryMist.
    /// </summary>
    private Vector3 BLAZING_BREATH_POS = new Vector3(0.6f, 0.7f);
    /// <summary>
    /// Offset passed to GetBulletAppearPos for the WildfireBarrage start point.
    /// </summary>
    private Vector3 WILDFIRE_BARRAGE_POS = new Vector3(0.5f, 1.65f);
    public override void Attack()
    {
        base.Attack();

        BaseBullet bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.DRAGON_BULLET);
        bullet.transform.position = GetBulletAppearPos();
        // Flight time is distance divided by bulletSpeed; for example, 3 units at speed 6 gives
        // 0.5 s. _targetBlocked must be non-null here because it is dereferenced.
        bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
    }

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
                    case "BlazingBreath":
                        //烈焰吐息
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_BLAZING_BREATH);
                        GetComponent<Animator>().Play("Attack3", -1, 0f);
                        // The emitter is spawned 0.6 s after the Attack3 clip starts.
                        DOTween.Sequence()
                            .AppendInterval(0.6f)
                            .AppendCallback(() =>
                            {
                                ParticleSystem particle = EffectPool.Instance.GetEffect(ResourceManager.BLAZING_BREATH).GetComponent<ParticleSystem>();
                                particle.transform.position = GetBulletAppearPos(BLAZING_BREATH_POS);
                                ParticleSystem.VelocityOverLifetimeModule velocity = particle.velocityOverLifetime;
                                // VelocityOverLifetimeModule is a struct view onto the particle
                                // system, so setting its curves changes the system itself.
                                // Velocity is displacement divided by lifetime, so particles cross
                                // to the target in one lifetime. For example, dx 3 with a
                                // startLifetime of 1.5 gives 2 units/s.
                                velocity.x = new ParticleSystem.MinMaxCurve((bulletData.targetPos.x - particle.transform.position.x) / particle.startLifetime);
                                velocity.y = new ParticleSystem.MinMaxCurve((bulletData.targetPos.y - particle.transform.position.y) / particle.startLifetime);

                                // The ground effect appears at the target once particles have had
                                // one full lifetime, then hides after its animator state's length.
                                DOTween.Sequence()
                                    .AppendInterval(particle.startLifetime)
                                    .AppendCallback(() =>
                                    {
                                        GameObject groundEffect = EffectPool.Instance.GetEffect(ResourceManager.BLAZING_BREATH_GROUND);
                                        groundEffect.transform.position = bulletData.targetPos;

                                        DOTween.Sequence()
                                            .AppendInterval(groundEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                                            .AppendCallback(() =>
                                            {
                                                groundEffect.SetActive(false);
                                            });
                                    });

                            });
                        break;
                    case "Feast":
                        //飞獐
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_FEAST);
                        GetComponent<Animator>().Play("Attack2", -1, 0f);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (int targetId in bulletData.Skills[i].Targets)
                            {
                                AliveObject aliveObj = CampaignScene.Instance.GetAliveObject(targetId);
                                // A live target also needs a non-null _targetBlocked. Without a
                                // blocked enemy, no Feast effect is shown even for targets that
                                // exist.
                                if (aliveObj != null && _targetBlocked != null)
                                {
                                    GameObject feast = EffectPool.Instance.GetEffect(ResourceManager.FALCON_DEAD);
                                    // The effect is placed 0.1 above the target's position.
                                    feast.transform.position = aliveObj.transform.position + Vector3.up * 0.1f;
                                    DOTween.Sequence()
                                        .AppendInterval(feast.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                                        .AppendCallback(() =>
                                        {
                                            feast.SetActive(false);
                                        });
                                }
                            }
                        }
                        break;
                    case "FieryMist":
                        //烟雾
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_FIERY_MIST);
                        GetComponent<Animator>().Play("Attack3", -1, 0f);
                        DOTween.Sequence()
                            .AppendInterval(0.6f)
                            .AppendCallback(() =>
                            {
                                // FieryMist mirrors BlazingBreath but uses the mist effect. Its
                                // ground decal hides after the decal's particle startLifetime
                                // instead of an animator clip length.
                                ParticleSystem particle = EffectPool.Instance.GetEffect(ResourceManager.FIERY_MIST).GetComponent<ParticleSystem>();
                                particle.transform.position = GetBulletAppearPos(BLAZING_BREATH_POS);
                                ParticleSystem.VelocityOverLifetimeModule velocity = particle.velocityOverLifetime;
                                velocity.x = new ParticleSystem.MinMaxCurve((bulletData.targetPos.x - particle.transform.position.x) / particle.startLifetime);
                                velocity.y = new ParticleSystem.MinMaxCurve((bulletData.targetPos.y - particle.transform.position.y) / particle.startLifetime);

                                DOTween.Sequence()
                                    .AppendInterval(particle.startLifetime)
                                    .AppendCallback(() =>
                                    {
                                        GameObject groundEffect = EffectPool.Instance.GetEffect(ResourceManager.SMOKE_DECAL);
                                        groundEffect.transform.position = bulletData.targetPos;

                                        DOTween.Sequence()
                                            .AppendInterval(groundEffect.GetComponent<ParticleSystem>().startLifetime)
                                            .AppendCallback(() =>
                                            {
                                                groundEffect.SetActive(false);
                                            });
                                    });

                            });
                        break;
                    case "WildfireBarrage":
                        //野火连环弩
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_WILDFIRE_BARRAGE_SHOT);
                        GetComponent<Animator>().Play("Attack1", -1, 0f);
                        DOTween.Sequence()
                            .AppendInterval(0.6f)
                            .AppendCallback(() =>
                            {
                                GameObject wildFire = EffectPool.Instance.GetEffect(ResourceManager.WILD_FIRE_BARRAGE);
                                // The barrage starts 0.6 s after the Attack1 clip. The callback
                                // passed to StartFire plays the hit sound and drops a ground
                                // effect where the barrage object is when the callback runs. It
                                // then hides the barrage after 1 s and the ground effect 0.5 s
                                // later.
                                wildFire.GetComponent<FireBezierPath>().StartFire(GetBulletAppearPos(WILDFIRE_BARRAGE_POS), bulletData.targetPos, 5f, bulletData.Duaration,
                                    () =>
                                    {
                                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_WILDFIRE_BARRAGE_HIT);
                                        GameObject wildFireGround = EffectPool.Instance.GetEffect(ResourceManager.WILD_FIRE_BARRAGE_GROUND);
                                        wildFireGround.transform.position = wildFire.transform.position;
                                        DOTween.Sequence()
                                            .AppendInterval(1f)
                                            .AppendCallback(()=>{
                                                wildFire.SetActive(false);
                                            })
                                            .AppendInterval(0.5f)
                                            .AppendCallback(()=>{
                                            wildFireGround.SetActive(false);
                                            });
                                    }
                                    , 0f);

                            });
                        break;
                }
            }
        }
    }

    public override void StartMoveToPoint(Vector3 targetPos)
    {
        base.StartMoveToPoint(targetPos);
        // The three confirm voices are consecutive ids after HERO_DRAGON_CONFIRM. Random.Range
        // with integers excludes its upper bound, so the pick is 1, 2 or 3. Nothing plays while
        // any one of them is still sounding.
        if (!SoundManager.Instance.CheckClipIsPlaying(SoundConst.HERO_DRAGON_CONFIRM + 1) && !SoundManager.Instance.CheckClipIsPlaying(SoundConst.HERO_DRAGON_CONFIRM + 2) && !SoundManager.Instance.CheckClipIsPlaying(SoundConst.HERO_DRAGON_CONFIRM + 3))
            SoundManager.Instance.PlaySe(SoundConst.HERO_DRAGON_CONFIRM + UnityEngine.Random.Range(1, 4), true);
    }

    public override void Dead()
    {
        base.Dead();
        // All three possible confirm voices are stopped so none overlaps the death sound.
        SoundManager.Instance.StopSe(SoundConst.HERO_DRAGON_CONFIRM + 1);
        SoundManager.Instance.StopSe(SoundConst.HERO_DRAGON_CONFIRM + 2);
        SoundManager.Instance.StopSe(SoundConst.HERO_DRAGON_CONFIRM + 3);
        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_DRAGON_DEAD);
    }
}
