/*
 * Per-type soldier variants, each overriding one or two BaseSoldier hooks. Arryns checks its own
 * cooldown and fires a rotated bolt. Arryns and Falcon replace death with a pooled effect, then
 * destroy the unit and leave a grave. Giant plays an attached death effect and a looping move
 * sound. BastardBoy and Cleon react to skills, and Dothrak keeps its skeleton hidden while a
 * burrow effect shows, until it blocks a target.
 */
using System;
using UnityEngine;
using TowerDefense;
using DG.Tweening;
using Spine.Unity;

public class Arryns : BaseSoldier
{
	public Arryns ()
	{
	}

	protected override void Init ()
	{
	}

	public override void Attack ()
	{
		// Base Attack has no cooldown, so the same atkSpeed rule as CheckCanAttack is applied
		// here.
		if (Time.time - _lastAttackTime < SoldierSpec.atkSpeed) {
			return;
		}
		_lastAttackTime = Time.time;
		base.Attack ();
		BaseBullet bullet = BulletPool.Instance.GetBullet (BaseBullet.Type.MAGE_BOLT_C1);
		// Rotates the bolt 90 degrees about Z.
		bullet.transform.rotation = Quaternion.Euler (Vector3.forward * 90f);
		bullet.transform.position = GetBulletAppearPos ();
		bullet.FireTo (Vector3.Distance (GetBulletAppearPos (), _targetBlocked.GetBulletReceivePos ()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos (), _targetBlocked);
	}

	public override void Dead ()
	{
		RemoveAllEffect ();
		IsDead = true;
		// Alpha 0 hides the body while the curse plays; KeepAlive is not consulted here.
		SetAlpha (0f);
		CampaignScene.Instance.RemoveSoldierFromList (this);
		GameObject curse = EffectPool.Instance.GetEffect (ResourceManager.CURSE);
		curse.transform.position = transform.position + Vector3.up * 0.12f;
		DOTween.Sequence ()
			.AppendInterval (curse.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length)
			.AppendCallback (() => {
				curse.SetActive (false);
				// Unity defers Destroy to the end of the frame, so ShowGraveyard still reads a
				// valid position.
				Destroy (gameObject);
				ShowGraveyard ();
			});
	}
}

public class BastardBoy : BaseSoldier
{
	public BastardBoy ()
	{
	}

	protected override void Init ()
	{
	}

	public override void PlaySkill (TowerDefense.Data.BulletData bulletData)
	{
		base.PlaySkill (bulletData);
		StopMove ();
		_animator.SetBool ("walk", false);
		if (bulletData.Skills != null && bulletData.Skills.Length > 0) {
			for (int i = 0; i < bulletData.Skills.Length; i++) {
				switch (bulletData.Skills [i].Name) {
				// Both skill names set the same trigger.
				case "BastardBoy":
				case "ValeKnights":
					_animator.SetTrigger ("soi_die");
					_animator.ResetTrigger ("attack");
					break;
				}
			}
		}
	}
}

public class Cleon : BaseSoldier
{
	public Cleon ()
	{
	}

	protected override void Init ()
	{
	}

	public override void PlaySkill (TowerDefense.Data.BulletData bulletData)
	{
		base.PlaySkill (bulletData);
		StopMove ();
		// Attack skips its animation when the unit is frozen.
		Attack ();
	}
}

public class Dothrak : BaseSoldier
{
	public GameObject BurrowsEffect;
	public Dothrak ()
	{
	}

	protected override void Init ()
	{
		// Init runs from Awake, so the unit starts burrowed; BurrowsEffect must be assigned
		// beforehand.
		BurrowsEffect.SetActive (true);
	}

	public override void ProcessAffect (int affectId, bool isActived)
	{
		base.ProcessAffect (affectId, isActived);
		if ((AffectConst.AFFECT_NAME)affectId == AffectConst.AFFECT_NAME.AFFECT_BURROWS && isActived) {
			BurrowsEffect.SetActive (true);
		}
	}

	public override void BlockTarget (AliveObject targetBlocked)
	{
		base.BlockTarget (targetBlocked);
		BurrowsEffect.SetActive (false);
		SetAlpha (1f);
	}

	protected override void Update ()
	{
		base.Update ();
		// Re-hides the skeleton every frame while the effect is active, overriding other alpha
		// changes.
		if (BurrowsEffect.activeSelf && GetCurrentAlpha () > 0f) {
			SetAlpha (0f);
		}
		// Keeps the effect drawn one order above the body.
		BurrowsEffect.GetComponent<SpriteRenderer> ().sortingOrder = GetComponent<MeshRenderer> ().sortingOrder + 1;
	}

	private float GetCurrentAlpha ()
	{
		return GetComponent<SkeletonAnimator> ().skeleton.GetColor ().a;
	}
}

public class Falcon : BaseSoldier
{
	public Falcon ()
	{
	}

	protected override void Init ()
	{
	}

	public override void Dead ()
	{
		RemoveAllEffect ();
		IsDead = true;
		SetAlpha (0f);
		CampaignScene.Instance.RemoveSoldierFromList (this);
		GameObject falconDead = EffectPool.Instance.GetEffect (ResourceManager.FALCON_DEAD);
		falconDead.transform.position = transform.position + Vector3.up * 0.7f;
		DOTween.Sequence ()
			.AppendInterval (falconDead.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length)
			.AppendCallback (() => {
				falconDead.SetActive (false);
				Destroy (gameObject);
				ShowGraveyard ();
			});
	}
}

public class Giant : BaseSoldier
{
	public GameObject DeadEffect;
	public Giant ()
	{
	}

	public override void PlaySkill (TowerDefense.Data.BulletData bulletData)
	{
		base.PlaySkill (bulletData);
		if (bulletData.Skills != null && bulletData.Skills.Length > 0) {
			for (int i = 0; i < bulletData.Skills.Length; i++) {
				if (bulletData.Skills [i].Name.Equals ("SpawnGiantWasps")) {
					Debug.Log ("StopMove");
					StopMove ();
					Attack ();
				}
			}
		}
	}

	protected override void Init ()
	{
	}

	protected override void Update ()
	{
		base.Update ();
		// Called every frame with the loop flag; OnDestroy stops the sound.
		SoundManager.Instance.PlaySe (SoundConst.ENEMY_BEE_MOVE, true);
	}

	public override void Dead ()
	{
		Debug.Log ("Bee dead");
		RemoveAllEffect ();
		IsDead = true;
		// The attached effect sets how long the unit lingers before it is destroyed.
		DeadEffect.SetActive (true);
		SetAlpha (0f);
		CampaignScene.Instance.RemoveSoldierFromList (this);
		DOTween.Sequence ()
			.AppendInterval (DeadEffect.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length)
			.AppendCallback (() => {
				Destroy (gameObject);
				ShowGraveyard ();
			});
	}

	private void OnDestroy ()
	{
		SoundManager.Instance.StopSe(SoundConst.ENEMY_BEE_MOVE);
	}
}
