/*
 * Melisandre's hero class buffs allies through skills, turns long moves into a timed teleport, and
 * fires a delayed mage bolt on attack. Unlike the other heroes, her PlaySkill clears the attack
 * and walk state without stopping movement. HolyLight touches live objects, Consecrate attaches a
 * timed effect to towers, and WingsOfLight buffs soldiers. The isTeleport flag is shared between
 * OnMove, the teleport callback and Update, and it pauses Update until the jump lands.
 */
using DG.Tweening;
using TowerDefense;
using TowerDefense.Data;
using TowerDefense.Unit;
using Sfs2X.Entities.Data;
using UnityEngine;

public class Melisandre : BaseHero
{
    /// <summary>
    /// True from the start of the teleport clip until the delayed jump completes.
    /// </summary>
    private bool isTeleport;

    public override void Start()
    {
        // The flag is cleared before base.Start runs, so the first Update is not skipped.
        isTeleport = false;
        base.Start();
    }

    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);
        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "HolyLight":
                        //的神圣之光
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_HOLY_LIGHT);
                        _animator.Play("Attack2", -1, 0f);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach(int targetId in bulletData.Skills[i].Targets)
                            {
                                Debug.Log("HOLY_LIGHT " + targetId);
                                AliveObject aliveObj = CampaignScene.Instance.GetAliveObject(targetId);
                                if(aliveObj != null)
                                {
                                    aliveObj.HolyLight();
                                }
                            }
                        }
                        break;
                    case "Consecrate":
                        //奉献
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_MELISANDRE_BUFF);
                        _animator.Play("Attack1", -1, 0f);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (int targetId in bulletData.Skills[i].Targets)
                            {
                                BaseTower aliveObj = CampaignScene.Instance.GetTower(targetId);
                                if (aliveObj != null)
                                {
                                    // Consecrate instantiates a fresh effect rather than using the
                                    // pool. It is parented 0.3 above the tower and destroyed after
                                    // the skill's AffectDuration.
                                    GameObject consecrate = Instantiate(ResourceManager.GetInGameAsset(ResourceManager.CONSECRATE)) as GameObject;
                                    consecrate.transform.SetParent(aliveObj.transform);
                                    consecrate.transform.localPosition = new Vector3(0, 0.3f, 0);
                                    consecrate.AddComponent<AutoDestroy>().DelayThenDestroy(bulletData.Skills[i].AffectDuration);
				                }
                            }
                        }
                        break;
                    case "WingsOfLight":
                        //光之翼
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_MELISANDRE_BUFF);
                        // WingsOfLight plays no animation and only affects ids that resolve to
                        // soldiers.
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (int targetId in bulletData.Skills[i].Targets)
                            {
                                BaseSoldier aliveObj = CampaignScene.Instance.GetSoldier(targetId);
                                if (aliveObj != null)
                                {
                                    aliveObj.WingsOfLight(bulletData.Skills[i].AffectDuration);
                                }
                            }
                        }
                        break;
                }
            }
        }
	}

    public override void OnMove(ISFSObject param)
    {
        base.OnMove(param);
        // The check runs after base.OnMove. It teleports only when the hero is not following a
        // path, the target is at least 1 unit away, and no teleport is already in progress; a
        // target 0.8 away is left to the normal move.
        if (!IsFollowingPath && Vector3.Distance(transform.position, _targetPos) >= 1f && !isTeleport)
        {
            // The hero faces left when the target lies to the left.
            GetComponent<Spine.Unity.SkeletonAnimator>().skeleton.FlipX = _targetPos.x < transform.position.x;
            isTeleport = true;
            _animator.Play("Attack3", -1, 0f);
            DOTween.Sequence()
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    // _targetPos is read when the callback runs 0.5 s later, so a move received
                    // during the wait changes the landing point.
                    TranslateTo(_targetPos);
                    _animator.Play("Attack4", -1, 0f);
                    isTeleport = false;
                });
        }
    }

    protected override void Update()
    {
        // The whole base Update is skipped during a teleport, so nothing else runs for the hero
        // until the jump lands.
        if(isTeleport)
            return;
        base.Update();
    }

    public override void Attack()
    {
        base.Attack();
        // The bolt is fired 0.4 s into the attack. _targetBlocked is read when the callback runs
        // and must still be non-null then.
        DOTween.Sequence()
                .AppendInterval(0.4f)
                .AppendCallback(() =>
                {
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_MAGE);
                    BaseBullet bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C2);
                    // The bolt is rotated 90 degrees about z before it is positioned and fired.
                    bullet.transform.rotation = Quaternion.Euler(Vector3.forward * 90);
                    bullet.transform.position = GetBulletAppearPos();
                    bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
                });
    }
}
