/*
 * Barrack-tower soldier. When it gets a skill it stops walking and kills any queued attack tween.
 * Then, for each named skill in the bullet data, it plays a fixed animation state and usually a
 * sound. ThrowingAxes and ArterialStrike also fire their projectile 0.4 s later through the base
 * class's delayed-skill path. UpdateSoldier swaps the animator override controller and Spine
 * skeleton data to match the owning tower's level and class, and each melee attack adds one of two
 * fighting sounds.
 */
using TowerDefense;
using TowerDefense.Data;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using TowerDefense.Unit;

public class BarrackSoldier : BaseSoldier
{
	public BarrackSoldier ()
	{
	}

	protected override void Init ()
	{
	}

	public override void PlaySkill (BulletData bulletData)
	{
		base.PlaySkill (bulletData);
		StopMove ();
		// Clearing the pending "attack" trigger keeps the normal attack transition from firing
		// over the skill animation played below.
		_animator.ResetTrigger ("attack");
		_animator.SetBool ("walk", false);
		if (attackTween != null) {
			// Kill(false) stops the sequence without completing it, so its queued attack callback
			// never runs.
			attackTween.Kill (false);
		}
		if (bulletData.Skills != null && bulletData.Skills.Length > 0) {
			for (int i = 0; i < bulletData.Skills.Length; i++) {
				// Unlisted skill names do nothing here. Each matched skill restarts an animation
				// from time 0, so with several skills the last match is the state left playing.
				switch (bulletData.Skills [i].Name) {
				case "LifeStealerStrike":
					_animator.Play ("Attack2", -1, 0f);
					break;
				case "DoubleDaggers":
					SoundManager.Instance.PlayOneShotSe (SoundConst.TOWER_DOUBLE_DAGGERS);
					_animator.Play ("Attack1", -1, 0f);
					break;
				case "ThrowingAxes":
					SoundManager.Instance.PlayOneShotSe (SoundConst.TOWER_THROWING_AXE);
					_animator.Play ("Attack2", -1, 0f);
					DelayThenPlaySkill (0.4f, bulletData, bulletData.Skills [i], true);
					break;
				case "WhirlwindAttack":
					SoundManager.Instance.PlayOneShotSe (SoundConst.TOWER_WHIRLWIND_ATTACK);
					_animator.Play ("Attack3", -1, 0f);
					break;
				case "SneakAttack":
					SoundManager.Instance.PlayOneShotSe (SoundConst.TOWER_SNEAK_ATTACK);
					_animator.Play ("Attack2", -1, 0f);
					break;
				case "Pickpocket":
					SoundManager.Instance.PlayOneShotSe (SoundConst.TOWER_PICKPOCKET);
					_animator.Play ("Attack1", -1, 0f);
					break;
				case "ArterialStrike":
					SoundManager.Instance.PlayOneShotSe (SoundConst.TOWER_ARTERIAL_STRIKE);
					_animator.Play ("Attack1", -1, 0f);
					DelayThenPlaySkill (0.4f, bulletData, bulletData.Skills [i], true);
					break;
				}
			}
		}
	}

	public override void UpdateSoldier (SoliderSpecification soldierSpec)
	{
		base.UpdateSoldier (soldierSpec);
		BaseTower tower = CampaignScene.Instance.GetTower (OwnerId);
		if (tower != null) {
			TowerData towerData = tower.TowerData;
			// Spec level 1 or 2 uses Level1 assets with no suffix. Level 3 or more uses Level3 and
			// appends supLevel, e.g. supLevel 2 gives a folder ending in BARRACK + "2".
			int level = soldierSpec.level >= 3 ? 3 : 1;
			string subLevel = level == 1 ? string.Empty : towerData.TowerSpec.supLevel.ToString ();
			// Tower Type below 5 picks CLASS1 assets; 5 and above picks CLASS2.
			string towerClass = towerData.Type < 5 ? Const.CLASS1 : Const.CLASS2;
			GetComponent<Animator> ().runtimeAnimatorController = ResourceManager.GetCommonAsset<RuntimeAnimatorController> (Utils.CreatePath (new string[] {
				ResourceManager.PathSpineSoldier,
				"Level" + level,
				towerClass + Const.BARRACK + subLevel,
				Const.SPINE_CONTROLLER_LOWER_CASE + ".overrideController"
			}));
			GetComponent<SkeletonAnimator> ().skeletonDataAsset = ResourceManager.GetCommonAsset<SkeletonDataAsset> (Utils.CreatePath (new string[] {
				ResourceManager.PathSpineSoldier,
				"Level" + level,
				towerClass + Const.BARRACK + subLevel,
				Const.SPINE_SKELETON_DATA + ".asset"
			}));
			// Re-initialising rebuilds the skeleton from the newly assigned data asset.
			GetComponent<SkeletonAnimator> ().Initialize (true);
		}
	}

	public override void Attack ()
	{
		base.Attack ();
		// With int arguments Random.Range(0, 2) returns 0 or 1, so each fighting sound has an even
		// chance.
		SoundManager.Instance.PlaySe (Random.Range (0, 2) == 0 ? SoundConst.TOWER_SOLDIER_FIGHTING1 : SoundConst.TOWER_SOLDIER_FIGHTING2, true);
	}
}
