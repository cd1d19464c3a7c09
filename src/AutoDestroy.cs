/*
 * Delays either destroying or deactivating this GameObject. Both requests share one coroutine
 * slot, currentIE, so a new request of either kind cancels the pending one and the latest call
 * wins. For example, DelayThenDestroy(5) followed by DelayThenDestroy(2) acts once, 2 seconds
 * after the second call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour 
{
    private Coroutine currentIE;
	public void DelayThenDestroy(float time)
    {
        if(currentIE!=null)
        {
            StopCoroutine(currentIE);
        }
        // Unity cannot start a coroutine on an inactive object, so the request is dropped when the
        // object is inactive.
        if(gameObject.activeInHierarchy)
        {
            currentIE = StartCoroutine(IEWaitDestroy(time));
        }
    }
    IEnumerator IEWaitDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    public void DelayThenDisable(float time)
    {
        if (currentIE != null)
        {
            StopCoroutine(currentIE);
        }
        if (gameObject.activeSelf)
        {
            currentIE = StartCoroutine(IEWaitDisable(time));
        }
    }
    IEnumerator IEWaitDisable(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
