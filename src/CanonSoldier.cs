/*
 * Cannon-tower soldier. Every listed skill plays an attack animation and fires its projectile 0.5
 * s later through DelayThenPlaySkill. WasteDisposal also spawns a throwing visual parented to the
 * soldier and mirrored to its facing. A plain attack at spec level above 2, from a tower of Type
 * below 5, queues a bullet from GetBullet after a per-level delay. UpdateSoldier loads Spine
 * assets for the tower's level and class and moves the bullet spawn point at currentLevel 3.
 */
using TowerDefense;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using TowerDefense.Data;

public class CanonSoldier : BaseSoldier
{
	/// <summary>
	/// Local offset for the unflipped skeleton; x is negated when flipped.
	/// </summary>
	public Vector3 WasteThrowingPos;
	public CanonSoldier ()
	{
	}

	protected override void Init ()
	{
	}

	public override void PlaySkill (BulletData bulletData)
	{
		base.PlaySkill (bulletData);
		if (bulletData.Skills != null && bulletData.Skills.Length > 0) {
			for (int i = 0; i < bulletData.Skills.Length; i++) {
				switch (bulletData.Skills [i].Name) {
				case "Mortar":
					_animator.Play ("Attack", -1, 0f);
					DelayThenPlaySkill (0.5f, bulletData, bulletData.Skills [i], true);
					break;
				case "WasteDisposal":
					_animator.Play ("Attack", -1, 0f);
					DelayThenPlaySkill (0.5f, bulletData, bulletData.Skills [i], true);
					// This runs on the same 0.5 s delay as the projectile, so the visual appears
					// as it launches.
					DOTween.Sequence ()
						.AppendInterval (0.5f)
						.AppendCallback (() => {
							// This visual is instantiated, not pooled; AutoDestroy removes it
							// after one length of its current animator state.
							GameObject throwing = Instantiate (ResourceManager.GetInGameAsset (ResourceManager.WASTE_DISPOSAL_THROWING)) as GameObject;
							throwing.AddComponent<AutoDestroy> ().DelayThenDestroy (throwing.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
							throwing.transform.SetParent (transform);
							// An unflipped skeleton gets x scale -1 and the offset as given; a
							// flipped one gets scale 1 and x negated.
							if (!GetComponent<SkeletonAnimator> ().skeleton.FlipX) {
								throwing.transform.localScale = new Vector3 (-1f, 1f, 1f);
								throwing.transform.localPosition = new Vector3 (WasteThrowingPos.x, WasteThrowingPos.y, WasteThrowingPos.z);
							} else {
								throwing.transform.localScale = new Vector3 (1f, 1f, 1f);
								throwing.transform.localPosition = new Vector3 (-WasteThrowingPos.x, WasteThrowingPos.y, WasteThrowingPos.z);
							}
						});
					break;
				case "Debris":
					_animator.Play ("Attack1", -1, 0f);
					DelayThenPlaySkill (0.5f, bulletData, bulletData.Skills [i], true);
					break;
				case "FurnaceBlast":
					_animator.Play ("Attack1", -1, 0f);
					DelayThenPlaySkill (0.5f, bulletData, bulletData.Skills [i], true);
					break;
				case "Clobber":
					_animator.Play ("Attack1", -1, 0f);
					DelayThenPlaySkill (0.5f, bulletData, bulletData.Skills [i], true);
					break;
				case "FieryNut":
					_animator.Play ("Attack1", -1, 0f);
					DelayThenPlaySkill (0.5f, bulletData, bulletData.Skills [i], true);
					break;
				case "SylyanCurse":
					_animator.Play ("Attack1", -1, 0f);
					DelayThenPlaySkill (0.5f, bulletData, bulletData.Skills [i], true);
					break;
				}
			}
		}
	}

	public override void Attack ()
	{
		base.Attack ();
		// This reads myTower, so UpdateSoldier must have found the owning tower first.
		if (SoldierSpec.level > 2 && myTower.TowerData.Type < 5) {
			// Stored in attackTween so a skill can kill it before it fires. The delay is
			// DelayBullet[currentLevel - 1].
			attackTween = DOTween.Sequence ()
				.AppendInterval (DelayBullet [currentLevel - 1])
				.AppendCallback (() => {
					BaseBullet bullet = GetBullet ();
					bullet.transform.position = GetBulletAppearPos ();
					// Flight time is distance over bulletSpeed, e.g. 1.5 units at 3 units/s gives
					// 0.5 s. The target is read when the delay ends.
					bullet.FireTo (Vector3.Distance (GetBulletAppearPos (), _targetBlocked.GetBulletReceivePos ()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos (), _targetBlocked);
				});
		}
	}

	public override BaseBullet GetBullet ()
	{
		// Only spec levels 3 and 4 map to pooled bullets; any other level gets null.
		switch (SoldierSpec.level) {
		case 3:
			return BulletPool.Instance.GetBullet (BaseBullet.Type.HOWITZER);
		case 4:
			return BulletPool.Instance.GetBullet (BaseBullet.Type.BATTLE_MECHA);
		default:
			return null;
		}
	}

	public override void UpdateSoldier (SoliderSpecification soldierSpec)
	{
		base.UpdateSoldier (soldierSpec);
		if (myTower != null) {
			TowerData towerData = myTower.TowerData;
			int level = soldierSpec.level >= 3 ? 3 : 1;
			string subLevel = level == 1 ? string.Empty : towerData.TowerSpec.supLevel.ToString ();
			string towerClass = towerData.Type < 5 ? Const.CLASS1 : Const.CLASS2;
			GetComponent<Animator> ().runtimeAnimatorController = ResourceManager.GetCommonAsset<RuntimeAnimatorController> (Utils.CreatePath (new string[] {
				ResourceManager.PathSpineSoldier,
				"Level" + level,
				towerClass + Const.CANNON + subLevel,
				Const.SPINE_CONTROLLER_LOWER_CASE + ".overrideController"
			}));
			GetComponent<SkeletonAnimator> ().skeletonDataAsset = ResourceManager.GetCommonAsset<SkeletonDataAsset> (Utils.CreatePath (new string[] {
				ResourceManager.PathSpineSoldier,
				"Level" + level,
				towerClass + Const.CANNON + subLevel,
				Const.SPINE_SKELETON_DATA + ".asset"
			}));
			GetComponent<SkeletonAnimator> ().Initialize (true);
		}
		// At currentLevel 3 the bullet spawns from this fixed local offset.
		if (currentLevel == 3) {
			BulletAppearPosition = new Vector3 (0.18f, 0.37f);
		}
	}
}
