/*
 * Holds the client-side state of a unit that can be hit and can carry status effects: its hp, its
 * position driven by server move messages, its progress along a waypoint path, and the visual
 * effect objects attached to it. OnMove and MovePathFromIndex write _targetPos and
 * _currentPathIndex, while TranslateTo snaps the transform and re-targets the path when one is
 * being followed. ProcessAffect(ISFSArray) reconciles the server's list of active affect ids
 * against _effectState and calls the per-id ProcessAffect, which adds or removes effect objects
 * through AddEffect and RemoveAffect and sets IsFreeze. Awake must run first because it creates
 * both dictionaries and caches the Animator.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;

/// <summary>
/// Awake, OnMove, GetHit, both ProcessAffect overloads, GetBulletAppearPos and SetAlpha are
/// virtual, so a derived unit can replace them.
/// </summary>
public class AliveObject : MonoBehaviour {
    public ProgressBar HpBar;
	/// <summary>
	/// Set directly from the value passed to GetHit; this class never reduces it itself.
	/// </summary>
	public int currentHp;

    public bool IsDead;

    public Vector3 BulletAppearPosition;
    public Vector3 BulletReceivePosition;

    /// <summary>
    /// When false, every OnMove snaps straight to the server position and ignores path indices.
    /// </summary>
    protected bool _smoothMove = true;

    /// <summary>
    /// Stored by reference from SetPath, so RevertPath reverses the caller's list too.
    /// </summary>
    protected List<Vector3> _movePath;
    /// <summary>
    /// Index of the waypoint currently headed for; OnMove only ever moves it forward.
    /// </summary>
    protected int _currentPathIndex;
    protected float _lastAttackTime;
    /// <summary>
    /// Position the unit is heading toward; MoveTo sets only this, while TranslateTo also moves the
    /// transform.
    /// </summary>
    protected Vector3 _targetPos;
    protected Animator _animator;

    /// <summary>
    /// While this holds a living unit, OnMove and MovePathFromIndex leave a pending attack trigger
    /// in place.
    /// </summary>
    protected AliveObject _targetBlocked;
#region Affect variable
    /// <summary>
    /// Spawned effect objects keyed by resource name; an entry can hold a destroyed object, which
    /// Unity compares equal to null.
    /// </summary>
    protected Dictionary<string, GameObject> _effects;
    /// <summary>
    /// Keyed by server affect id; between updates a true value means the id was in the latest list
    /// passed to ProcessAffect.
    /// </summary>
    protected Dictionary<int, bool> _effectState;
    private bool _isFollowingPath = false;
    /// <summary>
    /// Set by stun-like effects and cleared by their timers, by MovePathFromIndex, or by the off
    /// calls for Kraken and Frozen.
    /// </summary>
    protected bool IsFreeze;
    private Sequence _frozenSequence;
    private Sequence _stunSequence;
    public bool IsFollowingPath {
        get {
            // Reports false while no path is set, even after the flag has been turned on.
            return _isFollowingPath && _movePath != null;
        }
        set {
            _isFollowingPath = value;
        }
    }
    protected bool isShadow = false;
    public bool IsShadow {
        get {
            return isShadow;
        }
        set {
            // Shadowed units use 0.3 alpha; Invisible checks this flag so it does not overwrite
            // that value.
            isShadow = value;
            SetAlpha(isShadow ? 0.3f : 1);
        }
    }
#endregion

    public List<Vector3> MovePath {
        get { return _movePath; }
    }

    public int CurrentPathIndex {
        get { return _currentPathIndex; }
    }

    public virtual void Awake() {
        _targetPos = transform.position;
        IsDead = false;
        _targetBlocked = null;

        _effects = new Dictionary<string, GameObject>();
        _effectState = new Dictionary<int, bool>();

        // Runs before _animator is cached; this works because IsFollowingPath is false here, so
        // TranslateTo does not reach MovePathFromIndex.
        StopMove();
        _lastAttackTime = 0;
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Applies one server move update: the target point is read from param and the next waypoint
    /// index from ParamId.nextPointId.
    /// </summary>
    public virtual void OnMove(ISFSObject param) {
        // Drops a queued attack trigger unless the unit is still blocked by a living target.
        if (_targetBlocked == null || _targetBlocked.IsDead) {
            _animator.ResetTrigger("attack");
        }

        var targetPos = param.GetVector3();
        if (_smoothMove) {
            var nextPoint = param.GetInt(ParamId.nextPointId);
            if (IsFollowingPath) {
                // Same waypoint: snap only if the server position is closer to it than the unit
                // is, so the unit never jumps backward. With the waypoint at (10,0), the unit at
                // (6,0) and the server at (7,0), 4 > 3 so it snaps; a server position of (5,0) is
                // ignored.
                if (nextPoint == _currentPathIndex) {
                    if (Vector3.Distance(transform.position, _movePath[_currentPathIndex]) > Vector3.Distance(targetPos, _movePath[_currentPathIndex])) {
                        TranslateTo(targetPos);
                    }
                } else if (nextPoint > _currentPathIndex) {
                    _currentPathIndex = nextPoint;
                    TranslateTo(targetPos);
                }
            } else {
                // Without a path only the target is updated; the transform stays where it is.
                MoveTo(targetPos);
            }
        } else {
            TranslateTo(targetPos);
        }
    }

    public void SetPath(List<Vector3> path) {
        _movePath = path;
    }

    /// <summary>
    /// Reverses the list in place without touching _currentPathIndex, so the index then refers to
    /// the mirrored waypoint.
    /// </summary>
    public void RevertPath() {
        _movePath.Reverse();
    }

    /// <summary>
    /// index must lie inside _movePath. Clears the blocker and IsFreeze, then heads for that
    /// waypoint; with no path set the getter stays false and nothing moves.
    /// </summary>
    public void MovePathFromIndex(int index) {
        if (_targetBlocked == null || _targetBlocked.IsDead) {
            _animator.ResetTrigger("attack");
        }

        _targetBlocked = null;

        IsFreeze = false;

        IsFollowingPath = true;
        if (IsFollowingPath) {
            MoveTo(_movePath[index]);
            _currentPathIndex = index;
        }
    }

    public void MoveTo(Vector3 pos) {
        _targetPos = pos;
    }

    /// <summary>
    /// When following a path, the final _targetPos is the current waypoint rather than pos, because
    /// MovePathFromIndex overwrites it and also clears IsFreeze and _targetBlocked.
    /// </summary>
    public void TranslateTo(Vector3 pos) {
        _targetPos = pos;
		transform.position = pos;

        if (IsFollowingPath) {
            MovePathFromIndex(_currentPathIndex);
        }
    }

    public void StopMove() {
        // The flag is turned off first so the snap leaves _targetPos at the current position
        // instead of re-entering the path.
        IsFollowingPath = false;        
        TranslateTo(transform.position);
    }

    /// <summary>
    /// Mirrors the horizontal offset when the Spine skeleton is flipped: an offset of (0.5, 1) on a
    /// flipped unit becomes (-0.5, 1) added to the position. Without a SkeletonAnimator the offset
    /// is used as given.
    /// </summary>
    public virtual Vector3 GetBulletAppearPos(Vector3 deltaPos) {
        Vector3 pos = deltaPos;
        var skeAnimator = GetComponent<SkeletonAnimator>();
        if (skeAnimator != null) {
            pos.x = skeAnimator.skeleton.FlipX ? -deltaPos.x : deltaPos.x;
        }
        return (transform.position + pos);
    }

    public virtual Vector3 GetBulletAppearPos() {
        return GetBulletAppearPos(BulletAppearPosition);
    }

    public Vector3 GetBulletReceivePos() {
        return (transform.position + BulletReceivePosition);
    }

    /// <summary>
    /// hp is the new value, not an amount to subtract.
    /// </summary>
    public virtual void GetHit(int hp) {
        currentHp = hp;
    }

    /// <summary>
    /// True while the id is tracked in _effectState, that is, while it was listed in the most
    /// recent ProcessAffect update.
    /// </summary>
    public bool CheckAffectExist(int affectId) {
        return _effectState.ContainsKey(affectId);
    }

    #region Process affect
    /// <summary>
    /// Reconciles the tracked affect ids with the full list from the server; a null array turns
    /// every tracked id off and removes it. For doom, a list [doom] plays the explosion, a second
    /// [doom] does not, and a later empty list makes one off call, which does nothing for doom,
    /// then drops it.
    /// </summary>
    public virtual void ProcessAffect(ISFSArray affectsArr) {
        // Keys are copied so values can be written without enumerating the dictionary being
        // changed.
        var keys = new List<int>(_effectState.Keys);
        foreach (var key in keys) {
            _effectState[key] = false;
        }

        if (affectsArr != null) {
            for (int i = 0; i < affectsArr.Count; i++) {
                // Each element must be a boxed int or the cast throws; a duplicate id just sets
                // true again.
                int affectId = (int)affectsArr.GetElementAt(i);
                if (!_effectState.ContainsKey(affectId)) {
                    _effectState.Add(affectId, true);
                } else {
                    _effectState[affectId] = true;
                }
            }
        }

        var removeEffectState = new List<int>();
        foreach (var key in _effectState.Keys) {
            if (!_effectState[key]) {
                removeEffectState.Add(key);
            }
            // Called for every id except a doom that was already shown, so an id missing from this
            // update gets one off call before it is removed.
            if (key != (int)AffectConst.AFFECT_NAME.AFFECT_ELDRITCH_DOOM || !_effectState[key] || !keys.Contains(key)) {
                ProcessAffect(key, _effectState[key]);
            }
        }

        // Removal waits until after the loop above, since changing the dictionary while
        // enumerating its keys throws.
        foreach (var effect in removeEffectState) {
            _effectState.Remove(effect);
        }
    }

    /// <summary>
    /// Active affects are shown with int.MaxValue as the duration, so their visuals stay until an
    /// off call removes them; ids not in the switch are ignored.
    /// </summary>
    public virtual void ProcessAffect(int affectId, bool isActive) {
        var affect = (AffectConst.AFFECT_NAME)affectId;
        switch (affect) {
            case AffectConst.AFFECT_NAME.AFFECT_ELDRITCH_DOOM: {
                    if (isActive) {
                        Explosion();
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_TORNADO: {
                    if (isActive) {
                        // Only the on state is handled; nothing here reactivates the object.
                        gameObject.SetActive(false);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_WRATH_OF_FOREST: {
                    if (isActive) {
                        WrathOfTheForest(int.MaxValue);
                    } else {
                        RemoveAffect(ResourceManager.WRATH_OF_THE_FOREST);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_INVISIBLE: {
                    if (isActive) {
                        Invisible(true);
                    } else {
                        Invisible(false);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_SILENT: {
                    if (isActive) {
                        Silence(int.MaxValue);
                    } else {
                        RemoveAffect(ResourceManager.SILENCE);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_WEAKNESS_TOTEM: {
                    if (isActive) {
                        Weakness(int.MaxValue);
                    } else {
                        RemoveAffect(ResourceManager.TOTEM_WEAKNESS_AFFECT);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_DREAD_AURA: {
                    if (isActive) {
                        DreadAura(int.MaxValue);
                    } else {
                        RemoveAffect(ResourceManager.DREAD_AURA);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_KRAKEN: {
                    if (isActive) {
                        Stun(int.MaxValue);
                    } else {
                        RemoveAffect(ResourceManager.STUN);
                        IsFreeze = false;
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_BURNING: {
                    if (isActive) {
                        Fire(int.MaxValue);
                    } else {
                        RemoveAffect(ResourceManager.FIRE_EFFECT);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_DISEASE: {
                    if (isActive) {
                        Poison(int.MaxValue);
                    } else {
                        // The off state goes through AddEffect with a zero duration rather than
                        // RemoveAffect, so an existing effect gets a zero destroy delay and one is
                        // created if none exists.
                        Poison(0);
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_FROZEN: {
                    if (isActive) {
                        Frozen(int.MaxValue);
                    } else {
                        // Frozen(0) restores the white tint; IsFreeze is cleared here too because
                        // Frozen sets it before its own timer runs.
                        Frozen(0);
                        IsFreeze = false;
                    }
                    break;
                }

            case AffectConst.AFFECT_NAME.AFFECT_ZEAL: {
                    if (isActive) {
                        ChieftainZeal(int.MaxValue);
                    } else {
                        ChieftainZeal(0);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Removes the silence and weakness visuals when the given list no longer contains their ids;
    /// other visuals are left alone.
    /// </summary>
    public void DisableAffect(ISFSArray listAffect) {
        if (!listAffect.Contains((int)AffectConst.AFFECT_NAME.AFFECT_SILENT) && CheckAffectExist(ResourceManager.SILENCE)) {
            RemoveAffect(ResourceManager.SILENCE);
        }

        if (!listAffect.Contains((int)AffectConst.AFFECT_NAME.AFFECT_WEAKNESS_TOTEM) && CheckAffectExist(ResourceManager.TOTEM_WEAKNESS_AFFECT)) {
            RemoveAffect(ResourceManager.TOTEM_WEAKNESS_AFFECT);
        }
    }
    #endregion

    #region Effect
    /// <summary>
    /// A negative destroyTime means the length of the current state on Animator layer 0. An
    /// existing live effect of the same name only gets a new destroy delay and keeps its position.
    /// Nothing is added once the unit is dead.
    /// </summary>
    private void AddEffect(string name, float destroyTime, Vector3 effectPos) {
        if (IsDead) {
            return;
        }

        if (_effects.ContainsKey(name) && _effects[name] != null) {
            _effects[name].GetComponent<AutoDestroy>().DelayThenDestroy(destroyTime < 0 ? _effects[name].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length : destroyTime);
        } else {
            // Drops a key whose object was destroyed, since Dictionary.Add throws on a duplicate
            // key.
            _effects.Remove(name);
            GameObject goEffect = Instantiate(ResourceManager.GetInGameAsset(name)) as GameObject;
            goEffect.AddComponent<AutoDestroy>().DelayThenDestroy(destroyTime < 0 ? goEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length : destroyTime);
            goEffect.transform.SetParent(transform);
            _effects.Add(name, goEffect);
            // Set after parenting, so effectPos stays a world position.
            goEffect.transform.position = effectPos;
        }
    }

    /// <summary>
    /// Destroys and forgets the named visual; a key whose object is already destroyed is left in
    /// the dictionary.
    /// </summary>
    private void RemoveAffect(string affectName) {
        if (_effects.ContainsKey(affectName) && _effects[affectName] != null) {
            Destroy(_effects[affectName]);
            _effects.Remove(affectName);
        }
    }

    private bool CheckAffectExist(string affectName) {
        if (_effects.ContainsKey(affectName) && _effects[affectName] != null) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes only the visuals; IsFreeze keeps its value.
    /// </summary>
    public void RemoveAllFreezeAffectt() {
        RemoveAffect(ResourceManager.SLUMBER_ARROWS);        
        RemoveAffect(ResourceManager.STUN);
        RemoveAffect(ResourceManager.WRATH_OF_THE_FOREST);
    }

    public void RemoveAllEffect() {
        // Walks indices from the end, removing one entry per step, so the loop runs exactly Count
        // times without a foreach over a shrinking dictionary.
        for (int i = _effects.Count - 1; i >= 0; --i) {
            var pair = _effects.ElementAt(i);
            Destroy(pair.Value);
            _effects.Remove(pair.Key);
        }
    }

    public void Healing(float duration) {
        AddEffect(ResourceManager.HEALING, duration, transform.position + Vector3.up * 0.3f);
    }

    public void HolyLight() {
        AddEffect(ResourceManager.HOLY_LIGHT, -1, GetBulletReceivePos());
    }

    public void Sleep(float timeEffect) {
		IsFreeze = true;

		AddEffect(ResourceManager.SLUMBER_ARROWS, timeEffect, transform.position + Vector3.up * 0.1f);
        StopMove();
        // This timer is not stored, so it cannot be cancelled and clears IsFreeze when it fires
        // even if another effect has set it since.
        DOTween.Sequence().AppendInterval(timeEffect).AppendCallback(() => {
			IsFreeze = false;
		});
    }

    public void Mark(float timeEffect) {
        AddEffect(ResourceManager.HUNTER_MARK, timeEffect, transform.position);
    }

    public void SylyanCurse() {
        AddEffect(ResourceManager.SYLYAN_CURSE, -1, GetBulletReceivePos());
    }

    public void ShieldBreak(float timeEffect) {
        AddEffect(ResourceManager.SHIELD_BREAK, timeEffect, transform.position + Vector3.up * 0.4f);
    }

    public void TearArmor() {
        AddEffect(ResourceManager.TEAR_ARMOR, -1, transform.position + Vector3.up * 0.1f);
    }

    public void Fire(float timeEffect) {
        AddEffect(ResourceManager.FIRE_EFFECT, timeEffect, transform.position + Vector3.up * 0.1f);
    }

    public void Neted(float timeEffect) {
		// No timer is started, so IsFreeze stays set until another call clears it;
		// WrathOfTheForest works the same way.
		IsFreeze = true;

		AddEffect(ResourceManager.NETED, timeEffect, transform.position);
        StopMove();
    }

    public void WrathOfTheForest(float timeEffect) {
		IsFreeze = true;

		AddEffect(ResourceManager.WRATH_OF_THE_FOREST, timeEffect, transform.position);
        StopMove();
    }

    public void Silence(float timeEffect) {
        AddEffect(ResourceManager.SILENCE, timeEffect, transform.position);
    }

    public void Weakness(float timeEffect) {
        AddEffect(ResourceManager.TOTEM_WEAKNESS_AFFECT, timeEffect, transform.position);
    }

    public void Stun(float timeEffect) {
		if (_animator != null) {
			_animator.SetBool("walk", false);
		}			

		IsFreeze = true;

		AddEffect(ResourceManager.STUN, timeEffect, transform.position + Vector3.up * 0.4f);
        StopMove();
        // Only the latest stun timer may clear IsFreeze; the int.MaxValue duration passed by
        // ProcessAffect effectively never fires.
        if (_stunSequence != null) _stunSequence.Kill();
        _stunSequence = DOTween.Sequence().AppendInterval(timeEffect).AppendCallback(() => {
			IsFreeze = false;
		});
    }

    public void ChieftainZeal(float timeEffect) {
        AddEffect(ResourceManager.CHIEFTAIN_ZEAL, timeEffect, transform.position);
    }

    public void Explosion() {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ELDRITCH_DOOM);
        var goEffect = EffectPool.Instance.GetEffect(ResourceManager.EXPLOSION_FRAGMENT);
        // The pooled effect is deactivated, not destroyed, after its current animation length as
        // read at spawn.
        DOTween.Sequence().AppendInterval(goEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => {
            goEffect.SetActive(false);
        });
        goEffect.transform.position = transform.position;
    }

    public void Bleeding(float timeEffect) {
        AddEffect(ResourceManager.BLEEDING, timeEffect, transform.position);
    }

    public void Poison(float duration) {
        AddEffect(ResourceManager.POISON_ARROWS, duration, transform.position + Vector3.up * 0.1f);
    }

    public void Frozen(float duration) {
		if (_animator != null) {
			_animator.SetBool("walk", false);
		}

		StopMove();

		// Any positive duration tints blue; SetColor also sets alpha to 1, since Color.blue and
		// Color.white are opaque.
		SetColor(duration > 0 ? Color.blue : Color.white);
		IsFreeze = true;
		// Killing the earlier timer keeps a stale one from restoring white during a newer freeze.
		if (_frozenSequence != null) _frozenSequence.Kill();
		_frozenSequence = DOTween.Sequence().AppendInterval(duration).AppendCallback(() => {
            SetColor(Color.white);
            IsFreeze = false;
        });
    }

    public void Invisible(bool isInvisible) {
        if (IsShadow) {
            return;
        }
        SetAlpha(isInvisible ? 0.4f : 1f);
    }

    public void Courage(float duration) {
        AddEffect(ResourceManager.COURAGE, duration, transform.position);        
    }

    public void DreadAura(float duration) {
        AddEffect(ResourceManager.DREAD_AURA, duration, transform.position);
    }

    public void WingsOfLight(float duration) {
        // The upper effect lasts its animation length and needs HpBar set; the ground effect uses
        // duration.
        AddEffect(ResourceManager.WING_OF_LIGHT, -1, HpBar.transform.position + Vector3.up * 0.1f);
        AddEffect(ResourceManager.WING_OF_LIGHT_GROUND, duration, transform.position);
    }
    #endregion

    /// <summary>
    /// The coroutine runs on this component, so it stops if the object is deactivated first; a null
    /// action is skipped.
    /// </summary>
    public void DelayAction(float delayTime, Action toDoAction) {
        StartCoroutine(IEDelayAction(delayTime, toDoAction));
    }

    IEnumerator IEDelayAction(float delayTime, Action toDoAction) {
        yield return new WaitForSeconds(delayTime);
        if (toDoAction != null) {
            toDoAction();
        }
    }

    #region Util
    public void SetColor(Color newColor) {
        if (GetComponent<SkeletonAnimator>() != null) {
            GetComponent<SkeletonAnimator>().skeleton.SetColor(newColor);
        }
    }

    /// <summary>
    /// Unlike SetColor, this and GetAlpha require a SkeletonAnimator, and they keep the skeleton's
    /// RGB.
    /// </summary>
    public virtual void SetAlpha(float alpha) {
        var curColor = GetComponent<SkeletonAnimator>().skeleton.GetColor();
        curColor.a = alpha;
        GetComponent<SkeletonAnimator>().skeleton.SetColor(curColor);
    }

    public float GetAlpha() {
        return GetComponent<SkeletonAnimator>().skeleton.GetColor().a;
    }
    #endregion
}
