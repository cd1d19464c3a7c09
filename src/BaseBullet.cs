/*
 * Holds the shared flight state for projectiles: FireTo resets the bullet, records the start, end
 * and an arc control point, and sets the flight time, which subclasses advance in their Update.
 * Update here schedules DisableBullet two seconds after _counter reaches _targetTime and cancels
 * that if a new flight starts. DisableBullet resets state and deactivates the object, which also
 * stops its coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class BaseBullet : MonoBehaviour {
    /// <summary>
    /// Values are given explicitly, so each name keeps its number if the list is reordered.
    /// </summary>
    public enum Type {
        ARROW = 0,
        ARROW_FIRE_ARCHER = 1,
        ARROW_LONG_BOW = 2,
        MAGE_BOLT_C1 = 3,
        MAGE_BOLT_C2 = 4,
        DEATH_RAY = 5,
        AXE = 6,
        BOMBARD = 7,
        ARTILLERY = 8,
        HOWITZER = 9,
        BATTLE_MECHA = 10,
        MORTAR = 11,
        WASTE_DISPOSAL = 12,
        BARRAGE = 13,
        DEBRIS = 14,
        DEBRIS_CHILD = 15,
        STONE = 16,
        BUST_ARROW = 17,
        CRIMSON = 18,
        SYLYAN_CURSE = 19,
        FIERY_NUT = 20,
        LIGHTING_BOLT = 21,
        WORLD_TREE = 22,
        BRAN_MAGE = 93,
        RED_WIZARD = 94,
        DRAGON_BULLET = 95,
        RUM_AND_BANG = 96,
        VOODOO = 97,
        ORACLE_BULLET = 98,
        SKULL = 99,
        GIAO = 100,
    };

    public Type BulletType;

    public Sprite DefaultBulletSprite;
    public Sprite DecalBulletSprite;

    public float RotateAngle;

    public Action OnBulletFireComplete;

    protected Vector3 _endPos;
    protected Vector3 _midPos;
    protected Vector3 _startPos;

    protected float _targetTime;
    protected float _counter;

    protected bool _isFiring;

    protected AliveObject _targetObj;
    protected Vector3 _targetDeltaPos;
    private Coroutine disableBulletCoroutine;

    /// <summary>
    /// Cancels a pending disable, zeroes the timer, and restores full alpha and the default sprite
    /// when a SpriteRenderer exists.
    /// </summary>
    protected virtual void ResetBullet() {
        if (disableBulletCoroutine != null) {
            StopCoroutine(disableBulletCoroutine);
        }
        disableBulletCoroutine = null;
        _counter = 0;
        _targetTime = 0;
        _startPos = transform.position;
        _endPos = _startPos;
        _isFiring = false;
        _targetObj = null;

        if (GetComponent<SpriteRenderer>() != null) {
            var color = GetComponent<SpriteRenderer>().color;
            color.a = 1;
            GetComponent<SpriteRenderer>().color = color;
            if (DefaultBulletSprite != null) {
                GetComponent<SpriteRenderer>().sprite = DefaultBulletSprite;
            }
        }
    }

    public virtual void FireTo(float time, Vector3 targetPos, AliveObject targetObj = null) {
        ResetBullet();
        _isFiring = true;
        _startPos = transform.position;
        _endPos = targetPos;
        _midPos = GetMiddlePoint(_startPos, _endPos);
        _targetTime = time;
        _targetObj = targetObj;
    }

    /// <summary>
    /// The control point sits above the straight-line midpoint by half the distance plus a random 0
    /// to 1: from (0,0) to (4,0) its height is between 2 and 3.
    /// </summary>
    protected Vector3 GetMiddlePoint(Vector3 start, Vector3 end) {
        var pos = Vector3.Lerp(start, end, 0.5f);
        pos.y = (Mathf.Max(start.y, end.y)) + Vector3.Distance(start, end) / 2 + UnityEngine.Random.Range(0f, 1f);
        return pos;
    }

    public virtual void DisableBullet() {
        ResetBullet();
        gameObject.SetActive(false);
    }

    public void DelayAction(float delayTime, Action toDoAction) {
        // Runs the action after delayTime seconds; deactivating the bullet first stops it.
        StartCoroutine(IEDelayAction(delayTime, toDoAction));
    }

    private IEnumerator IEDelayAction(float delayTime, Action toDoAction) {
        yield return new WaitForSeconds(delayTime);
        if (toDoAction != null) {
            toDoAction();
        }
    }

    IEnumerator DelayThenDisableBullet(float delay) {
        yield return new WaitForSeconds(delay);
        DisableBullet();
    }

    protected virtual void Update() {
        // Also true for a bullet left active after a reset, since both values are zero, so it is
        // disabled two seconds later.
        if (_counter >= _targetTime) {
            if (disableBulletCoroutine == null) {
                disableBulletCoroutine = StartCoroutine(DelayThenDisableBullet(2));
            }
        } else {
            if (disableBulletCoroutine != null) {
                StopCoroutine(disableBulletCoroutine);
                disableBulletCoroutine = null;
            }
        }
    }
}
