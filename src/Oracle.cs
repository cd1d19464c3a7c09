/*
 * A hero that gathers skulls into a spinning ring and fires from them. BoneDance adds pooled
 * skulls to listSkull, and Update pulls each skull toward a child of BulletSlot while the slot
 * rotates. RaySacrifice removes the last skull and launches it. Each basic attack fires one bullet
 * after the level delay, and then LaughingSkull fires one extra bullet per held skull. Start must
 * run first, because it creates listSkull and places the first slot.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TowerDefense;
using UnityEngine;

public class Oracle:BaseHero
{
	/// <summary>
	/// The children of BulletSlot are the skull positions. Its child count caps how many skulls can
	/// be held, and child 0 is the slot the others are rotated from.
	/// </summary>
	public Transform BulletSlot;
	public float SkullRadius;
	public float SkullRotateSpeed;
	private List<Skull> listSkull;
	public override void Start()
	{
		listSkull = new List<Skull> ();
		// Child 0 sits SkullRadius above the centre of the slot, and ArrangeSkullSlot rotates
		// copies of this position.
		BulletSlot.GetChild (0).localPosition = Vector3.up * SkullRadius;
	}
    public override void Dead()
    {
        // Every held skull is disabled before the base death handling runs; the list itself is not
        // cleared here.
        foreach (Skull skull in listSkull)
        {
            skull.DisableBullet();
        }
        base.Dead();
    }
	public override void Attack ()
	{
		base.Attack ();
		attackTween = DOTween.Sequence ()
			.AppendInterval (DelayBullet [currentLevel - 1])
			.AppendCallback (() => {
			BaseBullet bullet = BulletPool.Instance.GetBullet (BaseBullet.Type.ORACLE_BULLET);
			// The bullet gets a 90-degree z rotation, the same one that LaughingSkull applies to
			// its shots.
			bullet.transform.rotation = Quaternion.Euler(Vector3.forward * 90);
			bullet.transform.position = GetBulletAppearPos ();
			bullet.FireTo (Vector3.Distance (GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos ()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos (),_targetBlocked);
			// Started inside the callback, so the skull shots begin only after the main bullet has
			// been fired.
			StartCoroutine(LaughingSkull());
		});
	}
	public override void PlaySkill (TowerDefense.Data.BulletData bulletData)
	{
		base.PlaySkill (bulletData);
		StopMove ();
		_animator.ResetTrigger ("attack");
		_animator.SetBool ("walk", false);

		if (bulletData.Skills != null && bulletData.Skills.Length > 0) {
			for (int i = 0; i < bulletData.Skills.Length; i++) {
				switch (bulletData.Skills [i].Name) {
				case "BoneDance":
					// The skull spawns at the skill's target position and then drifts to its slot
					// at 1.2 units per second through Update.
					Skull skull = BulletPool.Instance.GetBullet (BaseBullet.Type.SKULL).GetComponent<Skull> ();
					skull.transform.position = bulletData.targetPos;

                    AddSkull(skull);
					break;
				case "RaySacrifice":
                    SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_VOODOO_MAGIC);
                    // Takes the last skull in the list; with none, only the sound plays. When
                    // TargetId no longer resolves, the skull flies to targetPos with no target
                    // object.
                    Skull fireSkull = GetFireSkull();
                    if(fireSkull != null)
                    {
                        AliveObject targetToFire = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
                        fireSkull.FireTo(bulletData.Duaration, targetToFire != null ? targetToFire.GetBulletReceivePos() : bulletData.targetPos, targetToFire);
                    }
					break;
				case "VoodooMagic":
                    SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_VOODOO_MAGIC);
                    GetComponent<Animator> ().Play ("Attack2", -1, 0.0f);
					// One voodoo bullet is fired per target id that still resolves; ids that do
					// not resolve are skipped.
					if (bulletData.Skills [i].Targets != null) {
						foreach (int enemyId in bulletData.Skills [i].Targets) {
							AliveObject targetObj = CampaignScene.Instance.GetAliveObject (enemyId);
							if (targetObj != null) {
								BaseBullet clone = BulletPool.Instance.GetBullet (BaseBullet.Type.VOODOO);
								clone.transform.position = GetBulletAppearPos ();
								clone.FireTo (bulletData.Duaration, targetObj.GetBulletReceivePos (), targetObj);
							}
						}
					}
					break;
				}
			
			}
		}
	}

	/// <summary>
	/// Waits 0.1 s before each shot, so three skulls fire at 0.1, 0.2 and 0.3 s. The target and
	/// list size are checked again at each step, because skulls can be added or removed during the
	/// waits.
	/// </summary>
	IEnumerator LaughingSkull(){
		int i = 0;
		while (i < listSkull.Count) {
			yield return new WaitForSeconds (0.1f);
			if (_targetBlocked != null && i < listSkull.Count) {
                SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_RAY_SACRIFICE);
                BaseBullet fireballClone = BulletPool.Instance.GetBullet(BaseBullet.Type.ORACLE_BULLET);
				fireballClone.transform.rotation = Quaternion.Euler (Vector3.forward * 90);
				fireballClone.transform.position = listSkull [i].transform.position;
				fireballClone.FireTo ((Vector3.Distance (listSkull [i].transform.position, _targetBlocked.GetBulletReceivePos ()))/ SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos (), _targetBlocked);
			}
			i++;
		}
	}
	void AddSkull( Skull skull){
		// Does nothing when every slot is filled. With more than one skull, the new one is
		// inserted at index 1, so the last entry, which GetFireSkull takes, stays the same. With
		// zero or one skull, the new one is appended.
		if(listSkull.Count == BulletSlot.childCount ){
			return;
		}

		if (listSkull.Count > 1) {
			listSkull.Insert (1, skull);
		} else {
			listSkull.Add(skull);
		}
		ArrangeSkullSlot (listSkull.Count);
	}
	Skull GetFireSkull(){
		// Returns null on an empty list. Otherwise it removes the last skull and rearranges the
		// remaining slots.
		if (listSkull.Count == 0) {
			return null;
		}
		Skull result = listSkull [listSkull.Count - 1];
		listSkull.Remove (result);
		ArrangeSkullSlot (listSkull.Count);
		return result;
	}
	void ArrangeSkullSlot(int numSlot){
		if (numSlot <= 0) {
			return;
		}
		// 360/numSlot is integer division before it becomes a float, so 7 slots give 51 degrees
		// per step.
		float anphappv = 360/numSlot;
		// Slot i is reset to the position of slot 0 and then rotated i steps around the centre.
		// With 3 skulls, slots 1 and 2 end up 120 and 240 degrees from slot 0. Slots at numSlot or
		// above keep their old positions.
		for (int i = 1; i < numSlot; i++){
			BulletSlot.GetChild (i).position = BulletSlot.GetChild (0).position;
			BulletSlot.transform.GetChild(i).transform.RotateAround(BulletSlot.transform.position, Vector3.forward, anphappv * i );
		}
	}

	protected override void Update ()
	{
		base.Update ();
		if (BulletSlot != null) {
			// Spins the ring at 128 degrees per second. The child slots move with it, so the skull
			// targets change every frame.
			BulletSlot.Rotate (Vector3.forward * Time.deltaTime * 128f);
		}

		// Skull i chases child i, so list order decides which slot each skull fills.
		for (int i = 0; i < listSkull.Count; i++) { 
			listSkull[i].transform.position = Vector3.MoveTowards (listSkull [i].transform.position, BulletSlot.GetChild (i).position, Time.deltaTime * 1.2f);
		}
	}
}
