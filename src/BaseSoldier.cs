/*
 * While _smoothMove is set, Update steps the unit toward _targetPos at moveSpeed and, on arrival,
 * advances along _movePath if it is following it. When a live blocked target is within range plus
 * a small margin (plus the tower bound for towers), CheckCanAttack gates Attack by atkSpeed.
 * PlaySkill resets the same cooldown clock. UpdateSoldier sets SoldierSpec, myTower and
 * currentLevel, which attack code reads. Death stops fight sounds, clears effects and removes the
 * unit from the scene list; unless KeepAlive is set, it then plays a death animation, a grave and
 * a fade before the object is destroyed.
 */
using TowerDefense;
using TowerDefense.Data;
using TowerDefense.Unit;
using UnityEngine;
using DG.Tweening;
using Sfs2X.Entities.Data;
using Spine.Unity;

// A unit plays its animator and skeleton on its own object (Awake, SetAlpha, Attack).
/// <summary>
/// Shared unit logic: path walking, blocking and cooldown attacks, death effects and delayed
/// projectiles. Subclasses supply Init and their skill visuals.
/// </summary>
[RequireComponent(typeof(Animator), typeof(SkeletonAnimator))]
public abstract class BaseSoldier : AliveObject
{
	/// <summary>
	/// Values are not contiguous or ordered (no 6, and 100 sits between 7 and 20), so convert by
	/// value, never by position.
	/// </summary>
	public enum SoldierType
	{
		DOTHRAKI_ARCHER = 1,
		DOTHRAKI_WARRIOR = 2,
		DOTHRAKI_MAGE = 3,
		DOTHRAKI_CANNON = 4,
		WOLF = 5,
		HERO = 7,
		TWISTER = 100,
		JORAH_MORMONT = 20,
		DOTHRAK = 35,
		DROGO = 36,
		GIANT = 37,
		KHALASAR = 38,
		GIANT_CHILD = 39,
		SCORCH = 40,
		PERGO = 41,
		OZNAK = 42,
		CLEON = 43,
		GREAT_MASTERS = 44,
		IRON_MEN = 45,
		IRON_BORN = 46,
		LONG_SHIPS = 47,
		MERLINGS = 48,
		NAVAL = 49,
		KING_ROCK = 50,
		SHORE = 51,
		ICE_WOLF = 52,
		FROSTFANGS = 53,
		THENNS = 54,
		MAG_NUK = 55,
		WEREWOLVES = 56,
		BASTARD_BOY = 57,
		HEADSMAN = 58,
		MAIN_SHIELD = 59,
		RAMSAY = 60,
		FALCON = 61,
		VALE_KNIGHTS = 62,
		VALEMEN = 63,
		ARRYNS = 64,
		WINGED_KNIGHT = 65,
		FALCON_CHILD = 68
	}

	public BaseSoldier.SoldierType MyType;
	public int PlayerId;
	public int OwnerId;
	public int Id;
	public SoliderSpecification SoldierSpec;
	public bool IsMine;
	/// <summary>
	/// Delays indexed by currentLevel - 1, e.g. currentLevel 3 reads element 2.
	/// </summary>
	public float[] DelayBullet;
	[HideInInspector]
	public bool KeepAlive;
	/// <summary>
	/// Pending delayed attack; PlaySkill overrides kill it so a skill can interrupt.
	/// </summary>
	protected Sequence attackTween;
	protected BaseTower myTower;
	/// <summary>
	/// Stays 1 from Awake until UpdateSoldier derives it from the tower.
	/// </summary>
	protected int currentLevel;

	protected abstract void Init ()
	;

	protected BaseSoldier ()
	{
	}

	public override void Awake ()
	{
		base.Awake ();
		currentLevel = 1;
		// A speed drawn from 0.8 to 1 keeps identical units from animating in lockstep.
		_animator.speed = Random.Range (0.8f, 1f);
		// Init runs after base.Awake, so subclasses can use what the base sets up.
		Init ();
	}

	public virtual void Start ()
	{
		if (HpBar != null) {
			HpBar.SetCurrentProgress (1f, true, null);
		}
		gameObject.AddComponent<UpdateZOrder> ();
		KeepAlive = false;
	}

	public virtual void Attack ()
	{
		if (!IsFreeze) {
			_animator.SetBool ("walk", false);
			_animator.SetTrigger ("attack");
			TranslateTo (transform.position);
		}
	}

	public override void GetHit (int hp)
	{
		base.GetHit (hp);
		if (HpBar != null) {
			// The bar shows hp over spec hp, e.g. 30 of 120 gives 0.25; the flag is true once hp
			// reaches 0.
			HpBar.SetCurrentProgress ((float)hp / (float)SoldierSpec.hp, hp <= 0, null);
		}
		if (hp <= 0) {
			Debug.Log ("Dead " + Id);
			Dead ();
		}
	}

	/// <summary>
	/// Returns -1 with no path or at the last point, e.g. Count 3 and index 2 gives -1; otherwise
	/// index + 1.
	/// </summary>
	public int GetNextPointId ()
	{
		if (_movePath == null || _movePath.Count == 0) {
			return -1;
		}
		if (_currentPathIndex + 1 < _movePath.Count) {
			return _currentPathIndex + 1;
		}
		return -1;
	}

	public virtual void BlockTarget (AliveObject targetBlocked)
	{
		MyDebug.Log ("BlockTarget");
		IsFreeze = false;
		StopMove ();
		Invisible (false);
		_targetBlocked = targetBlocked;
	}

	public override void OnMove (ISFSObject param)
	{
		base.OnMove (param);
	}

	public virtual void Dead ()
	{
		SoundManager.Instance.StopSe (SoundConst.TOWER_SOLDIER_FIGHTING1);
		SoundManager.Instance.StopSe (SoundConst.TOWER_SOLDIER_FIGHTING2);
		SoundManager.Instance.PlayOneShotSe (SoundConst.ENEMY_DEAD);
		if (HpBar != null) {
			HpBar.gameObject.SetActive (false);
		}
		// If affect 40 is present, a pooled effect plays at the body and is hidden after one
		// length of its current animator state.
		if (CheckAffectExist (40)) {
			SoundManager.Instance.PlayOneShotSe (SoundConst.TOWER_ELDRITCH_DOOM);
			GameObject deadEffect = EffectPool.Instance.GetEffect (ResourceManager.UNSTABLE_DISEASE);
			deadEffect.transform.position = transform.position;
			DOTween.Sequence ()
				.AppendInterval (deadEffect.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length)
				.AppendCallback (() => deadEffect.SetActive (false));
		}
		RemoveAllEffect ();
		// IsDead makes Update return early from now on, so movement and attacks stop.
		IsDead = true;
		CampaignScene.Instance.RemoveSoldierFromList (this);
		ShowEffectDead ();
	}

	private void ShowEffectDead ()
	{
		if (KeepAlive) {
			return;
		}
		_animator.SetBool ("dead", true);
		// Timeline: the dead animation starts; 1.5 s later the grave appears and skeleton alpha
		// tweens to 0 over 0.3 s; then the object is destroyed.
		DOTween.Sequence ()
			.AppendInterval (1.5f)
			.AppendCallback (() => {
				ShowGraveyard ();
				DOTween.To (() => GetComponent<SkeletonAnimator> ().Skeleton.A,
					x => GetComponent<SkeletonAnimator> ().Skeleton.A = x, 0f, 0.3f)
					.OnComplete (() => Destroy (gameObject));
			});
	}

	public void ShowGraveyard ()
	{
		GameObject graveyard = EffectPool.Instance.GetEffect (ResourceManager.GRAVEYARD);
		// The grave fades from 3 s to 3.5 s and is deactivated at 3.5 s, as the fade ends.
		DOTween.Sequence ()
			.AppendInterval (3.5f)
			.AppendCallback (() => graveyard.SetActive (false));
		DOTween.Sequence ()
			.AppendInterval (3f)
			.AppendCallback (() => graveyard.GetComponent<SpriteRenderer> ().DOFade (0f, 0.5f));
		graveyard.transform.position = transform.position;
	}

	public virtual void PlaySkill (BulletData bulletData)
	{
		// Skills share the attack cooldown, so CheckCanAttack waits a full atkSpeed after a skill.
		_lastAttackTime = Time.time;
	}

	protected virtual void Update ()
	{
		// No smooth move also means no attack check this frame.
		if (IsDead || !_smoothMove) {
			return;
		}
		if (Vector2.Distance ((Vector2)transform.position, (Vector2)_targetPos) > 0.004f) {
			// Facing flips when the target lies to the left.
			GetComponent<SkeletonAnimator> ().skeleton.FlipX = transform.position.x > _targetPos.x;
			_animator.SetBool ("walk", true);
			// MoveTowards never overshoots, so the 0.004 threshold is reached.
			transform.position = Vector3.MoveTowards (transform.position, _targetPos, Time.deltaTime * SoldierSpec.moveSpeed);
			return;
		}
		if (IsFollowingPath && GetNextPointId () >= 0) {
			_currentPathIndex = GetNextPointId ();
			MoveTo (_movePath [_currentPathIndex]);
		} else {
			_animator.SetBool ("walk", false);
		}
		// An inactive object counts as gone even if it is not marked dead.
		if (_targetBlocked != null && !_targetBlocked.IsDead && _targetBlocked.gameObject.activeSelf) {
			BaseTower tower = _targetBlocked.GetComponent<BaseTower> ();
			// Towers add their bound to the reach, e.g. range 0.5 and bound 0.3 reach 0.8 plus
			// FloatE.
			float extraRange = tower == null ? Const.FloatE : Const.FloatE + _targetBlocked.GetComponent<BaseTower> ().TowerData.bound;
			if (Vector2.Distance ((Vector2)transform.position, (Vector2)_targetBlocked.transform.position) < SoldierSpec.range + extraRange) {
				GetComponent<SkeletonAnimator> ().skeleton.FlipX = transform.position.x > _targetBlocked.transform.position.x;
				// CheckCanAttack stamps the time whenever it returns true, so call it only when an
				// attack follows.
				if (CheckCanAttack ()) {
					Attack ();
				}
			}
		}
	}

	public virtual void UpdateSoldier (SoliderSpecification soldierSpec)
	{
		SoldierSpec = soldierSpec;
		myTower = CampaignScene.Instance.GetTower (OwnerId);
		if (myTower != null) {
			// Example: level 3 with supLevel 1 gives currentLevel 3; level 1 with supLevel 1 gives
			// 1.
			currentLevel = myTower.TowerData.TowerSpec.level + myTower.TowerData.TowerSpec.supLevel - 1;
		}
	}

	public virtual BaseBullet GetBullet ()
	{
		return null;
	}

	public bool CheckCanAttack ()
	{
		// Example: atkSpeed 1.2, last attack at 10 s, now 11 s gives false and leaves the stamp
		// unchanged.
		if (Time.time - _lastAttackTime >= SoldierSpec.atkSpeed) {
			_lastAttackTime = Time.time;
			return true;
		}
		return false;
	}

	public void DelayThenPlaySkill (float delay, BulletData bulletData, SkillData skillData, bool folowTarget = true)
	{
		DOTween.Sequence ()
			.AppendInterval (delay)
			.AppendCallback (() => {
				// The spawn position and target are read when the delay ends, not when it is
				// scheduled.
				BaseBullet bullet = SkillUtils.PlaySkill (gameObject, bulletData, skillData, GetBulletAppearPos ());
				AliveObject target = CampaignScene.Instance.GetAliveObject (bulletData.TargetId);
				// If the target is gone by then, the skill is still started through SkillUtils but
				// FireTo is skipped.
				if (bullet != null && target != null) {
					bullet.transform.position = GetBulletAppearPos ();
					// folowTarget aims at the target's receive point and passes the target for
					// tracking; otherwise the bullet goes to the fixed targetPos.
					bullet.FireTo (bulletData.Duaration, folowTarget ? target.GetBulletReceivePos () : bulletData.targetPos, folowTarget ? target : null);
				}
			});
	}

	public void LevelUp ()
	{
		_animator.SetTrigger ("levelup");
	}
}
