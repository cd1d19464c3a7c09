/*
 * Lobs a bullet along a Bezier arc to a tracked target, adding more progress while it falls than
 * while it climbs. On landing it triggers "explosion" and invokes OnBulletFireComplete.
 * StartCheckNearbyEnemy waits a delay, then poisons every opposing soldier within rangeEffect
 * every 0.1 seconds. WaitForDisable ends this: after its duration it disables the bullet and stops
 * the coroutine that StartCheckNearbyEnemy stored. For that reason StartCheckNearbyEnemy has to be
 * called before WaitForDisable's timer runs out.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TowerDefense.Data;
using UnityEngine;

public class WasteDisposal : BaseBullet
{
    private float bonusTime;
    private float decreaseDelta;
    private Coroutine StartCheckNearbyEnemyCoroutine;
    protected override void ResetBullet()
    {
        base.ResetBullet();
        bonusTime = 0;
    }

    protected override void Update()
    {
        base.Update();

        if (_isFiring)
        {
            if (_counter < _targetTime)
            {
                if (_targetObj != null)
                {
                    _endPos = _targetObj.GetBulletReceivePos();
                }
                _counter += Time.deltaTime + bonusTime;
                if (_counter > _targetTime)
                {
                    _counter = _targetTime;
                }
                Vector3 moveTargetPos = Utils.GetPointInBezierPath(_startPos, _midPos, _endPos, _counter / _targetTime);
                if (moveTargetPos.y > transform.position.y)
                {
                    bonusTime -= decreaseDelta;
                }
                else
                {
                    bonusTime += decreaseDelta;
                }
                Vector3 delta = transform.position - moveTargetPos;

                transform.position = moveTargetPos;
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg + 90, Vector3.forward);
            }
            else
            {
                transform.rotation = Quaternion.identity;
                GetComponent<Animator>().SetTrigger("explosion");
                if (OnBulletFireComplete != null)
                {
                    OnBulletFireComplete();
                }
                _isFiring = false;
            }
        }
    }

    public void WaitForDisable(float duration)
    {
        StartCoroutine(IEWaitForDisable(duration));
    }

    private IEnumerator IEWaitForDisable(float duration)
    {
        yield return new WaitForSeconds(duration);

        DisableBullet();
        StopCoroutine(StartCheckNearbyEnemyCoroutine);
    }

    public void StartCheckNearbyEnemy(float delay, float rangeEffect, int bulletPlayerId, float timeEffect)
    {
        StartCheckNearbyEnemyCoroutine = StartCoroutine(IEStartCheckNearbyEnemy(delay, rangeEffect, bulletPlayerId, timeEffect));
    }

    private IEnumerator IEStartCheckNearbyEnemy(float delay, float rangeEffect, int bulletPlayerId, float timeEffect)
    {
        yield return new WaitForSeconds(delay);

        while (true)
        {
            // The 0.1-second wait comes first in each pass, so the first check happens delay + 0.1
            // seconds after the start; for example, delay 2 gives 2.1 seconds.
            yield return new WaitForSeconds(0.1f);

            // The side to poison depends on bulletPlayerId. A bullet owned by the local player
            // hits the competitor's soldiers, and any other id hits the local player's soldiers.
            var listEnemySoldier = CampaignScene.Instance.ListSoldier[(bulletPlayerId == ShareData.MyData.PlayerId) ? ShareData.CompetitorData.PlayerId : ShareData.MyData.PlayerId];
            foreach (var soldier in listEnemySoldier)
            {
                if (Vector3.Distance(soldier.transform.position, transform.position) <= rangeEffect)
                {
                    // A soldier who stays in range is poisoned again on every 0.1-second pass.
                    soldier.Poison(timeEffect);
                }
            }
        }
    }
}
